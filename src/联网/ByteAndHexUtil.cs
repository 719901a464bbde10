/*
 * Converts between bytes and hexadecimal text, and between hex text and strings through a named or
 * given encoding. There are two decoding paths. hexsToBytes uses the lenient per-pair hexToByte,
 * where unknown characters count as 0. toBytes and decodeHex go through toDigit, which logs an
 * error for a non-hex character. Encoding output is uppercase, built either per byte by byteToHex
 * or in bulk by encodeHex with the HEX_DIGITS_UPPER table. Other helpers format byte arrays as
 * bracketed lists and integers as 0x-prefixed or zero-padded hex.
 */
namespace 联网
{
    using System;
    using System.Text;
    using Debug = log4netTest.LogHelper;
    using StrUtil = 通用.StrUtil;
    public class ByteAndHexUtil
    {
        private ByteAndHexUtil()
        {
        }

        /// <summary>
        /// Lookup table indexed by a nibble value from 0 to 15; it is public and mutable, so
        /// changing an entry changes encodeHex output everywhere.
        /// </summary>
        public static char[] HEX_DIGITS_UPPER = {'0', '1', '2', '3', '4', '5', '6', '7', '8',
        '9', 'A', 'B', 'C', 'D', 'E', 'F'};

        /**
         * 16进制字符转换为byte（其中，"B"或"b"都是返回11）
         */
        public static byte hexToByte(char hexChar)
        {
            int digit = 0;
            // Accepts both cases, so 'B' and 'b' both give 11; any other character leaves digit at
            // 0.
            if (hexChar >= '0' && hexChar <= '9')
            {
                digit = hexChar - '0';
            }
            else if (hexChar >= 'A' && hexChar <= 'F')
            {
                digit = 10 + hexChar - 'A';
            }
            else if (hexChar >= 'a' && hexChar <= 'f')
            {
                digit = 10 + hexChar - 'a';
            }

            return (byte)(digit & 0xFF);

        }

        /**
         * 两位hex转换为1 Byte 如："DD", "DE" 转为 二进制形式;
         */
        public static byte hexToByte(char hexChar0, char hexChar1)
        {

            int high = 0;
            // 转换高4位
            if (hexChar0 >= '0' && hexChar0 <= '9')
            {
                high = ((hexChar0 - '0'));
            }
            else if (hexChar0 >= 'a' && hexChar0 <= 'f')
            {
                high = ((hexChar0 - 'a') + 10);
            }
            else if (hexChar0 >= 'A' && hexChar0 <= 'F')
            {
                high = ((hexChar0 - 'A') + 10);
            }

            // Moves the first digit into the high nibble. For "DE", 13 << 4 = 208, plus 14 for 'E'
            // gives 222, which is 0xDE. Characters outside 0-9, a-f and A-F add nothing.
            high <<= 4;

            // 转换低4位
            if (hexChar1 >= '0' && hexChar1 <= '9')
            {
                high += (hexChar1 - '0');
            }
            else if (hexChar1 >= 'a' && hexChar1 <= 'f')
            {
                high += ((hexChar1 - 'a') + 10);
            }
            else if (hexChar1 >= 'A' && hexChar1 <= 'F')
            {
                high += ((hexChar1 - 'A') + 10);
            }

            return (byte)(high & 0xFF);

        }

        /**
         * 将byte转为16进制、字符串
         */
        public static string byteToHex(byte byteValue)
        {
            StringBuilder sb = new StringBuilder();

            int intValue = byteValue & 0xFF;// unsigned int

            // Pads single-digit values so every byte yields exactly two characters: 10 becomes
            // "0A", not "A".
            if (intValue < 16)
            {
                sb.Append("0");
            }

            sb.Append(intValue.ToString("X"));

            return sb.ToString().ToUpper();
        }

        /***************************************************************************
         * 将字符串如:"4181"转换为字符， 即： 0X41='A' ; 0x81='?' ;
         */
        public static string hexsToAsciiChars(string hexs)
        {
            return hexsToAsciiChars(hexs, "UTF-8");
        }

