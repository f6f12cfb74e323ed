// Working replacement of Bismuth.Framework, which no package registry serves: only what the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;
using Bismuth.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Bismuth.Framework
{
    /// <summary>
    /// Loads built content through a ContentManager, and XML assets from files under its root. An
    /// XML file holds assets side by side, each an element named by its type's XmlType (or class
    /// name) with a Name attribute: &lt;Assets&gt;&lt;MenuInput Name="MenuInput"&gt;...
    /// </summary>
    public class XmlContentManager
    {
        // A serializer made with a root attribute is not cached by .NET and generates a new
        // assembly each time, so one is kept for each type and element name.
        private static readonly Dictionary<(Type, string), XmlSerializer> Serializers = new Dictionary<(Type, string), XmlSerializer>();

        private readonly ContentManager _content;
        private readonly List<Type> _types;

        public XmlContentManager(ContentManager content, params Type[] extraTypes)
        {
            _content = content;
            _types = new List<Type>(extraTypes) { typeof(AnimationAsset) };
        }

        public T Load<T>(string assetName)
        {
            return _content.Load<T>(assetName);
        }

        public T Load<T>(string fileName, string assetName)
        {
            string path = Path.Combine(_content.RootDirectory, fileName + ".xml");
            XDocument document;
            using (Stream stream = TitleContainer.OpenStream(path))
            {
                document = XDocument.Load(stream);
            }

            XElement element = document.Root.Elements().FirstOrDefault(e => (string)e.Attribute("Name") == assetName);
            if (element == null)
            {
                throw new ContentLoadException("No asset named '" + assetName + "' in " + path);
            }

            Type type = _types.Concat(new[] { typeof(T) }).FirstOrDefault(t => XmlName(t) == element.Name.LocalName);
            if (type == null)
            {
                throw new ContentLoadException("Asset '" + assetName + "' in " + path + " is of an unknown type " + element.Name.LocalName);
            }

            var key = (type, element.Name.LocalName);
            if (!Serializers.TryGetValue(key, out XmlSerializer serializer))
            {
                serializer = Serializers[key] = new XmlSerializer(type, new XmlRootAttribute(element.Name.LocalName));
            }
            var asset = (XmlAsset)serializer.Deserialize(element.CreateReader());
            return (T)asset.Load(this);
        }

        private static string XmlName(Type type)
        {
            var xmlType = type.GetCustomAttribute<XmlTypeAttribute>();
            return xmlType != null && xmlType.TypeName != null ? xmlType.TypeName : type.Name;
        }
    }
}
