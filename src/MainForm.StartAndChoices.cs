/*
 * MainForm's state, start-up and the handlers of its own choices: the unit menu (menu.csv beside
 * the exe) and its four lists, search mode, language, font size, style and the search history
 * kept in setting.ini.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace 防盗编程器
{
    public partial class MainForm : Form
    {
        // 单元菜单: 品牌, 品牌->车型, 品牌+车型->ECU / TCU
        private List<string> brandList = new List<string>();
        /// <summary>
        /// Model names per brand in first-seen order, without repeats; every brand in brandList has
        /// an entry here.
        /// </summary>
        private Dictionary<string, List<string>> brand2ModelDic = new Dictionary<string, List<string>>();
        /// <summary>
        /// Unit names are keyed by brand and model joined with no separator, e.g. brand "VW" and
        /// model "Golf" give "VWGolf"; the search and the list handlers build the key the same way.
        /// </summary>
        private Dictionary<string, List<string>> brandModel2EcuDic = new Dictionary<string, List<string>>();
        private Dictionary<string, List<string>> brandModel2TcuDic = new Dictionary<string, List<string>>();
        // 搜索结果
        private List<string> brandStrList = new List<string>();
        /// <summary>
        /// Search hits stored as brand+model keys; BrandListBox_SelectedIndexChanged shows only
        /// models found here while brandStrList is not empty.
        /// </summary>
        private List<string> modelStrList = new List<string>();
        private List<string> engineStrList = new List<string>();
        private List<string> findEcuList = new List<string>();
        /// <summary>
        /// The search text after trimming and collapsing spaces, or the accepted part-number lookup
        /// result.
        /// </summary>
        private string ECUStr = "";
        private int filterNum = 0;
        /// <summary>
        /// Set to the best-scoring search hit; the list handlers reselect these by text, and an
        /// empty value leaves a list with no selection.
        /// </summary>
        private string brandCur = "";
        private string modelCur = "";
        private string engineCur = "";
        private string ecuCur = "";

        /// <summary>
        /// Language index passed to ImmoProgClass.getText and used as the values of lanIndexDic;
        /// 14, the index of code "ar", is passed to dialogs as a flag.
        /// </summary>
        private int lanIndex = 0;
        /// <summary>
        /// Row of listBox1 and so the search mode: 0 is part number and 1 is brand, in the order
        /// SetLanText adds them.
        /// </summary>
        private int searchIndex = 0;
        /// <summary>
        /// These mirror the visibility of the language and font popups, so the picture-box clicks
        /// can toggle them.
        /// </summary>
        private bool lanIsVisible = false;
        private bool fontIsVisible = false;
        // 语言代码 -> 语言序号, 序号 -> 代码, 代码 -> 语言名的文本id, listBox2 行 -> 语言序号
        private Dictionary<string, int> lanIndexDic = new Dictionary<string, int> { { "cn", 0 }, { "en", 1 }, { "ar", 14 } };
        /// <summary>
        /// SaveSetting uses this to turn lanIndex back into the code stored in setting.ini.
        /// </summary>
        private Dictionary<int, string> indexLanDic = new Dictionary<int, string> { { 0, "cn" }, { 1, "en" }, { 14, "ar" } };
        private Dictionary<string, uint> lanIdDic = new Dictionary<string, uint> { { "cn", 0xFFFF0040 }, { "en", 0xFFFF0041 }, { "ar", 0xFFFF004E } };
        /// <summary>
        /// Filled by SetLanText from the language files beside the exe, so only languages with a
        /// file get a row.
        /// </summary>
        private Dictionary<int, int> lanIndexIndexDic = new Dictionary<int, int>();
        /// <summary>
        /// Shared by the four unit lists and their owner drawing; MainForm_Load and the font menu
        /// replace it only with sizes from 10 to 18.
        /// </summary>
        private Font curFont = new Font("Microsoft YaHei", 12F);
        /// <summary>
        /// Localized unit text appended to a size, e.g. "12" followed by this text on label8 and in
        /// each font menu row.
        /// </summary>
        private string fontSizeStr = "";

        // 按钮栏颜色: 1 蓝, 2 绿
        private Color startColor1 = Color.FromArgb(33, 62, 112);
        private Color endColor1 = Color.FromArgb(22, 41, 74);
        private Color startColor2 = Color.FromArgb(34, 92, 40);
        private Color endColor2 = Color.FromArgb(22, 61, 26);
        /// <summary>
        /// PlatformColor1 fills the button strip and the selected row of each unit list;
        /// SaveSetting compares it with startColor1 to decide which style to save.
        /// </summary>
        private Color PlatformColor1 = Color.FromArgb(33, 62, 112);
        private Color PlatformColor2 = Color.FromArgb(22, 41, 74);
        /// <summary>
        /// Hover colours of the active theme, starting as theme 1; SetStyle switches all four.
        /// </summary>
        private Color preLeaveColor = MouseLeavePreColor1;
        private Color tailLeaveColor = MouseLeaveTailColor1;
        private Color preEnterColor = MouseEnterPreColor1;
        private Color tailEnterColor = MouseEnterTailColor1;

        /// <summary>
        /// When set, SetLanText puts mallStr on button3 instead of its own caption.
        /// </summary>
        private bool mallFlag = false;
        private string mallStr = "";

        // 等待对话框
        private Thread waitThread;
        /// <summary>
        /// CWaitForm copies its arguments here before starting the dialog thread, because WaitForm,
        /// as a ThreadStart, takes no arguments.
        /// </summary>
        private string waitFormTitle = "";
        private string waitFormText = "";
        private bool waitFormProgressFlag = false;
        private int waitFormProgressNum = 1;
        /// <summary>
        /// Static so the static wait methods and the dialog thread reach the same dialog.
        /// </summary>
        private static waitMessageForm form;

        // 设备库取用的令牌信息
        private long curExp = 0;
        private string curJwi = "";
        private string curCc = "";
        private string curSerialNo = "";

        public static string listBoshStr = "";
        public static string listBrandStr = "";
        public static string tipStrConnectedSuccess = "";
        public static string tipStrNotConenected = "";
        public static string tipStrConfirmConnect = "";
        public static string tipStrIsFilterMenu = "";
        public static string tipStrSearchRes = "";
        public static string tipStrSearchNoRes = "";
        public static string retryStr = "";
        public static string cancelStr = "";
        public static string tipStrLoginFail = "";
        public static string getSerialNoFail = "";
        public static string waitTitleStr = "";
        public static string dealingData = "";
        public static string regFailStr = "";
        public static string warningStr = "";
        public static string overdueStr = "";

        public MainForm()
        {
            InitializeComponent();
            // SaveSetting, CWaitForm and CGetLanIndex reach the form only through curDlg, so they
            // must not run before this constructor.
            curDlg = this;
            TaskIdOverdueDic = new Dictionary<uint, long>();
        }

        private static string SettingPath
        {
            get { return Application.StartupPath + "\\setting.ini"; }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            string lan = Files.FilesINI.INIRead("setting", "lan", SettingPath).ToLower().Trim();
            string fontSize = Files.FilesINI.INIRead("setting", "fontSize", SettingPath).Trim();
            string style = Files.FilesINI.INIRead("setting", "style", SettingPath).ToLower().Trim();
            // An unknown or missing language code starts in Chinese, the language SaveSetting falls back to.
            lanIndex = lanIndexDic.ContainsKey(lan) ? lanIndexDic[lan] : lanIndexDic["cn"];
            float size;
            // Text that does not parse or a size outside 10..18 keeps the 12-point default: "14"
            // gives 14 and "20" gives 12; the invariant culture reads "12.5" with a dot whatever
            // the system culture.
            if (float.TryParse(fontSize, NumberStyles.Float, CultureInfo.InvariantCulture, out size) && size >= 10 && size <= 18)
            {
                curFont = new Font(curFont.FontFamily, size);
            }
            // Runs before SetLanText because that writes curFont.Size onto label8.
            SetListFont();
            SetLanText(lanIndex);
            // Only "blue" picks theme 1; a missing or any other value picks theme 2.
            SetStyle("blue" == style ? 1 : 2);
            // Ten history slots, keys "0" to "9", as writeKey saves them; empty slots are skipped,
            // so the saved order is kept without gaps.
            for (int i = 0; i < 10; i++)
            {
                string key = Files.FilesINI.INIRead("key", i.ToString(), SettingPath);
                if (key != "")
                {
                    listBox5.Items.Add(key);
                }
            }
            防盗编程器.dos.DosConfigUtil.getConfig();
            LoadTaskIdOverdue();
            // The menu must be loaded before InitBrand lists it; File.ReadAllLines throws when
            // menu.csv is missing.
            LoadMenu(Path.Combine(Application.StartupPath, "menu.csv"));
            InitBrand();
            // Offline, only the warning is shown; a new token is requested only when online and no
            // access token is held.
            if (!CheckNetwork.IsNetworkConnected())
            {
                new CustomMessageBox(warningStr, tipStrCheckInternet, OkStr, lanIndex == 14).ShowDialog();
            }
            else if (string.IsNullOrEmpty(accessIdAndSignKeyInfo.getAccssToken()))
            {
                getNewcc();
            }
        }

        /// <summary>
        /// Reads the unit menu: one "brand,model,ECU|TCU,unit name" a line.
        /// </summary>
        private void LoadMenu(string path)
        {
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(',');
                // Lines with fewer than four comma-separated fields are skipped; fields after the
                // fourth are ignored.
                if (parts.Length < 4)
                {
                    continue;
                }
                string brand = parts[0].Trim();
                string model = parts[1].Trim();
                // A new brand enters brandList in the order of its first line, and a model is
                // listed once however many units it has.
                if (!brand2ModelDic.ContainsKey(brand))
                {
                    brandList.Add(brand);
                    brand2ModelDic.Add(brand, new List<string>());
                }
                if (!brand2ModelDic[brand].Contains(model))
                {
                    brand2ModelDic[brand].Add(model);
                }
                // A third field of "TCU" in any letter case files the unit under TCU; any other
                // value files it under ECU.
                Dictionary<string, List<string>> units = "TCU".Equals(parts[2].Trim(), StringComparison.OrdinalIgnoreCase) ? brandModel2TcuDic : brandModel2EcuDic;
                if (!units.ContainsKey(brand + model))
                {
                    units.Add(brand + model, new List<string>());
                }
                // Units are appended in file order with no duplicate check.
                units[brand + model].Add(parts[3].Trim());
            }
        }

        /// <summary>
        /// Lists the brands, only those of the search result while one stands, and selects brandCur.
        /// </summary>
        private void InitBrand()
        {
            BrandListBox.Items.Clear();
            modelListBox.Items.Clear();
            engineListBox.Items.Clear();
            ecuListBox.Items.Clear();
            // While a search result stands (brandStrList not empty), only its brands are listed,
            // in the order they matched.
            foreach (string brand in brandStrList.Count > 0 ? brandStrList : brandList)
            {
                BrandListBox.Items.Add(brand);
            }
            // IndexOf gives -1 for an empty or absent brandCur, leaving no selection; a found
            // brand raises BrandListBox_SelectedIndexChanged, which fills the models and so chains
            // on to the units.
            BrandListBox.SelectedIndex = BrandListBox.Items.IndexOf(brandCur);
        }

        private void BrandListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            modelListBox.Items.Clear();
            engineListBox.Items.Clear();
            ecuListBox.Items.Clear();
            // No selected brand leaves all lower lists empty.
            if (BrandListBox.SelectedIndex == -1)
            {
                return;
            }
            string brand = BrandListBox.SelectedItem.ToString();
            foreach (string model in brand2ModelDic[brand])
            {
                // With no search result every model shows; otherwise only those whose brand+model
                // key the search recorded.
                if (brandStrList.Count == 0 || modelStrList.Contains(brand + model))
                {
                    modelListBox.Items.Add(model);
                }
            }
            // Selecting modelCur chains on in the same way, filling the unit lists.
            modelListBox.SelectedIndex = modelListBox.Items.IndexOf(modelCur);
        }

        private void modelListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            engineListBox.Items.Clear();
            ecuListBox.Items.Clear();
            if (BrandListBox.SelectedIndex == -1 || modelListBox.SelectedIndex == -1)
            {
                return;
            }
            string key = BrandListBox.SelectedItem.ToString() + modelListBox.SelectedItem.ToString();
            // ECUs go to engineListBox and TCUs to ecuListBox; a model may have either, both or
            // neither.
            if (brandModel2EcuDic.ContainsKey(key))
            {
                engineListBox.Items.AddRange(brandModel2EcuDic[key].ToArray());
            }
            if (brandModel2TcuDic.ContainsKey(key))
            {
                ecuListBox.Items.AddRange(brandModel2TcuDic[key].ToArray());
            }
            // The search stores its best unit in ecuCur whether it is an ECU or a TCU, so both
            // lists look for it and only a list holding that name selects it.
            engineListBox.SelectedIndex = engineListBox.Items.IndexOf(ecuCur);
            ecuListBox.SelectedIndex = ecuListBox.Items.IndexOf(ecuCur);
        }

        /// <summary>
        /// The four unit lists are drawn with curFont, the selection in the theme colour.
        /// </summary>
        private void unitListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index is -1 when an empty list is drawn, so nothing is painted then.
            if (e.Index < 0)
            {
                return;
            }
            ListBox list = (ListBox)sender;
            bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            // The selected row uses PlatformColor1, which is why SetStyle invalidates these lists
            // after a change.
            using (Brush back = new SolidBrush(selected ? PlatformColor1 : list.BackColor))
            {
                e.Graphics.FillRectangle(back, e.Bounds);
            }
            TextRenderer.DrawText(e.Graphics, list.Items[e.Index].ToString(), curFont, e.Bounds,
                selected ? Color.White : list.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        private void SetListFont()
        {
            foreach (ListBox list in new ListBox[] { BrandListBox, modelListBox, engineListBox, ecuListBox })
            {
                list.Font = curFont;
                // Six pixels above the text height leave room around the vertically centred text;
                // Invalidate redraws with the new font.
                list.ItemHeight = curFont.Height + 6;
                list.Invalidate();
            }
        }

        private void label6_Click(object sender, EventArgs e)
        {
            listBox1.Visible = !listBox1.Visible;
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBox1.SelectedIndex != -1)
            {
                searchIndex = listBox1.SelectedIndex;
                // pictureBox2_Click compares label6's text with listBoshStr and listBrandStr to
                // pick the search path.
                label6.Text = listBox1.Items[searchIndex].ToString();
            }
            listBox1.Visible = false;
        }

        private void listBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A row with no mapped language is ignored and the popup stays open.
            if (listBox2.SelectedIndex != -1 && lanIndexIndexDic.ContainsKey(listBox2.SelectedIndex))
            {
                lanIndex = lanIndexIndexDic[listBox2.SelectedIndex];
                listBox2.Visible = false;
                lanIsVisible = false;
                // Rebuilds every localized text, including the rows of listBox2 itself.
                SetLanText(lanIndex);
            }
        }

        private void listBox3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBox3.SelectedIndex != -1)
            {
                // Row 0 is 10 points and row 8 is 18, matching the sizes SetLanText lists.
                curFont = new Font(curFont.FontFamily, 10 + listBox3.SelectedIndex);
                SetListFont();
                label8.Text = curFont.Size.ToString() + fontSizeStr;
            }
            listBox3.Visible = false;
            fontIsVisible = false;
        }

        private void SettingButton_Click(object sender, EventArgs e)
        {
            styleMenu.Show(SettingButton, new Point(SettingButton.Width, 0));
        }

        private void blueStyleItem_Click(object sender, EventArgs e)
        {
            SetStyle(1);
        }

        private void greenStyleItem_Click(object sender, EventArgs e)
        {
            SetStyle(2);
        }

        /// <summary>
        /// Paints the window's button strip.
        /// </summary>
        private void SetButtonBkColor(Color color)
        {
            panel1.BackColor = color;
        }

        /// <summary>
        /// Keeps the search history (listBox5, newest first) in setting.ini.
        /// </summary>
        private void writeKey()
        {
            Files.FilesINI filesINI = new Files.FilesINI();
            for (int i = 0; i < 10; i++)
            {
                // All ten slots are written, so slots past the current history become "" and
                // MainForm_Load skips them.
                filesINI.INIWrite("key", i.ToString(), i < listBox5.Items.Count ? listBox5.Items[i].ToString() : "", SettingPath);
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void button5_Click(object sender, EventArgs e)
        {
            WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
        }

        /// <summary>
        /// Closing raises MainForm_FormClosed, which saves the settings and ends the process.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
