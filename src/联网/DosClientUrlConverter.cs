/*
 * Builds request URLs for the online diagnostic service in two shapes and appends their signature.
 * Both public builders fill a name-value map and an ordered query list, then pass them to
 * buildUrl. buildUrl writes the URL, adds each query value to the map as a list and has the base
 * class sign the map. The restful builder marks the map with diagnosticOnlineRestfulUrl, so the
 * base class signs the path segments but not a route. The traditional builder leaves that mark
 * out, so its route is signed and the service, biz and version codes are not.
 */
namespace 联网
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// 构建在线诊断服务的url (restful 或 traditional), 末尾带签名 sign
    /// </summary>
    public class DosClientUrlConverter : DosBaseUrlConverter
    {
        /// <summary>
        /// Default for the first path segment; DosHttpRequest starts its feature field with this
        /// value.
        /// </summary>
        public const string DIAGNOSTIC_ONLINE_URL_FEATURE = "dos";
        public const string DIAGNOSTIC_SOFT_CODES_DEFAULT = "0";
        public const string DIAGNOSTIC_SOFT_VERSIONS_DEFAULT = "0";
        public const string VIN_DEFAULT = "0";

        /// <summary>
        /// 协议头+域名端口/特征/serviceCode/bizCode/serviceVersion/vciSn/accessId/诊断软件code/诊断软件版本/vin?timestamp&amp;...&amp;sign
        /// </summary>
        public static string getRestfulUrl(string signKey, string protocolDomainPort, string diagnosticOnlineUrlFeature,
            string serviceCode, string bizCode, string serviceVersion, string vciSn, string accessId,
            string apkCode, string apkVersion, string diagnosticSoftCodes, string diagnosticSoftVersions, string vin,
            long timestamp, List<KeyValuePair<string, string>> urlParameters)
        {
            Dictionary<string, object> urlNameValueMap = new Dictionary<string, object>();
            urlNameValueMap["diagnosticOnlineRestfulUrl"] = "true";
            // Names and values are paired by index, so both arrays must keep the same order, which
            // is also the order of the path segments.
            string[] pathNames = { "diagnosticOnlineUrlFeature", "serviceCode", "bizCode", "serviceVersion", "vciSn", "accessId",
                "diagnosticSoftCodes", "diagnosticSoftVersions", "vin" };
            string[] pathValues = { diagnosticOnlineUrlFeature, serviceCode, bizCode, serviceVersion, vciSn, accessId,
                diagnosticSoftCodes, diagnosticSoftVersions, vin };
            StringBuilder path = new StringBuilder();
            for (int i = 0; i < pathNames.Length; i++)
            {
                // A null value becomes "" both in the map and in the path, giving an empty segment
                // such as "//" while the signed text holds "vin=".
                urlNameValueMap[pathNames[i]] = pathValues[i] ?? "";
                // The URL gets the escaped value and the map the raw one, so the signature covers
                // unescaped text: serviceCode "a b" appears as "/a%20b" in the path but as
                // "serviceCode=a b" in the signed string.
                path.Append("/").Append(Uri.EscapeDataString(pathValues[i] ?? ""));
            }
            List<KeyValuePair<string, string>> query = new List<KeyValuePair<string, string>>();
            // The timestamp is always present; an empty apkCode or apkVersion is dropped by
            // addParameter, so it is neither sent nor signed.
            addParameter(query, "timestamp", timestamp.ToString());
            addParameter(query, "apkCode", apkCode);
            addParameter(query, "apkVersion", apkVersion);
            return buildUrl(signKey, protocolDomainPort, path.ToString(), urlNameValueMap, query, urlParameters);
        }

        /// <summary>
        /// 协议头+域名端口/相对路径?vciSn&amp;accessId&amp;...&amp;timestamp&amp;参数&amp;sign
        /// </summary>
        public static string getTraditionalUrl(string signKey, string protocolDomainPort,
            string serviceCode, string bizCode, string serviceVersion, string relativeUrl, string vciSn,
            string accessId, string apkCode, string apkVersion, string diagnosticSoftCodes, string diagnosticSoftVersions, string vin,
            long timestamp, List<KeyValuePair<string, string>> urlParameters, string xdosDevPlatformForTestParamValues)
        {
            Dictionary<string, object> urlNameValueMap = new Dictionary<string, object>();
            // A null relativeUrl is stored as null, which is not a string, so the base class
            // leaves the route out of the signature; the URL path is then just "/".
            urlNameValueMap["diagnosticOnlineUrlPath"] = relativeUrl;
            // In this non-restful map the base class skips serviceCode, bizCode and serviceVersion
            // when signing, and they are not written to the URL either.
            urlNameValueMap["serviceCode"] = serviceCode;
            urlNameValueMap["bizCode"] = bizCode;
            urlNameValueMap["serviceVersion"] = serviceVersion;
            List<KeyValuePair<string, string>> query = new List<KeyValuePair<string, string>>();
            addParameter(query, "vciSn", vciSn);
            addParameter(query, "accessId", accessId);
            addParameter(query, "apkCode", apkCode);
            addParameter(query, "apkVersion", apkVersion);
            addParameter(query, "diagnosticSoftCodes", diagnosticSoftCodes);
            addParameter(query, "diagnosticSoftVersions", diagnosticSoftVersions);
            addParameter(query, "vin", vin);
            addParameter(query, "timestamp", timestamp.ToString());
            addParameter(query, "xdosDevPlatformForTestParamValues", xdosDevPlatformForTestParamValues);
            // relativeUrl is appended without escaping, unlike the restful segments.
            return buildUrl(signKey, protocolDomainPort, "/" + relativeUrl, urlNameValueMap, query, urlParameters);
        }

        private static void addParameter(List<KeyValuePair<string, string>> query, string name, string value)
        {
            // Null and "" are both dropped, so such a parameter is absent from the URL and the
            // signature alike; whitespace-only values are kept.
            if (!string.IsNullOrEmpty(value))
            {
                query.Add(new KeyValuePair<string, string>(name, value));
            }
        }

        /// <summary>
        /// 拼接url; 查询参数(重复的名字为列表)加入名值表签名, signKey为空则不带sign
        /// </summary>
        private static string buildUrl(string signKey, string protocolDomainPort, string path, Dictionary<string, object> urlNameValueMap,
            List<KeyValuePair<string, string>> query, List<KeyValuePair<string, string>> urlParameters)
        {
            if (urlParameters != null)
            {
                // Caller parameters come after the built-in ones in the URL; the signature sorts
                // all names, so this order does not change it.
                query.AddRange(urlParameters);
            }
            StringBuilder url = new StringBuilder(protocolDomainPort == null ? "" : protocolDomainPort.TrimEnd('/'));
            url.Append(path);
            char separator = '?';
            foreach (KeyValuePair<string, string> parameter in query)
            {
                object values;
                // A name seen for the first time, or one whose map entry is not a list (such as
                // the path value vin in the restful map), gets a fresh list; the earlier string is
                // replaced, so only the query values of that name are signed. A repeated name
                // appends to its existing list.
                if (!urlNameValueMap.TryGetValue(parameter.Key, out values) || !(values is List<string>))
                {
                    values = new List<string>();
                    urlNameValueMap[parameter.Key] = values;
                }
                ((List<string>)values).Add(parameter.Value ?? "");
                // Names and values are escaped in the URL only.
                url.Append(separator).Append(Uri.EscapeDataString(parameter.Key)).Append('=').Append(Uri.EscapeDataString(parameter.Value ?? ""));
                separator = '&';
            }
            // An empty sign means signKey was blank or hashing failed, and the URL then ends
            // without a sign parameter. If no query parameter was written, separator is still '?',
            // so the sign opens the query string.
            string sign = new DosClientUrlConverter().getNameValuesSign(signKey, urlNameValueMap);
            if (sign != "")
            {
                url.Append(separator).Append("sign=").Append(sign);
            }
            return url.ToString();
        }
    }
}
