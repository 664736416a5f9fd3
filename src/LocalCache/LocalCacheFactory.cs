using System.IO;
using System.Xml.Serialization;

namespace LocalCache
{
    public static class LocalCacheFactory
    {
        /// <summary>
        /// 读取 XML 文件为 T; 不是 T 时返回 null. 每次调用都返回新对象.
        /// </summary>
        public static T FromFile<T>(string path) where T : class
        {
            try
            {
                using (FileStream fs = File.OpenRead(path))
                    return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
            }
            catch
            {
                return null;
            }
        }
    }
}
