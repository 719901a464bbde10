/*
 * Builds the canonical name=value string that request parameters are signed over, and its SHA-256
 * signature. getNameValuesForSign filters the parameter map. Each kept string value becomes one
 * pair and each List<string> one pair per element, and values of any other type are left out. The
 * pairs are then sorted and joined with "&". getNameValuesSign appends the signing key and hashes
 * the result.
 */
namespace 联网
{
    using System;
    using System.Collections.Generic;
    public class DosBaseUrlConverter
    {
        /// <summary>
        /// Names that never take part in signing. The set is per instance, and
        /// getUrlNameIgnoreSignSet hands out this same set, so adding to it changes every later
        /// signature from this instance.
        /// </summary>
        public DosBaseUrlConverter() {
            urlNameIgnoreSignSet.Add("diagnosticOnlineUrlProtocol");
            urlNameIgnoreSignSet.Add("diagnosticOnlineUrlHost");
            urlNameIgnoreSignSet.Add("diagnosticOnlineUrlPort");
            urlNameIgnoreSignSet.Add("diagnosticOnlineUrlQuery");
            urlNameIgnoreSignSet.Add("sign");
            urlNameIgnoreSignSet.Add("diagnosticOnlineUrlOptionParametersSize");
            //restful url ,不进行签名的属性名
            urlNameIgnoreSignSet.Add("diagnosticOnlineRestfulUrl");
        }

        // 不用于签名的字段集合
        private HashSet<string> urlNameIgnoreSignSet = new HashSet<string>();

        public HashSet<string> getUrlNameIgnoreSignSet()
        {
            return this.urlNameIgnoreSignSet;
        }

        public string getNameValuesForSign(Dictionary<string, object> urlNameValueMap)
        {
            if (urlNameValueMap != null && urlNameValueMap.ContainsKey("diagnosticOnlineUrlProtocol"))
            {
                object protocol = urlNameValueMap["diagnosticOnlineUrlProtocol"];
            }

            // restful url 对应的诊断系统基础url，路由不参与签名
            bool isNewUrl = DosUrlUtil.isRestfulUrl(urlNameValueMap);

            List<string> nameValueList = new List<string>(50);

            // In restful mode the route name diagnosticOnlineUrlPath is left out; otherwise the
            // feature, serviceCode, bizCode and serviceVersion names are left out instead.
            foreach (var urlNameValue in urlNameValueMap)
            {
                string name = urlNameValue.Key;

                // 过滤(忽略)属性如diagnosticOnlineUrlProtocol、diagnosticOnlineUrlHost、
                // diagnosticOnlineUrlPort、diagnosticOnlineUrlQuery，因为串起来就是完整的url，即：
                // diagnosticOnlineUrlProtocol + diagnosticOnlineUrlHost +
                // diagnosticOnlineUrlPort + diagnosticOnlineUrlQuery
                if (!this.urlNameIgnoreSignSet.Contains(name))
                {
                    // restful url模式，路由不参与签名
                    if (isNewUrl && "diagnosticOnlineUrlPath".Equals(name))
                    {
                        continue;
                    }
                    else if (!isNewUrl) // 非restful url模式，模块相关属性不参与签名
                    {
                        if ("diagnosticOnlineUrlFeature".Equals(name) || "serviceCode".Equals(name)
                                || "bizCode".Equals(name) || "serviceVersion".Equals(name))
                        {
                            continue;
                        }
                    }

                    if (urlNameValue.Value is string)
                    {
                        // Example: {"b":"2","a":"1","c":["x","y"]} gives "a=1&b=2&c=x&c=y" after
                        // sorting; values are not URL-encoded here.
                        nameValueList.Add(urlNameValue.Key + "=" + urlNameValue.Value);
                    }
                    else if (urlNameValue.Value is List<string>)
                    {
                        foreach (string val in urlNameValue.Value as List<string>) {
                            nameValueList.Add(urlNameValue.Key + "=" + val);
                        }
                    }
                }
            }

            // 排序 (ordinal, as the server sorts, whatever the machine's culture)
            nameValueList.Sort(StringComparer.Ordinal);
            // 拼接字符串 nameValues
            return String.Join("&", nameValueList);
        }

        public string getNameValuesSign(string signKey, Dictionary<string, object> urlNameValueMap)
        {
            string sign = "";
            if (!string.IsNullOrWhiteSpace(signKey))
            {
                // The key is appended after sorting, so "&signKey=" always comes last. A blank key
                // skips hashing and returns "", as does any exception from HashUtil.sha256.
                string nameValues = this.getNameValuesForSign(urlNameValueMap) + "&signKey=" + signKey;

                try
                {
                    sign = HashUtil.sha256(nameValues, "SHA-256").ToLower();
                }
                catch (System.Exception e) { }
            }

            return sign;
        }
    }
}
