/*
 * Enumeration of three header-name styles with a lookup from text to instance. The constructor is
 * public, but the lookup only returns members of the values array or the caller's default.
 */
using System;

namespace 联网
{
    public class HttpHeaderNameTypeEnum
    {
        public static HttpHeaderNameTypeEnum COMMON = new HttpHeaderNameTypeEnum("Common");
        public static HttpHeaderNameTypeEnum LOWER_CASE = new HttpHeaderNameTypeEnum("LowerCase");
        public static HttpHeaderNameTypeEnum ORIGINAL = new HttpHeaderNameTypeEnum("original");

        private string headerNameType;

        /// <summary>
        /// Static initialisers run in textual order, so this array must come after the three
        /// fields; declared earlier, it would hold nulls.
        /// </summary>
        public static HttpHeaderNameTypeEnum[] values = { COMMON, LOWER_CASE, ORIGINAL };

        public HttpHeaderNameTypeEnum(string headerNameType)
        {
            this.headerNameType = headerNameType;
        }

        public string getHeaderNameType()
        {
            return headerNameType;
        }

        public static HttpHeaderNameTypeEnum toHttpHeaderNameTypeEnum(string headerNameType)
        {
            return toHttpHeaderNameTypeEnum(headerNameType, null);
        }
        public static HttpHeaderNameTypeEnum toHttpHeaderNameTypeEnum(string headerNameType, HttpHeaderNameTypeEnum defaultValue)
        {
            // Null and blank names both give the default. "lowercase" matches LOWER_CASE and
            // "ORIGINAL" matches ORIGINAL.
            headerNameType = headerNameType == null ? "" : headerNameType.Trim();
            HttpHeaderNameTypeEnum enumValue = defaultValue;
            if ("".Equals(headerNameType))
            {
                return enumValue;
            }
            int i = 0;
            int length = values.Length;
            while (i < length)
            {
                if (values[i].getHeaderNameType().Equals(headerNameType, StringComparison.OrdinalIgnoreCase))
                {
                    enumValue = values[i];
                    break;
                }
                ++i;
            }
            return enumValue;
        }
    }
}
