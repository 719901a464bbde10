using Newtonsoft.Json.Linq;
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace 防盗编程器
{
    /// <summary>
    /// 登录服务(OpenID Connect)客户端: 令牌端点的 password 与 refresh_token 授权, 令牌中声明的读取,
    /// 以及服务地址表 url.json
    /// </summary>
    public class activation
    {
        public static string DEVICE_ID_SALT = 联网.deviceInfo.DEVICE_ID_SALT;

        public activation(bool showMessage)
        {
        }

        /// <summary>
        /// 服务地址表(json): 特征或服务名 -> 协议头+域名端口, 读自程序目录的 url.json
        /// </summary>
        public static string getUrlData()
        {
            return File.ReadAllText(Path.Combine(Application.StartupPath, "url.json"));
        }

        /// <summary>
        /// 用刷新令牌换新令牌; 成功返回0
        /// </summary>
        public int GetOidcLogin_refreshToken(ref string refreshToken, string sn, ref string accessToken, ref string id, ref string idToken)
        {
            if (string.IsNullOrEmpty(refreshToken))
            {
                return -1;
            }
            JObject reply = postToken(new NameValueCollection {
                { "grant_type", "refresh_token" }, { "refresh_token", refreshToken }, { "device_sn", sn } });
            return takeTokens(reply, ref accessToken, ref id, ref refreshToken, ref idToken);
        }

        /// <summary>
        /// 用户名密码登录; 成功返回0
        /// </summary>
        public static int GetOidcLogin_password(string username, string password, string sn, ref string accessToken, ref string id,
            ref string refreshToken, ref string idToken, string title)
        {
            JObject reply = postToken(new NameValueCollection {
                { "grant_type", "password" }, { "username", username }, { "password", password }, { "device_sn", sn } });
            if (reply == null)
            {
                log4netTest.LogHelper.LogError(title + ": password login refused");
            }
            return takeTokens(reply, ref accessToken, ref id, ref refreshToken, ref idToken);
        }

        private static int takeTokens(JObject reply, ref string accessToken, ref string id, ref string refreshToken, ref string idToken)
        {
            if (reply == null || reply["access_token"] == null)
            {
                return -1;
            }
            accessToken = reply["access_token"].ToString();
            id = reply["id_token"] == null ? "" : reply["id_token"].ToString();
            idToken = id;
            if (reply["refresh_token"] != null)
            {
                refreshToken = reply["refresh_token"].ToString();
            }
            return 0;
        }

        private static JObject postToken(NameValueCollection form)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    byte[] reply = client.UploadValues(联网.DosUrlConfig.getUrlByKey("oidc") + "/token", form);
                    return JObject.Parse(Encoding.UTF8.GetString(reply));
                }
            }
            catch (Exception ex)
            {
                log4netTest.LogHelper.LogError("token endpoint", ex);
                return null;
            }
        }

        /// <summary>
        /// 序列号对应的账号(用户名可带通配符 *), 密码与代理商代码的前3位; 成功返回0
        /// </summary>
        public static int getAccountBySn(string sn, ref string username, ref string password, ref string agencyCodeFirst3, string text)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    string url = 联网.DosUrlConfig.getUrlByKey("oidc") + "/account?sn=" + Uri.EscapeDataString(sn);
                    JObject account = JObject.Parse(Encoding.UTF8.GetString(client.DownloadData(url)));
                    username = (string)account["username"];
                    password = (string)account["password"] ?? "";
                    string agencyCode = (string)account["agencyCode"] ?? "";
                    agencyCodeFirst3 = agencyCode.Length > 3 ? agencyCode.Substring(0, 3) : agencyCode;
                    return 0;
                }
            }
            catch (Exception ex)
            {
                log4netTest.LogHelper.LogError(text, ex);
                return -1;
            }
        }

        /// <summary>
        /// 把当前访问令牌及其 jwi、exp、cc 交给主界面(设备库经 CGetAccessTokenAndJwiCC 取用)
        /// </summary>
        public static void setAccessTokenAndJwi(string accessToken, string jwi)
        {
            MainForm.curAccessToken = accessToken;
            string tokenJwi = "";
            long exp = 0;
            getJwiFromAccessToken(accessToken, ref tokenJwi, ref exp);
            MainForm.SetAccessTokenAndJwi(jwi, exp, getccFromIdToken(MainForm.curIdToken));
        }

        /// <summary>
        /// 访问令牌(JWT)载荷中的 jwi 与 exp; 成功返回0
        /// </summary>
        public static int getJwiFromAccessToken(string accessToken, ref string jwi, ref long exp)
        {
            JObject payload = getPayload(accessToken);
            if (payload == null)
            {
                return -1;
            }
            jwi = (string)payload["jwi"] ?? "";
            exp = payload["exp"] == null ? 0 : (long)payload["exp"];
            return 0;
        }

        /// <summary>
        /// 身份令牌(JWT)载荷中的 cc, 没有则返回""
        /// </summary>
        public static string getccFromIdToken(string idToken)
        {
            JObject payload = getPayload(idToken);
            return payload == null ? "" : (string)payload["cc"] ?? "";
        }

        private static JObject getPayload(string jwt)
        {
            string[] parts = (jwt ?? "").Split('.');
            if (parts.Length < 2)
            {
                return null;
            }
            try
            {
                string base64 = parts[1].Replace('-', '+').Replace('_', '/');
                base64 = base64.PadRight(base64.Length + (4 - base64.Length % 4) % 4, '=');
                return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(base64)));
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
