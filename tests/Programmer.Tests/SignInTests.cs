/*
 * Checks how the program signs in through MainForm.getNewcc, and where it keeps the result. A
 * stored user in Env.UserTxt signs in without a dialog when it fits the account pattern; otherwise
 * a LoginNew dialog asks, and the tests answer it. Tokens and the access id live in MainForm's
 * static fields and accessIdAndSignKeyInfo. Further tests cover refreshing a token, an offline
 * start, and restoring credentials from Env.FcDat, which must be unaltered to be used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Xunit;
using 防盗编程器;

namespace Programmer.Tests
{
    public class SignInTests
    {
        public SignInTests()
        {
            Env.Reset();
        }

        /// <summary>Runs getNewcc as the start does; each sign-in dialog is handed to the given answer.</summary>
        private static int GetNewcc(Action<LoginNew> answerLogin, Action<CustomMessageBox> answerMessage = null)
        {
            // Counts every dialog shown during getNewcc, including message boxes, so a test can
            // assert that no dialog appeared.
            int dialogs = 0;
            Ui.Run(() =>
            {
                new MainForm();
                using (Ui.AnswerDialogs(dialog =>
                {
                    dialogs++;
                    if (dialog is LoginNew)
                    {
                        // The answer is posted with BeginInvoke, so it runs from the message queue
                        // after this handler has returned.
                        dialog.BeginInvoke(new Action(() => answerLogin((LoginNew)dialog)));
                    }
                    else if (dialog is CustomMessageBox && answerMessage != null)
                    {
                        answerMessage((CustomMessageBox)dialog);
                    }
                }))
                {
                    MainForm.getNewcc();
                }
            });
            return dialogs;
        }

        private static void Enter(LoginNew login, string user, string password)
        {
            login.userTextBox.Text = user;
            login.passwordTextBox.Text = password;
            login.okButton.PerformClick();
        }

        [Fact]
        public void PasswordSignInFromTheDialog_AfterAWrongPassword()
        {
            LoginNew shown = null;
            string prefilled = null, message = null;
            // The wrong password raises the failure message box. Its handler posts the second,
            // correct attempt to the login dialog that is still open.
            GetNewcc(login =>
            {
                shown = login;
                prefilled = login.userTextBox.Text;
                Enter(login, "AGT1001", "wrong");
            }, box =>
            {
                message = Its.Get<LabelEx>(box, "messageLabel").Text;
                box.DialogResult = DialogResult.OK;
                shown.BeginInvoke(new Action(() => Enter(shown, "AGT1001", "secret1")));
            });
            // The user field is prefilled with "AGT", not the full name.
            Assert.Equal("AGT", prefilled);
            Assert.Equal(MainForm.tipStrLoginFail, message);
            // A successful sign-in sets the access id to "CC-" plus the user name, keeps a refresh
            // token, and uses a Bearer authorization prefix.
            Assert.Equal("CC-AGT1001", MainForm.accessIdAndSignKeyInfo.getAccessId());
            Assert.NotEqual("", MainForm.curRefreshToken);
            Assert.StartsWith("Bearer", MainForm.accessIdAndSignKeyInfo.getAuthorizationValuePrefix());
        }

        [Theory]
        [InlineData("vciSn", "AGT1001", "secret1", "CC-AGT1001")]
        [InlineData("SN20240001", "WKS2002", "secret2", "CC-WKS2002")]
        public void TheDevicesStoredUser_SignsInWithoutTheDialog_WhenItFitsTheAccountPattern(string sn, string user, string password, string cc)
        {
            MainForm.accessIdAndSignKeyInfo.setSerialNum(sn);
            File.WriteAllLines(Env.UserTxt, new[] { user, password });
            Assert.Equal(0, GetNewcc(login => login.Close()));
            Assert.Equal(cc, MainForm.accessIdAndSignKeyInfo.getAccessId());

            var access = new StringBuilder();
            var jwi = new StringBuilder();
            var deviceCc = new StringBuilder();
            // The three builders receive the current access token, the jwi and the access id, in
            // that order.
            MainForm.CGetAccessTokenAndJwiCC(access, jwi, deviceCc);
            Assert.Equal(MainForm.curAccessToken, access.ToString());
            Assert.Equal(MainForm.accessIdAndSignKeyInfo.getJwi(), jwi.ToString());
            Assert.Equal(cc, deviceCc.ToString());
        }

        [Fact]
        public void AStoredUserOutsideThePattern_OrARefusedRefresh_FallsBackToTheDialog()
        {
            File.WriteAllLines(Env.UserTxt, new[] { "XYZ1001", "secret1" });
            // A refresh token the service does not know cannot stand in for the dialog either.
            MainForm.curRefreshToken = "unknown-refresh-token";
            bool asked = false;
            GetNewcc(login =>
            {
                asked = true;
                login.Close();
            });
            Assert.True(asked);
            // Closing the dialog without signing in leaves the access id empty.
            Assert.Equal("", MainForm.accessIdAndSignKeyInfo.getAccessId());
        }

        [Fact]
        public void ATokenAboutToExpire_IsRefreshed()
        {
            MainForm.accessIdAndSignKeyInfo.setSerialNum("SNSHORT");
            File.WriteAllLines(Env.UserTxt, new[] { "SHORT01", "secret3" });
            GetNewcc(login => login.Close());
            string access = MainForm.curAccessToken, refresh = MainForm.curRefreshToken;
            // getToken replaces both the access token and the refresh token from this sign-in.
            Ui.Run(() => MainForm.accessIdAndSignKeyInfo.getToken());
            Assert.NotEqual(access, MainForm.curAccessToken);
            Assert.NotEqual(refresh, MainForm.curRefreshToken);
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int unshare(int flags);

        [Fact]
        public void AnOfflineStart_WarnsAndDoesNotSignIn()
        {
            File.WriteAllLines(Env.UserTxt, new[] { "AGT1001", "secret1" });
            var shown = new List<string>();
            Ui.Run(() =>
            {
                var form = new MainForm();
                // This thread alone moves to a network namespace of its own, where no interface is up.
                Assert.Equal(0, unshare(0x40000000));
                using (Ui.AnswerDialogs(dialog =>
                {
                    shown.Add(dialog is CustomMessageBox ? Its.Get<LabelEx>(dialog, "messageLabel").Text : dialog.GetType().Name);
                    dialog.Close();
                }))
                {
                    // Showing the form starts its own checks. The only dialog expected is the
                    // internet warning, and no token should be obtained.
                    form.Show();
                    form.Dispose();
                }
            });
            Assert.Equal(new[] { MainForm.tipStrCheckInternet }, shown);
            Assert.Equal("", MainForm.curAccessToken);
        }

        [Fact]
        public void SavedCredentials_AreRestoredAtTheNextStart_UnlessTampered()
        {
            File.WriteAllLines(Env.UserTxt, new[] { "AGT1001", "secret1" });
            GetNewcc(login => login.Close());
            string access = MainForm.accessIdAndSignKeyInfo.getAccssToken(), refresh = MainForm.curRefreshToken;
            // SaveSetting writes the signed-in credentials to Env.FcDat, and the saved text is
            // reused below.
            MainForm.SaveSetting();
            string saved = File.ReadAllText(Env.FcDat);

            Env.Reset();
            File.WriteAllText(Env.FcDat, saved);
            int dialogs = 0;
            Ui.Run(() =>
            {
                using (Ui.AnswerDialogs(dialog => { dialogs++; dialog.Close(); }))
                {
                    // The restored file alone brings back the same tokens and access id, without
                    // asking anything.
                    Ui.ShowMainForm().Dispose();
                }
            });
            Assert.Equal(0, dialogs);
            Assert.Equal(access, MainForm.accessIdAndSignKeyInfo.getAccssToken());
            Assert.Equal(refresh, MainForm.curRefreshToken);
            Assert.Equal("CC-AGT1001", MainForm.accessIdAndSignKeyInfo.getAccessId());

            Env.Reset();
            // Changing only the first character (A to B, or otherwise to A) alters the saved file.
            // Reading the config then leaves both tokens empty.
            File.WriteAllText(Env.FcDat, (saved[0] == 'A' ? "B" : "A") + saved.Substring(1));
            防盗编程器.dos.DosConfigUtil.getConfig();
            Assert.Equal("", MainForm.curRefreshToken);
            Assert.Equal("", MainForm.accessIdAndSignKeyInfo.getAccssToken());
        }
    }
}
