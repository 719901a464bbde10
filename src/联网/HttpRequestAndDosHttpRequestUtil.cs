/*
 * Turns a DosHttpRequest into an HttpRequest ready to send. toHttpRequest reads the configs to
 * decide URL signing and the header-name type, then picks a restful or traditional URL shape and
 * builds the URL through DosClientUrlConverter. It then fills in the headers, adding Authorization
 * from AccessIdAndSignKeyInfo and choosing a Content-Type for form posts, followed by the method,
 * timeouts, output flag, body and form items. The short toHttpRequest overload calls the full one
 * with no credentials and restful set to false, so it always takes the traditional branch. Every
 * member is static, and the only constructor is private.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace 联网
{
    /// <summary>
    /// DosHttpRequest 与 HttpRequest 之间的转换
    /// </summary>
    public class HttpRequestAndDosHttpRequestUtil
    {
        /// <summary>
        /// 实例化
        /// </summary>
        private HttpRequestAndDosHttpRequestUtil()
        {
        }

        /// <summary>
        /// 得到 HttpHeaderName类型
        /// </summary>
        /// <param name="configs">配置参数集合</param>
        /// <returns>HttpHeaderName类型</returns>
        public static HttpHeaderNameTypeEnum getHttpHeaderNameTypeEnum(Dictionary<string, string> configs)
        {
            // The empty-string start value is overwritten either way. TryGetValue sets it to null
            // when the "xdosHeaderNameType" key is absent, so a config set without that key hands
            // null to toHttpHeaderNameTypeEnum, just as the empty-config branch does. Both
            // branches pass ORIGINAL as the fallback.
            string xdos_header_name_type = "";
            if (configs.Count > 0)
            {
                configs.TryGetValue("xdosHeaderNameType", out xdos_header_name_type); // 首字母大写的请求头
                return HttpHeaderNameTypeEnum.toHttpHeaderNameTypeEnum(xdos_header_name_type, HttpHeaderNameTypeEnum.ORIGINAL); //得到 HttpHeaderName类型
            }
            else
            {
                return HttpHeaderNameTypeEnum.toHttpHeaderNameTypeEnum(null, HttpHeaderNameTypeEnum.ORIGINAL); //得到 HttpHeaderName类型
            }
        }

        /// <summary>
        /// 1-特征2-路径table3-path-directory4-query5-method6-body
        /// </summary>
        /// <param name="dosHttpRequest">xdos请求</param>
        /// <returns>http请求</returns>
        public static HttpRequest toHttpRequest(DosHttpRequest dosHttpRequest)
        {
            // Every option is off here. There are no credentials, so signKey and accessId become
            // "" below. Host, device and apk info are null. Because restful is false, every call
            // through this overload goes down the traditional URL branch.
            AccessIdAndSignKeyInfo accessIdAndSignKeyInfo = null;
            bool restful = false;
            string protocolDomainPort = null;
            string vciSn = null;
            string apkCode = null;
            string apkVersion = null;
            return HttpRequestAndDosHttpRequestUtil.toHttpRequest(dosHttpRequest, restful, protocolDomainPort, vciSn,
                    apkCode, apkVersion, accessIdAndSignKeyInfo);
        }

        /// <summary>
        /// DosHttpRequest -> HttpRequest
        /// </summary>
        /// <param name="dosHttpRequest">xdos请求 </param>
        /// <param name="restful">true-表示trueRestfulUrlURL-全URL必须</param>
        /// <param name="protocolDomainPort">协议头+域名端口</param>
        /// <param name="vciSn">vin sn</param>
        /// <param name="apkCode">APK信息code</param>
        /// <param name="apkVersion">apk版本</param>
        /// <param name="accessIdAndSignKeyInfo">访问授权对象</param>
        /// <returns>http请求</returns>
        public static HttpRequest toHttpRequest(
            DosHttpRequest dosHttpRequest, bool restful, string protocolDomainPort, string vciSn,
            string apkCode, string apkVersion, AccessIdAndSignKeyInfo accessIdAndSignKeyInfo)
        {

            if (dosHttpRequest == null)
            {
                return null;
            }
            // Signing defaults to on. With no configs, the value stays "true". With configs but no
            // "xdosNeedToSignUrl" key, TryGetValue returns null, TryParse then fails, and the code
            // falls back to true. Only a value that parses as false, such as "false" or "False",
            // turns signing off; "no" or "0" leave it on.
            string need_to_sign_url = "true";
            if (dosHttpRequest.getConfigs().Count <= 0)
            {
                need_to_sign_url = "true";
            }
            else
            {
                dosHttpRequest.getConfigs().TryGetValue("xdosNeedToSignUrl", out need_to_sign_url); //  是否签名url
            }
            bool needSignUrl = true;
            if (!Boolean.TryParse(need_to_sign_url, out needSignUrl))
            {
                needSignUrl = true;
            }

            //创建 HttpRequest
            HttpRequest httpRequest = new HttpRequest();

            // urlRelatviePath
            string urlRelatviePath = dosHttpRequest.getUrlRelatviePath().Trim();


            // urlType=traditional|restful
            string urlType = "restful";
            // Because && binds tighter than ||, the URL is traditional whenever restful is false
            // or the relative path has text. Restful is chosen only when restful is true and the
            // path is blank. Example: restful=true with path "" gives restful; restful=true with
            // path "a/b" gives traditional.
            if (null != urlRelatviePath && !string.IsNullOrWhiteSpace(urlRelatviePath) || !restful)
            {
                urlType = "traditional";
            }

            // 构建url
            #region 构建url



            string diagnosticOnlineUrlFeature = dosHttpRequest.getDiagnosticOnlineUrlFeature(); //特征['eeasy' | 'dos' | 'v1'...] 协议头+域名端口
            string diagnosticSoftCodes = dosHttpRequest.getDiagnosticSoftCodes(); //诊断软件信息code
            string diagnosticSoftVersions = dosHttpRequest.getDiagnosticSoftVersions(); //诊断软件信息版本
            string vin = dosHttpRequest.getVin(); //车辆vin码
            Dictionary<string, string> configsParams = dosHttpRequest.getConfigs(); // 配置参数集合
            if (configsParams == null)
            {
                configsParams = new Dictionary<string, string>();
            }

            string xdosDevPlatformForTestParamValues = null; //开发测试间使用的参数值
            // Blank soft codes, soft versions and VIN are replaced with the converter defaults
            // only for restful URLs. The traditional branch passes these values on exactly as they
            // came, blank or null.
            if (urlType.Equals("restful", StringComparison.OrdinalIgnoreCase)) // restful
            {
                if (string.IsNullOrWhiteSpace(diagnosticSoftCodes))
                {
                    diagnosticSoftCodes = DosClientUrlConverter.DIAGNOSTIC_SOFT_CODES_DEFAULT;
                }
                if (string.IsNullOrWhiteSpace(diagnosticSoftVersions))
                {
                    diagnosticSoftVersions = DosClientUrlConverter.DIAGNOSTIC_SOFT_VERSIONS_DEFAULT;
                }
                if (string.IsNullOrWhiteSpace(vin))
                {
                    vin = DosClientUrlConverter.VIN_DEFAULT;
                }
            }
            List<KeyValuePair<string, string>> urlParameters = dosHttpRequest.getUrlParameters(); //url的参数
            string url = ""; //协议头+域名端口+vciSn+apkinfo+accessId+urlLastPath?sign&key=value...
            // Without an AccessIdAndSignKeyInfo, both the sign key and the access id become empty
            // strings rather than null.
            string signKey = accessIdAndSignKeyInfo == null ? "" : accessIdAndSignKeyInfo.getSignKey();
            string accessId = accessIdAndSignKeyInfo == null ? "" : accessIdAndSignKeyInfo.getAccessId();

            if (urlType.Equals("restful", StringComparison.OrdinalIgnoreCase)) // restful
            {
                #region RESTFUL url
                // URL
                {
                    long timestamp = Convert.ToInt64(dosHttpRequest.getTimestamp()); //当前时间戳

                    // When signing is off, null is passed in place of the sign key.
                    url = DosClientUrlConverter.getRestfulUrl(needSignUrl ? signKey : null, protocolDomainPort, diagnosticOnlineUrlFeature,
                    dosHttpRequest.getServiceCode(), dosHttpRequest.getBizCode(), dosHttpRequest.getServiceVersion(), vciSn, accessId,
                    apkCode, apkVersion, diagnosticSoftCodes, diagnosticSoftVersions, vin, timestamp, urlParameters);

                    Console.WriteLine(url);
                }
                #endregion RESTFUL url
            }
            else // trueTraditionalUrl
            {
                #region TraditionalUrl url


                // Any path containing "://" is taken as a complete URL and used verbatim. No
                // prefix, signing, device or apk info, or URL parameters are added to it.
                if (urlRelatviePath.IndexOf("://") > -1) // 兼容旧的做法
                {
                    url = urlRelatviePath; // 完整的url
                }
                else // traditional 开始
                {


                    StringBuilder relative_url = new StringBuilder(100); //相对url
                    // The feature/service/biz/version prefix is added only when all three codes
                    // are non-blank and the path does not begin with "/"; a leading slash marks
                    // the path as already rooted. Example: service "s", biz "b", version "1" and
                    // path "x/y" give DIAGNOSTIC_ONLINE_URL_FEATURE + "/s/b/1/x/y", while path
                    // "/x/y" gives just "x/y".
                    if (null != dosHttpRequest.getServiceCode() && !string.IsNullOrWhiteSpace(dosHttpRequest.getServiceCode()) &&
                            null != dosHttpRequest.getBizCode() && !string.IsNullOrWhiteSpace(dosHttpRequest.getBizCode()) &&
                             null != dosHttpRequest.getServiceVersion() && !string.IsNullOrWhiteSpace(dosHttpRequest.getServiceVersion()) && null != urlRelatviePath && !urlRelatviePath.StartsWith("/"))
                    {
                        relative_url.Append(DosClientUrlConverter.DIAGNOSTIC_ONLINE_URL_FEATURE).Append("/").Append(dosHttpRequest.getServiceCode()).Append("/").Append(dosHttpRequest.getBizCode()).Append("/").Append(dosHttpRequest.getServiceVersion()).Append("/");
                    }
                    if (null != urlRelatviePath && !string.IsNullOrWhiteSpace(urlRelatviePath))
                    {
                        // Every leading slash is stripped, so "//x" becomes "x". This step must
                        // come after the prefix check above, because that check reads the leading
                        // slash.
                        while (urlRelatviePath.StartsWith("/"))
                        {
                            urlRelatviePath = urlRelatviePath.Substring(1); //第一个字母是"/"则去掉"/"
                        }
                    }
                    relative_url.Append(urlRelatviePath); //相对路径
                    string relativeUrlString = PathUtil.toWebPath(relative_url.ToString());

                    url = DosClientUrlConverter.getTraditionalUrl(needSignUrl ? signKey : null, protocolDomainPort,
            dosHttpRequest.getServiceCode(), dosHttpRequest.getBizCode(), dosHttpRequest.getServiceVersion(), relativeUrlString, vciSn,
             accessId, apkCode, apkVersion, diagnosticSoftCodes, diagnosticSoftVersions, vin,
            Convert.ToInt64(dosHttpRequest.getTimestamp()), urlParameters, xdosDevPlatformForTestParamValues);
                }
                #endregion TraditionalUrl url
            }
            #endregion 构建url

            httpRequest.setUrl(url); //set url 象http://host1[:port1][/namepath1][/pathpath2]...[/pathn][?key1=value1[&key2=value2]...]，中文需要urlencode

            // 请求头 headerName是否URLEncoder编码
            HttpHeaderNameTypeEnum httpHeaderNameTypeEnum = HttpRequestAndDosHttpRequestUtil.getHttpHeaderNameTypeEnum(dosHttpRequest.getConfigs());
            httpRequest.setHeaderNameType(httpHeaderNameTypeEnum.getHeaderNameType()); //set HeaderNameType

            Dictionary<string, List<string>> httpHeaders = new Dictionary<string, List<string>>(20); //创建http请求头
            // When the caller's header dictionary has entries, it is used as is rather than
            // copied. The Authorization and Content-Type entries set below therefore go into that
            // same dictionary object.
            if (null != dosHttpRequest.getHeaders() && dosHttpRequest.getHeaders().Count > 0)
            {
                httpHeaders = dosHttpRequest.getHeaders();
            }

            // 设置Authorization头
            if (null != accessIdAndSignKeyInfo && !string.IsNullOrWhiteSpace(accessIdAndSignKeyInfo.getToken()) && !httpHeaders.ContainsKey(HttpHeaders.AUTHORIZATION)) //如果不包含Authorization,则使用子类实例化的AccessIdAndSignKeyInfo中存储的token
            {
                // An Authorization header that is already present is kept; a new one is built only
                // from a non-blank token. If the prefix does not end in a space, one is added:
                // prefix "Bearer" and token "abc" give "Bearer abc". A null prefix gives the token
                // alone, because concatenating null yields "".
                List<string> authos = new List<string>();
                String auth = accessIdAndSignKeyInfo.getAuthorizationValuePrefix();
                if (null != auth && !auth.EndsWith(" "))
                {
                    auth = auth + " "; //如果不以空格结尾，添加个空格
                }
                authos.Add(auth + accessIdAndSignKeyInfo.getToken());
                httpHeaders.Add(HttpHeaders.AUTHORIZATION, authos);//添加Authorization头
            }
            TypeNameValue requestBody = dosHttpRequest.getRequestBody(); //请求体
            List<TypeNameValue> httpFormItems = dosHttpRequest.getFormItems(); //普通域（文本域或上传文件域），多个大小写敏感的域名
            // The body value is read only to decide, further down, whether the request writes
            // output.
            Object httpFormItemValue = requestBody == null ? null : requestBody.getValue();
            if (httpFormItems != null && httpFormItems.Count > 0)
            {
                bool hasFile = false;
                // A form item counts as a file when its type matches the FILE form type (ignoring
                // case) and the text of its value is non-blank. The search stops at the first such
                // item.
                foreach (TypeNameValue httpFormItem in httpFormItems)
                {
                    if (null != httpFormItem && HttpFormItemTypeEnum.FILE.getHttpFormItemType().Equals(httpFormItem.getType(), StringComparison.OrdinalIgnoreCase))
                    {
                        if (httpFormItem.getValue() != null)
                        {
                            if (httpFormItem.getValue() != null && !string.IsNullOrWhiteSpace(httpFormItem.getValue().ToString()))
                            {
                                hasFile = true;
                                break;
                            }
                            else if (Path.IsPathRooted(httpFormItem.getValue().ToString())) //绝对路径
                            {
                                hasFile = true;
                                break;
                            }
                        }
                    }
                }
                // The current Content-Type values are read from the request's own headers and
                // reduced to a MIME type for the comparisons below.
                List<string> contentTypes = HttpHeaderUtil.getHeader<List<String>>(dosHttpRequest.getHeaders(), HttpHeaders.CONTENT_TYPE);
                string mime = HttpHeaderUtil.getContentTypeMime(contentTypes);

                if (hasFile)
                {
                    // When there is a file to send, the content type is forced to multipart unless
                    // it already has that MIME (compared ignoring case). Any earlier values are
                    // replaced by the single multipart entry.
                    if (!HttpFormEnctypeEnum.MULTIPART.getMime().Equals(mime, StringComparison.OrdinalIgnoreCase))
                    {
                        mime = HttpFormEnctypeEnum.MULTIPART.getMime();
                        if (contentTypes == null)
                        {
                            contentTypes = new List<string>();
                        }
                        else
                        {
                            contentTypes.Clear();
                        }
                        contentTypes.Add(mime);

                        // Set, not added: the caller's own list may already stand under this key.
                        httpHeaders[HttpHeaders.CONTENT_TYPE] = contentTypes;
                    }
                }
                else
                {
                    // When there are no files, a Content-Type the caller set is kept. Only a blank
                    // one is filled with the APPLICATION form MIME.
                    if (string.IsNullOrWhiteSpace(mime))
                    {
                        mime = HttpFormEnctypeEnum.APPLICATION.getMime();
                        if (contentTypes == null)
                        {
                            contentTypes = new List<string>();
                        }
                        else
                        {
                            contentTypes.Clear();
                        }
                        contentTypes.Add(mime);

                        httpHeaders[HttpHeaders.CONTENT_TYPE] = contentTypes;
                    }
                }
            }
            string httpMethod = dosHttpRequest.getMethod(); //请求方法1-GET2-POST3-DELETE4-PUT
            httpRequest.setHeaders(httpHeaders); //设置http请求头
            httpRequest.setMethod(httpMethod); //请求方法1-GET2-POST3-DELETE4-PUT
            httpRequest.setConnectTimeout(dosHttpRequest.getConnectTimeout());
            httpRequest.setReadTimeout(dosHttpRequest.getReadTimeout());
            httpRequest.setDoInput(true);
            // A GET never writes a body. Other methods write one when there is a request body
            // value or at least one form item. If there is neither, setDoOutput is not called and
            // the HttpRequest keeps its own setting.
            if (HttpMethodEnum.GET.getName().Equals(httpMethod, StringComparison.OrdinalIgnoreCase))
            {
                httpRequest.setDoOutput(false); // false-GET请求没有请求体
            }
            else if (httpFormItemValue != null)
            {
                httpRequest.setDoOutput(true);
            }
            else if (dosHttpRequest.getFormItems() != null && httpFormItems.Count > 0)
            {
                httpRequest.setDoOutput(true);
            }
            httpRequest.setExpectReturnType(dosHttpRequest.getExpectReturnType()); //期望的返回类型
            httpRequest.setReturnFilePath(dosHttpRequest.getReturnFilePath());
            // The body and form items are passed over unchanged; only the headers were adjusted
            // above.
            httpRequest.setRequestBody(dosHttpRequest.getRequestBody());
            httpRequest.setFormItems(httpFormItems);
            return httpRequest;
        }

        /// <summary>
        /// 填充Restful参数到configs里
        /// </summary>
        /// <param name="diagnosticSoftCodes">诊断软件信息code</param>
        /// <param name="diagnosticSoftVersions">诊断软件信息版本</param>
        /// <param name="vin">车辆vin码</param>
        private static void fillRestfulParams(string diagnosticSoftCodes, string diagnosticSoftVersions, string vin)
        {
            if (string.IsNullOrWhiteSpace(diagnosticSoftCodes))
            {
                diagnosticSoftCodes = DosClientUrlConverter.DIAGNOSTIC_SOFT_CODES_DEFAULT;
            }
            if (string.IsNullOrWhiteSpace(diagnosticSoftVersions))
            {
                diagnosticSoftVersions = DosClientUrlConverter.DIAGNOSTIC_SOFT_VERSIONS_DEFAULT;
            }
            if (string.IsNullOrWhiteSpace(vin))
            {
                vin = DosClientUrlConverter.VIN_DEFAULT;
            }
        }

        /// <summary>
        /// 构建 url
        /// </summary>
        /// <param name="needToSignUrl">是否签名url</param>
        /// <param name="signKey">签名key</param>
        /// <param name="accessId">accessId</param>
        /// <param name="urlType">domain path_directory所需参数  restful | normal</param>
        /// <param name="urlParameters">url的参数</param>
        /// <param name="httpRequest">http请求</param>
        private static void buildUrl(bool needToSignUrl, string signKey, String accessId, string urlType, List<KeyValuePair<string, string>> urlParameters, HttpRequest httpRequest)
        {
            string url = "";
            httpRequest.setUrl(url);
        }

        /// <summary>
        /// 构建传统URL
        /// </summary>
        /// <param name="urlRelatviePath">相对路径</param>
        /// <returns>相对url</returns>
        private static string constructTraditionalUrl(string urlRelatviePath)
        {
            StringBuilder relative_url = new StringBuilder(100); //相对url
            return relative_url.ToString();
        }

        /// <summary>
        /// 设置请求头
        /// </summary>
        /// <param name="httpRequest">写入</param>
        /// <param name="dosHttpRequest">读取</param>
        private static void setHttpHeaders(HttpRequest httpRequest, DosHttpRequest dosHttpRequest)
        {
            // Unlike toHttpRequest, this passes the headers straight through, with no
            // Authorization or Content-Type handling.
            httpRequest.setHeaders(dosHttpRequest.getHeaders()); //设置http请求头
        }

        /// <summary>
        /// 设置 请求体
        /// </summary>
        /// <param name="httpRequest">写入</param>
        /// <param name="dosHttpRequest">读取</param>
        private static void setRequestBody(HttpRequest httpRequest, DosHttpRequest dosHttpRequest)
        {
            httpRequest.setRequestBody(dosHttpRequest.getRequestBody());
        }
    }
}
