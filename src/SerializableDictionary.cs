/*
 * Makes a Dictionary that XmlSerializer can write and read, with each pair stored as an item
 * element holding a key and a value. Keys and values are handled by one XmlSerializer per type,
 * built fresh on every ReadXml or WriteXml call. WriteXml writes only the items, because the
 * caller writes the wrapper element. ReadXml consumes the whole wrapper, from its start tag to its
 * end tag.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PelveBex
{
    /// <summary>
    /// Diccionario que XmlSerializer puede escribir y leer: cada par es un elemento
    /// &lt;item&gt; con &lt;key&gt; y &lt;value&gt;.
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        #region Constructores

        public SerializableDictionary() { }

        /// <summary>
        /// Used by runtime serialization, which hands the stored contents to the base Dictionary.
        /// </summary>
        protected SerializableDictionary(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        #endregion

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer serializadorClave = new XmlSerializer(typeof(TKey));
            XmlSerializer serializadorValor = new XmlSerializer(typeof(TValue));

            // Read this before Read() moves off the element: an empty wrapper has no end tag, so
            // ReadEndElement would fail.
            bool vacio = reader.IsEmptyElement;
            reader.Read();
            if (vacio)
                return;

            reader.MoveToContent();
            // Stops at the wrapper's end tag, or at end of input if the XML is cut short.
            while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
            {
                reader.ReadStartElement("item");
                reader.ReadStartElement("key");
                TKey clave = (TKey)serializadorClave.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("value");
                TValue valor = (TValue)serializadorValor.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadEndElement();
                // The indexer lets a repeated key keep its last value, where Add would throw.
                this[clave] = valor;
                // Skips whitespace between items so the loop test sees the next element.
                reader.MoveToContent();
            }
            // Leaves the reader just past the wrapper for the caller.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer serializadorClave = new XmlSerializer(typeof(TKey));
            XmlSerializer serializadorValor = new XmlSerializer(typeof(TValue));
            XmlSerializerNamespaces espacios = new XmlSerializerNamespaces();
            // The empty prefix mapping keeps xsi and xsd namespace declarations off every key and
            // value.
            espacios.Add("", "");

            foreach (KeyValuePair<TKey, TValue> par in this)
            {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                serializadorClave.Serialize(writer, par.Key, espacios);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                serializadorValor.Serialize(writer, par.Value, espacios);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