        public static string hexsToAsciiChars(string hexs, string charsetName)
        {
            // A blank charset name becomes a null Encoding, which the overload below replaces with
            // StrUtil.CHAR_SET; an unknown name makes Encoding.GetEncoding throw.
            return hexsToAsciiChars(hexs, string.IsNullOrWhiteSpace(charsetName) ? null
    : Encoding.GetEncoding(charsetName));
        }

        public static string hexsToAsciiChars(string hexs, Encoding charset)
        {
            if (hexs == null) return "";
            hexs = hexs.Trim();
            if ("".Equals(hexs)) return "";
            int len = hexs.Length;
            bool odd_sign = len % 2 != 0;

            // Bytes come from the lenient hexsToBytes, so "4142" decodes to "AB" in UTF-8 and a
            // trailing odd character is dropped.
            byte[] byteArr = hexsToBytes(hexs);
            if (charset != null)
            {
                return charset.GetString(byteArr);
            }
            else
            {
                return StrUtil.CHAR_SET.GetString(byteArr);
            }
        }

        /**
         * 将ASCII字符如： 0X41='A' ; 0x81='?' ; 转换为字符串表示形式。4181
         */
        public static string asciiCharsToHexs(string asciiChars)
        {
            return asciiCharsToHexs(asciiChars, "UTF-8");
        }

        public static string asciiCharsToHexs(string asciiChars, string charsetName)
        {
            return asciiCharsToHexs(asciiChars, string.IsNullOrWhiteSpace(charsetName) ? null
    : Encoding.GetEncoding(charsetName));
        }

        public static string asciiCharsToHexs(string asciiChars, Encoding charset)
        {
            if (asciiChars == null || "".Equals(asciiChars)) return "";

            // Example: "A" in UTF-8 is byte 0x41, giving "41"; a multi-byte character yields two
            // hex digits for each encoded byte.
            return toHexs(charset.GetBytes(asciiChars));

        }

        /**
         * 将byte[]转为字符串表示
         */
        public static string bytesToHexs(byte[] byteArr)
        {
            if (byteArr == null || byteArr.Length < 1) return "";
            StringBuilder sb = new StringBuilder();

            for (int idx = 0; idx < byteArr.Length; idx++)
            {
                sb.Append(byteToHex(byteArr[idx]));
            }

            return sb.ToString().ToUpper();
        }

        /**
         * 将byte[]转为字符串表示, 目前与bytesToHexs()方法功能相同
         */

        public static string toHexs(byte[] byteArr)
        {

            if (byteArr == null || byteArr.Length == 0) return "";
            // Produces the same text as bytesToHexs, but through the lookup table instead of one
            // formatted string per byte.
            string hexs = new string(encodeHex(byteArr));
            return hexs.ToUpper();
        }
        public static byte[] toBytes(string hexs)
        {
            // Null maps to null and a blank string to an empty array; other input is trimmed and
            // decoded pair by pair through decodeHex.
            if (hexs == null) return null;
            hexs = hexs.Trim();
            int hexs_len = hexs.Length;
            if (hexs_len <= 0) return new byte[0];

            return decodeHex(hexs.ToCharArray());
        }

        /**
         * 将String类型的07f3转换为byte[]
         */
        public static byte[] hexsToBytes(string hexs)
        {
            hexs = hexs.Trim();
            int len = hexs.Length;
            bool odd_sign = len % 2 != 0;

            // The array holds len / 2 bytes and the loop stops before the last index, so for "ABC"
            // only "AB" is decoded, into one byte 0xAB, and the trailing 'C' is ignored.
            byte[] byteArr = new byte[len / 2];

            int idx = 0;
            for (int hex_idx = 0; hex_idx < hexs.Length - 1; hex_idx += 2)
            {
                byteArr[idx] = hexToByte(hexs[hex_idx], hexs[hex_idx + 1]);
                ++idx;
            }
            return byteArr;
        }

