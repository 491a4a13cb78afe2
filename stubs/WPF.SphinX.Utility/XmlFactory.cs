// WPF.SphinX.Utility 的替身：原库无注册源可得，这里只写程序调用的 XmlFactory.GetInstance、Get、Set。
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace WPF.SphinX.Utility.Xml
{
    /// <summary>
    /// 按键存取对象的 XML 文件
    /// </summary>
    public class XmlFactory
    {
        private readonly string path;

        private XmlFactory(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// 获取指定 XML 文件的存取对象
        /// </summary>
        /// <param name="path">文件路径</param>
        public static XmlFactory GetInstance(string path)
        {
            return new XmlFactory(path);
        }

        /// <summary>
        /// 读取键对应的对象，没有时返回默认值
        /// </summary>
        public T Get<T>(string key)
        {
            XElement item = Find(Load(), key);
            if (item == null || !item.HasElements)
                return default(T);

            using (XmlReader reader = item.Elements().First().CreateReader())
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// 保存键对应的对象，文件及其目录不存在时创建
        /// </summary>
        public void Set<T>(string key, T value)
        {
            XDocument doc = Load();
            Find(doc, key)?.Remove();

            XDocument content = new XDocument();
            using (XmlWriter writer = content.CreateWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
            }
            doc.Root.Add(new XElement("Item", new XAttribute("Key", key), content.Root));

            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            doc.Save(path);
        }

        private XDocument Load()
        {
            return File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("Items"));
        }

        private static XElement Find(XDocument doc, string key)
        {
            return doc.Root.Elements("Item").FirstOrDefault(e => (string)e.Attribute("Key") == key);
        }
    }
}
