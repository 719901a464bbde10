/*
 * Covers the static calls the device library makes into the main form: opening, replacing and
 * closing the wait dialog, hiding and showing the main window, and reading the task dates at
 * start. MainForm.CWaitForm keeps the current dialog in the static member "form" and runs it on
 * the thread held in "waitThread". A second CWaitForm call swaps in a new dialog and ends the
 * first thread, and ImmoProgClass.closeWaitForm ends the thread that is left. WaitUntil pumps the
 * message queue, because the dialogs change state asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using 防盗编程器;

namespace Programmer.Tests
{
    /// <summary>The calls the device library makes into the program.</summary>
    public class DeviceCallTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so Env.Reset runs before every test.
        /// </summary>
        public DeviceCallTests()
        {
            Env.Reset();
        }

        private static waitMessageForm WaitDialog()
        {
            // The wait dialog is read from MainForm's static member named "form", not from an
            // instance.
            return Its.Get<waitMessageForm>(typeof(MainForm), "form");
        }

        private static void WaitUntil(Func<bool> condition)
        {
            // Polls up to 100 times with 50 ms between tries, about 5 seconds in all.
            // Application.DoEvents runs UI work queued to this thread between tries. The final
            // assert makes a timeout fail the test instead of letting it pass silently.
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        [Fact]
        public void WaitDialog_IsOpenedReplacedAndClosed_AndTheWindowHiddenAndShown()
        {
            Ui.WithMainForm(form =>
            {
                MainForm.CWaitForm("Wait", "Reading the key", true, 5);
                WaitUntil(() => WaitDialog() != null && WaitDialog().Visible);
                waitMessageForm first = WaitDialog();
                Thread firstThread = Its.Get<Thread>(form, "waitThread");
                Assert.Equal("Wait", first.Text);

                MainForm.CWaitForm("Wait", "Writing the key", false, 0);
                // The replacement must be a different dialog object from the first one, not the
                // first one reused.
                WaitUntil(() => WaitDialog() != first && WaitDialog() != null && WaitDialog().Visible);
                WaitUntil(() => !firstThread.IsAlive);
                Assert.False(first.Visible);
                Assert.Equal(1, Its.Get<int>(form, "waitFormProgressNum"));

                ImmoProgClass.closeWaitForm();
                WaitUntil(() => !Its.Get<Thread>(form, "waitThread").IsAlive);
                Assert.False(WaitDialog().Visible);

                // parentFunc takes 1 to hide the main window and 0 to show it again.
                MainForm.parentFunc(1);
                Assert.False(form.Visible);
                MainForm.parentFunc(0);
                Assert.True(form.Visible);
            });
        }

        [Fact]
        public void TaskDates_AreReadAtStart_SkippingAMalformedOne()
        {
            Ui.WithMainForm(form =>
            {
                var dates = Its.Get<Dictionary<uint, long>>(form, "TaskIdOverdueDic");
                // The date for task 0x1A01 is stored as Unix seconds, here midnight UTC on
                // 2027-06-30. The task 0x1B00 has no entry, because the test expects its malformed
                // date to be skipped.
                Assert.Equal(new DateTimeOffset(2027, 6, 30, 0, 0, 0, TimeSpan.Zero).ToUnixTimeSeconds(), dates[0x1A01]);
                Assert.True(dates.ContainsKey(0x1A02));
                Assert.False(dates.ContainsKey(0x1B00));
                Assert.Equal("2024-12-31", ImmoProgClass.DateConfig);
            });
        }
    }
}
