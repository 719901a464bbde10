/*
 * Builds a DosHttpRequest from a JSON object by walking its top-level properties, matching each
 * name case-insensitively against a fixed set of keys and sending the value to the request's
 * matching setter or adder. Scalar values are passed on as text and skipped when they render as an
 * empty string, which leaves the request's own default in place. The two timeouts are parsed as
 * base-10 integers, while headers, URL parameters, form items and body items are unrolled into one
 * call per entry. Properties with names outside the known set are ignored, and the request object
 * is returned whether or not anything was set on it.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using 联网;

namespace 防盗编程器
{
	public partial class MainForm : Form
	{
        //将请求解析为DosHttp的请求
        public static DosHttpRequest parseDosRequestJson(String requestJson)
        {
            // Created before parsing so the caller always gets a request object back, even when
            // the JSON parses to null and the loop never runs.
            DosHttpRequest dosHttpRequest = new DosHttpRequest();
            // Parsed as dynamic so that members such as Name, Value, key and type can be read
            // without casts; the top level must be a JSON object for the Name lookups below to
            // work.
            dynamic requestJObject = JsonConvert.DeserializeObject(requestJson);
            if (requestJObject != null)
            {
                // Properties are handled in document order, and each one reaches at most one
                // branch of the chain below.
                foreach (var tmp in requestJObject.Children())
                {
                    // The name is compared with OrdinalIgnoreCase in every branch, so "VIN", "Vin"
                    // and "vin" all reach the same setter.
                    String tmpName = tmp.Name.ToString();
                    if ("method".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String method = tmp.Value.ToString();
                        // An empty value skips the setter rather than overwriting the default with
                        // an empty string; the same rule holds for each scalar key below.
                        if (method != "")
                        {
                            dosHttpRequest.setMethod(method);
                        }
                    }
                    else if ("serviceCode".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String serviceCode = tmp.Value.ToString();
                        if (serviceCode != "")
                        {
                            dosHttpRequest.setServiceCode(serviceCode);
                        }
                    }
                    else if ("bizCode".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String bizCode = tmp.Value.ToString();
                        if (bizCode != "")
                        {
                            dosHttpRequest.setBizCode(bizCode);
                        }
                    }
                    else if ("serviceVersion".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String serviceVersion = tmp.Value.ToString();
                        if (serviceVersion != "")
                        {
                            dosHttpRequest.setServiceVersion(serviceVersion);
                        }
                    }
                    else if ("urlRelatviePath".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String urlRelatviePath = tmp.Value.ToString();
                        if (urlRelatviePath != "")
                        {
                            dosHttpRequest.setUrlRelatviePath(urlRelatviePath);
                        }
                    }
                    else if ("diagnosticSoftCodes".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String diagnosticSoftCodes = tmp.Value.ToString();
                        if (diagnosticSoftCodes != "")
                        {
                            dosHttpRequest.setDiagnosticSoftCodes(diagnosticSoftCodes);
                        }
                    }
                    else if ("diagnosticSoftVersions".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String diagnosticSoftVersions = tmp.Value.ToString();
                        if (diagnosticSoftVersions != "")
                        {
                            dosHttpRequest.setDiagnosticSoftVersions(diagnosticSoftVersions);
                        }
                    }
                    else if ("vin".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String vin = tmp.Value.ToString();
                        if (vin != "")
                        {
                            dosHttpRequest.setVin(vin);
                        }
                    }
                    else if ("timestamp".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String timestamp = tmp.Value.ToString();
                        if (timestamp != "")
                        {
                            dosHttpRequest.setTimestamp(timestamp);
                        }
                    }
                    else if ("config".Equals(tmpName, StringComparison.OrdinalIgnoreCase) || "c".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                    }
                    else if ("urlParameters".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (tmp.Value != null)
                        {
                            foreach (var tmpChild in tmp.Value)
                            {
                                // Expects an array of objects, each with lower-case key and value
                                // members; for example [{"key":"lang","value":"en"}] produces
                                // addUrlParameter("lang", "en").
                                var key = tmpChild.key.ToString();
                                dosHttpRequest.addUrlParameter(key, tmpChild.value.ToString());
                            }
                        }
                    }
                    else if ("headers".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String headerString = tmp.Value.ToString();
                        if (tmp.Value != null)
                        {
                            foreach (var tmpChild in tmp.Value.Children())
                            {
                                String key = tmpChild.Name.ToString();
                                // Each header's value is walked as a list, and every element
                                // becomes its own addHeader call under the same name; for example
                                // {"Accept":["a","b"]} adds Accept twice, first with "a" and then
                                // with "b".
                                foreach (var tmpChild1 in tmpChild.Value)
                                {
                                    dosHttpRequest.addHeader(key, tmpChild1.ToString());
                                }

                            }


                        }
                    }
                    else if ("requestType".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String requestType = tmp.Value.ToString();
                        if (requestType != "")
                        {
                            dosHttpRequest.setRequestType(requestType);
                        }
                    }
                    else if ("connectTimeout".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String connectTimeout = tmp.Value.ToString();
                        if (connectTimeout != "")
                        {
                            // Convert.ToInt32 with base 10 turns "30000" into 30000; text that is
                            // not a base-10 integer or does not fit in an Int32 throws, which ends
                            // parsing of the whole request.
                            dosHttpRequest.setConnectTimeout(Convert.ToInt32(connectTimeout, 10));
                        }
                    }
                    else if ("readTimeout".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String readTimeout = tmp.Value.ToString();
                        if (readTimeout != "")
                        {
                            // Parsed the same way as connectTimeout, so the same rule applies:
                            // non-numeric or out-of-range text throws here.
                            dosHttpRequest.setReadTimeout(Convert.ToInt32(readTimeout, 10));
                        }
                    }
                    else if ("form".Equals(tmpName, StringComparison.OrdinalIgnoreCase) || "formItems".Equals(tmpName, StringComparison.OrdinalIgnoreCase) || "f".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (tmp.Value != null)
                        {
                            // Each form entry is read as an object with type, name and value
                            // members; a member that is absent comes through as null.
                            foreach (var tmpChild in tmp.Value)
                            {
                                String type = tmpChild.type;
                                String name = tmpChild.name;
                                String value = tmpChild.value;
                                // The accepted spellings of the text type (its canonical name,
                                // "String" or "t") are all rewritten to the canonical name, so for
                                // example type "t" is stored as the TEXT value.
                                if (HttpFormItemTypeEnum.TEXT.getHttpFormItemType().Equals(type, StringComparison.OrdinalIgnoreCase) || "String".Equals(type, StringComparison.OrdinalIgnoreCase) || "t".Equals(type, StringComparison.OrdinalIgnoreCase))
                                {
                                    type = HttpFormItemTypeEnum.TEXT.getHttpFormItemType();
                                }
                                else if (HttpFormItemTypeEnum.FILE.getHttpFormItemType().Equals(type, StringComparison.OrdinalIgnoreCase) || "f".Equals(type, StringComparison.OrdinalIgnoreCase))
                                {
                                    // The file type's canonical name or "f" becomes the FILE
                                    // value; any type that matches neither branch is passed on
                                    // unchanged.
                                    type = HttpFormItemTypeEnum.FILE.getHttpFormItemType();
                                }
                                // Every entry is added whatever its type, so a form with three
                                // entries produces three addFormItem calls in array order.
                                TypeNameValue typeNameValue = new TypeNameValue(type, name, value);
                                dosHttpRequest.addFormItem(typeNameValue);
                            }


                        }
                    }
                    else if ("body".Equals(tmpName, StringComparison.OrdinalIgnoreCase) || "requestBody".Equals(tmpName, StringComparison.OrdinalIgnoreCase) || "b".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        if (tmp.Value != null)
                        {
                            // Children() takes the items of an array of body entries; each item is
                            // read through the same type, name and value members as the form
                            // items.
                            foreach (var tmpChild in tmp.Value.Children())
                            {
                                String type = tmpChild.type;
                                String name = tmpChild.name;
                                String value = tmpChild.value;
                                // The text aliases are normalised here exactly as they are for
                                // form items.
                                if (HttpFormItemTypeEnum.TEXT.getHttpFormItemType().Equals(type, StringComparison.OrdinalIgnoreCase) || "String".Equals(type, StringComparison.OrdinalIgnoreCase) || "t".Equals(type, StringComparison.OrdinalIgnoreCase))
                                {
                                    type = HttpFormItemTypeEnum.TEXT.getHttpFormItemType();
                                }
                                else if (HttpFormItemTypeEnum.FILE.getHttpFormItemType().Equals(type, StringComparison.OrdinalIgnoreCase) || "f".Equals(type, StringComparison.OrdinalIgnoreCase))
                                {
                                    type = HttpFormItemTypeEnum.FILE.getHttpFormItemType();
                                }
                                else if (name != null && "base64Url".Equals(type, StringComparison.OrdinalIgnoreCase) || HttpReturnTypeEnum.BYTE_ARR.getHttpReturnType().Equals(type, StringComparison.OrdinalIgnoreCase) || "b".Equals(type, StringComparison.OrdinalIgnoreCase))
                                {
                                    type = HttpReturnTypeEnum.BYTE_ARR.getHttpReturnType();
                                }
                                // The type is normalised before the TypeNameValue is built, so
                                // setRequestBody only ever receives the rewritten type string.
                                TypeNameValue typeNameValue = new TypeNameValue(type, name, value);
                                // setRequestBody is called once for each body entry, in the order
                                // the entries appear.
                                dosHttpRequest.setRequestBody(typeNameValue);
                            }


                        }
                    }
                    else if ("expectReturnType".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String expectReturnType = tmp.Value.ToString();
                        if (expectReturnType != "")
                        {
                            // The expected return type is passed on as raw text and is not
                            // normalised the way form and body types are.
                            dosHttpRequest.setExpectReturnType(expectReturnType);
                        }
                    }
                    else if ("returnFilePath".Equals(tmpName, StringComparison.OrdinalIgnoreCase))
                    {
                        String returnFilePath = tmp.Value.ToString();
                        if (returnFilePath != "")
                        {
                            // The file path is passed on as given and is not checked or resolved
                            // before it is stored.
                            dosHttpRequest.setReturnFilePath(returnFilePath);
                        }
                    }
                }
            }

            // The result holds only the fields whose keys were present with non-empty values; all
            // other fields keep whatever the DosHttpRequest constructor gave them.
            return dosHttpRequest;
        }
	}
}
