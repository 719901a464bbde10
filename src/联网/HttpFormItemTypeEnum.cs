/*
 * Two-valued enumeration of form item kinds, "text" and "file". The lookup trims the input,
 * compares it case-insensitively, and falls back to the caller's default when nothing matches.
 */
using System;

namespace 联网
{
    public class HttpFormItemTypeEnum
    {
        public static readonly HttpFormItemTypeEnum TEXT = new HttpFormItemTypeEnum("text");
        public static readonly HttpFormItemTypeEnum FILE = new HttpFormItemTypeEnum("file");

        private string httpFormItemType;

        private HttpFormItemTypeEnum(string httpFormItemType)
        {
            this.httpFormItemType = httpFormItemType;
        }

        public string getHttpFormItemType()
        {
            return httpFormItemType;
        }

        public static HttpFormItemTypeEnum toHttpReturnTypeEnum(string httpFormItemType)
        {
            return toHttpReturnTypeEnum(httpFormItemType, null);
        }
        public static HttpFormItemTypeEnum toHttpReturnTypeEnum(string httpFormItemType, HttpFormItemTypeEnum defaultValue)
        {
            // A null argument reaches Trim directly, so it throws NullReferenceException instead
            // of returning the default.
            httpFormItemType = httpFormItemType.Trim();
            HttpFormItemTypeEnum enumValue = defaultValue;
            if ("".Equals(httpFormItemType))
            {
                return enumValue;
            }
            HttpFormItemTypeEnum[] arr = { TEXT, FILE };

            int i = 0;
            int length = arr.Length;
            while (i < length)
            {
                HttpFormItemTypeEnum value = arr[i];
                if (value.getHttpFormItemType().Equals(httpFormItemType, StringComparison.OrdinalIgnoreCase))
                {
                    // " FILE " trims to "FILE" and returns FILE at once. Blank input gives the
                    // default, or null from the one-argument overload.
                    return value;
                }
                ++i;
            }

            return enumValue;
        }
    }
}