        /**
         * 将byte[]转为大写16进制字符数组
         */
        public static char[] encodeHex(byte[] byteArr)
        {
            int byteArrLen = byteArr.Length;
            // Output is twice the byte count: each byte gives its high nibble and then its low
            // nibble, so 0x2D gives '2', 'D'.
            char[] out_chs = new char[byteArrLen << 1];
            for (int i = 0, j = 0; i < byteArrLen; i++)
            {
                out_chs[j++] = HEX_DIGITS_UPPER[(0xF0 & byteArr[i]) >> 4];
                out_chs[j++] = HEX_DIGITS_UPPER[0x0F & byteArr[i]];
            }
            return out_chs;
        }

        /**
         * Converts an array of characters representing hexadecimal values into an
         * array of bytes of those same values. The returned array will be half the
         * length of the passed array, as it takes two characters to represent any
         * given byte. An exception is thrown if the passed char array has an odd
         * number of elements.
         */
        public static byte[] decodeHex(char[] hexCharArr)
        {
            int hexCharArrLen = hexCharArr.Length;
            byte[] byteArr = new byte[hexCharArrLen >> 1];
            // two characters form the hex value.
            for (int i = 0, j = 0; j < hexCharArrLen; i++)
            {
                // Byte i is built from characters 2i and 2i+1: the first digit is shifted into the
                // high nibble and OR'd with the second, so '7','F' gives 0x7F.
                int f = toDigit(hexCharArr[j]) << 4;
                j++;
                f = f | toDigit(hexCharArr[j]);
                j++;
                byteArr[i] = unchecked((byte)(f & 0xFF));
            }
            return byteArr;
        }

        private static int toDigit(char hexChar)
        {
            // Uri.IsHexDigit accepts 0-9, A-F and a-f, and Uri.FromHex returns the value from 0 to
            // 15; anything else gives -1 and an error log entry.
            int digit = Uri.IsHexDigit(hexChar) ? Uri.FromHex(hexChar) : -1;
            if (digit == -1)
            {
                Debug.LogError("byteAndHexUtil to Digit");
             }
            return digit;
        }

        /*****
         * 转换十六进制标识，即把0x00后面的0去掉 如：0x00002A00 = 0x002A00
         */
        public static string formatHexId(string hexStr)
        {
            // Example: "0x00002A00" loses its prefix, is uppercased, already has even length, and
            // drops leading "00" pairs to "2A00", so the result is "0x2A00".
            hexStr = hexStr == null ? "" : hexStr.Trim();
            if ("".Equals(hexStr)) return "";

            if (hexStr.StartsWith("0x") || hexStr.StartsWith("0X"))
            {
                hexStr = hexStr.Substring(2);
            }

            hexStr = hexStr.ToUpper();
            int len = hexStr.Length;
            // An odd length is first padded with one zero so pairs stay aligned: "2A0" becomes
            // "02A0", which has no leading "00" and is returned as "0x02A0".
            if (len >= 1 && (len % 2 != 0) /* 如果是单数 */)
            {
                hexStr = "0" + hexStr;
            }

            while (hexStr.StartsWith("00"))
            {
                hexStr = hexStr.Substring(2);
            }

            // Input made only of zeros is stripped to "" and returned without the prefix.
            if (!"".Equals(hexStr))
            {
                hexStr = "0x" + hexStr;
                return hexStr;
            }

            return hexStr;
        }

        /**
         * 将字节数组转换为strDefault[0]+16进制字符串表示形式+strDefault[0]，即：[String]
         * = convertByteArrayToString(1B 2D E4 FF) ==> "[1B,2D,E4,FF]"
         * 
         * @return
         */
        public static string byteArrToHexstring(byte[] byteArr, string padding)
        {
            return byteArrToHexOrDecimalstring(byteArr, 16, true, padding, false);
        }

        /**
         * 将字节数组转换为strDefault[0]+16进制字符串表示形式+strDefault[0]，即：[String]
         * = convertByteArrayToString(1B 2D E4 FF) ==> "[1B,2D,E4,FF]"
         */
        public static string byteArrToHexstring(byte[] byteArr, bool bracketAttached,
                String padding)
        {
            return byteArrToHexOrDecimalstring(byteArr, 16, bracketAttached, padding,
                    false);
        }

