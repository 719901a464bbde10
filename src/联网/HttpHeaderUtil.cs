/*
 * Reads HTTP header data: a case-insensitive lookup in a header dictionary, and the MIME type and
 * charset parts of a Content-Type value. HttpRequest uses the lookup to find its Content-Type and
 * User-Agent headers.
 */
using System;
using System.Collections.Generic;

namespace 联网
{
    /// <summary>
    /// http头工具
    /// </summary>
    public class HttpHeaderUtil
    {
        /// <summary>
        /// 按名字(不区分大小写)取头, 不存在则返回默认值
        /// </summary>
        public static T getHeader<T>(Dictionary<string, T> headers, string name)
        {
            if (headers != null)
            {
                foreach (KeyValuePair<string, T> entry in headers)
                {
                    // Linear scan in enumeration order, so when keys differ only by case the first
                    // one enumerated wins; a null name throws here once the dictionary has an
                    // entry.
                    if (name.Equals(entry.Key, StringComparison.OrdinalIgnoreCase))
                    {
                        return entry.Value;
                    }
                }
            }
            // Also reached for a null dictionary; for list values default(T) is null.
            return default(T);
        }

        /// <summary>
        /// Content-Type的mime部分, 如 "text/html; charset=utf-8" 得 "text/html"
        /// </summary>
        public static string getContentTypeMime(List<string> contentTypes)
        {
            if (contentTypes == null || contentTypes.Count == 0 || contentTypes[0] == null)
            {
                return null;
            }
            // Only the first value is read; a value without ';' is returned whole, trimmed.
            return contentTypes[0].Split(';')[0].Trim();
        }

        /// <summary>
        /// Content-Type的charset, 没有则返回null
        /// </summary>
        public static string getCharset(string contentType)
        {
            if (contentType != null)
            {
                foreach (string part in contentType.Split(';'))
                {
                    string item = part.Trim();
                    if (item.StartsWith("charset=", StringComparison.OrdinalIgnoreCase))
                    {
                        // 8 is the length of "charset="; surrounding quotes and spaces are
                        // stripped, so charset="UTF-8" gives UTF-8 and "charset=" alone gives "".
                        return item.Substring(8).Trim('"', ' ');
                    }
                }
            }
            return null;
        }
    }
}
