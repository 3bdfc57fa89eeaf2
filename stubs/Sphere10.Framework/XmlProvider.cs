// Stand-in for Sphere10.Framework's XmlProvider: objects written to and read from XML files with XmlSerializer.
using System.IO;
using System.Xml.Serialization;

namespace Sphere10.Framework {
    public static class XmlProvider {
        public static void WriteToFile(string path, object item, FileMode mode) {
            using (var stream = new FileStream(path, mode, FileAccess.Write))
                new XmlSerializer(item.GetType()).Serialize(stream, item);
        }

        public static T ReadFromFile<T>(string path) {
            using (var stream = File.OpenRead(path))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }
    }
}