        /**
         * 将字节数组转换为strDefault[0]+10进制字符串表示形式+strDefault[0]
         * 
         * @return
         */
        public static string byteArrToDecimalstring(byte[] byteArr, string padding)
        {
            return byteArrToHexOrDecimalstring(byteArr, 10, true, padding, false);
        }

        public static string byteArrToDecimalstring(byte[] byteArr, string padding, bool unsign)
        {
            return byteArrToHexOrDecimalstring(byteArr, 10, true, padding, unsign);
        }

        public static string byteArrToDecimalstring(byte[] byteArr, bool bracketAttached,
                String padding, bool unsign)
        {
            return byteArrToHexOrDecimalstring(byteArr, 10, bracketAttached, padding, unsign);
        }

        private static String byteArrToHexOrDecimalstring(byte[] byteArr, int radix,
                bool bracketAttached, String padding, bool unsign)
        {
            StringBuilder result = new StringBuilder();
            int byteArrLen = byteArr == null ? -1 : byteArr.Length;

            // Null input yields the text "null", with no brackets.
            if (byteArr == null)
            {
                result.Append("null");
                return result.ToString();
            }

            if (bracketAttached)
            {
                result.Append("[");
            }

            // Example: {0x1B, 0x2D, 0xE4} in radix 16 with padding "," and brackets gives
            // "[1B,2D,E4]". Padding goes only between elements, and a null padding joins them
            // directly. In radix 10 each byte prints as its value from 0 to 255.
            for (int index = 0; index < byteArrLen; index++)
            {
                if (radix == 16)
                {
                    result.Append(byteToHex(byteArr[index]));
                }
                else
                {
                    if (unsign && byteArr[index] <= -1)
                    {
                        result.Append(256 + byteArr[index]);
                    }
                    else
                    {
                        result.Append(byteArr[index]);
                    }
                }

                if ((index < (byteArrLen - 1)) && (padding != null))
                {
                    result.Append(padding);
                }
            }

            if (bracketAttached)
            {
                result.Append("]");
            }
            // Uppercasing also changes the padding text, so a padding of ", x" comes out as ", X".
            return result.ToString().ToUpper();
        }

        public static string toHex(short value)
        {
            // Widening a short to int keeps its sign, so (short)-1 prints "0xFFFFFFFF", not
            // "0xFFFF".
            return ByteAndHexUtil.toHex((int)value);
        }

        public static string toHexUniform(short value)
        {
            // The int overload pads to 8 digits and the first 4 are dropped: 42 gives "0000002A"
            // then "002A", and -1 gives "FFFFFFFF" then "FFFF".
            return ByteAndHexUtil.toHexUniform((int)value).Substring(4);
        }

        public static string toHex(int value)
        {
            // Negative values print in two's complement, so -1 gives "0xFFFFFFFF"; no padding is
            // added.
            return ("0x" + value.ToString("X").ToUpper());
        }

        public static string toHexUniform(int value)
        {
            StringBuilder builder = new StringBuilder(value.ToString("X").ToUpper());
            int length = 8;
            int end = builder.Length;
            // Inserts 8 minus the current length zeros at the front; a value already 8 digits
            // long, such as any negative int, gets none.
            for (int count = length - end, k = 0; k < count; ++k)
            {
                builder.Insert(0, '0');
            }
            return builder.ToString();
        }

        public static string toHex(long value)
        {
            return ("0x" + value.ToString("X").ToUpper());
        }

        public static string toHexUniform(long value)
        {
            StringBuilder builder = new StringBuilder(value.ToString("X").ToUpper());
            // Same left padding but to 16 digits, so 255L gives "00000000000000FF".
            int length = 16;
            int end = builder.Length;
            for (int count = length - end, k = 0; k < count; ++k)
            {
                builder.Insert(0, '0');
            }
            return builder.ToString();
        }

    }
}
