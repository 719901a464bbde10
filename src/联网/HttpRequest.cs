/*
 * Carries one outgoing HTTP request: URL, method, headers, timeouts, input and output flags,
 * expected reply type and file, a body and form items. Several fields have setters only. The
 * header dictionary starts empty and can be swapped through setHeaders. The Content-Type,
 * User-Agent and log-string getters are derived from the headers on each call.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace 联网
{
    /// <summary>
    /// 访问http服务器的http请求
    /// </summary>
    public class HttpRequest
    {
        private string url;
        private string headerNameType;
        /// <summary>
        /// Starts empty; setHeaders may replace it with another dictionary or with null, and the
        /// header getters below return null in that case.
        /// </summary>
        private Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>();
        private string method = HttpMethodEnum.GET.getName();
        private int connectTimeout;
        private int readTimeout;
        private bool doInput;
        private bool doOutput;
        private string expectReturnType;
        private string returnFilePath;
        private TypeNameValue requestBody;
        /// <summary>
        /// Null until set, unlike the header dictionary.
        /// </summary>
        private List<TypeNameValue> formItems;

        public string getUrl() { return url; }
        public void setUrl(string url) { this.url = url; }
        public void setHeaderNameType(string headerNameType) { this.headerNameType = headerNameType; }
        public Dictionary<string, List<string>> getHeaders() { return headers; }
        public void setHeaders(Dictionary<string, List<string>> headers) { this.headers = headers; }
        public string getMethod() { return method; }
        public void setMethod(string method) { this.method = method; }
        public void setConnectTimeout(int connectTimeout) { this.connectTimeout = connectTimeout; }
        public void setReadTimeout(int readTimeout) { this.readTimeout = readTimeout; }
        public void setDoInput(bool doInput) { this.doInput = doInput; }
        public void setDoOutput(bool doOutput) { this.doOutput = doOutput; }
        public void setExpectReturnType(string expectReturnType) { this.expectReturnType = expectReturnType; }
        public string getReturnFilePath() { return returnFilePath; }
        public void setReturnFilePath(string returnFilePath) { this.returnFilePath = returnFilePath; }
        public TypeNameValue getRequestBody() { return requestBody; }
        public void setRequestBody(TypeNameValue requestBody) { this.requestBody = requestBody; }
        public List<TypeNameValue> getFormItems() { return formItems; }
        public void setFormItems(List<TypeNameValue> formItems) { this.formItems = formItems; }

        /// <summary>
        /// 最后一个Content-Type请求头
        /// </summary>
        public string getContentType()
        {
            return lastHeader(HttpHeaders.CONTENT_TYPE);
        }

        /// <summary>
        /// 最后一个User-Agent请求头
        /// </summary>
        public string getUserAgent()
        {
            return lastHeader(HttpHeaders.USER_AGENT);
        }

        /// <summary>
        /// When a header holds several values the last one counts: Content-Type ["a","b"] gives
        /// "b". A missing name or an empty list gives null.
        /// </summary>
        private string lastHeader(string name)
        {
            List<string> values = HttpHeaderUtil.getHeader<List<string>>(headers, name);
            return values == null || values.Count == 0 ? null : values[values.Count - 1];
        }

        /// <summary>
        /// 请求头, 一行一个 name: value (日志用)
        /// </summary>
        public string getHeaderString()
        {
            if (headers == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, List<string>> entry in headers)
            {
                // Several values share one line, separated by commas, and each line ends with
                // CRLF: Accept ["a","b"] becomes "Accept: a,b\r\n".
                sb.Append(entry.Key).Append(": ").Append(String.Join(",", entry.Value)).Append("\r\n");
            }
            return sb.ToString();
        }
    }
}
