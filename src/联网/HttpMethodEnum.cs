/*
 * Enumeration of the eight standard HTTP methods, each holding its uppercase verb. The private
 * constructor keeps the instance set fixed. toHttpMethodEnum turns free text into an instance by
 * trimmed, case-insensitive comparison. HttpBase.SetMethod calls it with GET as the default, so an
 * unrecognised verb is sent as GET there.
 */
using System;

namespace 联网
{
    public class HttpMethodEnum
    {
        public static readonly HttpMethodEnum GET = new HttpMethodEnum("GET");
        public static readonly HttpMethodEnum POST = new HttpMethodEnum("POST");
        public static readonly HttpMethodEnum HEAD = new HttpMethodEnum("HEAD");
        public static readonly HttpMethodEnum PUT = new HttpMethodEnum("PUT");
        public static readonly HttpMethodEnum DELETE = new HttpMethodEnum("DELETE");
        public static readonly HttpMethodEnum OPTIONS = new HttpMethodEnum("OPTIONS");
        public static readonly HttpMethodEnum TRACE = new HttpMethodEnum("TRACE");
        public static readonly HttpMethodEnum PATCH = new HttpMethodEnum("PATCH");

        private string name;

        private HttpMethodEnum(string name)
        {
            this.name = name;
        }
        public string getName()
        {
            return name;
        }

        public static HttpMethodEnum toHttpMethodEnum(string name)
        {
            // Without a default, null, blank or unknown names yield null.
            return toHttpMethodEnum(name, null);
        }
        public static HttpMethodEnum toHttpMethodEnum(string name, HttpMethodEnum defaultValue)
        {
            // " post " trims to "post" and matches POST. Its getName then supplies the canonical
            // "POST" that HttpBase assigns to request.Method.
            name = name == null ? "" : name.Trim();
            HttpMethodEnum enumValue = defaultValue; ;
            if ("".Equals(name))
            {
                return enumValue;
            }
            // Names are distinct, so the order only affects how soon the loop stops.
            HttpMethodEnum[] arr = {
                                       GET,
                                       POST,
                                       HEAD,
                                       PUT,
                                       DELETE,
                                       OPTIONS,
                                       TRACE,
                                       PATCH
                                   };
            int i = 0;
            int length = arr.Length;
            while (i < length)
            {
                HttpMethodEnum value = arr[i];
                if (value.getName().Equals(name, StringComparison.OrdinalIgnoreCase))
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
