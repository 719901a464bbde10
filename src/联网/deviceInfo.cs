/*
 * Collects machine and app details for request headers: a device id, the CPU name as device model,
 * the manufacturer, a shortened OS name, the locale and versions. Most values are computed once by
 * static field initializers, which run in declaration order on first use of the type. So
 * DEVICE_ID_SALT is set before GetDeviceId needs it, and GetOperatingSystem fills OperatingSys
 * before getUserAgent reads it. GetdeviceInfo writes these values as a JSON object.
 */
namespace 联网
{
    using System;
    using System.Globalization;
    using System.Management;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using MainForm = 防盗编程器.MainForm;
    public class deviceInfo
    {
        private static string OperatingSys;

        /// <summary>
        /// Read by GetDeviceId. curProcessorID is derived with the value held at type
        /// initialization, and later assignments affect only later GetDeviceId calls.
        /// </summary>
        public static string DEVICE_ID_SALT = "DEVICE_ID_SALT_PLACEHOLDER";
                                                                              //联网SDK请求头所需的属性：表示调用者的编辑环境
        private static string curProcessorID = GetDeviceId();
        // 当前设备型号
        private static string device_model = GetdeviceModel();
        /// <summary>
        /// Also sets OperatingSys as a side effect, and that field is what getUserAgent reads.
        /// </summary>
        private static string curOperatingSystem = GetOperatingSystem();


        // 当前电脑品牌
        private static string curComputerBrand = GetComputerBrand();
        // 当前app的版本号
        private static string appVersion = "v10.10";
        // 软件序列号
        private static string serialNum = "";

        // 当前组件的版本号
        private static string componentVersion = "V1.00.008";


        //设备改成使用操作系统getLocale
        private static string locale = CultureInfo.CurrentUICulture.Name;

        private deviceInfo()
        {
        }


        public static string GetdeviceInfo()
        {
            // Values go in unescaped, so the JSON stays valid only while none contains a quote or
            // backslash; the serial number is the one last set by setSerialNum.
            return "{"
                   + "\"device_id\":\"" + curProcessorID + "\","
                    + "\"device_brand\":\"" + curComputerBrand + "\","
                    + "\"device_model\":\"" + device_model + "\","
                     + "\"app_name\":\"防盗编程器GIII-PC\","
                    + "\"app_version\":\"" + appVersion + "\","
                   + "\"serial_num\":\"" + serialNum + "\""
                    + "}";
        }

        public static string GetdeviceInfo(string curSerialNum)
        {
            // Same object, but with the caller's serial number in place of the stored one.
            return "{"
                + "\"device_id\":\"" + curProcessorID + "\","
                + "\"device_brand\":\"" + curComputerBrand + "\","
                + "\"device_model\":\"" + device_model + "\","
                + "\"app_name\":\"防盗编程器GIII-PC\","
                + "\"app_version\":\"" + appVersion + "\","
                + "\"serial_num\":\"" + curSerialNum + "\""
                + "}";
        }
        /**
     * 获取地域信息，连接的sdk生成UA时需要获取
     *
     * @return
     */
        public static string getLocale()
        {
            return locale;
        }

        /**
         * 设置app版本
         *
         * @param appVersion
         */
        public static void setAppVersion(string appVersion)
        {
            deviceInfo.appVersion = appVersion;
        }

        /**
         * 设置对方传过来的软件序列号
         *
         * @param serialNum
         */
        public static void setSerialNum(string serialNum)
        {
            deviceInfo.serialNum = serialNum;
        }



        public static string GetDeviceId()
        {
            Int64 timeStamp = (DateTime.Now.ToUniversalTime().Ticks - 621355968000000000) / 10000000;
            string uuid = Guid.NewGuid().ToString().Replace("-", "");
            // Hashing the Unix seconds plus a random GUID gives 64 lowercase hex characters, of
            // which the first 56 are kept, so each call produces a new id.
            string subOfDeviceId = getSha256str(timeStamp.ToString() + uuid).Substring(0, 56).ToLower();
            string validateOfDeviceId = getSha256str(subOfDeviceId + DEVICE_ID_SALT).Substring(0, 8)
                    .ToLower();
            // The last 8 characters check the first 56: they are the first 8 hex characters of
            // SHA-256 over those 56 plus DEVICE_ID_SALT, which makes the id 64 characters long.
            return subOfDeviceId + validateOfDeviceId;
        }


