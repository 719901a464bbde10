using Newtonsoft.Json.Linq;
using System;

namespace 联网
{
    /// <summary>
    /// http返回结果码信息
    /// </summary>
    public class HttpReturnCodeInfo
    {
        /// <summary>
        /// 返回code
        /// </summary>
        private int returnCode;

        /// <summary>
        /// 名字
        /// </summary>
        private string name;

        /// <summary>
        /// 原因
        /// </summary>
        private string reasonPhrase;

        /// <summary>
        /// 实例化
        /// </summary>
        /// <param name="returnCode">返回码</param>
        /// <param name="name">名字</param>
        /// <param name="reasonPhrase">原因</param>
        public HttpReturnCodeInfo(int returnCode, string name, string reasonPhrase)
        {
            this.returnCode = returnCode;
            this.name = name;
            this.reasonPhrase = reasonPhrase;
        }

        /// <summary>
        /// 得到返回码
        /// </summary>
        /// <returns>返回码</returns>
        public int getReturnCode()
        {
            return returnCode;
        }

        /// <summary>
        /// 得到返回码
        /// </summary>
        /// <returns>返回码字符串</returns>
        public string getReturnCodeStr()
        {
            // Numeric codes are sent as strings in the JSON "code" field.
            return returnCode.ToString();
        }

        /// <summary>
        /// 得到名
        /// </summary>
        /// <returns>名字</returns>
        public string getName()
        {
            return name;
        }

        /// <summary>
        /// 得到原因
        /// </summary>
        /// <returns>原因</returns>
        public string getReasonPhrase()
        {
            return reasonPhrase;
        }

        /// <summary>
        /// toString
        /// </summary>
        /// <returns>描述字符串</returns>
        public override string ToString()
        {
            return String.Concat("HttpReturnCodeInfo [returnCode=", returnCode.ToString(), ", name=", name, ", reasonPhrase=", reasonPhrase, "]");
        }

        /// <summary>
        /// 转为json字符串
        /// </summary>
        /// <returns>json字符串</returns>
        public string ToJsonStr()
        {
            // A status code of 0 is passed when no HTTP status applies, as on the internal-error
            // paths.
            return HttpReturnCodeUtil.toJsonStr(this, null, 0);
        }

        /// <summary>
        /// 转为json字符串
        /// </summary>
        /// <param name="httpStatusCode">http返回码</param>
        /// <returns>json字符串</returns>
        public string ToJsonStr(int httpStatusCode)
        {
            return HttpReturnCodeUtil.toJsonStr(this, null, httpStatusCode);
        }

        /// <summary>
        /// 转为json字符串
        /// </summary>
        /// <param name="detail">详情</param>
        /// <returns>json字符串</returns>
        public string ToJsonStr(string detail)
        {
            // Detail text alone uses a status of 0, as when the response object itself is null.
            return ToJsonStr(detail, 0);
        }

        /// <summary>
        /// 转为json字符串
        /// </summary>
        /// <param name="detail">详情</param>
        /// <param name="httpStatusCode">http返回码</param>
        /// <returns>json字符串</returns>
        public string ToJsonStr(string detail, int httpStatusCode)
        {
            return HttpReturnCodeUtil.toJsonStr(this, detail, httpStatusCode);
        }
    }
}
