/*
 * Reads, writes and deletes INI files by passing section, key and path straight to the Win32
 * private-profile functions, and keeps no state between calls.
 */
namespace Files
{
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;

    class FilesINI
    {
        //写INI文件
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        //读INI文件
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public void INIWrite(string section, string key, string value, string path)
        {
            WritePrivateProfileString(section, key, value, path);
        }

        public static string INIRead(string section, string key, string path)
        {
            StringBuilder temp = new StringBuilder(255);
            // A missing section or key yields the empty default, and the 255-character buffer
            // truncates longer values; Windows looks up a path without a directory in its own
            // directory.
            GetPrivateProfileString(section, key, "", temp, 255, path);
            return temp.ToString();
        }

        //删除INI文件
        public void INIDelete(string FilePath)
        {
            File.Delete(FilePath);
        }
    }
}
