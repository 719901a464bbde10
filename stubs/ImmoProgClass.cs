/*
 * Stand-in for the device library ImmoProgClass (the immobiliser programmer's DLL), which this
 * machine lacks. Only the members the program calls. Its data lies beside the program:
 * language files <lanIndex>_<code>.GGP (lines "hexid=text"), bosch.txt (part number=unit name),
 * taskid.xml (TaskID/Overdue entries) and user.txt (stored user and password, one a line).
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace 防盗编程器
{
    public static class ImmoProgClass
    {
        // 最近一次 SetDateConfig 的日期, 与设备库回写的在线请求结果
        public static string DateConfig = "";
        public static byte[] DosRequestBackText;

        /// <summary>
        /// Replaces the builder's text with text id from the language file of lanIndex ("" when absent).
        /// </summary>
        public static int getText(int lanIndex, uint id, StringBuilder text)
        {
            text.Clear();
            string[] files = Directory.GetFiles(Application.StartupPath, lanIndex + "_*.GGP");
            if (files.Length == 0)
            {
                return 0;
            }
            foreach (string line in File.ReadAllLines(files[0], Encoding.UTF8))
            {
                int index = line.IndexOf('=');
                uint lineId;
                if (index > 0 && uint.TryParse(line.Substring(0, index).Trim(), NumberStyles.HexNumber, null, out lineId) && lineId == id)
                {
                    text.Append(line.Substring(index + 1));
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Looks the part number up in bosch.txt; the unit name goes to the builder (1), else "" (0).
        /// </summary>
        public static int BoschNumSearchECU(string number, StringBuilder unit)
        {
            unit.Clear();
            string path = Path.Combine(Application.StartupPath, "bosch.txt");
            if (!File.Exists(path))
            {
                return 0;
            }
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                int index = line.IndexOf('=');
                if (index > 0 && number.Trim().Equals(line.Substring(0, index).Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    unit.Append(line.Substring(index + 1).Trim());
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Hands back the XML of taskid.xml and its length: 1, or 0 when there is none.
        /// </summary>
        public static int GetTaskIDConfig(StringBuilder config, ref int length)
        {
            string path = Path.Combine(Application.StartupPath, "taskid.xml");
            if (!File.Exists(path))
            {
                length = 0;
                return 0;
            }
            config.Clear().Append(File.ReadAllText(path, Encoding.UTF8));
            length = config.Length;
            return 1;
        }

        public static int SetDateConfig(string date, bool flag)
        {
            DateConfig = date;
            return 0;
        }

        /// <summary>
        /// Keeps the reply of an online request and logs it.
        /// </summary>
        public static int setDosRequestBackText(byte[] text, int length)
        {
            DosRequestBackText = new byte[length];
            if (text != null)
            {
                Array.Copy(text, DosRequestBackText, length);
            }
            log4netTest.LogHelper.LogInfo("DosRequestBackText: " + Encoding.UTF8.GetString(DosRequestBackText));
            return 0;
        }

        public static int closeWaitForm()
        {
            return MainForm.closeWaiteForm();
        }

        /// <summary>
        /// The stored user and password from user.txt; lengths 0 when there is none.
        /// </summary>
        public static int GetUserInfo(StringBuilder user, ref int userLength, StringBuilder password, ref int passwordLength)
        {
            string path = Path.Combine(Application.StartupPath, "user.txt");
            string[] lines = File.Exists(path) ? File.ReadAllLines(path, Encoding.UTF8) : new string[0];
            if (lines.Length < 2)
            {
                userLength = 0;
                passwordLength = 0;
                return 0;
            }
            user.Clear().Append(lines[0].Trim());
            password.Clear().Append(lines[1].Trim());
            userLength = user.Length;
            passwordLength = password.Length;
            return 1;
        }
    }
}
