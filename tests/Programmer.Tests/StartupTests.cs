/*
 * Checks that MainForm starts from the language, font size and style stored in setting.ini, and
 * that it writes changed choices back. With no setting.ini it starts in Chinese at 12 points, even
 * when the working folder is not the program's. Each test runs on the STA thread that Ui.Run
 * provides. The constructor resets the shared environment before each test, so earlier tests leave
 * no files or tokens behind.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TestButton;
using Xunit;
using 防盗编程器;

namespace Programmer.Tests
{
    public class StartupTests
    {
        /// <summary>
        /// Expected colours of the green style: GreenStrip for panel1's background and GreenLeave
        /// for SettingButton's Begin_bgcolor.
        /// </summary>
        private static readonly Color GreenStrip = Color.FromArgb(34, 92, 40);
        private static readonly Color GreenLeave = Color.FromArgb(61, 208, 78);

        /// <summary>
        /// xUnit builds a new instance for each test, so this setup runs before every test.
        /// </summary>
        public StartupTests()
        {
            Env.Reset();
            // The stored device user fits its account pattern, so the start signs in without the dialog.
            File.WriteAllLines(Env.UserTxt, new[] { "AGT1001", "secret1" });
        }

        [Fact]
        public void StartsInTheSavedLanguageFontAndStyle_AndWritesTheNewChoicesBack()
        {
            // Stores English, 14 points and the green style; the assertions below read these back
            // from the form's texts and colours.
            File.WriteAllText(Env.SettingIni, "[setting]\nlan=en\nfontSize=14\nstyle=green\n");
            Ui.Run(() =>
            {
                MainForm form = Ui.ShowMainForm();
                Assert.Equal("Immobiliser Programmer (Green)", form.Text);
                Assert.Equal("Immobiliser Programmer (Green)", Its.Get<Label>(form, "label5").Text);
                Assert.Equal("Platform", Its.Get<FuncRoundButton>(form, "PlatformButton").Text);
                Assert.Equal("Part number", Its.Get<Label>(form, "label6").Text);
                Assert.Equal("English", Its.Get<Label>(form, "label7").Text);
                Assert.Equal("14pt", Its.Get<Label>(form, "label8").Text);
                // Sorted before comparing, so only the set of languages offered is checked, not
                // their order in the list.
                Assert.Equal(new[] { "Arabic", "Chinese", "English" }, Items(Its.Get<ListBox>(form, "listBox2")).OrderBy(x => x));
                Assert.Equal(GreenStrip.ToArgb(), Its.Get<Panel>(form, "panel1").BackColor.ToArgb());
                Assert.Equal(GreenLeave.ToArgb(), Its.Get<FuncRoundButton>(form, "SettingButton").Begin_bgcolor.ToArgb());

                Choose(Its.Get<ListBox>(form, "listBox2"), "Chinese");
                // Index 6 of the font-size list is saved as fontSize 16, as the assertion on the
                // file below expects.
                Its.Get<ListBox>(form, "listBox3").SelectedIndex = 6;
                Its.Get<ToolStripMenuItem>(form, "blueStyleItem").PerformClick();
                // What closing the window runs (the close itself ends the process).
                MainForm.SaveSetting();
                form.Dispose();
            });
            // Read only after Ui.Run returns, when the UI thread has finished writing the file.
            Assert.Equal("cn", Files.FilesINI.INIRead("setting", "lan", Env.SettingIni));
            Assert.Equal("16", Files.FilesINI.INIRead("setting", "fontSize", Env.SettingIni));
            Assert.Equal("blue", Files.FilesINI.INIRead("setting", "style", Env.SettingIni));
        }

        [Fact]
        public void WithoutSettings_StartsInChineseAtTwelvePoints_FromAnyWorkingFolder()
        {
            // As from a shortcut: the working folder is not the program's.
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "elsewhere")).FullName);
            Ui.Run(() =>
            {
                MainForm form = Ui.ShowMainForm();
                // Index 0 is the language the form starts in when setting.ini is missing, here
                // Chinese.
                Assert.Equal(0, MainForm.CGetLanIndex());
                Assert.Equal("防盗编程器（绿）", form.Text);
                Assert.Equal("中文", Its.Get<Label>(form, "label7").Text);
                Assert.Equal("12号", Its.Get<Label>(form, "label8").Text);
                form.Dispose();
            });
        }

        /// <summary>
        /// If the item is absent, IndexOf gives -1, and setting that clears the selection.
        /// </summary>
        internal static void Choose(ListBox list, string item)
        {
            list.SelectedIndex = list.Items.IndexOf(item);
        }

        /// <summary>
        /// CopyTo into a string array assumes that every item in the list is a string.
        /// </summary>
        internal static string[] Items(ListBox list)
        {
            var items = new string[list.Items.Count];
            list.Items.CopyTo(items, 0);
            return items;
        }
    }
}
