/*
 * Defines the result codes the client reports and turns one into JSON text. The codes are static
 * instances collected in a private array, which get searches by number. toJsonStr writes a chosen
 * code with its message, an optional detail and the HTTP status.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace 联网
{
    /// <summary>
    /// http返回结果码
    /// </summary>
    public class HttpReturnCodeUtil
    {
        public static readonly HttpReturnCodeInfo OK = new HttpReturnCodeInfo(1000200, "OK", "OK");
        public static readonly HttpReturnCodeInfo INTERNAL_SERVER_ERROR = new HttpReturnCodeInfo(1000500, "INTERNAL_SERVER_ERROR", "Internal Server Error");
        public static readonly HttpReturnCodeInfo PARAMETER_FORMAT_ERROR = new HttpReturnCodeInfo(1000601, "PARAMETER_FORMAT_ERROR", "Parameter Format Error");
        public static readonly HttpReturnCodeInfo MISSING_REQUIRED_PARAMETER_ERROR = new HttpReturnCodeInfo(1000602, "MISSING_REQUIRED_PARAMETER_ERROR", "Missing Required Parameter");
        public static readonly HttpReturnCodeInfo UNKNOWN_ERROR = new HttpReturnCodeInfo(1000999, "UNKNOWN_ERROR", "Unknown Error");

        /// <summary>
        /// Static fields initialise in textual order, so this array must follow the fields it
        /// lists, or it would hold nulls. get can only find a new code once it is added here.
        /// </summary>
        private static readonly HttpReturnCodeInfo[] values = { OK, INTERNAL_SERVER_ERROR, PARAMETER_FORMAT_ERROR, MISSING_REQUIRED_PARAMETER_ERROR, UNKNOWN_ERROR };

        /// <summary>
        /// 按返回码查找, 不存在则返回null
        /// </summary>
        public static HttpReturnCodeInfo get(int returnCode)
        {
            // Linear search; an unknown number such as 1000404 gives null.
            foreach (HttpReturnCodeInfo info in values)
            {
                if (info.getReturnCode() == returnCode)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// 转为json字符串: code, message, detail(有则带), httpStatusCode
        /// </summary>
        public static string toJsonStr(HttpReturnCodeInfo info, string detail, int httpStatusCode)
        {
            // info must not be null; JObject.ToString writes indented, multi-line JSON.
            JObject json = new JObject();
            json["code"] = info.getReturnCodeStr();
            json["message"] = info.getReasonPhrase();
            // A null detail leaves the key out, while an empty string keeps it.
            if (detail != null)
            {
                json["detail"] = detail;
            }
            json["httpStatusCode"] = httpStatusCode;
            return json.ToString();
        }
    }
}
