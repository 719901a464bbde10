/*
 * Exercises the online path of MainForm.DosSend. The device library's JSON request becomes an HTTP
 * call to the local test service on Env.DosPort, and the answer comes back as UTF-8 JSON in
 * ImmoProgClass.DosRequestBackText. The checks cover how parseDosRequestJson reads the request
 * JSON, how HttpRequestAndDosHttpRequestUtil.toHttpRequest builds and signs URLs, and how HttpBase
 * and HttpResponse report replies and errors. Sign-in state lives in MainForm's static
 * accessIdAndSignKeyInfo, so later calls in a test reuse the first call's token.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;
using 联网;
using 防盗编程器;

namespace Programmer.Tests
{
    public class OnlineTests
    {
        public OnlineTests()
        {
            Env.Reset();
        }

        /// <summary>Signs in as the program does at start (stored device user), then makes the device library's call.</summary>
        private static JObject DosSend(string json, bool signIn = true)
        {
            // The user file is written before getNewcc runs, so the stored device user is picked
            // up and signs in. Calls that pass false keep the token from the earlier sign-in in
            // the same test.
            if (signIn)
            {
                File.WriteAllLines(Env.UserTxt, new[] { "AGT1001", "secret1" });
                Ui.Run(() =>
                {
                    new MainForm();
                    MainForm.getNewcc();
                });
            }
            MainForm.DosSend(json);
            // The reply is taken from a static buffer, so only the most recent DosSend answer can
            // be read.
            return JObject.Parse(Encoding.UTF8.GetString(ImmoProgClass.DosRequestBackText));
        }

        [Fact]
        public void UrlOnly_AnswersTheSignedUrlWithoutSending()
        {
            // In the urlOnly reply, code is compared as a string, while the other replies compare
            // it as an integer.
            JObject reply = DosSend("{\"requestType\":\"urlOnly\",\"serviceCode\":\"s1\",\"bizCode\":\"b1\",\"serviceVersion\":\"v1\"}");
            Assert.Equal("1000200", (string)reply["code"]);
            string url = (string)reply["data"][0];
            // This is the restful route with the default serial number vciSn and access id
            // CC-AGT1001. The soft-code, version and vin slots are each 0, since no vin was given.
            Assert.StartsWith("http://127.0.0.1:" + Env.DosPort + "/dos/s1/b1/v1/vciSn/CC-AGT1001/0/0/0?timestamp=", url);
            Assert.Contains("&sign=", url);
        }

        [Fact]
        public void Get_ReachesTheServiceSignedWithTheToken()
        {
            JObject reply = DosSend("{\"method\":\"GET\",\"urlRelatviePath\":\"/diag/read\",\"vin\":\"WVW1\",\"headers\":{\"Accept\":[\"application/json\"]}," +
                "\"urlParameters\":[{\"key\":\"k\",\"value\":\"1\"},{\"key\":\"k\",\"value\":\"2\"},{\"key\":\"Zk\",\"value\":\"3\"}]}");
            Assert.Equal(1000200, (int)reply["code"]);
            Assert.Equal("GET", (string)reply["data"]["method"]);
            Assert.Equal("/diag/read", (string)reply["data"]["path"]);
            Assert.Equal("AGT1001", (string)reply["data"]["user"]);
            // The query comes back as a list of [name, value] pairs. Filtering on k gives "1" then
            // "2", so both values of a repeated key survive, in order.
            Assert.Equal(new[] { "1", "2" }, reply["data"]["query"].Where(p => (string)p[0] == "k").Select(p => (string)p[1]));
            Assert.Equal("application/json", (string)reply["data"]["accept"]);
        }

        [Fact]
        public void RestfulGet_ReachesTheService()
        {
            JObject reply = DosSend("{\"serviceCode\":\"s1\",\"bizCode\":\"b1\",\"serviceVersion\":\"v1\",\"vin\":\"WVW1\"}");
            Assert.Equal(1000200, (int)reply["code"]);
            // Here the vin WVW1 fills the last route slot, which reads 0 in the urlOnly case
            // above.
            Assert.Equal("/dos/s1/b1/v1/vciSn/CC-AGT1001/0/0/WVW1", (string)reply["data"]["path"]);
        }

        [Fact]
        public void PostWithABodyAFileOrFormItems_ReachesTheService()
        {
            // A body item of type "t" is sent as raw text. The echoed body shows the JSON string,
            // é included, arriving unchanged.
            JObject reply = DosSend("{\"method\":\"POST\",\"urlRelatviePath\":\"diag/write\",\"headers\":{\"Content-Type\":[\"application/json\"]}," +
                "\"body\":[{\"type\":\"t\",\"name\":\"\",\"value\":\"{\\\"a\\\":\\\"é\\\"}\"}]}");
            Assert.Equal("POST", (string)reply["data"]["method"]);
            Assert.Equal("{\"a\":\"é\"}", (string)reply["data"]["body"]);

            // Form items with no file are sent urlencoded. Type "t" and type "text" are both
            // accepted as text fields. The echo reads x=1&y=ü.
            reply = DosSend("{\"method\":\"POST\",\"urlRelatviePath\":\"diag/form\",\"form\":[{\"type\":\"t\",\"name\":\"x\",\"value\":\"1\"}," +
                "{\"type\":\"text\",\"name\":\"y\",\"value\":\"ü\"}]}", false);
            Assert.Equal("x=1&y=ü", (string)reply["data"]["body"]);
            Assert.Equal("application/x-www-form-urlencoded", (string)reply["data"]["contentType"]);

            string upload = Path.Combine(Path.GetTempPath(), "dos-upload.txt");
            File.WriteAllText(upload, "file content");
            // A body item of type "f" sends the contents of the named file as the body.
            reply = DosSend("{\"method\":\"POST\",\"urlRelatviePath\":\"diag/write\",\"body\":[{\"type\":\"f\",\"name\":\"\",\"value\":\"" + upload + "\"}]}", false);
            Assert.Equal("file content", (string)reply["data"]["body"]);

            // A file item makes the form multipart, whatever Content-Type the caller declared.
            reply = DosSend("{\"method\":\"POST\",\"urlRelatviePath\":\"diag/form\",\"headers\":{\"Content-Type\":[\"application/json\"]}," +
                "\"form\":[{\"type\":\"t\",\"name\":\"y\",\"value\":\"ü\"},{\"type\":\"f\",\"name\":\"up\",\"value\":\"" + upload + "\"}]}", false);
            Assert.StartsWith("multipart/form-data", (string)reply["data"]["contentType"]);
            // The multipart body carries each text field as its own part, and names the file part
            // by the file's name.
            Assert.Contains("name=\"y\"\r\n\r\nü\r\n", (string)reply["data"]["body"]);
            Assert.Contains("filename=\"dos-upload.txt\"", (string)reply["data"]["body"]);
            Assert.Contains("file content", (string)reply["data"]["body"]);
        }

        [Fact]
        public void AFileReply_IsSavedAndAnsweredAsFile_ABadPathIsRefused()
        {
            string path = Path.Combine(Path.GetTempPath(), "dos-reply.bin");
            File.Delete(path);
            // expectReturnType "file" writes the answer to returnFilePath. The reply then reports
            // returnType "file", with the path as its data.
            JObject reply = DosSend("{\"urlRelatviePath\":\"/diag/file\",\"expectReturnType\":\"file\",\"returnFilePath\":\"" + path + "\"}");
            Assert.Equal("file", (string)reply["returnType"]);
            Assert.Equal(path, (string)reply["data"]);
            Assert.Equal(65, File.ReadAllBytes(path).Length);

            // A return path whose directory does not exist is answered with the
            // PARAMETER_FORMAT_ERROR code.
            reply = DosSend("{\"urlRelatviePath\":\"/diag/file\",\"expectReturnType\":\"file\",\"returnFilePath\":\"/no/such/dir/x.bin\"}", false);
            Assert.Equal(HttpReturnCodeUtil.PARAMETER_FORMAT_ERROR.getReturnCodeStr(), (string)reply["code"]);
        }

        [Fact]
        public void AnHttpErrorStatus_IsAnsweredAsAnErrorJson()
        {
            Assert.Equal(1000200, (int)DosSend("{\"urlRelatviePath\":\"/diag/read\"}")["code"]);
            // A wrong sign key makes the service answer 401. The reply then carries the HTTP
            // status, the UNKNOWN_ERROR code and the service's reason in detail.
            MainForm.accessIdAndSignKeyInfo.setSignKey("not-the-jwi");
            JObject reply = DosSend("{\"urlRelatviePath\":\"/diag/read\"}", false);
            Assert.Equal(401, (int)reply["httpStatusCode"]);
            Assert.Equal(HttpReturnCodeUtil.UNKNOWN_ERROR.getReturnCodeStr(), (string)reply["code"]);
            Assert.Contains("wrong sign", (string)reply["detail"]);

            // The sign key is still wrong at this point, yet the detail names the malformed token.
            MainForm.accessIdAndSignKeyInfo.setAccessToken("a.b.c");
            reply = DosSend("{\"urlRelatviePath\":\"/diag/read\"}", false);
            Assert.Contains("wrong token", (string)reply["detail"]);

            // A request that cannot be made answers with the reason.
            reply = DosSend("{\"urlRelatviePath\":\"http://[bad\"}", false);
            // The malformed URL fails before any request is sent. The reason is then passed on
            // after "responseReturnValue=" in detail, with INTERNAL_SERVER_ERROR as the code.
            Assert.Equal(HttpReturnCodeUtil.INTERNAL_SERVER_ERROR.getReturnCodeStr(), (string)reply["code"]);
            Assert.StartsWith("responseReturnValue=Invalid URI", (string)reply["detail"]);
        }

        [Fact]
        public void TheReplyIsKeptForTheReport_AndItsJsonNeedsNoValueHeadersOrKnownType()
        {
            // The first call signs in, so the request built below can carry a valid bearer token.
            DosSend("{\"urlRelatviePath\":\"/diag/read\"}");
            string path = Path.Combine(Path.GetTempPath(), "dos-text");
            DosHttpRequest request = MainForm.parseDosRequestJson("{\"urlRelatviePath\":\"/diag/read\",\"returnFilePath\":\"" + path + "\"}");
            request.addHeader(HttpHeaders.AUTHORIZATION, "Bearer " + MainForm.accessIdAndSignKeyInfo.getAccssToken());
            // Built by hand with restful set to true, the serial number from the sign-in, two
            // empty strings and the signed-in key info, and then sent directly through HttpBase.
            var http = new HttpBase(HttpRequestAndDosHttpRequestUtil.toHttpRequest(request, true, "http://127.0.0.1:" + Env.DosPort,
                MainForm.accessIdAndSignKeyInfo.getSerialNum(), "", "", MainForm.accessIdAndSignKeyInfo));
            Assert.Equal(200, http.send().getHttpStatusCode());
            // The text answer is also written next to returnFilePath with ".json" appended, and
            // the saved file matches the returnValue held by HttpBase.
            Assert.Equal(File.ReadAllText(path + ".json"), Its.Get<string>(http, "returnValue"));
            // A Content-Disposition value with no filename yields an empty name.
            Assert.Equal("", Its.Call(typeof(HttpBase), "GetFileNameFromContentDisposition", "inline"));

            // An HttpResponse made from only a status and a type serializes with a null
            // returnValue and an empty header list.
            JObject report = JObject.Parse(new HttpResponse(404, "no-such-type").ToJsonString());
            Assert.Equal(404, (int)report["httpStatusCode"]);
            Assert.Equal(JTokenType.Null, report["returnValue"].Type);
            Assert.Empty(report["header"]);
        }

        /// <summary>
        /// The codes s/b/1 and the timestamp 100 are fixed, so the expected URLs and signatures can
        /// be worked out in advance.
        /// </summary>
        private static DosHttpRequest Request(string path, params KeyValuePair<string, string>[] parameters)
        {
            var request = new DosHttpRequest();
            request.setServiceCode("s");
            request.setBizCode("b");
            request.setServiceVersion("1");
            request.setUrlRelatviePath(path);
            request.setTimestamp("100");
            foreach (var parameter in parameters)
            {
                request.addUrlParameter(parameter.Key, parameter.Value);
            }
            return request;
        }

        private static string Url(DosHttpRequest request, bool restful)
        {
            return HttpRequestAndDosHttpRequestUtil.toHttpRequest(request, restful, "http://h", "SN", "", "",
                new AccessIdAndSignKeyInfo("AC", "KEY")).getUrl();
        }

        /// <summary>
        /// Builds the expected signature. The pairs are sorted ordinally and joined with "&amp;",
        /// then "&amp;signKey=KEY" is appended, the result is hashed with SHA-256 over UTF-8 and
        /// written as lowercase hex. For example, Sign("k=2", "a=1") hashes
        /// "a=1&amp;k=2&amp;signKey=KEY".
        /// </summary>
        private static string Sign(params string[] pairs)
        {
            using (var sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(string.Join("&", pairs.OrderBy(p => p, System.StringComparer.Ordinal)) + "&signKey=KEY"));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        [Fact]
        public void UrlRules_RestfulOrTraditional_Prefix_LeadingSlashes()
        {
            // With an empty path, the restful route takes the form /dos/s/b/1/SN/AC/0/0/0.
            Assert.StartsWith("http://h/dos/s/b/1/SN/AC/0/0/0?timestamp=100&sign=", Url(Request(""), true));
            // A relative path keeps the /dos/s/b/1 prefix, and vciSn and accessId move into the
            // query.
            Assert.StartsWith("http://h/dos/s/b/1/x/y?vciSn=SN&accessId=AC&timestamp=100&sign=", Url(Request("x/y"), true));
            // A leading slash drops the /dos prefix, and "//x" collapses to a single slash.
            // Without a bizCode, no prefix is added either. An absolute URL passes through
            // unchanged and unsigned.
            Assert.StartsWith("http://h/x/y?vciSn=SN", Url(Request("/x/y"), true));
            Assert.StartsWith("http://h/x?vciSn=SN", Url(Request("//x"), false));
            DosHttpRequest noCodes = Request("x");
            noCodes.setBizCode("");
            Assert.StartsWith("http://h/x?", Url(noCodes, false));
            Assert.Equal("http://other/full?a=1", Url(Request("http://other/full?a=1"), false));
        }

        [Fact]
        public void SignRules_NamesLeftOut_RepeatedParameters_SigningOff()
        {
            // The repeated key k is signed once per value, as k=1 and k=2. Since Sign sorts its
            // pairs, the order they are listed in below does not affect the expected hash.
            var k1 = new KeyValuePair<string, string>("k", "1");
            var k2 = new KeyValuePair<string, string>("k", "2");
            // Traditional: the path is signed, the service codes are not.
            Assert.EndsWith("&sign=" + Sign("diagnosticOnlineUrlPath=dos/s/b/1/x", "vciSn=SN", "accessId=AC", "timestamp=100", "k=1", "k=2"),
                Url(Request("x", k1, k2), false));
            // Restful: the route parts are signed.
            Assert.EndsWith("&sign=" + Sign("diagnosticOnlineUrlFeature=dos", "serviceCode=s", "bizCode=b", "serviceVersion=1", "vciSn=SN",
                "accessId=AC", "diagnosticSoftCodes=0", "diagnosticSoftVersions=0", "vin=0", "timestamp=100", "k=1"), Url(Request("", k1), true));

            DosHttpRequest unsigned = Request("x");
            // Setting the xdosNeedToSignUrl config to "false" leaves the sign parameter out of the
            // URL.
            unsigned.getConfigs()["xdosNeedToSignUrl"] = "false";
            Assert.DoesNotContain("sign=", Url(unsigned, false));
        }

        [Fact]
        public void ParseDosRequestJson_TakesTheAliasesAndSkipsEmptyValues()
        {
            // VIN, b and formItems are read as vin, body and form. The empty method falls back to
            // GET, and the timeout string becomes an integer. Item type "String" becomes "text"
            // and "f" becomes "file". A header keeps every one of its values, and the unknown key
            // does not stop parsing.
            DosHttpRequest request = MainForm.parseDosRequestJson("{\"VIN\":\"X1\",\"method\":\"\",\"connectTimeout\":\"5000\"," +
                "\"b\":[{\"type\":\"String\",\"name\":\"n\",\"value\":\"v\"}],\"formItems\":[{\"type\":\"f\",\"name\":\"up\",\"value\":\"/tmp/a\"}]," +
                "\"headers\":{\"Accept\":[\"a\",\"b\"]},\"unknown\":\"z\"}");
            Assert.Equal("X1", request.getVin());
            Assert.Equal("GET", request.getMethod());
            Assert.Equal(5000, request.getConnectTimeout());
            Assert.Equal("text", request.getRequestBody().getType());
            Assert.Equal("file", request.getFormItems().Single().getType());
            Assert.Equal(new[] { "a", "b" }, request.getHeaders()["Accept"]);
        }
    }
}
