using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace 防盗编程器
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        // 用于存储每个task的ID号和TaskID的截至日期
        private Dictionary<uint, long> TaskIdOverdueDic;


        public static long getTimeStamp()
        {
            System.DateTime dtNow = System.DateTime.Now;
            long curTime = (long)(dtNow.ToUniversalTime() - new System.DateTime(1970, 1, 1)).TotalMilliseconds;
            return curTime;
        }
        public static int DosSend(string jsonStr)
        {
            联网.DosHttpRequest dosHttpRequest = parseDosRequestJson(jsonStr);
            string tokenStr = "Bearer " + accessIdAndSignKeyInfo.getAccssToken();
            dosHttpRequest.addHeader(联网.HttpHeaders.AUTHORIZATION, tokenStr);
            dosHttpRequest.addHeader(联网.HttpHeaders.USER_AGENT, 联网.deviceInfo.getUserAgent());

            string hostUrl = 联网.DosUrlConfig.getUrlByKey(dosHttpRequest.getDiagnosticOnlineUrlFeature());
            if ("" == hostUrl)
            {
                hostUrl = "https://diagnostic.service.example";
            }
            log4netTest.LogHelper.LogDebug("param:" + jsonStr);
            byte[] returnContent = send(dosHttpRequest);
            if (returnContent != null)
            {
                ImmoProgClass.setDosRequestBackText(returnContent, returnContent.Length);
            }
            else
            {
                ImmoProgClass.setDosRequestBackText(returnContent, 0);
            }
            return 0;
        }

        public static byte[] send(联网.DosHttpRequest dosHttpRequest)
        {
            log4netTest.LogHelper.LogDebug("send");
            string Url = null;
            byte[] returnContent = null;

            try
            {
                if (dosHttpRequest == null)
                {
                    log4netTest.LogHelper.LogError("dosHttpRequest is null");
                    return System.Text.Encoding.UTF8.GetBytes(联网.HttpReturnCodeUtil.MISSING_REQUIRED_PARAMETER_ERROR.ToJsonStr("dosHttpRequest=null"));
                }
                if (联网.HttpReturnTypeEnum.FILE.getHttpReturnType().Equals(dosHttpRequest.getExpectReturnType(), StringComparison.OrdinalIgnoreCase)
                    && !联网.DosHttpBusiness.IsReturnFilePathOk(dosHttpRequest.getReturnFilePath()))
                {
                    log4netTest.LogHelper.LogError("returnFilePath Format Error");
                    return System.Text.Encoding.UTF8.GetBytes(联网.HttpReturnCodeUtil.PARAMETER_FORMAT_ERROR.ToJsonStr("returnFilePath Format Error: " + dosHttpRequest.getReturnFilePath()));
                }

                string serviceCode = dosHttpRequest.getServiceCode();
                string bizCode = dosHttpRequest.getBizCode();
                string serviceVersion = dosHttpRequest.getServiceVersion();

                string hostUrl = 联网.DosUrlConfig.getUrlByKey(dosHttpRequest.getDiagnosticOnlineUrlFeature());//在线诊断分组 配置参数
                if ("" == hostUrl)
                {
                    hostUrl = "https://diagnostic.service.example";
                }
                string SN = accessIdAndSignKeyInfo.getSerialNum();
                string messageBase64 = "";
                string signMessage = "";
                bool onlyReturnUrl = true;
                联网.HttpRequest request = 联网.HttpRequestAndDosHttpRequestUtil.toHttpRequest(dosHttpRequest, onlyReturnUrl, hostUrl, SN, messageBase64, signMessage, accessIdAndSignKeyInfo);
                if (request != null)
                {
                    Url = request.getUrl();
                    log4netTest.LogHelper.LogDebug("Url:" + Url);
                }
                联网.HttpResponse response = null;
                if (联网.DosRequestTypeEnum.URL_ONLY.getRequestType().Equals(dosHttpRequest.getRequestType(),StringComparison.OrdinalIgnoreCase))
                {
                    JObject returnJSONObject = new JObject();
                    returnJSONObject["code"] = 联网.HttpReturnCodeUtil.OK.getReturnCodeStr();
                    returnJSONObject["message"] = 联网.HttpReturnCodeUtil.OK.getReasonPhrase();
                    JArray dataJSONArray = new JArray();
                    dataJSONArray.Add(request.getUrl());
                    returnJSONObject["data"] = dataJSONArray;
                    log4netTest.LogHelper.LogDebug("URL_ONLY");
                    return System.Text.Encoding.UTF8.GetBytes(returnJSONObject.ToString());
                }

                try
                {
                    log4netTest.LogHelper.LogDebug("try send");
                    联网.HttpBase httpBase = new 联网.HttpBase(request);
                    response = httpBase.send();
                    if (log4netTest.LogHelper.IsDebugEnabled())
                    {
                        log4netTest.LogHelper.LogDebug("request header:" + System.Text.RegularExpressions.Regex.Replace(request.getHeaderString() ?? "", "Bearer\\s+\\S+", "Bearer ***"));
                        log4netTest.LogHelper.LogDebug("response:" + response.ToString());
                    }
                    returnContent = 联网.HttpResponseConverter.aiConvert(response);
                    if (returnContent != null)
                    {
                        try
                        {
                            dynamic returnJSONObject = Newtonsoft.Json.JsonConvert.DeserializeObject(System.Text.Encoding.UTF8.GetString(returnContent));
                            long 已认证返回码 = returnJSONObject.code;
                            if (已认证返回码 != 联网.HttpReturnCodeUtil.OK.getReturnCode())
                            {
                                log4netTest.LogHelper.LogError(System.Text.Encoding.UTF8.GetString(returnContent));
                            }
                            else if (log4netTest.LogHelper.IsDebugEnabled())
                            {
                                log4netTest.LogHelper.LogDebug(System.Text.Encoding.UTF8.GetString(returnContent));
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        log4netTest.LogHelper.LogError("aiConvert return null");
                    }
                }
                catch (Exception ex)
                {
                    log4netTest.LogHelper.LogError("httpBase.sendUrl", ex);
                }
            }
            catch (Exception ex)
            {
                log4netTest.LogHelper.LogError("send", ex);
            }

            return returnContent;
        }

        private int LoadTaskIdOverdue()
        {
            string LocalInforData = "";
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(102400);  // 'Att.分配指定的内存空间
            int lpDataLen = 0;
            int ret = 111;
            {
                //取得配置文件
                ret = ImmoProgClass.GetTaskIDConfig(stringBuilder, ref lpDataLen);
                if (1 == ret)
                {
                    LocalInforData = stringBuilder.ToString();
                }
            }
            try
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml(LocalInforData);
                System.Xml.XmlNode tempNode = xmlDoc.FirstChild.FirstChild;

                while (tempNode != null)
                {
                    string tempStr = tempNode.SelectSingleNode("TaskID").InnerText;

                    string[] overTime = tempNode.SelectSingleNode("Overdue").InnerText.Split('-');

                    if (overTime.Length >= 3)
                    {
                        uint TaskID = Convert.ToUInt32(tempStr, 16);
                        long TaskOverdue = (new System.DateTime(Convert.ToInt32(overTime[0]), Convert.ToInt32(overTime[1]), Convert.ToInt32(overTime[2])).Ticks - 621355968000000000) / 10000000;

                        if (TaskIdOverdueDic.ContainsKey(TaskID) == false)
                        {
                            TaskIdOverdueDic.Add(TaskID, TaskOverdue);
                        }
                    }
                    tempNode = tempNode.NextSibling;

                }

            }
            catch (Exception ex)
            {
                log4netTest.LogHelper.LogError("", ex);
            }
            /* 设置本地检测时间 防止检测时间比服务端早导致失败 */
            ImmoProgClass.SetDateConfig("2024-12-31", false);
            return 0;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.PlatformButton = new TestButton.FuncRoundButton();
            this.DealDataButton = new TestButton.FuncRoundButton();
            this.SettingButton = new TestButton.FuncRoundButton();
            this.button1 = new TestButton.FuncRoundButton();
            this.button2 = new TestButton.FuncRoundButton();
            this.button3 = new TestButton.FuncRoundButton();
            this.label5 = new System.Windows.Forms.Label();
            this.button4 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label7 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.listBox2 = new System.Windows.Forms.ListBox();
            this.listBox3 = new System.Windows.Forms.ListBox();
            this.listBox5 = new System.Windows.Forms.ListBox();
            this.BrandListBox = new System.Windows.Forms.ListBox();
            this.modelListBox = new System.Windows.Forms.ListBox();
            this.engineListBox = new System.Windows.Forms.ListBox();
            this.ecuListBox = new System.Windows.Forms.ListBox();
            this.styleMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.blueStyleItem = new System.Windows.Forms.ToolStripMenuItem();
            this.greenStyleItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.styleMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(62)))), ((int)(((byte)(112)))));
            this.panel1.Controls.Add(this.PlatformButton);
            this.panel1.Controls.Add(this.DealDataButton);
            this.panel1.Controls.Add(this.SettingButton);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.button3);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Size = new System.Drawing.Size(180, 640);
            this.panel1.Click += new System.EventHandler(this.panel1_Click);
            // 
            // PlatformButton
            // 
            this.PlatformButton.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F);
            this.PlatformButton.Location = new System.Drawing.Point(12, 70);
            this.PlatformButton.Size = new System.Drawing.Size(156, 46);
            this.PlatformButton.MouseEnter += new System.EventHandler(this.roundButton_MouseEnter);
            this.PlatformButton.MouseLeave += new System.EventHandler(this.roundButton_MouseLeave);
            // 
            // DealDataButton
            // 
            this.DealDataButton.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F);
            this.DealDataButton.Location = new System.Drawing.Point(12, 128);
            this.DealDataButton.Size = new System.Drawing.Size(156, 46);
            this.DealDataButton.MouseEnter += new System.EventHandler(this.roundButton_MouseEnter);
            this.DealDataButton.MouseLeave += new System.EventHandler(this.roundButton_MouseLeave);
            // 
            // SettingButton
            // 
            this.SettingButton.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F);
            this.SettingButton.Location = new System.Drawing.Point(12, 186);
            this.SettingButton.Size = new System.Drawing.Size(156, 46);
            this.SettingButton.Click += new System.EventHandler(this.SettingButton_Click);
            this.SettingButton.MouseEnter += new System.EventHandler(this.roundButton_MouseEnter);
            this.SettingButton.MouseLeave += new System.EventHandler(this.roundButton_MouseLeave);
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F);
            this.button1.Location = new System.Drawing.Point(12, 244);
            this.button1.Size = new System.Drawing.Size(156, 46);
            this.button1.MouseEnter += new System.EventHandler(this.roundButton_MouseEnter);
            this.button1.MouseLeave += new System.EventHandler(this.roundButton_MouseLeave);
            // 
            // button2
            // 
            this.button2.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F);
            this.button2.Location = new System.Drawing.Point(12, 302);
            this.button2.Size = new System.Drawing.Size(156, 46);
            this.button2.MouseEnter += new System.EventHandler(this.roundButton_MouseEnter);
            this.button2.MouseLeave += new System.EventHandler(this.roundButton_MouseLeave);
            // 
            // button3
            // 
            this.button3.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F);
            this.button3.Location = new System.Drawing.Point(12, 360);
            this.button3.Size = new System.Drawing.Size(156, 46);
            this.button3.MouseEnter += new System.EventHandler(this.roundButton_MouseEnter);
            this.button3.MouseLeave += new System.EventHandler(this.roundButton_MouseLeave);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft YaHei", 13F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(196, 12);
            this.label5.Size = new System.Drawing.Size(600, 32);
            // 
            // button4
            // 
            this.button4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button4.BackgroundImage = global::防盗编程器.Properties.Resources.操作键_隐藏_2x;
            this.button4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.button4.FlatAppearance.BorderSize = 0;
            this.button4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button4.Location = new System.Drawing.Point(880, 8);
            this.button4.Size = new System.Drawing.Size(35, 31);
            this.button4.Text = "_";
            this.button4.Click += new System.EventHandler(this.button4_Click);
            this.button4.MouseEnter += new System.EventHandler(this.button4_MouseEnter);
            this.button4.MouseLeave += new System.EventHandler(this.button4_MouseLeave);
            // 
            // button5
            // 
            this.button5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button5.BackgroundImage = global::防盗编程器.Properties.Resources.操作键_放大_2x;
            this.button5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.button5.FlatAppearance.BorderSize = 0;
            this.button5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button5.Location = new System.Drawing.Point(918, 8);
            this.button5.Size = new System.Drawing.Size(35, 31);
            this.button5.Text = "□";
            this.button5.Click += new System.EventHandler(this.button5_Click);
            this.button5.MouseEnter += new System.EventHandler(this.button5_MouseEnter);
            this.button5.MouseLeave += new System.EventHandler(this.button5_MouseLeave);
            // 
            // button6
            // 
            this.button6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button6.BackgroundImage = global::防盗编程器.Properties.Resources.操作键_删除_2x;
            this.button6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.button6.FlatAppearance.BorderSize = 0;
            this.button6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button6.Location = new System.Drawing.Point(956, 8);
            this.button6.Size = new System.Drawing.Size(35, 31);
            this.button6.Text = "×";
            this.button6.Click += new System.EventHandler(this.button6_Click);
            this.button6.MouseEnter += new System.EventHandler(this.button6_MouseEnter);
            this.button6.MouseLeave += new System.EventHandler(this.button6_MouseLeave);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(196, 64);
            this.label1.Size = new System.Drawing.Size(80, 26);
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label6.Location = new System.Drawing.Point(280, 64);
            this.label6.Size = new System.Drawing.Size(120, 26);
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label6.Click += new System.EventHandler(this.label6_Click);
            // 
            // textBox1
            // 
            this.textBox1.Font = new System.Drawing.Font("Microsoft YaHei", 11F);
            this.textBox1.Location = new System.Drawing.Point(406, 64);
            this.textBox1.Size = new System.Drawing.Size(300, 26);
            this.textBox1.Click += new System.EventHandler(this.textBox1_Click);
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // pictureBox6
            // 
            this.pictureBox6.BackColor = System.Drawing.Color.Gainsboro;
            this.pictureBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox6.Location = new System.Drawing.Point(710, 64);
            this.pictureBox6.Size = new System.Drawing.Size(26, 26);
            this.pictureBox6.Visible = false;
            this.pictureBox6.Click += new System.EventHandler(this.pictureBox6_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Gainsboro;
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox2.Location = new System.Drawing.Point(740, 64);
            this.pictureBox2.Size = new System.Drawing.Size(26, 26);
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            this.pictureBox2.DoubleClick += new System.EventHandler(this.pictureBox2_DoubleClick);
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.Color.Gainsboro;
            this.pictureBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox4.Location = new System.Drawing.Point(780, 64);
            this.pictureBox4.Size = new System.Drawing.Size(26, 26);
            this.pictureBox4.Click += new System.EventHandler(this.pictureBox4_Click);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(808, 64);
            this.label7.Size = new System.Drawing.Size(90, 26);
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.Color.Gainsboro;
            this.pictureBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox5.Location = new System.Drawing.Point(900, 64);
            this.pictureBox5.Size = new System.Drawing.Size(26, 26);
            this.pictureBox5.Click += new System.EventHandler(this.pictureBox5_Click);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(928, 64);
            this.label8.Size = new System.Drawing.Size(70, 26);
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(196, 104);
            this.label2.Size = new System.Drawing.Size(700, 24);
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(280, 90);
            this.listBox1.Size = new System.Drawing.Size(120, 44);
            this.listBox1.Visible = false;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // listBox2
            // 
            this.listBox2.Location = new System.Drawing.Point(780, 90);
            this.listBox2.Size = new System.Drawing.Size(118, 80);
            this.listBox2.Visible = false;
            this.listBox2.SelectedIndexChanged += new System.EventHandler(this.listBox2_SelectedIndexChanged);
            // 
            // listBox3
            // 
            this.listBox3.Location = new System.Drawing.Point(900, 90);
            this.listBox3.Size = new System.Drawing.Size(98, 160);
            this.listBox3.Visible = false;
            this.listBox3.SelectedIndexChanged += new System.EventHandler(this.listBox3_SelectedIndexChanged);
            // 
            // listBox5
            // 
            this.listBox5.Location = new System.Drawing.Point(406, 90);
            this.listBox5.Size = new System.Drawing.Size(300, 160);
            this.listBox5.Visible = false;
            this.listBox5.SelectedIndexChanged += new System.EventHandler(this.listBox5_SelectedIndexChanged);
            // 
            // BrandListBox
            // 
            this.BrandListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.BrandListBox.IntegralHeight = false;
            this.BrandListBox.Location = new System.Drawing.Point(196, 136);
            this.BrandListBox.Size = new System.Drawing.Size(192, 490);
            this.BrandListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.unitListBox_DrawItem);
            this.BrandListBox.SelectedIndexChanged += new System.EventHandler(this.BrandListBox_SelectedIndexChanged);
            // 
            // modelListBox
            // 
            this.modelListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.modelListBox.IntegralHeight = false;
            this.modelListBox.Location = new System.Drawing.Point(396, 136);
            this.modelListBox.Size = new System.Drawing.Size(192, 490);
            this.modelListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.unitListBox_DrawItem);
            this.modelListBox.SelectedIndexChanged += new System.EventHandler(this.modelListBox_SelectedIndexChanged);
            // 
            // engineListBox
            // 
            this.engineListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.engineListBox.IntegralHeight = false;
            this.engineListBox.Location = new System.Drawing.Point(596, 136);
            this.engineListBox.Size = new System.Drawing.Size(192, 490);
            this.engineListBox.Click += new System.EventHandler(this.engineListBox_Click);
            this.engineListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.unitListBox_DrawItem);
            // 
            // ecuListBox
            // 
            this.ecuListBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.ecuListBox.IntegralHeight = false;
            this.ecuListBox.Location = new System.Drawing.Point(796, 136);
            this.ecuListBox.Size = new System.Drawing.Size(192, 490);
            this.ecuListBox.Click += new System.EventHandler(this.ecuListBox_Click);
            this.ecuListBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.unitListBox_DrawItem);
            // 
            // styleMenu
            // 
            this.styleMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.blueStyleItem,
            this.greenStyleItem});
            // 
            // blueStyleItem
            // 
            this.blueStyleItem.AutoSize = false;
            this.blueStyleItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(121)))), ((int)(((byte)(211)))));
            this.blueStyleItem.Size = new System.Drawing.Size(120, 26);
            this.blueStyleItem.Click += new System.EventHandler(this.blueStyleItem_Click);
            // 
            // greenStyleItem
            // 
            this.greenStyleItem.AutoSize = false;
            this.greenStyleItem.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(208)))), ((int)(((byte)(78)))));
            this.greenStyleItem.Size = new System.Drawing.Size(120, 26);
            this.greenStyleItem.Click += new System.EventHandler(this.greenStyleItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1000, 640);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.listBox5);
            this.Controls.Add(this.listBox2);
            this.Controls.Add(this.listBox3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.pictureBox6);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.BrandListBox);
            this.Controls.Add(this.modelListBox);
            this.Controls.Add(this.engineListBox);
            this.Controls.Add(this.ecuListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.Click += new System.EventHandler(this.MainForm_Click);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.styleMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private TestButton.FuncRoundButton PlatformButton;
        private TestButton.FuncRoundButton DealDataButton;
        private TestButton.FuncRoundButton SettingButton;
        private TestButton.FuncRoundButton button1;
        private TestButton.FuncRoundButton button2;
        private TestButton.FuncRoundButton button3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.ListBox listBox2;
        private System.Windows.Forms.ListBox listBox3;
        private System.Windows.Forms.ListBox listBox5;
        private System.Windows.Forms.ListBox BrandListBox;
        private System.Windows.Forms.ListBox modelListBox;
        private System.Windows.Forms.ListBox engineListBox;
        private System.Windows.Forms.ListBox ecuListBox;
        private System.Windows.Forms.ContextMenuStrip styleMenu;
        private System.Windows.Forms.ToolStripMenuItem blueStyleItem;
        private System.Windows.Forms.ToolStripMenuItem greenStyleItem;
    }
}
