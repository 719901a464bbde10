/*
 * Turns an HttpResponse into the byte payload handed back to the diagnostic software. A response
 * counts as a success when its status is at least HTTP_OK and below HTTP_MULT_CHOICE, and any
 * "code" header equals the OK return code. File, byte-array, stream and base64 successes are
 * wrapped in a JSON object with code, message, returnType, data and httpStatusCode. A void success
 * becomes a code JSON, and any other success returns the raw body bytes. Failures return either
 * the server's own JSON body or an error JSON looked up in HttpReturnCodeUtil.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using 联网;
using 通用;

namespace 联网
{
    /// <summary>
    /// HttpResponse转换器
    /// </summary>
    public class HttpResponseConverter
    {
        /// <summary>
        /// 把http响应结果转为诊断软件能识别的格式
        /// </summary>
        /// <param name="httpResponse">http响应</param>
        /// <returns>json或原始内容的字节</returns>
        public static byte[] aiConvert(HttpResponse httpResponse)
        {
            byte[] resp = null;
            // A null response still yields bytes: an INTERNAL_SERVER_ERROR JSON.
            if (null == httpResponse)
            {
                return System.Text.Encoding.UTF8.GetBytes(HttpReturnCodeUtil.INTERNAL_SERVER_ERROR.ToJsonStr("httpResponse=null"));
            }
            int httpStatusCode = httpResponse.getHttpStatusCode();
            string returnType = httpResponse.getReturnType();
            // The return code starts as OK and is overridden by a non-blank "code" header, parsed
            // as a base-10 integer. This parse sits outside the try below, so a non-numeric header
            // throws FormatException out of the method.
            int return_code = HttpReturnCodeUtil.OK.getReturnCode();
            if (!StrUtil.isBlankOrNullStr(httpResponse.getFlatResponseHeaderValue("code"))) //如果code头存在，优先使用，不存在再用httpStatusCode
            {
                return_code = Convert.ToInt32(httpResponse.getFlatResponseHeaderValue("code") != null ? httpResponse.getFlatResponseHeaderValue("code") : HttpReturnCodeUtil.OK.getReturnCode().ToString(), 10);
            }
            // Both conditions must hold: a 2xx-range status alone is not a success if the "code"
            // header differs from OK.
            if (httpStatusCode >= HttpURLConnection.HTTP_OK && httpStatusCode < HttpURLConnection.HTTP_MULT_CHOICE && return_code == HttpReturnCodeUtil.OK.getReturnCode())
            {
                try
                {
                    // The file branch needs a non-null file path. Without one, a FILE response
                    // falls through to the checks below.
                    if (HttpReturnTypeEnum.FILE.getHttpReturnType().Equals(returnType, StringComparison.OrdinalIgnoreCase) && null != httpResponse.getReturnFilePath())
                    {
                        string filePath = httpResponse.getReturnFilePath();
                        JObject respObj = new JObject();
                        respObj["code"] = HttpReturnCodeUtil.OK.getReturnCodeStr();
                        respObj["message"] = HttpReturnCodeUtil.OK.getReasonPhrase();
                        respObj["returnType"] = HttpReturnTypeEnum.FILE.getHttpReturnType();
                        respObj["data"] = filePath;
                        respObj["httpStatusCode"] = httpStatusCode;
                        resp = System.Text.Encoding.UTF8.GetBytes(respObj.ToString());
                    }
                    else if (HttpReturnTypeEnum.VOID.getHttpReturnType().Equals(returnType, StringComparison.OrdinalIgnoreCase))
                    {// 无内容
                        resp = System.Text.Encoding.UTF8.GetBytes(HttpReturnCodeUtil.OK.ToJsonStr(httpStatusCode));
                    }
                    else if (HttpReturnTypeEnum.BYTE_ARR.getHttpReturnType().Equals(returnType, StringComparison.OrdinalIgnoreCase))
                    {// 字节数组
                        JObject respObj = new JObject();
                        respObj["code"] = HttpReturnCodeUtil.OK.getReturnCodeStr();
                        respObj["message"] = HttpReturnCodeUtil.OK.getReasonPhrase();
                        respObj["returnType"] = HttpReturnTypeEnum.BASE64_URL.getHttpReturnType();
                        // The byte array is encoded with Convert.ToBase64String. A null or
                        // non-byte[] value throws, and the catch below turns that into
                        // INTERNAL_SERVER_ERROR.
                        respObj["data"] = Convert.ToBase64String((byte[])httpResponse.getReturnValue());
                        respObj["httpStatusCode"] = httpStatusCode;
                        resp = System.Text.Encoding.UTF8.GetBytes(respObj.ToString());
                    }
                    else if (HttpReturnTypeEnum.INPUT_STREAM.getHttpReturnType().Equals(returnType, StringComparison.OrdinalIgnoreCase))
                    {// 字节流
                        // The stream body is decoded as text, not base64, using the charset from
                        // the Content-Type header, or StrUtil.CHAR_SET_NAME when none is given. A
                        // null or empty body gives data "", and an unknown charset name throws
                        // into the catch.
                        byte[] response_body = httpResponse.getReturnValue() as byte[];
                        int responseBodyLength = response_body == null ? -1 : response_body.Length;
                        string responseBody = "";
                        if (responseBodyLength >= 1)
                        {
                            string charset = HttpHeaderUtil.getCharset(httpResponse.getContentType());
                            if (!string.IsNullOrWhiteSpace(charset))
                            {
                                responseBody = System.Text.Encoding.GetEncoding(charset).GetString(response_body);
                            }
                            else
                            {
                                responseBody = System.Text.Encoding.GetEncoding(StrUtil.CHAR_SET_NAME).GetString(response_body);
                            }
                        }
                        

                        JObject respObj = new JObject();
                        respObj["code"] = HttpReturnCodeUtil.OK.getReturnCodeStr();
                        respObj["message"] = HttpReturnCodeUtil.OK.getReasonPhrase();
                        respObj["returnType"] = HttpReturnTypeEnum.BASE64_URL.getHttpReturnType();
                        respObj["data"] = responseBody;
                        respObj["httpStatusCode"] = httpStatusCode;
                        resp = System.Text.Encoding.UTF8.GetBytes(respObj.ToString());
                    }
                    else if (HttpReturnTypeEnum.BASE64_MIME.getHttpReturnType().Equals(returnType, StringComparison.OrdinalIgnoreCase) || HttpReturnTypeEnum.BASE64_MIME.getHttpReturnType().Equals(returnType, StringComparison.OrdinalIgnoreCase) || HttpReturnTypeEnum.BASE64_URL.getHttpReturnType().Equals(returnType, StringComparison.OrdinalIgnoreCase))
                    {//base64字符串
                        // The base64 string is passed through with its own return type. A value
                        // that is not a string makes the cast throw into the catch.
                        JObject respObj = new JObject();
                        respObj["code"] = HttpReturnCodeUtil.OK.getReturnCodeStr();
                        respObj["message"] = HttpReturnCodeUtil.OK.getReasonPhrase();
                        respObj["returnType"] = returnType;
                        respObj["data"] = (string)httpResponse.getReturnValue();
                        respObj["httpStatusCode"] = httpStatusCode;
                        resp = System.Text.Encoding.UTF8.GetBytes(respObj.ToString());
                    }
                    else if (null != httpResponse.getReturnValue())
                    {// 文本或二进制
                        // Any other type must carry a byte[] value, or the cast throws into the
                        // catch. If the value is null, resp stays null and the method returns
                        // null.
                        resp = (byte[])httpResponse.getReturnValue();
                    }
                }
                catch (Exception)
                {
                    // Any exception in the success branches becomes an INTERNAL_SERVER_ERROR JSON,
                    // and the exception's details are not included.
                    resp = System.Text.Encoding.UTF8.GetBytes(HttpReturnCodeUtil.INTERNAL_SERVER_ERROR.ToJsonStr("aiConvert: exception: "));
                }
            }
            else
            {
                // The body is bytes from the server, or the text of why no request could be made.
                byte[] errorBody = httpResponse.getReturnValue() as byte[] ?? System.Text.Encoding.UTF8.GetBytes(Convert.ToString(httpResponse.getReturnValue()));
                // A trimmed body that starts with "{" and ends with "}" is taken to be the
                // server's own JSON and returned unchanged.
                string httpResponseReturnValue = StrUtil.trim(System.Text.Encoding.UTF8.GetString(errorBody));
                if (httpResponseReturnValue.StartsWith("{") && httpResponseReturnValue.EndsWith("}"))
                {

                    resp = errorBody;
                }
                else
                {
                    // With status exactly HTTP_OK, the failure came from the "code" header, so
                    // that code is looked up. Otherwise the key is 1000000 plus the status, so 404
                    // becomes 1000404. An unknown key falls back to UNKNOWN_ERROR, and the body
                    // text goes into the detail.
                    HttpReturnCodeInfo httpReturnCodeInfo = httpStatusCode == HttpURLConnection.HTTP_OK ? HttpReturnCodeUtil.get(return_code) : HttpReturnCodeUtil.get(1000000 + httpStatusCode);
                    if (null == httpReturnCodeInfo)
                    {
                        httpReturnCodeInfo = HttpReturnCodeUtil.UNKNOWN_ERROR;
                    }
                    resp = System.Text.Encoding.UTF8.GetBytes(httpReturnCodeInfo.ToJsonStr("responseReturnValue=" + httpResponseReturnValue, httpStatusCode));
                }
            }

            return resp;
        }
    }
}
