/*
 * Holds the result of one HTTP exchange: status, return type, encoding, body value, downloaded
 * file path, content length and headers, plus an opaque connection object. The status starts at
 * 500 and the content length at -1 until they are set. Whenever the return type is set, it is
 * stored in the spelling HttpReturnTypeEnum gives. The header readers turn the multi-valued header
 * map into comma-joined strings, a lower-cased flat map, a "name,value;" string for ToString, or a
 * JSON object for ToJsonString.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;

namespace 联网
{
    /// <summary>
    /// 访问http服务器的http响应
    /// </summary>
    public class HttpResponse
    {
        /// <summary>
        /// http响应状态码
        /// </summary>
        private int httpStatusCode = 500;

        /// <summary>
        /// 返回的类型， json |text  ...
        /// </summary>
        private string returnType;

        /// <summary>
        /// 内容编码
        /// </summary>
        private string contentEncoding;

        /// <summary>
        /// 响应体返回内容
        /// </summary>
        private Object returnValue;

        /// <summary>
        /// 返回的自动下载文件名
        /// </summary>
        private string returnFilePath;

        /// <summary>
        /// 响应体的内容长度
        /// </summary>
        private long contentLengthLong = -1;

        /// <summary>
        /// http响应头
        /// </summary>
        private Dictionary<string, List<string>> responseHeaders;

        /// <summary>
        /// 建立的http连接
        /// </summary>
        private Object httpConnection;

        /// <summary>
        /// 实例化
        /// </summary>
        public HttpResponse()
        {
        }

        /// <summary>
        /// 实例化
        /// </summary>
        /// <param name="httpStatusCode">http响应状态码</param>
        public HttpResponse(int httpStatusCode) : this(httpStatusCode, "text")
        {
        }

        /// <summary>
        /// 实例化
        /// </summary>
        /// <param name="httpStatusCode">状态码</param>
        /// <param name="returnType">返回的类型</param>
        public HttpResponse(int httpStatusCode, string returnType) : this()
        {
            // The return type is normalised through HttpReturnTypeEnum, so only the enum's
            // canonical spelling is stored; an unrecognised type leaves it unset.
            this.httpStatusCode = httpStatusCode;

            HttpReturnTypeEnum httpReturnTypeEnum = HttpReturnTypeEnum.toHttpReturnTypeEnum(returnType);

            this.returnType = null == httpReturnTypeEnum ? null : httpReturnTypeEnum.getHttpReturnType();
        }

        /// <summary>
        /// 得到http响应状态码
        /// </summary>
        /// <returns>http响应状态码</returns>
        public int getHttpStatusCode()
        {
            return this.httpStatusCode;
        }

        /// <summary>
        /// 设置http响应状态码
        /// </summary>
        /// <param name="httpStatusCode">http响应状态码</param>
        public void setHttpStatusCode(int httpStatusCode)
        {
            this.httpStatusCode = httpStatusCode;
        }

        /// <summary>
        /// 得到返回的类型
        /// </summary>
        /// <returns>返回的类型</returns>
        public string getReturnType()
        {
            return returnType;
        }

        /// <summary>
        /// 设置返回的类型
        /// </summary>
        /// <param name="returnType">返回的类型</param>
        public void setReturnType(String returnType)
        {
            // An unrecognised type leaves the previous return type in place. By contrast, the
            // two-argument constructor stores null in that case.
            HttpReturnTypeEnum httpReturnTypeEnum = HttpReturnTypeEnum.toHttpReturnTypeEnum(returnType);

            if (null != httpReturnTypeEnum)
            {
                this.returnType = httpReturnTypeEnum.getHttpReturnType();
            }
        }

        /// <summary>
        /// 设置返回的类型
        /// </summary>
        /// <param name="returnType">返回的类型</param>
        /// <param name="defaultValue">默认的类型</param>
        public void setReturnType(string returnType, HttpReturnTypeEnum defaultValue)
        {
            // An unrecognised type falls back to defaultValue, which must then be non-null;
            // otherwise a NullReferenceException is thrown.
            HttpReturnTypeEnum httpReturnTypeEnum = HttpReturnTypeEnum.toHttpReturnTypeEnum(returnType);

            if (null != httpReturnTypeEnum)
            {
                this.returnType = httpReturnTypeEnum.getHttpReturnType();
            }
            else
            {
                this.returnType = defaultValue.getHttpReturnType();
            }
        }

        /// <summary>
        /// 得到返回体的内容长度
        /// </summary>
        /// <returns>内容长度</returns>
        public long getContentLengthLong()
        {
            return contentLengthLong;
        }

        /// <summary>
        /// 设置返回体的内容长度 
        /// </summary>
        /// <param name="contentLengthLong">内容长度</param>
        public void setContentLengthLong(long contentLengthLong)
        {
            this.contentLengthLong = contentLengthLong;
        }

        /// <summary>
        /// 得到编码
        /// </summary>
        /// <returns>编码</returns>
        public string getContentEncoding()
        {
            return contentEncoding;
        }

        /// <summary>
        /// 设置编码
        /// </summary>
        /// <param name="contentEncoding">编码</param>
        public void setContentEncoding(string contentEncoding)
        {
            // A null or blank encoding is ignored, so once an encoding is set it cannot be cleared
            // through this setter.
            if (null != contentEncoding && !string.IsNullOrWhiteSpace(contentEncoding))
            {
                this.contentEncoding = contentEncoding;
            }
        }

        /// <summary>
        /// 得到返回内容
        /// </summary>
        /// <returns>返回内容</returns>
        public Object getReturnValue()
        {
            return returnValue;
        }

        /// <summary>
        /// 设置返回内容
        /// </summary>
        /// <param name="returnValue">返回内容</param>
        public void setReturnValue(object returnValue)
        {
            this.returnValue = returnValue;
        }

        /// <summary>
        /// 得到返回的文件路径
        /// </summary>
        /// <returns>文件路径</returns>
        public String getReturnFilePath()
        {
            return returnFilePath;
        }

        /// <summary>
        /// 设置返回的文件路径
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public void setReturnFilePath(string filePath)
        {
            // A null path is ignored and the earlier path is kept; an empty string is stored as
            // given.
            if (null != filePath)
            {
                returnFilePath = filePath;
            }
        }

        /// <summary>
        /// 得到建立的http连接
        /// </summary>
        /// <returns>http连接</returns>
        public Object getHttpConnection()
        {
            return httpConnection;
        }

        /// <summary>
        /// 设置建立的http连接
        /// </summary>
        /// <param name="httpConnection">http连接</param>
        public void setHttpConnection(Object httpConnection)
        {
            this.httpConnection = httpConnection;
        }

        /// <summary>
        /// 返回http响应头，没有则返回空集合
        /// </summary>
        /// <returns>http响应头</returns>
        public Dictionary<string, List<string>> getResponseHeaders()
        {
            // A null or empty map yields a fresh dictionary, so entries added to it are not kept.
            // A non-empty map is returned as the stored object itself, so changes to it change
            // this response.
            if (responseHeaders == null || responseHeaders.Count <= 0)
            {
                return new Dictionary<string, List<string>>();
            }

            return responseHeaders;
        }

        /// <summary>
        /// 得到扁平化的http响应头，头名小写，多个值以逗号连接
        /// </summary>
        /// <returns>扁平化的http响应头</returns>
        public Dictionary<string, string> getFlatResponseHeaders()
        {
            if (responseHeaders == null || responseHeaders.Count <= 0)
            {
                return new Dictionary<string, string>();
            }
            // Each header becomes one entry with a lower-cased name and its values joined by
            // commas. For example, "Set-Cookie" with ["a","b"] becomes "set-cookie" mapped to
            // "a,b". Headers whose value list is null are left out.
            Dictionary<string, string> resp = new Dictionary<string, string>();
            foreach (KeyValuePair<string, List<string>> entry in responseHeaders)
            {
                StringBuilder values = new StringBuilder();
                if (entry.Value != null)
                {
                    foreach (string value in entry.Value)
                    {
                        values.Append(',').Append(value);
                    }

                    // The leading comma is removed whenever there is one, so a single empty value
                    // gives "".
                    if (values.Length >= 1)
                    {
                        values.Remove(0, 1);
                    }
                    // Names that differ only in case lower-case to the same key, and Add then
                    // throws ArgumentException. This happens, for example, when both
                    // "Content-Type" and "content-type" are stored.
                    String headerNameStr = entry.Key == null ? ("null") : entry.Key.ToLower();
                    string datas = values.ToString();
                    resp.Add(headerNameStr, datas);
                }
            }
            return resp;
        }

        /// <summary>
        /// 把扁平化的http响应头连接成字符串
        /// </summary>
        /// <param name="headers">扁平化的http响应头</param>
        /// <returns>连接后的字符串</returns>
        public String getFlatResponseHeaderString(Dictionary<string, string> headers)
        {
            // Each entry is written as name, comma, value, semicolon. For example,
            // {"a":"1","b":"x,y"} gives "a,1;b,x,y;". An empty or null map gives "".
            if (headers == null)
            {
                return "";
            }
            string responseHeadersJoin = "";
            foreach (var entry in headers)
            {
                responseHeadersJoin += entry.Key + "," + entry.Value + ";";
            }
            return responseHeadersJoin;
        }

        /// <summary>
        /// 设置http响应头
        /// </summary>
        /// <param name="responseHeaders">http响应头</param>
        public void setResponseHeaders(Dictionary<string, List<string>> responseHeaders)
        {
            this.responseHeaders = responseHeaders;
        }

        /// <summary>
        /// 根据httpheader name返回头值，如果头不存在则返回null，值列表空则返回空串
        /// </summary>
        /// <param name="headerName">http头名</param>
        /// <returns>以逗号连接的头值</returns>
        public string getFlatResponseHeaderValue(string headerName)
        {
            // When no headers have been set at all, every lookup returns null.
            if (null == responseHeaders)
            {
                return null;
            }
            if (null == headerName)
            {
                headerName = "null";
            }
            List<string> values = null;
            // The exact name is tried first, then its lower-case form, so asking for
            // "Content-Type" also finds a stored "content-type". A stored mixed-case key is not
            // found from a lower-case query unless the dictionary's own comparer ignores case.
            if (responseHeaders.ContainsKey(headerName))
            {
                values = responseHeaders[headerName];
            }
            else if (responseHeaders.ContainsKey(headerName.ToLower())) // 兼容ContentType
            {
                values = responseHeaders[headerName.ToLower()];
            }
            else if (responseHeaders.ContainsKey(headerName.ToLower())) // 兼容content-type
            {
                values = responseHeaders[headerName.ToLower()];
            }
            // Null means the header is missing, while "" means it is present with no values, so
            // callers can tell the two apart.
            if (null == values)
            {
                return null;
            }

            if (values.Count <= 0)
            {
                return "";
            }

            StringBuilder headerValues = new StringBuilder();

            // Values are joined by commas, so ["a","b"] gives "a,b".
            foreach (string value in values)
            {
                headerValues.Append(',').Append(value);
            }

            if (headerValues.Length >= 1)
            {
                headerValues.Remove(0, 1);
            }

            return headerValues.ToString();
        }

        /// <summary>
        /// 得到最后一个Content-Type响应头的值
        /// </summary>
        /// <returns>Content-Type</returns>
        public string getContentType()
        {
            string contentType = null;

            List<string> contentTypes = HttpHeaderUtil.getHeader<List<string>>(responseHeaders, HttpHeaders.CONTENT_TYPE);
            // The last value wins: ["text/html", "application/json"] gives "application/json". A
            // null or empty list gives null.
            int contentTypes_count = contentTypes == null ? -1 : contentTypes.Count;
            if (contentTypes_count > 0)
            {
                contentType = contentTypes[contentTypes_count - 1];
            }

            return contentType;
        }

        /// <summary>
        /// toString
        /// </summary>
        /// <returns>描述字符串</returns>
        public override string ToString()
        {
            // Only metadata and headers are printed; the body value and the connection object are
            // left out.
            StringBuilder sb = new StringBuilder(1000);
            sb.Append("HttpResponse [httpStatusCode=").Append(httpStatusCode);
            sb.Append(", returnType=").Append(returnType);
            sb.Append(", contentLengthLong=").Append(contentLengthLong);
            sb.Append(", contentEncoding=").Append(contentEncoding);
            sb.Append(",returnFilePath=").Append(returnFilePath);
            sb.Append(", responseHeaders=").Append(getFlatResponseHeaderString(getFlatResponseHeaders())); //不要打印响应图像和压缩文件
            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// 转为json字符串
        /// </summary>
        /// <returns>json字符串</returns>
        public string ToJsonString()
        {
            // Serialises the status, return type, length, encoding, body text and headers. The
            // returnFilePath and the connection object are not included.
            JObject respObj = new JObject();
            respObj["httpStatusCode"] = httpStatusCode;
            respObj["returnType"] =returnType;
            respObj["contentLengthLong"] =contentLengthLong;
            respObj["contentEncoding"] =contentEncoding;

            // The body is written through ToString, so a byte[] body appears as its type name,
            // "System.Byte[]", rather than its content.
            respObj["returnValue"] =null == returnValue ? null : returnValue.ToString();
            JObject headers = new JObject();
            foreach (var entry in getResponseHeaders())
            {
                JArray values = new JArray();
                // A null value list becomes an empty JSON array.
                foreach (string value in entry.Value ?? new List<string>())
                {
                    values.Add(value);
                }
                headers[entry.Key] = values;
            }
            respObj["header"] = headers;
            return respObj.ToString();
        }
    }
}
