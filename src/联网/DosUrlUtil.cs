using System.Collections.Generic;

namespace 联网
{
    /// <summary>
    /// 在线诊断url工具
    /// </summary>
    public class DosUrlUtil
    {
        /// <summary>
        /// 名值表带 diagnosticOnlineRestfulUrl 即为restful url
        /// </summary>
        public static bool isRestfulUrl(Dictionary<string, object> urlNameValueMap)
        {
            return urlNameValueMap != null && urlNameValueMap.ContainsKey("diagnosticOnlineRestfulUrl");
        }
    }
}
