/*
 * HTTP status code constants: 200 (OK) and 300 (Multiple Choices).
 */
namespace 联网
{
    /// <summary>
    /// http状态码
    /// </summary>
    public class HttpURLConnection
    {
        public const int HTTP_OK = 200;
        public const int HTTP_MULT_CHOICE = 300;
    }
}
