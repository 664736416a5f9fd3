/*
 * Reads INI files through the Windows kernel32 profile functions declared below: ReadKeys lists
 * the key names of one section and ReadIniData reads one value. Both are stateless and take the
 * file path on every call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
namespace CadDraw.Method
{
    /// <summary>
    /// ini操作类
    /// </summary>
    public class IniHelper
    {
        #region 引入的API函数声明
        //写ini
        [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filepath);
        //读ini
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retval, int size, string filePath);
        //读ini节点名称列表
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern uint GetPrivateProfileStringA(string section, string key, string def, Byte[] retVal, int size, string filePath);
        #endregion
        /// <summary>
        /// 功能：返回ini文件中指定section下的所有key名称
        /// </summary>
        public static List<string> ReadKeys(string SectionName, string iniFilename)
        {
            List<string> result = new List<string>();
            Byte[] Buffer = new Byte[65536];
            // Passing a null key makes the API fill the buffer with every key name in the section,
            // each ending in a zero byte, and return the count excluding the final terminator. The
            // loop splits on zeros, so "a\0b\0\0" with a count of 4 yields "a" and "b". A missing
            // section gives 0 and an empty list, and names beyond 65536 bytes are cut off.
            uint bufLen = GetPrivateProfileStringA(SectionName, null, null, Buffer, Buffer.Length,
            iniFilename);
            //从缓冲中提取所有的元素名写入列表
            int nBegin = 0;
            for (int i = 0; i < bufLen; i++)
            {
                if (Buffer[i] == 0)
                {
                    result.Add(Encoding.Default.GetString(Buffer, nBegin, i - nBegin));
                    nBegin = i + 1;
                }
            }
            return result;
        }
        /// <summary>
        /// 读取Ini文件
        /// </summary>
        /// <param name="iniPath">ini文件路径</param>
        /// <param name="Section">区域</param>
        /// <param name="Key">变量名</param>
        /// <param name="NoText">所需值</param>
        /// <returns></returns>
        public static string ReadIniData(string iniPath, string Section, string Key, string NoText)
        {
            // A missing file gives an empty string rather than NoText. Otherwise the API returns
            // the value, or NoText when the key or section is absent, cut to 1023 characters by
            // the 1024-slot buffer.
            if (File.Exists(iniPath))
            {
                StringBuilder temp = new StringBuilder(1024);
                GetPrivateProfileString(Section, Key, NoText, temp, 1024, iniPath);
                return temp.ToString();
            }
            else
            {
                return String.Empty;
            }
        }

    }
}
