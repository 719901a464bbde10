/*
 * Models request types as fixed instances of a class with a private constructor, so no other value
 * can be created; its only value, URL_ONLY, carries the text "urlOnly", read back with
 * getRequestType.
 */
using System;

namespace 联网
{
    /// <summary>
    /// 请求类型: URL_ONLY 只返回构建好的url, 不发送
    /// </summary>
    public class DosRequestTypeEnum
    {
        public static readonly DosRequestTypeEnum URL_ONLY = new DosRequestTypeEnum("urlOnly");

        private string requestType;

        private DosRequestTypeEnum(string requestType)
        {
            this.requestType = requestType;
        }

        public string getRequestType()
        {
            return requestType;
        }
    }
}
