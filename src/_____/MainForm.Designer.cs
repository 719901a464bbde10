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

        public static 联网.AccessIdAndSignKeyInfo accessIdAndSignKeyInfo;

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
            byte[] returnContent = new byte[1];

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

                string hostUrl = "https://diagnostic.service.example";//在线诊断分组 配置参数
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
                    returnJSONObject["messsage"] = 联网.HttpReturnCodeUtil.OK.getReasonPhrase();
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
                            if (已认证返回码 != 1000200) //1000200	OK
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
    }
}
