/*
 * Enumeration of how a reply body can be returned: void, text, byte array, three base64 variants,
 * stream or file. The lookup first tries the exact names case-insensitively, then two spelling
 * aliases for the byte array. Otherwise it returns the caller's default.
 */
using System;

namespace 联网
{
    public class HttpReturnTypeEnum
    {
        public static readonly HttpReturnTypeEnum VOID = new HttpReturnTypeEnum("void");
        public static readonly HttpReturnTypeEnum TEXT = new HttpReturnTypeEnum("text");
        public static readonly HttpReturnTypeEnum BYTE_ARR = new HttpReturnTypeEnum("byte[]");
        public static readonly HttpReturnTypeEnum BASE64_BASIC = new HttpReturnTypeEnum("base64Basic");
        public static readonly HttpReturnTypeEnum BASE64_MIME = new HttpReturnTypeEnum("base64Mime");
        public static readonly HttpReturnTypeEnum BASE64_URL = new HttpReturnTypeEnum("base64Url");
        public static readonly HttpReturnTypeEnum INPUT_STREAM = new HttpReturnTypeEnum("inputStream");
        public static readonly HttpReturnTypeEnum FILE = new HttpReturnTypeEnum("file");

        private string httpReturnType;

        private HttpReturnTypeEnum(string httpReturnType)
        {
            this.httpReturnType = httpReturnType;
        }

        public string getHttpReturnType()
        {
            return httpReturnType;
        }

        public static HttpReturnTypeEnum toHttpReturnTypeEnum(string httpReturnType)
        {
            // Without a default, blank or unknown names yield null.
            return toHttpReturnTypeEnum(httpReturnType, null);
        }
        public static HttpReturnTypeEnum toHttpReturnTypeEnum(string httpReturnType, HttpReturnTypeEnum defaultValue)
        {
            // A null argument reaches Trim directly and throws NullReferenceException; it never
            // reaches the default.
            httpReturnType = httpReturnType.Trim();
            HttpReturnTypeEnum enumValue = defaultValue;
            if ("".Equals(httpReturnType))
            {
                return enumValue;
            }
            HttpReturnTypeEnum[] arr = {
                                           VOID,
                                           TEXT,
                                           BYTE_ARR,
                                           BASE64_BASIC,
                                           BASE64_MIME,
                                           BASE64_URL,
                                           INPUT_STREAM,
                                           FILE
                                       };
            int i = 0;
            int length = arr.Length;
            while (i < length)
            {
                HttpReturnTypeEnum value = arr[i];
                if (value.getHttpReturnType().Equals(httpReturnType, StringComparison.OrdinalIgnoreCase))
                {
                    // Returns on the first match, so "FILE" gives FILE without checking the
                    // aliases.
                    return value;
                }
                ++i;
            }
            // The aliases are checked only after the exact loop. BYTE_ARR's own text is "byte[]",
            // so "byte_arr" and "byteArr" would otherwise miss it.
            if ("byte_arr".Equals(httpReturnType, StringComparison.OrdinalIgnoreCase) ||
                "byteArr".Equals(httpReturnType, StringComparison.OrdinalIgnoreCase))
            {
                return BYTE_ARR;
            }
            return enumValue;
        }
    }
}