        private static string GetdeviceModel()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                     "SELECT Name FROM Win32_Processor");
            foreach (ManagementObject process in searcher.Get())
            {
                // Only the first processor returned is used; a null Name gives "".
                return process["Name"]?.ToString() ?? "";
            }
            return "Unknown";
        }


        public static string GetOperatingSystem()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher
            ("SELECT Caption FROM Win32_OperatingSystem");

            foreach (ManagementObject os in searcher.Get())
            {
                string osInfo = os["Caption"].ToString();
                // Example: "Microsoft Windows 10 Pro" drops its last word to give "Microsoft
                // Windows 10". It then drops its first word to give "Windows 10", which has no
                // third word to cut. It ends as "Windows-10".
                int index = osInfo.LastIndexOf(" ");
                if (-1 != index)
                {
                    OperatingSys = osInfo.Substring(0, index);
                }
                else
                {
                    OperatingSys = osInfo;
                }

                index = OperatingSys.IndexOf(" ");
                if (-1 != index)
                {
                    OperatingSys = OperatingSys.Substring(index);
                    OperatingSys = OperatingSys.Trim();
                    index = OperatingSys.IndexOf(" ");
                    if (-1 != index)
                    {
                        // Finds the space after the second word, so "Windows 11 Home Single" is
                        // cut to "Windows 11".
                        index = OperatingSys.IndexOf(" ", index+1);
                        if (-1 != index)
                        {
                            OperatingSys = OperatingSys.Substring(0, index);
                        }
                    }
                }
                OperatingSys = OperatingSys.Trim();
                OperatingSys = OperatingSys.Replace(" ", "-");
                // Anything other than ASCII letters, digits and hyphens, as in a localized
                // caption, falls back to "Windows"; with no WMI result "Unknown" is returned and
                // OperatingSys is left unchanged.
                if (!Regex.IsMatch(OperatingSys, "^[a-zA-Z0-9-]+$"))
                { OperatingSys = "Windows"; return OperatingSys; }
                return OperatingSys;
            }
            return "Unknown";
        }

        public static string GetOperatingSystemInfo()
        {
            ManagementObjectSearcher osSearcher = new ManagementObjectSearcher
                      ("SELECT Caption FROM Win32_OperatingSystem");

            var osResults = osSearcher.Get();
            var osInfo = "";
            foreach (ManagementObject os in osResults)
            {
                string osInfoResult = os["Caption"].ToString();
                // Every caption is kept, each followed by ";", so a single OS gives "caption;".
                osInfo += osInfoResult + ";";
            }


            return osInfo;

        }

        public static string GetComputerBrand()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher
                    ("SELECT Manufacturer FROM Win32_ComputerSystem");

            foreach (ManagementObject computerSystem in searcher.Get())
            {
                return computerSystem["Manufacturer"].ToString();
            }
            return "Unknown";
        }

        public static double getTotalPhysicalMemory()
        {
            double totalPhysicalMemory = 0;

            ManagementClass mcMemory = new ManagementClass("Win32_ComputerSystem");
            foreach (ManagementObject mo in mcMemory.GetInstances())
            {
                if (mo["TotalPhysicalMemory"] != null)
                {
                    // TotalPhysicalMemory is in bytes, so three divisions by 1024 give gibibytes:
                    // 17179869184 gives 16.0. The result is 0 if no value is found.
                    totalPhysicalMemory = double.Parse((mo["TotalPhysicalMemory"].ToString())) / 1024.0 / 1024.0 / 1024.0;
                    break;
                }
            }


            return totalPhysicalMemory;
        }

        public static int getCPUCount()
        {
            int CPUCount = 1;
            CPUCount = Environment.ProcessorCount;
            return CPUCount;
        }

        public static double MemoryAvailable()
        {
            double memoryAva = 0;

            ManagementClass mcMemory = new ManagementClass("Win32_OperatingSystem");
            foreach (ManagementObject mo in mcMemory.GetInstances())
            {
                if (mo["FreePhysicalMemory"] != null)
                {
                    // FreePhysicalMemory is reported in kilobytes, so two divisions by 1024 give
                    // gigabytes; the result is 0 if no value is found.
                    memoryAva = double.Parse((mo["FreePhysicalMemory"].ToString())) / 1024.0 / 1024.0;
                    break;
                }
            }

            return memoryAva;
        }

        public static string getSha256str(string hash)
        {
            var sha256 = SHA256.Create();

            byte[] bytes = Encoding.UTF8.GetBytes(hash);

            byte[] hashResult = sha256.ComputeHash(bytes);

            var sb = new StringBuilder();
            for (int i = 0; i < hashResult.Length; i++)
            {
                // "x2" writes each of the 32 digest bytes as two lowercase hex digits, giving a
                // 64-character string for any input.
                sb.Append(hashResult[i].ToString("x2"));
            }
            return sb.ToString();
        }

        public static string getUserAgent()
        {
           
            // OperatingSys is null if GetOperatingSystem found no WMI result, and concatenating
            // null leaves that part of the string empty.
            return "DosAgentPc-" + componentVersion + "-"+ OperatingSys + "-PcClone-1-1.00.009";
        }

    }
}
