/*
 * Builds one HTTP request with HttpWebRequest, sends it, and turns the reply into an HttpResponse.
 * A constructor normalises the URL and creates the request. The HttpRequest form then applies
 * method, output path, headers, content type, body, form items and user agent, in that order. The
 * DosHttpRequest form first converts its argument to an HttpRequest. send writes a body only for
 * POST, reads the reply, fills the HttpResponse, and saves image or octet-stream replies to disk.
 * Some reply details are also kept in fields that getResponseJsonStr serialises. The request
 * object is created once per instance, so one instance sends one request.
 */
using log4netTest;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace 联网
{
    public class HttpBase
    {
        /// <summary>
        /// Only a record of the chosen verb; the verb actually sent is request.Method, which
        /// SetMethod sets and multipart forms force to POST.
        /// </summary>
        private string method = "GET";
        private string returnFilePath;
        /// <summary>
        /// Holds the caller's dictionary as given. The headers really applied are only those
        /// SetHeaders copies onto request.
        /// </summary>
        private Dictionary<String, List<String>> requestHeaders;

        private string url;

        private string requestBody;
        /// <summary>
        /// Set only by SetRequestBody. send checks it together with requestBody to choose the
        /// raw-body branch over both form branches.
        /// </summary>
        private bool bodyFlag;
        private string contentType;
        /// <summary>
        /// In the HttpRequest constructor this holds the file items found by SetFormItems. If it is
        /// non-empty, send writes a multipart body.
        /// </summary>
        private List<TypeNameValue> postParamList;
        // 请求表单
        private string postParamStr;

        /// <summary>
        /// Stays empty unless SetFormItems finds a file item.
        /// </summary>
        private string boundary = "";

        private List<TypeNameValue> formItemList;
        private string formItemStr;

        private string userAgent;
        private HttpWebRequest request;

        // 下面放的是返回结果
        private long contentLengthLong = -1;
        /// <summary>
        /// Assigned only from an error reply in send; a successful reply puts its status on the
        /// HttpResponse instead.
        /// </summary>
        private int httpStatusCode;
        /// <summary>
        /// Holds only the major part of the content type: "text/html; charset=utf-8" becomes
        /// "text".
        /// </summary>
        private string returnType;
        private string contentEncoding;
        /// <summary>
        /// Entries look like "name\tvalue". getResponseJsonStr splits them back at the first tab.
        /// </summary>
        private List<String> responseHeaderList = new List<string>();
        private string returnValue;

        /// <summary>
        /// Holds the message of a failed request creation. send returns it as the reply value when
        /// request is null.
        /// </summary>
        private string errStr = "";

        /// <summary>
        /// Kept so send can tell whether the raw body is a file path (type "file") or literal text.
        /// </summary>
        private TypeNameValue body;
        /// <summary>
        /// Applies nothing beyond the URL, so send issues a plain GET. The field keeps the URL as
        /// passed, and only the local copy gets a prefix. Unlike the HttpRequest constructor, a
        /// creation failure is rethrown here.
        /// </summary>
        public HttpBase(string url)
        {
            try
            {
                this.url = url;
                if (!url.StartsWith("http://") && !url.StartsWith("https://"))
                {
                    if (url.StartsWith("www."))
                    {
                        url = "https://" + url;
                    }
                    else
                    {
                        url = "https://www." + url;
                    }
                }
                request = (HttpWebRequest)HttpWebRequest.Create(url);
            }
            catch (Exception e)
            {
                errStr = e.Message;
                throw e;
            }

            request.AutomaticDecompression = DecompressionMethods.GZip;
        }
        /// <summary>
        /// The order of the setters matters. postParamList must exist before SetFormItems appends
        /// file items to it. SetContentType runs before SetFormItems, so a multipart content type
        /// set there wins.
        /// </summary>
        public HttpBase(HttpRequest httpRequest)
        {
            try
            {
                url = httpRequest.getUrl();
                if (!url.StartsWith("http://") && !url.StartsWith("https://"))
                {
                    if (url.StartsWith("www."))
                    {
                        url = "https://" + url;
                    }
                    else
                    {
                        url = "https://www." + url;
                    }
                }
                request = (HttpWebRequest)HttpWebRequest.Create(url);
            }
            catch (Exception e)
            {
                errStr = e.Message;
                // Leaves request null without throwing. send then returns errStr and makes no
                // network call.
                return;
            }

            request.AutomaticDecompression = DecompressionMethods.GZip|DecompressionMethods.Deflate;
            postParamList = new List<TypeNameValue>();

            // 设置请求方法
            SetMethod(httpRequest.getMethod());

            // 设置响应正文或其它二进制数据存储的文件路径
            SetReturnFilePath(httpRequest.getReturnFilePath());

            // 设置请求头
            SetHeaders(httpRequest.getHeaders());

            // 设置Content-Type
            SetContentType(httpRequest.getContentType());

            // 设置请求正文
            SetRequestBody(httpRequest.getRequestBody());

            // 设置请求表单
            SetFormItems(httpRequest.getFormItems());

            // 设置User-Agent
            SetUserAgent(httpRequest.getUserAgent());
        }

        /// <summary>
        /// Converts the argument and delegates, so both request types take the same setup path.
        /// </summary>
        public HttpBase(DosHttpRequest dosHttpRequest) : this(HttpRequestAndDosHttpRequestUtil.toHttpRequest(dosHttpRequest))
        {
        }

        /// <summary>
        /// For `attachment; filename="a.txt"; size=3` the name runs from after "filename=" to the
        /// next ";", so `"a.txt"` is trimmed to a.txt. For `filename=b.bin` with no ";" the rest of
        /// the header is used. A null or empty header, or one with only "filename*=", gives "".
        /// </summary>
        private static string GetFileNameFromContentDisposition(string contentDisposition)
        {
            if (!string.IsNullOrEmpty(contentDisposition))
            {
                // 查找 filename 的位置
                int start = contentDisposition.IndexOf("filename=") + 9;
                // IndexOf returns -1 when missing, so start is 8; "start > 8" is how absence is
                // detected, and then no ";" is looked for past the end of a short value.
                int end = start > 8 ? contentDisposition.IndexOf(";", start) : -1;

                if (start > 8 && end > start)
                {
                    return contentDisposition.Substring(start, end - start).Trim('"');
                }
                else if (start > 8 && end == -1)
                {
                    return contentDisposition.Substring(start).Trim('"');
                }
            }

            return "";
        }

        /// <summary>
        /// Unknown verbs fall back to GET through the default passed below, so this returns false
        /// only for a null method. A null method leaves request.Method as it was.
        /// </summary>
        private Boolean SetMethod(String method)
        {
            if (method == null)
            {
                return false;
            }
            HttpMethodEnum httpMethodEnum = HttpMethodEnum.toHttpMethodEnum(method, HttpMethodEnum.GET);
            if (httpMethodEnum != null)
            {
                this.method = httpMethodEnum.getName();
                request.Method = this.method;
                return true;
            }
            return false;
        }
        /// <summary>
        /// "Valid" only means Path.GetFullPath accepts the path; the file need not exist. A null
        /// path raises ArgumentNullException, which derives from ArgumentException and so yields
        /// false.
        /// </summary>
        private Boolean SetReturnFilePath(String filePath)
        {
            if (IsValidFilePath(filePath))
            {
                returnFilePath = filePath;
                return true;
            }
            return false;
        }
        public static bool IsValidFilePath(string path)
        {
            try
            {
                // 尝试获取文件的完整路径，如果路径无效会抛出异常
                Path.GetFullPath(path);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (PathTooLongException)
            {
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }
            catch (System.Security.SecurityException)
            {
                return false;
            }
        }

        /// <summary>
        /// Every value in a header's list is handled on its own. Content-Type and User-Agent are
        /// skipped here because SetContentType and SetUserAgent set them. Restricted headers other
        /// than Accept and Referer are dropped.
        /// </summary>
        private Boolean SetHeaders(Dictionary<String, List<String>> headers)
        {
            if (headers != null)
            {
                requestHeaders = headers;
                foreach (KeyValuePair<string, List<string>> entry in headers)
                {
                    foreach (String value in entry.Value)
                    {
                        if (HttpHeaders.CONTENT_TYPE.Equals(entry.Key, StringComparison.OrdinalIgnoreCase) || HttpHeaders.USER_AGENT.Equals(entry.Key, StringComparison.OrdinalIgnoreCase))
                        { // UA 放在这里设置会报错 Content type 也放在这里设置会报错
                        }
                        else if (WebHeaderCollection.IsRestricted(entry.Key))
                        {
                            // Headers.Add throws for the other restricted headers too: Accept and
                            // Referer go through their properties, the rest (Connection, Host,
                            // Content-Length...) are the connection's own.
                            if ("Accept".Equals(entry.Key, StringComparison.OrdinalIgnoreCase))
                            {
                                // Several Accept values are joined with commas: values "a" then
                                // "b" give "a,b". For Referer the last value wins.
                                request.Accept = request.Accept == null ? value : request.Accept + "," + value;
                            }
                            else if ("Referer".Equals(entry.Key, StringComparison.OrdinalIgnoreCase))
                            {
                                request.Referer = value;
                            }
                        }
                        else
                        {
                            // Adding the same name again appends another value under that name.
                            request.Headers.Add(entry.Key, value);
                        }
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// An empty value means no body. A null value passes this test, but send also checks
        /// requestBody for null and length, so no body is sent for it either.
        /// </summary>
        private Boolean SetRequestBody(TypeNameValue postData)
        {
            if (postData != null && postData.getValue() != "")
            {
                body = postData;
                requestBody = postData.getValue();
                bodyFlag = true;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Blank or whitespace-only types are ignored. A multipart file form later overwrites
        /// request.ContentType.
        /// </summary>
        private Boolean SetContentType(String contentType)
        {
            if (contentType != null && !"".Equals(contentType.Trim()))
            {
                request.ContentType = contentType;
                this.contentType = contentType;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Joins the pairs as "a=1&amp;b=2" by putting "&amp;" before each pair and dropping the
        /// first character. Names and values are not URL-encoded.
        /// </summary>
        private Boolean SetPostParam(List<TypeNameValue> postParamList)
        {
            if (postParamList != null && postParamList.Count > 0)
            {
                String data = "";
                foreach (TypeNameValue v in postParamList)
                {
                    data += "&" + v.getName() + "=" + v.getValue();
                }
                postParamStr = data.Substring(1).Trim();
                this.postParamList = postParamList;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Splits the items by type. With [text a=1, file f=C:\x.png, text b=2], formItemStr
        /// becomes "a=1&amp;b=2", postParamList gets f, and formItemList keeps all three in order
        /// for multipart writing.
        /// </summary>
        private Boolean SetFormItems(List<TypeNameValue> formItemList)
        {
            if (formItemList != null && formItemList.Count > 0)
            {
                bool flag = false;
                String data = "";
                foreach (TypeNameValue v in formItemList)
                {
                    if (v.getType() == "file")
                    {
                        flag = true;
                        postParamList.Add(v);
                        continue;
                    }
                    data += "&" + v.getName() + "=" + v.getValue();
                }
                // If every item is a file, data stays "" and formItemStr stays unset.
                if (data.Length > 1)
                {
                    formItemStr = data.Substring(1);
                }
                this.formItemList = formItemList;

                if (flag)
                {
                    // 需要修改请求头信息
                    this.boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
                    request.ContentType = "multipart/form-data;charset=utf-8; boundary=" + boundary;
                    request.Timeout = 30 * 60 * 1000;// 30 min
                    request.KeepAlive = true;
                    // Forces POST whatever method SetMethod applied, because only POST bodies are
                    // written in send.
                    request.Method = "POST";
                    request.Credentials = CredentialCache.DefaultCredentials;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// A value the request rejects is logged and false is returned; the request keeps its
        /// previous User-Agent.
        /// </summary>
        private Boolean SetUserAgent(String userAgent)
        {
            if (userAgent != null && !"".Equals(userAgent))
            {
                try
                {
                    request.UserAgent = userAgent;
                    this.userAgent = userAgent;
                    return true;
                }
                catch (Exception e)
                {
                    LogHelper.LogError(e.Message);
                }
            }
            return false;
        }

        /// <summary>
        /// Always returns an HttpResponse, even on failure. A WebException while writing the body
        /// shows a message box and returns an empty response without reading any reply. HTTP error
        /// statuses are handled in the catch below.
        /// </summary>
        public HttpResponse send()
        {
            HttpResponse httpResponse = new HttpResponse();
            if (request == null)
            {
                httpResponse.setReturnValue(errStr);
                return httpResponse;
            }
            // -1 is Timeout.Infinite, so both timeouts are off. This also replaces the 30-minute
            // Timeout that SetFormItems sets for multipart uploads.
            request.ReadWriteTimeout = -1;
            request.Timeout = -1;
            // Only POST writes a body; any body set for PUT or PATCH is not sent.
            if ("POST" == request.Method)
            {
                try
                {
                    // Bodies are chosen in one priority: raw body first, then multipart file
                    // items, then url-encoded text items. The writing code below follows the same
                    // order, so ContentLength matches what is written.
                    if ((requestBody != null && requestBody.Length > 0) || (formItemStr != null && formItemStr.Length > 0) || postParamList.Count > 0)
                    {
                        if (bodyFlag && requestBody != null && requestBody.Length > 0)
                        {
                            if (!"file".Equals(body.getType(), StringComparison.OrdinalIgnoreCase))
                            {
                                // For a string body ContentLength is its UTF-8 byte count, as it is
                                // written below; file bodies leave it unset.
                                request.ContentLength = Encoding.UTF8.GetByteCount(requestBody);
                            }
                        }
                        else if (postParamList.Count == 0 && formItemStr != null && formItemStr.Length > 0)
                        {
                            // A multipart form (file items) is longer than formItemStr and
                            // leaves it unset.
                            request.ContentLength = Encoding.UTF8.GetByteCount(formItemStr);
                        }
                        // ContentLength must be set before the request stream is obtained, which
                        // is why the length branch above runs first.
                        using (Stream stream = request.GetRequestStream())
                        {
                            if (bodyFlag && requestBody != null && requestBody.Length > 0)
                            {
                                if ("file".Equals(body.getType(), StringComparison.OrdinalIgnoreCase))
                                {// 请求正文是个文件
                                    // If the file is missing, nothing is written and the request
                                    // goes out with an empty body.
                                    if (File.Exists(requestBody))
                                    {
                                        using (FileStream fileStream = File.OpenRead(requestBody))
                                        {
                                            byte[] buffer = new byte[4096];
                                            int bytesRead;
                                            while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                                            {
                                                stream.Write(buffer, 0, bytesRead);
                                            }
                                        }
                                    }
                                }
                                else
                                {// 请求正文是字符串
                                    byte[] bytes = Encoding.UTF8.GetBytes(requestBody);
                                    int offset = 0;
                                    while (offset < bytes.Length)
                                    {
                                        // Writes in slices of at most 8192 bytes. A 20000-byte
                                        // body goes out as 8192, 8192 and 3616.
                                        int writeBytes = Math.Min(8192, bytes.Length - offset);
                                        stream.Write(bytes, offset, writeBytes);
                                        offset += writeBytes;
                                    }
                                    stream.Close();
                                }
                            }
                            else if (postParamList.Count > 0)
                            {// 使用表单形式请求
                                // Each part opens with "--boundary" plus CRLF, and the body closes
                                // with CRLF, "--boundary--" and CRLF.
                                byte[] boundaryBytes = Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
                                byte[] formEndBytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                                // Null before the first part, so the CRLF that ends a part is
                                // written only ahead of the next part's boundary.
                                byte[] tempBytes = null;
                                // Every file part states multipart/form-data as its Content-Type.
                                // The filename is Path.GetFileName of the path, so "C:\d\a.png"
                                // gives "a.png".
                                string formDataTemplate = "Content-Disposition: form-data;name=\"{0}\";filename=\"{1}\"\r\nContent-Type: multipart/form-data\r\n\r\n";
                                byte[] buffer = new byte[4096];
                                // File items are written as file parts, the text items as plain
                                // parts.
                                foreach (TypeNameValue param in formItemList)
                                {
                                    if ("file" == param.getType())
                                    {
                                        string filePath = param.getValue();
                                        // A missing file produces no part at all, not even an
                                        // empty one.
                                        if (File.Exists(filePath))
                                        {
                                            if (tempBytes != null)
                                            {
                                                stream.Write(tempBytes, 0, tempBytes.Length);
                                            }
                                            tempBytes = Encoding.ASCII.GetBytes("\r\n");
                                            stream.Write(boundaryBytes, 0, boundaryBytes.Length);
                                            string fileHeader = string.Format(formDataTemplate, param.getName(), Path.GetFileName(filePath));
                                            byte[] fileHeaderBytes = Encoding.ASCII.GetBytes(fileHeader);
                                            stream.Write(fileHeaderBytes, 0, fileHeaderBytes.Length);
                                            using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                                            {
                                                int bytesRead = 0;
                                                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                                                {
                                                    stream.Write(buffer, 0, bytesRead);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (tempBytes != null)
                                        {
                                            stream.Write(tempBytes, 0, tempBytes.Length);
                                        }
                                        tempBytes = Encoding.ASCII.GetBytes("\r\n");
                                        stream.Write(boundaryBytes, 0, boundaryBytes.Length);
                                        // Headers and boundaries are ASCII, but text parts are
                                        // UTF-8, so non-ASCII names or values survive.
                                        byte[] textBytes = Encoding.UTF8.GetBytes(string.Format("Content-Disposition: form-data;name=\"{0}\"\r\n\r\n{1}", param.getName(), param.getValue()));
                                        stream.Write(textBytes, 0, textBytes.Length);
                                    }
                                }
                                stream.Write(formEndBytes, 0, formEndBytes.Length);
                                stream.Flush();
                            }
                            else if (formItemStr != null && formItemStr.Length > 0)
                            {
                                byte[] bytes = Encoding.UTF8.GetBytes(formItemStr);
                                int offset = 0;
                                while (offset < bytes.Length)
                                {
                                    int writeBytes = Math.Min(8192, bytes.Length - offset);
                                    stream.Write(bytes, offset, writeBytes);
                                    offset += writeBytes;
                                }
                                stream.Close();
                            }
                        }
                    }
                }
                catch (WebException ex)
                {
                    MessageBox.Show(ex.Message);
                    return httpResponse;
                }
            }


            //Response
            try
            {
                using (HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse())
                {
                    string resContentType = webResponse.ContentType;
                    returnType = resContentType;
                    contentEncoding = webResponse.ContentEncoding;
                    contentLengthLong = webResponse.ContentLength;
                    // "application/json; charset=utf-8" gives returnType "application".
                    int index = returnType.IndexOf("/");
                    if (index != -1)
                    {
                        returnType = returnType.Substring(0, index);
                    }

                    httpResponse.setHttpStatusCode((int)webResponse.StatusCode);

                    httpResponse.setReturnType(returnType, HttpReturnTypeEnum.TEXT);
                    httpResponse.setContentLengthLong(webResponse.ContentLength);
                    httpResponse.setContentEncoding(webResponse.ContentEncoding);
                    httpResponse.setHttpConnection(webResponse.ResponseUri.ToString());

                    // WebHeaderCollection lists each name once and its indexer returns the values
                    // comma-joined. Each list therefore holds a single string.
                    if (webResponse.Headers.Count > 0)
                    {
                        Dictionary<String, List<String>> responseHeaders = new Dictionary<String, List<String>>();
                        responseHeaderList.Clear();
                        foreach (string key in webResponse.Headers)
                        {
                            responseHeaderList.Add(key + "\t" + webResponse.Headers[key]);
                            List<String>values=null;
                            responseHeaders.TryGetValue(key,out values);
                            if (values == null)
                            {
                                values = new List<string>();
                                responseHeaders.Add(key, values);
                            }
                            values.Add(webResponse.Headers[key]);
                        }
                        httpResponse.setResponseHeaders(responseHeaders);
                    }
                    // Binary types are streamed straight to a file, never buffered in memory, and
                    // the reply value is the file path.
                    if (resContentType.StartsWith("image/") ||
                        resContentType.StartsWith("application/octet-stream"))
                    {
                        // Path.GetFileName strips directories from the server's name, so
                        // "../x/a.png" becomes "a.png".
                        var fileName = Path.GetFileName(GetFileNameFromContentDisposition(webResponse.Headers["Content-Disposition"]));
                        Stream responseStream = webResponse.GetResponseStream();
                        if (returnFilePath == "" || returnFilePath == null)
                        {
                            // With no configured path and no server name, the file goes to the
                            // current directory.
                            returnFilePath = fileName != "" ? (fileName) : "testFile.abc";
                        }
                      
                        using (FileStream fileStream = System.IO.File.Create(returnFilePath))
                        {
                            byte[] buffer = new byte[4096];
                            int bytesRead;
                            while ((bytesRead = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                fileStream.Write(buffer, 0, bytesRead);
                            }
                            returnValue = returnFilePath;
                            httpResponse.setReturnValue(returnValue);
                            httpResponse.setReturnType(HttpReturnTypeEnum.FILE.getHttpReturnType());
                            httpResponse.setReturnFilePath(returnFilePath);
                            // Returning here disposes the file stream and, through the outer
                            // using, the response.
                            return httpResponse;
                        }
                    }
                    using (Stream responseStream = webResponse.GetResponseStream())
                    {
                        // The buffer is regrown for every chunk read: three full reads give arrays
                        // of 8192, 16384 and 24576 bytes.
                        byte[] bytes = new byte[0];
                        byte[] data = new byte[8192];
                        int dataRead;
                        int byteSum = 0;
                        while ((dataRead = responseStream.Read(data, 0, 8192)) > 0)
                        {
                            byte[] newBytes = new byte[byteSum + dataRead];
                            Array.Copy(bytes, newBytes, byteSum);
                            Array.Copy(data, 0, newBytes, byteSum, dataRead);
                            bytes = newBytes;
                            byteSum += dataRead;
                        }
                        httpResponse.setReturnValue(bytes);
                        // The body is decoded as UTF-8 whatever charset the Content-Type names.
                        returnValue = Encoding.UTF8.GetString(bytes);

                        var fileName = Path.GetFileName(GetFileNameFromContentDisposition(webResponse.Headers["Content-Disposition"]));

                        // 如果设置了返回文件的文件名，以文件名存储返回的数据
                        if (returnFilePath != "" && returnFilePath != null)
                        {
                            // The extension comes from the subtype. "text/html; charset=utf-8"
                            // gives ".html; charset=utf-8" and then ".html", so returnFilePath
                            // "out" is saved as "out.html".
                            string returnFileType = "";
                            int index2 = resContentType.IndexOf("/");
                            if (index != -1)
                            {
                                returnFileType = "." + resContentType.Substring(index2 + 1);
                            }
                            index = returnFileType.IndexOf(";");
                            if (index != -1)
                            {
                                returnFileType = returnFileType.Substring(0, index);
                            }
                            File.WriteAllBytes(returnFilePath + returnFileType, bytes);
                        }
                        else if (fileName != "")
                        {
                            // The server-supplied name is written relative to the current
                            // directory.
                            File.WriteAllBytes(fileName, bytes);
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // HTTP error statuses arrive as WebException; their status and body go to the
                // returned response, so the caller answers them with an error JSON.
                if (ex.Response != null)
                {
                    HttpWebResponse webResponse = (HttpWebResponse)ex.Response;
                    httpStatusCode = (int)webResponse.StatusCode;
                    httpResponse.setHttpStatusCode(httpStatusCode);
                    // This local hides the body field; it only buffers the error body, which
                    // becomes the reply value as bytes.
                    using (MemoryStream body = new MemoryStream())
                    {
                        webResponse.GetResponseStream().CopyTo(body);
                        httpResponse.setReturnValue(body.ToArray());
                    }
                    LogHelper.LogError("http send error:", ex);
                    returnType = webResponse.ContentType;
                    contentEncoding = webResponse.ContentEncoding;
                    webResponse.Close();
                }
                else {
                    LogHelper.LogError("send failed:", ex);
                }
            }

            return httpResponse;
        }

        /// <summary>
        /// Builds the JSON from fields filled by send, shows it in a message box and copies it to
        /// the clipboard. Clipboard.SetText needs an STA thread and throws ThreadStateException
        /// otherwise.
        /// </summary>
        public string getResponseJsonStr()
        {
            
            JObject response = new JObject();

            response["httpStatusCode"] = httpStatusCode;
            response["returnType"] = returnType;
            response["contentEncoding"] = contentEncoding;
            response["contentLengthLong"] = contentLengthLong;

            // 解析并添加 headers 对象
            JObject headers = new JObject();

            foreach (var header in responseHeaderList)
            {
                // Splits at the first tab, so a value containing tabs is kept whole.
                int no = header.IndexOf('\t');
                String headKey = header.Substring(0, no);
                string headVal = header.Substring(no + 1);
                headers[headKey] = headVal;
            }
            response["headers"] = headers;

            response["url"] = url;

            response["returnValue"] = returnValue;

            string jsonString = response.ToString();
            MessageBox.Show(jsonString);
            Clipboard.SetText(jsonString);
            return jsonString;
        }

        /// <summary>
        /// Same JSON as the overload above with an added accessKey member; the same STA requirement
        /// applies.
        /// </summary>
        public string getResponseJsonStr(string accessKey)
        {
            JObject response = new JObject();

            response["httpStatusCode"] = httpStatusCode;
            response["returnType"] = returnType;
            response["contentEncoding"] = contentEncoding;
            response["contentLengthLong"] = contentLengthLong;

            // 解析并添加 headers 对象
            JObject headers = new JObject();

            foreach (var header in responseHeaderList)
            {
                int no = header.IndexOf('\t');
                String headKey = header.Substring(0, no);
                string headVal = header.Substring(no + 1);
                headers[headKey] = headVal;
            }
            response["headers"] = headers;

            response["url"] = url;

            response["returnValue"] = returnValue;

            response["accessKey"] = accessKey;

            string jsonString = response.ToString();
            MessageBox.Show(jsonString);
            Clipboard.SetText(jsonString);
            return jsonString;
        }

        /**
        * 发送请求
        * 
        * @param request
        * @return
        */
        public static HttpResponse sendUrl(联网.HttpRequest request)
        {
            // One-shot helper: a fresh instance per call, matching the one-request-per-instance
            // rule.
            return new HttpBase(request).send();
        }
        public static HttpResponse sendUrl(联网.DosHttpRequest request)
        {
            // Goes through the DosHttpRequest constructor, which converts the request before the
            // same setup.
            return new HttpBase(request).send();
        }

        public override string ToString()
        {
            // Returns an empty string rather than any request or response details.
            return "";
        }
    }
}
