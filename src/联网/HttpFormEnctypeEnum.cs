/*
 * A type-safe enumeration of content types. The private constructor means only the nine static
 * instances ever exist, so callers can compare them by reference. toHttpFormEnctypeEnum maps text
 * back to an instance by trimmed, case-insensitive comparison with each MIME string. It returns
 * the caller's default when the text is null, blank or matches none.
 */
using System;

namespace 联网
{
    public class HttpFormEnctypeEnum
    {
        public static readonly HttpFormEnctypeEnum APPLICATION = new HttpFormEnctypeEnum("application/x-www-form-urlencoded");
        public static readonly HttpFormEnctypeEnum MULTIPART = new HttpFormEnctypeEnum("multipart/form-data");
        public static readonly HttpFormEnctypeEnum BINARY = new HttpFormEnctypeEnum("application/octet-stream");
        public static readonly HttpFormEnctypeEnum JSON = new HttpFormEnctypeEnum("application/json");
        public static readonly HttpFormEnctypeEnum XML = new HttpFormEnctypeEnum("text/xml");
        public static readonly HttpFormEnctypeEnum HTML = new HttpFormEnctypeEnum("text/html");
        public static readonly HttpFormEnctypeEnum PLAIN = new HttpFormEnctypeEnum("text/plain");
        public static readonly HttpFormEnctypeEnum PDF = new HttpFormEnctypeEnum("application/pdf");
        public static readonly HttpFormEnctypeEnum DOWNLOAD = new HttpFormEnctypeEnum("application/x-download");

        private string mime;

        private HttpFormEnctypeEnum(string mime)
        {
            this.mime = mime;
        }

        public string getMime()
        {
            return mime;
        }

        public static HttpFormEnctypeEnum toHttpFormEnctypeEnum(string name)
        {
            // With no default supplied, any unmatched or blank name yields null, so callers must
            // check for it.
            return toHttpFormEnctypeEnum(name, null);
        }
        public static HttpFormEnctypeEnum toHttpFormEnctypeEnum(string name, HttpFormEnctypeEnum defaultValue)
        {

            // " Application/JSON " trims and matches JSON. "application/json; charset=utf-8"
            // matches nothing, because parameters are not stripped, so the default comes back.
            name = name == null ? "" : name.Trim();
            HttpFormEnctypeEnum enumValue = defaultValue; ;
            if ("".Equals(name))
            {
                return enumValue;
            }
            // The array sets the search order and the first match wins. The MIME strings are all
            // distinct, so at most one instance can match.
            HttpFormEnctypeEnum[] arr = {
                                             APPLICATION,
                                             MULTIPART,
                                             BINARY,
                                             JSON,
                                             XML,
                                             HTML,
                                             PLAIN,
                                             PDF,
                                             DOWNLOAD
                                         };
            int i = 0;
            int length = arr.Length;
            while (i < length)
            {
                HttpFormEnctypeEnum value = arr[i];
                if (value.getMime().Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    enumValue = value;
                    break;
                }
                ++i;
            }
            return enumValue;
        }

    }
}
