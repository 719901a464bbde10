using System.Text.RegularExpressions;

namespace 联网
{
    /// <summary>
    /// 路径工具
    /// </summary>
    public class PathUtil
    {
        /// <summary>
        /// 转为web路径: "\" 变 "/", 连续的 "/" 合为一个
        /// </summary>
        public static string toWebPath(string path)
        {
            return Regex.Replace(path.Replace('\\', '/'), "/{2,}", "/");
        }
    }
}
