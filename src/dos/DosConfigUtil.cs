/*
 * Stores authorization values in files under the application's startup folder and reads them back.
 * A save puts key/value pairs into JSON, DES-encrypts the JSON to Base64, and appends the first 8
 * hex characters of a SHA-256 over that Base64 plus activation.DEVICE_ID_SALT. A read splits off
 * those 8 characters and recomputes them, and it decrypts and parses the rest only when they
 * match. The parameterless pair works on key/fc.dat and MainForm's fields, and the overloads take
 * any dictionary and file name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

namespace 防盗编程器.dos
{
    public class DosConfigUtil
    {
        /// <summary>
        /// One provider is shared by every call, and each call makes its own encryptor or decryptor
        /// from it, so the key and IV must stay the same between a save and a later read.
        /// </summary>
        static DESCryptoServiceProvider des;
        static DosConfigUtil()
        {
            des = new DESCryptoServiceProvider();
            byte[] KEY = Encoding.Default.GetBytes("<DESKEY>");
            byte[] IV = Encoding.Default.GetBytes("<DES_IV>");
            des.Key = KEY;
            des.IV = IV;
        }

        /// <summary>
        /// 加密一段文本
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string encrypText(string text)
        {
            // With the provider's default CBC mode and PKCS7 padding, the output is always whole
            // 8-byte blocks: 5 input bytes give 8 cipher bytes (12 Base64 chars), and 16 give 24
            // (32 chars) because a full pad block is added.
            byte[] inputBytes = Encoding.Default.GetBytes(text);//字符串类型转成字节流
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputBytes, 0, inputBytes.Length);//字节流写入缓存
            cs.FlushFinalBlock();//数据从缓存写入到实际位置（读缓存）
            return Convert.ToBase64String(ms.ToArray());//读数据
        }

        /// <summary>
        /// 解密一段文本
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string decrypText(string text)
        {
            // Reverses encrypText with the same key, IV and Encoding.Default; input that is not
            // Base64 or has bad padding throws, and the config readers below catch this.
            byte[] inputBytes = Convert.FromBase64String(text);//字符串类型转成字节流
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputBytes, 0, inputBytes.Length);//字节流写入缓存
            cs.FlushFinalBlock();//数据从缓存写入到实际位置（读缓存）
            byte[] output = ms.ToArray();
            return Encoding.Default.GetString(output);//读数据
        }

        public static int saveConfig()
        {
            // The URL is encrypted on its own and then encrypted again inside the whole JSON, so
            // reading it back takes two decrypt steps (see the url branch in getConfig).
            string url = activation.getUrlData();
            string urlEncrypt = encrypText(url);
            JObject authorizeData = new JObject() {
                { "url",urlEncrypt},
                { "accessId",MainForm.accessIdAndSignKeyInfo.getAccessId()},
                { "accessToken",MainForm.accessIdAndSignKeyInfo.getAccssToken()},
                { "refresh_token",MainForm.curRefreshToken},
                { "token", MainForm.accessIdAndSignKeyInfo.getCcToken()},
                { "jwi", MainForm.accessIdAndSignKeyInfo.getJwi()},
                { "exp", MainForm.accessIdAndSignKeyInfo.getExp()},
                { "timeStamp", MainForm.accessIdAndSignKeyInfo.getTimeStamp()},
                { "vciSn", MainForm.accessIdAndSignKeyInfo.getSerialNum()}
            };

            string command = encrypText(authorizeData.ToString());
            // The file text is the Base64 ciphertext followed by exactly 8 lowercase hex chars,
            // the first 4 bytes of the digest; the readers split on that fixed length.
            string data = command + getSha256str(command + activation.DEVICE_ID_SALT).Substring(0, 8);
            string path = Path.Combine(Application.StartupPath, "key", "fc.dat");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            try
            {
                File.WriteAllText(path, data);

            }
            catch (Exception) 
            {
                return -1;
            }
            return 0;
        }


        /// <summary>
        /// Same file format as the parameterless save, but with caller-chosen pairs and file;
        /// returns -1 for null data, -2 for an empty dictionary, -3 when writing fails and 0
        /// otherwise.
        /// </summary>
        public static int saveConfig(Dictionary<string, string> data,string fileName)
        {
            if (data == null)
            {
                return -1;
            }

            if (data.Count == 0)
            {
                return -2;
            }

            string url = activation.getUrlData();
            encrypText(url);
            JObject authorizeData = new JObject() { };
            foreach (KeyValuePair<string, string> kv in data)
            {
                authorizeData[kv.Key] = kv.Value;
            }
            

            string command = encrypText(authorizeData.ToString());
            string dataText = command + getSha256str(command + activation.DEVICE_ID_SALT).Substring(0, 8);
            string path = Path.Combine(Application.StartupPath, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            try
            {
                File.WriteAllText(path, dataText);
            }
            catch (Exception)
            {
                return -3;
            }

            return 0;
        }

        /// <summary>
        /// Loads key/fc.dat back into MainForm. Returns -1 only when the file cannot be read, and 0
        /// otherwise, including when the content is too short, the checksum differs or parsing
        /// fails.
        /// </summary>
        public static int getConfig()
        {
            string command = "";
            string path = Path.Combine(Application.StartupPath, "key", "fc.dat");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            try
            {
                command = File.ReadAllText(path);
            }
            catch (Exception exce)
            {
                log4netTest.LogHelper.LogError("getconfig",exce);
                return -1;
            }

            // Content of 8 characters or fewer cannot hold both ciphertext and checksum, so it is
            // skipped and nothing is applied.
            if (command.Length > 8)
            {
                string cmd = command.Substring(0, command.Length - 8);
                string sig = command.Substring(command.Length - 8);
                // Example: for stored text ending "Q==1a2b3c4d", cmd is everything before the last
                // 8 chars and sig is "1a2b3c4d"; editing any character in cmd changes the
                // recomputed prefix in all but rare cases, and the data is ignored.
                if (getSha256str(cmd + activation.DEVICE_ID_SALT).Substring(0, 8) == sig)
                {
                    try
                    {
                        
                        dynamic dy = JsonConvert.DeserializeObject(decrypText(cmd));
                        // Walks the JObject's properties in file order. An exception on any one
                        // ends the loop, so setters already called keep their new values and later
                        // keys are not applied.
                        foreach (dynamic param in dy.Children())
                        {
                            
                            string key = param.Name.ToString();
                            
                            string value = param.Value.ToString();
                            // The url value was encrypted twice on save, so it is decrypted once
                            // more here and parsed as JSON.
                            if ("url" == key)
                            {
                                 JsonConvert.DeserializeObject(decrypText(value));
                                 
                            }
                            else if ("accessId" == key)
                            {
                                MainForm.accessIdAndSignKeyInfo.setAccessId(value);
                            }
                            else if ("accessToken" == key)
                            {
                                MainForm.accessIdAndSignKeyInfo.setAccessToken(value);
                            }
                            else if ("refresh_token" == key)
                            {
                                MainForm.curRefreshToken = value;
                            }
                            else if ("token" == key)
                            {
                                MainForm.accessIdAndSignKeyInfo.setCcToken(value);
                            }
                            else if ("jwi" == key)
                            {
                                MainForm.accessIdAndSignKeyInfo.setJwi(value);
                            }
                            else if ("exp" == key)
                            {
                                // exp is the only field converted to a number; text that is not an
                                // integer throws FormatException, which is caught below.
                                MainForm.accessIdAndSignKeyInfo.setExp(Convert.ToInt32(value));
                            }
                            else if ("timeStamp" == key)
                            {
                                MainForm.accessIdAndSignKeyInfo.setTimeStamp(value);
                            }
                            else if ("vciSn" == key)
                            {
                                MainForm.accessIdAndSignKeyInfo.setSerialNum(value);
                            }
                            
                        }
                    }
                    catch (Exception ex)
                    {
                        log4netTest.LogHelper.LogError("", ex);
                    }
                }
            }

            return 0;
        }
        /// <summary>
        /// Returns the string value of keyWord from a file written by saveConfig(data, fileName).
        /// It returns "" for null arguments, an unreadable file, content failing the checksum, a
        /// parse error or an absent key.
        /// </summary>
        public static string getConfig(string keyWord,string fileName)
        {
            if (keyWord == null || fileName == null)
            {
                return "";
            }
            string command = "";
            string path = Path.Combine(Application.StartupPath, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            try
            {
                command = File.ReadAllText(path);
            }
            catch (Exception)
            {
                return "";
            }
            string value = "";
            if (command.Length > 8)
            {
                string cmd = command.Substring(0, command.Length - 8);
                string sig = command.Substring(command.Length - 8);
                if (getSha256str(cmd + activation.DEVICE_ID_SALT).Substring(0, 8) == sig)
                {
                    try
                    {

                        dynamic dy = JsonConvert.DeserializeObject(decrypText(cmd));
                        foreach (dynamic param in dy.Children())
                        {

                            string key = param.Name.ToString();

                            string paramValue = param.Value.ToString();
                            // Stops at the first matching property name, using an ordinal,
                            // case-sensitive comparison.
                            if (keyWord == key)
                            {
                                value = paramValue;
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log4netTest.LogHelper.LogError("", ex);
                    }
                }
            }

            return value;
        }


        /// <summary>
        /// 计算SHA256摘要
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        public static string getSha256str(string hash)
        {
            // Hashes the UTF-8 bytes of the input and returns 64 lowercase hex chars; x2 pads each
            // byte to two digits, so 0x0A becomes "0a" and the length is fixed.
            SHA256 sha = SHA256.Create();
            byte[] inputBytes = Encoding.UTF8.GetBytes(hash);
            byte[] encryBytes = sha.ComputeHash(inputBytes);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < encryBytes.Length; i++)
            {
                sb.Append(encryBytes[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
