// Stand-in for UnityExtensions.Serialization (library not served anywhere): a key/value container with a real XML round trip.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

namespace UnityExtensions.Serialization
{
    public interface ISerializable
    {
        void Serialize(SerializationContainer container);
    }

    // Holds bool, int, float, string, List<string> and nested containers by key.
    public class SerializationContainer
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public object this[string key]
        {
            get => m_Values.TryGetValue(key, out object value) ? value : null;
            set => m_Values[key] = value;
        }

        public bool KeyValueIs<T>(string key)
        {
            return m_Values.TryGetValue(key, out object value) && value is T;
        }

        public static SerializationContainer Serialize(ISerializable serializable)
        {
            var container = new SerializationContainer();
            serializable.Serialize(container);
            return container;
        }

        public static SerializationContainer Deserialize(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return new SerializationContainer();
            }

            return FromElement(XElement.Parse(xml, LoadOptions.PreserveWhitespace));
        }

        public string ToXml()
        {
            return ToElement().ToString();
        }

        private XElement ToElement()
        {
            var root = new XElement("container");
            foreach (KeyValuePair<string, object> pair in m_Values)
            {
                var item = new XElement("item", new XAttribute("key", pair.Key));
                switch (pair.Value)
                {
                    case null:
                        item.Add(new XAttribute("type", "null"));
                        break;
                    case bool b:
                        item.Add(new XAttribute("type", "bool"), XmlConvert.ToString(b));
                        break;
                    case int i:
                        item.Add(new XAttribute("type", "int"), XmlConvert.ToString(i));
                        break;
                    case float f:
                        item.Add(new XAttribute("type", "float"), XmlConvert.ToString(f));
                        break;
                    case string s:
                        item.Add(new XAttribute("type", "string"), s);
                        break;
                    case IEnumerable<string> list:
                        item.Add(new XAttribute("type", "list"));
                        foreach (string element in list)
                        {
                            item.Add(new XElement("string", element));
                        }
                        break;
                    case SerializationContainer container:
                        item.Add(new XAttribute("type", "container"), container.ToElement());
                        break;
                    default:
                        throw new NotSupportedException($"SerializationContainer cannot store '{pair.Value.GetType()}' (key '{pair.Key}')");
                }

                root.Add(item);
            }

            return root;
        }

        private static SerializationContainer FromElement(XElement root)
        {
            var container = new SerializationContainer();
            foreach (XElement item in root.Elements("item"))
            {
                string key = (string)item.Attribute("key");
                string text = item.Value;
                switch ((string)item.Attribute("type"))
                {
                    case "bool":
                        container[key] = XmlConvert.ToBoolean(text);
                        break;
                    case "int":
                        container[key] = XmlConvert.ToInt32(text);
                        break;
                    case "float":
                        container[key] = XmlConvert.ToSingle(text);
                        break;
                    case "string":
                        container[key] = text;
                        break;
                    case "list":
                        container[key] = new List<string>(System.Linq.Enumerable.Select(item.Elements("string"), e => e.Value));
                        break;
                    case "container":
                        container[key] = FromElement(item.Element("container"));
                        break;
                    default:
                        container[key] = null;
                        break;
                }
            }

            return container;
        }
    }
}
