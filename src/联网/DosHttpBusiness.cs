/*
 * Checks that a path given for saving a reply can be used: it must be non-blank, pass
 * HttpBase.IsValidFilePath and have an existing parent directory.
 */
using System.IO;

namespace 联网
{
    /// <summary>
    /// 在线诊断请求的业务检查
    /// </summary>
    public class DosHttpBusiness
    {
        /// <summary>
        /// 返回文件路径可用: 非空, 格式正确, 所在目录存在
        /// </summary>
        public static bool IsReturnFilePathOk(string returnFilePath)
        {
            if (string.IsNullOrWhiteSpace(returnFilePath) || !HttpBase.IsValidFilePath(returnFilePath))
            {
                return false;
            }
            // A relative path is resolved against the current directory. A root such as "C:\" has
            // no parent, so GetDirectoryName gives null and Directory.Exists(null) is false.
            return Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(returnFilePath)));
        }
    }
}
