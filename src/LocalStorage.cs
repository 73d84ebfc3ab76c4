using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace BackgammonMobile
{
    /// <summary>
    /// Named settings kept as the elements of an XML file in a folder under the user's
    /// application-data folder. The file is read when the storage is created and written by Save.
    /// </summary>
    internal sealed class LocalStorage
    {
        private string _path;
        private Dictionary<string, string> _values;

        public LocalStorage(string fileName, string folder)
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            _path = Path.Combine(Path.Combine(root, folder), fileName);
            _values = new Dictionary<string, string>();
            if (File.Exists(_path))
            {
                // Loaded from a stream: Load(path) reads the path as a URI, which turns the
                // backslash of a folder name into a separator.
                XmlDocument document = new XmlDocument();
                using (FileStream stream = File.OpenRead(_path))
                    document.Load(stream);
                foreach (XmlNode node in document.DocumentElement.ChildNodes)
                    _values[node.Name] = node.InnerText;
            }
        }

        public bool Get(string name, bool defaultValue)
        {
            string value;
            if (_values.TryGetValue(name, out value))
                return bool.Parse(value);
            return defaultValue;
        }

        public int Get(string name, int defaultValue)
        {
            string value;
            if (_values.TryGetValue(name, out value))
                return int.Parse(value, CultureInfo.InvariantCulture);
            return defaultValue;
        }

        public void Set(string name, bool value)
        {
            _values[name] = value.ToString(CultureInfo.InvariantCulture);
        }

        public void Set(string name, int value)
        {
            _values[name] = value.ToString(CultureInfo.InvariantCulture);
        }

        public void Save()
        {
            XmlDocument document = new XmlDocument();
            XmlElement settings = document.CreateElement("Settings");
            document.AppendChild(settings);
            foreach (KeyValuePair<string, string> pair in _values)
            {
                XmlElement element = document.CreateElement(pair.Key);
                element.InnerText = pair.Value;
                settings.AppendChild(element);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            document.Save(_path);
        }
    }
}
