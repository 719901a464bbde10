/*
 * Handles MainForm's UI events and keeps its sign-in tokens current. GetLanList builds the
 * language list from *.GGP files beside the executable. Small handlers open and close listBox5 as
 * a drop-down under textBox1, hide the drop-down lists when the form is clicked, and swap hover
 * colors and images. The static members act on the shared curDlg and form instances so outside
 * callers can show or hide the dialog and read or set tokens. getAccessTokenAndJwiCC and getNewcc
 * refresh the access token, falling back to a password login or a LoginNew dialog.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using TestButton;
using System.Net.NetworkInformation;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.Windows.Forms.VisualStyles;
using System.Timers;
using log4netTest;
using Newtonsoft.Json;
using 联网;
using 防盗编程器.Properties;


namespace 防盗编程器
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns 0 in every case. It fills listBox2 and lanIndexDic-driven row mapping from the
        /// *.GGP files in the executable folder.
        /// </summary>
        private int GetLanList()
        {
            string Path = "*.GGP";
            // Only the top folder is searched, so rows follow the order Directory.GetFiles returns
            // the files.
            String[] GGP_List = Directory.GetFiles(Application.StartupPath, Path, SearchOption.TopDirectoryOnly);

            int index = 0;
            // listBox2 is cleared on its own UI thread through Invoke when called from a worker
            // thread, because WinForms controls must not be touched off that thread.
            if (listBox2.InvokeRequired)
            {
                Action s = delegate
                {
                    listBox2.Items.Clear();
                };
                listBox2.Invoke(s);
            }
            else
            {
                listBox2.Items.Clear();
            }

            // helpDic only records suffixes already handled, so two files with the same suffix in
            // different letter case add just one row.
            Dictionary<string, string> helpDic = new Dictionary<string, string>();
            foreach (string name in GGP_List)
            {
                string name1 = System.IO.Path.GetFileNameWithoutExtension(name);
                // Files whose name has no underscore are skipped. For "X_EN.GGP" the key is "en":
                // the text after the first underscore, lowercased.
                int curIndex = name1.IndexOf("_");
                if (curIndex != -1)
                {

                    string helpStr = name1.Substring(curIndex + 1);
                    helpStr = helpStr.ToLower();
                    if (!helpDic.ContainsKey(helpStr))
                    {
                        helpDic.Add(helpStr, "1");
                    }
                    else
                    {
                        continue;
                    }
                    // index grows only for suffixes found in lanIndexDic, so it matches the
                    // listBox2 row number. lanIndexIndexDic maps that row to the lanIndexDic
                    // value, and an existing entry for a row is kept.
                    if (lanIndexDic.ContainsKey(helpStr))
                    {
                        int ggiLanIndex = lanIndexDic[helpStr];
                        int localIndex = index;

                        if (!lanIndexIndexDic.ContainsKey(localIndex))
                        {
                            lanIndexIndexDic.Add(localIndex, ggiLanIndex);
                        }

                        if (lanIdDic.ContainsKey(helpStr))
                        {
                            // The row text is the lanIdDic value, or "0" when the suffix has no
                            // id.
                            AddListBox2Item(lanIdDic[helpStr].ToString());
                        }
                        else
                        {
                            AddListBox2Item("0");
                        }

                        index++;
                    }



                }
            }
            return 0;
        }
        /// <summary>
        /// 窗口显示效果
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // ORs the extra window and class style bits into the base values, leaving all
                // other bits as they were.
                cp.Style |= 0x00020000 | 0x00800000;
                cp.ClassStyle |= 0x00020000;
                return cp; //用于解决重绘时所产生的刷新(闪烁)问题
            }
        }
        /// <summary>
        /// Shows curDlg when index is 0 and hides it for any other value. Does nothing if curDlg is
        /// null or disposed.
        /// </summary>
        public static void parentFunc(int index)
        {
            if (curDlg != null)
            {
                if (!curDlg.IsDisposed)
                {
                    if (index == 0)
                    {
                        curDlg.Show();
                    }
                    else
                    {
                        curDlg.Hide();
                    }
                }
            }
        }
        /// <summary>
        /// Setting TopMost on and then straight off brings form to the front without leaving it
        /// always on top.
        /// </summary>
        public static void waiteFormActived()
        {
            if (form != null && !form.IsDisposed)
            {
                if (form.InvokeRequired == true)
                {
                    Action newAction = delegate
                    {
                        form.TopMost = true;
                        form.TopMost = false;
                    };
                    if (form != null && !form.IsDisposed)
                    {
                        // An exception from Invoke is swallowed, for example if the form is
                        // disposed between the check and the call.
                        try
                        {
                            form.Invoke(newAction);
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
                else
                {
                    form.TopMost = true;
                    form.TopMost = false;
                }
            }
        }
        /// <summary>
        /// listBox5 is a drop-down for textBox1. Picking an item copies its text, closes the list
        /// and returns focus to the box.
        /// </summary>
        private void listBox5_SelectedIndexChanged(object sender, EventArgs e)
        {
            int nIndex = listBox5.SelectedIndex;
            if (-1 != nIndex)
            {
                textBox1.Text = listBox5.Items[nIndex].ToString();
                listBox5.Visible = false;
                textBox1.Focus();
            }
        }

        private void textBox1_Click(object sender, EventArgs e)
        {
            // A click toggles the drop-down only when it has items to show.
            if (listBox5.Items.Count > 0)
            {
                listBox5.Visible = !listBox5.Visible;
                textBox1.Focus();
            }
        }

        /// <summary>
        /// A click on the empty form closes every drop-down list.
        /// </summary>
        private void MainForm_Click(object sender, EventArgs e)
        {
            listBox1.Visible = false;
            listBox2.Visible = false;
            listBox3.Visible = false;
            listBox5.Visible = false;
        }

        private void panel1_Click(object sender, EventArgs e)
        {
            listBox1.Visible = false;
            listBox2.Visible = false;
            listBox3.Visible = false;
            listBox5.Visible = false;
        }
        protected override void WndProc(ref Message m)
        {
            const int WM_SYSCOMMAND = 0x0112;
            const int SC_CLOSE = 0xF060;
            if (m.Msg == WM_SYSCOMMAND)
            {
                int wParam = m.WParam.ToInt32();
                // On a system close command the process ends at once. Environment.Exit does not
                // return, so base.WndProc never sees that message.
                if (wParam == SC_CLOSE)
                {
                    this.Close();
                    Environment.Exit(0);
                }
            }
            base.WndProc(ref m);
        }


        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close from Task Manager forces process exit. Other close reasons go through
            // the normal FormClosing path.
            if (e.CloseReason == CloseReason.TaskManagerClosing)
            {
                this.Close();
                Environment.Exit(0);
            }
        }

        private void pictureBox6_Click(object sender, EventArgs e)
        {
            // Filter state is reset and the brand list rebuilt only when brands are loaded. The
            // text is cleared in any case, which hides this button through textBox1_TextChanged.
            if (brandStrList.Count > 0)
            {
                listBox5.Visible = false;
                brandStrList.Clear();
                modelStrList.Clear();
                engineStrList.Clear();
                ECUStr = "";
                filterNum = 0;
                findEcuList.Clear();
                brandCur = "";
                modelCur = "";
                engineCur = "";
                ecuCur = "";
                InitBrand();
            }
            textBox1.Text = "";
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // pictureBox6 is the clear button, so it is visible only while textBox1 has text.
            if (textBox1.Text == "")
            {
                pictureBox6.Visible = false;
            }
            else
            {
                pictureBox6.Visible = true;
            }
        }
        private void roundButton_MouseLeave(object sender, EventArgs e)
        {
            // One handler serves both round control types. Any other sender is ignored.
            if (sender is FuncRoundButton)
            {
                (sender as FuncRoundButton).Begin_bgcolor = preLeaveColor;
                (sender as FuncRoundButton).End_bgcolor = tailLeaveColor;
            }
            else if (sender is FuncRoundPanel)
            {
                (sender as FuncRoundPanel).Begin_bgcolor = preLeaveColor;
                (sender as FuncRoundPanel).End_bgcolor = tailLeaveColor;
            }
        }

        private void roundButton_MouseEnter(object sender, EventArgs e)
        {
            if (sender is FuncRoundButton)
            {
                (sender as FuncRoundButton).Begin_bgcolor = preEnterColor;
                (sender as FuncRoundButton).End_bgcolor = tailEnterColor;
            }
            else if (sender is FuncRoundPanel)
            {
                (sender as FuncRoundPanel).Begin_bgcolor = preEnterColor;
                (sender as FuncRoundPanel).End_bgcolor = tailEnterColor;
            }
        }

        /// <summary>
        /// Appends the cached token, jwi and cc to the caller's builders without clearing them, and
        /// always returns 0.
        /// </summary>
        public int getAccessTokenAndJwiCC(StringBuilder accessToken, StringBuilder jwi, StringBuilder cc)
        {
            long ltime;

            DateTime timeStampStartTime = new DateTime();//原始时间
            DateTime time = System.DateTime.Now;
            time = time.ToUniversalTime();
            timeStampStartTime = new DateTime(1970, 1, 1); //得到1970年的时间戳
            //相差秒数
            ltime = (time.Ticks - timeStampStartTime.Ticks) / 10000000;//10的零次方 秒  不能直接返回

            // Refreshes when fewer than 60 seconds remain, or when the token has already expired.
            // For example, curExp 1000 and ltime 950 give 50, which triggers a refresh.
            if ((curExp - ltime) < 60)
            {
                activation act1 = new activation(false);
                string  idToken = "";
                act1.GetOidcLogin_refreshToken(ref curRefreshToken, curSerialNo, ref curAccessToken, ref curIdToken, ref idToken);
                activation.getJwiFromAccessToken(curAccessToken, ref curJwi, ref curExp);
                curCc = activation.getccFromIdToken(curIdToken);
            }

            accessToken.Append(curAccessToken);
            jwi.Append(curJwi);
            cc.Append(curCc);
            return 0;
        }

        /// <summary>
        /// Static entry point for outside callers. It returns -1 when no curDlg exists; otherwise
        /// it returns the instance result, which is 0.
        /// </summary>
        public static int CGetAccessTokenAndJwiCC(StringBuilder accessToken, StringBuilder jwi, StringBuilder cc)
        {
            int res = -1;
            if (curDlg != null)
            {
                res = curDlg.getAccessTokenAndJwiCC(accessToken, jwi, cc);
            }
            return res;

        }

        /// <summary>
        /// Stores the values on curDlg so later getAccessTokenAndJwiCC calls use them. Does nothing
        /// when curDlg is null, and returns 0 in every case.
        /// </summary>
        public static int SetAccessTokenAndJwi(string jwi, long exp, string cc)
        {
            if (curDlg != null)
            {
                curDlg.curJwi = jwi;
                curDlg.curExp = exp;
                curDlg.curCc = cc;
            }
            return 0;
        }

        private void engineListBox_Click(object sender, EventArgs e)
        {
            // Clicking one list clears the selection in the other, so at most one of engine and
            // ECU stays selected.
            ecuListBox.SelectedIndex = -1;
        }

        private void ecuListBox_Click(object sender, EventArgs e)
        {
            engineListBox.SelectedIndex = -1;
        }

        private void button4_MouseEnter(object sender, EventArgs e)
        {
            // Hover handlers swap each button's background image between its normal and hover
            // resources.
            button4.BackgroundImage = 防盗编程器.Properties.Resources.操作键_隐藏鼠标选中_2x;
        }

        private void button4_MouseLeave(object sender, EventArgs e)
        {
            button4.BackgroundImage = 防盗编程器.Properties.Resources.操作键_隐藏_2x;
        }

        private void button5_MouseEnter(object sender, EventArgs e)
        {
            button5.BackgroundImage = 防盗编程器.Properties.Resources.操作键_缩小鼠标选中_2x;
        }

        private void button5_MouseLeave(object sender, EventArgs e)
        {
            button5.BackgroundImage = 防盗编程器.Properties.Resources.操作键_放大_2x;
        }

        private void button6_MouseEnter(object sender, EventArgs e)
        {
            button6.BackgroundImage = 防盗编程器.Properties.Resources.操作键_删除鼠标选中_2x;
        }

        private void button6_MouseLeave(object sender, EventArgs e)
        {
            button6.BackgroundImage = 防盗编程器.Properties.Resources.操作键_删除_2x;
        }
        public static int getNewcc()
        {
            LogHelper.LogDebug("getNewcc");
            activation act1 = new activation(false);
            string idToken = "";
            bool fail = false;
            // First tries the refresh token. A non-zero result marks failure, and the fallback
            // below then runs.
            int ret = act1.GetOidcLogin_refreshToken(ref curRefreshToken,
                                        accessIdAndSignKeyInfo.getSerialNum(),
                                        ref curAccessToken, ref curIdToken, ref idToken);
            if (ret != 0)
            {
                LogHelper.LogDebug("GetOidcLogin_refreshToken failed");
                fail = true;
            }

            bool refreshSuccess = true;
            // The fallback runs when the refresh token is empty or the refresh failed. Any
            // fallback leaves refreshSuccess false, so the shared sign-in info is rewritten at the
            // end.
            if ("" == curRefreshToken || fail)
            {
                refreshSuccess = false;
                //login by username and password
                StringBuilder user = new StringBuilder(15);

                StringBuilder passWord = new StringBuilder(10);
                int c_user = 15;
                int c_passWord = 10;
                // The capacities 15 and 10 are passed in and come back as lengths. Unless both are
                // positive, the user and password stay empty.
                ImmoProgClass.GetUserInfo(user, ref c_user, passWord, ref c_passWord);
                string strUser = "";
                string strPassWord = "";
                if (c_passWord > 0 && c_user > 0)
                {
                    strUser = user.ToString();
                    strPassWord = passWord.ToString();
                }

                string username = "";
                string password = "";
                string agencyCodeFirst3 = "";
                activation.getAccountBySn(accessIdAndSignKeyInfo.getSerialNum(), ref username, ref password, ref agencyCodeFirst3, getText());
                if (username != null)
                {
                    // Turns the account pattern into a regex. Runs of '*' collapse to one and each
                    // becomes ".*", so "ab**c" becomes "ab*c" and then "ab.*c". IsMatch is not
                    // anchored, so the pattern may match anywhere in the stored user name.
                    while (username.Contains("**"))
                    {
                        username = username.Replace("**", "*");
                    }
                    username = username.Replace("*", ".*");
                }
                else
                {
                    username = "";
                }
                if (Regex.IsMatch(strUser, username) && username != "")
                {
                    //login directly
                    LogHelper.LogDebug("need to login by username and password");
                    // The stored credentials are tried only when the pattern is non-empty and
                    // matches. Success clears fail, so the dialog below is skipped.
                    if (activation.GetOidcLogin_password(strUser, strPassWord, accessIdAndSignKeyInfo.getSerialNum(),
                        ref curAccessToken, ref curIdToken, ref curRefreshToken, ref idToken, commonText.mainFormTitle) != 0)
                    {

                        LogHelper.LogError("login fail");
                        fail = true;
                    }
                    else
                    {
                        LogHelper.LogError("login success");
                        fail = false;
                    }
                }

                if (fail)
                {
                    refreshSuccess = false;
                    //login
                    LogHelper.LogDebug("getNewcc login");
                    // The login dialog is modal and is shown only while fail is still true.
                    LoginNew ln = new LoginNew(curDlg.lanIndex);
                    ln.setInfo(username, password, agencyCodeFirst3);
                    ln.ShowDialog();

                }
            }
            if (!refreshSuccess)
            {
                // Derives jwi, expiry and cc from the current tokens and pushes them into
                // accessIdAndSignKeyInfo. When the refresh succeeds this block is skipped, and
                // that info keeps its earlier values.
                string jwi2 = "";
                long exp2 = 0;
                activation.getJwiFromAccessToken(curAccessToken, ref jwi2, ref exp2);
                string cc = activation.getccFromIdToken(curIdToken);
                activation.setAccessTokenAndJwi(curAccessToken, jwi2);


                accessIdAndSignKeyInfo.setAccessId(cc);
                accessIdAndSignKeyInfo.setSignKey(jwi2);
                accessIdAndSignKeyInfo.setToken(curAccessToken);
                accessIdAndSignKeyInfo.setAccessToken(curAccessToken);
                accessIdAndSignKeyInfo.setCcToken(idToken);
                accessIdAndSignKeyInfo.setExp(exp2);
                accessIdAndSignKeyInfo.setAuthorizationValuePrefix("Bearer");
            }
            return 0;
        }
        /// <summary>
        /// Reads one localized string for curDlg.lanIndex into a 1024-character buffer. curDlg must
        /// be set before this is called.
        /// </summary>
        public static string getText()
        {
            StringBuilder text = new StringBuilder(1024);
            ImmoProgClass.getText(curDlg.lanIndex, 0xFFFF001D, text);
            return text.ToString();
        }
    }
}
