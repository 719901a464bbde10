/*
 * String helpers and the program's UTF-8 text encoding, given both as a name and as an Encoding
 * object.
 */
namespace 通用
{
    /// <summary>
    /// 字符串工具
    /// </summary>
    public class StrUtil
    {
        public const string CHAR_SET_NAME = "UTF-8";
        public static readonly System.Text.Encoding CHAR_SET = System.Text.Encoding.UTF8;

        /// <summary>
        /// True for null, "" and whitespace-only text such as " \t".
        /// </summary>
        public static bool isBlankOrNullStr(string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }

        /// <summary>
        /// 去掉首尾空白, null 得 ""
        /// </summary>
        public static string trim(string str)
        {
            // Never returns null, so callers can chain calls on the result.
            return str == null ? "" : str.Trim();
        }
    }
}
