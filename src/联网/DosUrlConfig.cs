using Newtonsoft.Json.Linq;

namespace 联网
{
    /// <summary>
    /// 在线诊断服务地址 (按特征取 activation.getUrlData 的url表)
    /// </summary>
    public class DosUrlConfig
    {
        /// <summary>
        /// 特征对应的协议头+域名端口, 不存在则返回""
        /// </summary>
        public static string getUrlByKey(string key)
        {
            JObject urls = JObject.Parse(防盗编程器.activation.getUrlData());
            JToken url = key == null ? null : urls[key];
            return url == null ? "" : url.ToString();
        }
    }
}
