/*
 * Collects the parts of one online diagnostic request: the values that become URL path segments or
 * query parameters, the method, timeouts, reply handling, headers, form items, a body and configs.
 * Scalar fields start with defaults and change through setters. The four collections are created
 * with the object, and their getters hand out the live instances, so callers can fill them
 * directly or through the add methods. The timestamp is milliseconds since the Unix epoch, taken
 * once when the object is constructed.
 */
using System;
using System.Collections.Generic;

namespace 联网
{
    /// <summary>
    /// 诊断软件(设备库)发起的在线诊断请求
    /// </summary>
    public class DosHttpRequest
    {
        /// <summary>
        /// Defaults to the GET name from HttpMethodEnum.
        /// </summary>
        private string method = HttpMethodEnum.GET.getName();
        /// <summary>
        /// Has no setter, so every request keeps the default feature "dos".
        /// </summary>
        private string diagnosticOnlineUrlFeature = DosClientUrlConverter.DIAGNOSTIC_ONLINE_URL_FEATURE;
        private string serviceCode = "";
        private string bizCode = "";
        private string serviceVersion = "";
        private string urlRelatviePath = "";
        private string diagnosticSoftCodes = "";
        private string diagnosticSoftVersions = "";
        private string vin = "";
        // 当前时间戳(毫秒)
        private string timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
        /// <summary>
        /// Kept as a plain string rather than a DosRequestTypeEnum; that type's only value carries
        /// the text "urlOnly".
        /// </summary>
        private string requestType = "";
        /// <summary>
        /// Both timeouts start at 30000 and accept any int; no range is checked here.
        /// </summary>
        private int connectTimeout = 30000;
        private int readTimeout = 30000;
        private string expectReturnType = "";
        /// <summary>
        /// Null until set, and DosHttpBusiness.IsReturnFilePathOk rejects null.
        /// </summary>
        private string returnFilePath;
        private TypeNameValue requestBody;
        /// <summary>
        /// A list, not a dictionary, so a name may repeat and insertion order is kept; buildUrl
        /// later groups repeated names into one signed list.
        /// </summary>
        private List<KeyValuePair<string, string>> urlParameters = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Keys use the dictionary's default case-sensitive comparer, so "Content-Type" and
        /// "content-type" become two entries; HttpHeaderUtil.getHeader returns the first that
        /// matches while ignoring case.
        /// </summary>
        private Dictionary<string, List<string>> headers = new Dictionary<string, List<string>>();
        private List<TypeNameValue> formItems = new List<TypeNameValue>();
        private Dictionary<string, string> configs = new Dictionary<string, string>();

        public string getMethod() { return method; }
        public void setMethod(string method) { this.method = method; }
        public string getDiagnosticOnlineUrlFeature() { return diagnosticOnlineUrlFeature; }
        public string getServiceCode() { return serviceCode; }
        public void setServiceCode(string serviceCode) { this.serviceCode = serviceCode; }
        public string getBizCode() { return bizCode; }
        public void setBizCode(string bizCode) { this.bizCode = bizCode; }
        public string getServiceVersion() { return serviceVersion; }
        public void setServiceVersion(string serviceVersion) { this.serviceVersion = serviceVersion; }
        public string getUrlRelatviePath() { return urlRelatviePath; }
        public void setUrlRelatviePath(string urlRelatviePath) { this.urlRelatviePath = urlRelatviePath; }
        public string getDiagnosticSoftCodes() { return diagnosticSoftCodes; }
        public void setDiagnosticSoftCodes(string diagnosticSoftCodes) { this.diagnosticSoftCodes = diagnosticSoftCodes; }
        public string getDiagnosticSoftVersions() { return diagnosticSoftVersions; }
        public void setDiagnosticSoftVersions(string diagnosticSoftVersions) { this.diagnosticSoftVersions = diagnosticSoftVersions; }
        public string getVin() { return vin; }
        public void setVin(string vin) { this.vin = vin; }
        public string getTimestamp() { return timestamp; }
        /// <summary>
        /// Replaces the construction-time value; no format is checked.
        /// </summary>
        public void setTimestamp(string timestamp) { this.timestamp = timestamp; }
        public string getRequestType() { return requestType; }
        public void setRequestType(string requestType) { this.requestType = requestType; }
        public int getConnectTimeout() { return connectTimeout; }
        public void setConnectTimeout(int connectTimeout) { this.connectTimeout = connectTimeout; }
        public int getReadTimeout() { return readTimeout; }
        public void setReadTimeout(int readTimeout) { this.readTimeout = readTimeout; }
        public string getExpectReturnType() { return expectReturnType; }
        public void setExpectReturnType(string expectReturnType) { this.expectReturnType = expectReturnType; }
        public string getReturnFilePath() { return returnFilePath; }
        public void setReturnFilePath(string returnFilePath) { this.returnFilePath = returnFilePath; }
        public TypeNameValue getRequestBody() { return requestBody; }
        public void setRequestBody(TypeNameValue requestBody) { this.requestBody = requestBody; }
        public List<KeyValuePair<string, string>> getUrlParameters() { return urlParameters; }
        public Dictionary<string, List<string>> getHeaders() { return headers; }
        public List<TypeNameValue> getFormItems() { return formItems; }
        public Dictionary<string, string> getConfigs() { return configs; }

        /// <summary>
        /// Duplicates are appended, not replaced: two calls with key "a" leave both pairs in call
        /// order.
        /// </summary>
        public void addUrlParameter(string key, string value)
        {
            urlParameters.Add(new KeyValuePair<string, string>(key, value));
        }

        /// <summary>
        /// The first value for a name creates its list, and later values for the same exact name
        /// are appended, so adding "a" then "b" under Accept gives ["a","b"].
        /// </summary>
        public void addHeader(string name, string value)
        {
            List<string> values;
            if (!headers.TryGetValue(name, out values))
            {
                values = new List<string>();
                headers.Add(name, values);
            }
            values.Add(value);
        }

        public void addFormItem(TypeNameValue formItem)
        {
            formItems.Add(formItem);
        }
    }
}
