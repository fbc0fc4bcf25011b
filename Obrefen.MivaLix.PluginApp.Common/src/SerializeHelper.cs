using System;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace Obrefen.MivaLix.PluginApp.Common
{
    public class SerializeHelper
    {
        public SerializeHelper(Type type, Type[] extraTypes)
        {
            // The runtime caches only serializers built from a type alone, so this instance keeps
            // one serializer to reuse across calls.
            if (extraTypes != null)
            {
                _xmlSerializer = new XmlSerializer(type, extraTypes);
            }
            else
            { 
                _xmlSerializer = new XmlSerializer(type);
            }
        }

        public Object DeserializeElement(XmlElement elem)
        {
            XmlNodeReader nodeReader = null;
            try
            {
                // The element must match the root expected by the serializer's type, or
                // Deserialize throws InvalidOperationException.
                nodeReader = new XmlNodeReader(elem);
                Object deserialized = _xmlSerializer.Deserialize(nodeReader);
                return deserialized;
            }
            finally
            {
                nodeReader.Close();
            }
        }

        public XmlElement SerializeObject(Object obj)
        {
            StringWriter strWriter = new StringWriter();
            // Serialized to text and parsed again so the caller gets an XmlElement. The element
            // belongs to a new XmlDocument, so it must be imported before it can be inserted into
            // another document.
            _xmlSerializer.Serialize(strWriter, obj);
            strWriter.Close();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(strWriter.ToString());

            return xmlDoc.DocumentElement;
        }

        public XmlElement SerializeObject(Object obj,
                                             string xmlFile)
        {
            StringWriter strWriter = new StringWriter();
            _xmlSerializer.Serialize(strWriter, obj);
            strWriter.Close();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(strWriter.ToString());
            // Save overwrites any existing file at that path.
            xmlDoc.Save(xmlFile);

            return xmlDoc.DocumentElement;
        }


		/*
		 * Static methods. 
		 */

        ///<summary>
        /// Deserializes an XmlElement to an object of the specified type.
        ///</summary>
        ///
        ///<param name="elem">
        /// XmlElement that can potentially be deserialized to an object 
        /// passing in the Type as a parameter.
        ///</param>
        /// 
		///<param name="type">
		/// Expected type of the deserializable object.
		///</param>
		///
		///<returns>
		/// The serialized Xml as the passed in type.
		///</returns>
        public static Object Deserialize(XmlElement elem,
                                           Type type)
        {
            // Built per call; the runtime reuses generated code for serializers made from a type
            // alone.
            XmlSerializer xmlSerializer = new XmlSerializer(type);
            XmlNodeReader nodeReader = null;

            try
            {
                nodeReader = new XmlNodeReader(elem);
                Object deserialized = xmlSerializer.Deserialize(nodeReader);

                return deserialized;
            }
            finally
            {
                nodeReader.Close();
            }
        }

        public static Object Deserialize(Type type, string xmlFile)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(type);
            XmlNodeReader nodeReader = null;

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // A missing or malformed file throws here, before the reader exists, which is why
                // the finally block checks for null.
                xmlDoc.Load(xmlFile);
                nodeReader = new XmlNodeReader(xmlDoc.DocumentElement);
                Object deserialized = xmlSerializer.Deserialize(nodeReader);

                return deserialized;
            }
            finally
            {
                if (nodeReader != null)
                {
                    nodeReader.Close();
                }
            }
        }

        /// <summary>
        /// Overloaded Deserialize(XmlElement, Type)
        /// Additional parameter: Type[] extraTypes.
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="type"></param>
        /// <param name="extraTypes"></param>
        /// <returns></returns>
        public static Object Deserialize(XmlElement elem,
                                           Type type,
                                           Type[] extraTypes)
        {
            // Comes from the cache, because the type-plus-extra-types constructor otherwise
            // generates a new assembly on every call.
            XmlSerializer xmlSerializer = GetSerializer(type, extraTypes);
            XmlNodeReader nodeReader = null;
            
            try
            {
                nodeReader = new XmlNodeReader(elem);
                Object deserialized = xmlSerializer.Deserialize(nodeReader);

                return deserialized;
            }
            finally
            {
                nodeReader.Close();
            }
        }

        ///<summary>
        /// Serializes an object to Xml.
        ///</summary>
        ///
        ///<param name="obj">
        ///Object that can potentially be serialized to Xml by passing in the Type as a 
        ///parameter.
        ///</param>
        /// 
		///<param name="type">
		///The type of the Xml object.
		///</param>
		///
		///<returns>
		/// The serialized Xml as an XmlElement.
		/// </returns>
        public static XmlElement Serialize(Object obj,
                                             Type type)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(type);
            
            StringWriter strWriter = new StringWriter();
            xmlSerializer.Serialize(strWriter, obj);
            strWriter.Close();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(strWriter.ToString());

            return xmlDoc.DocumentElement;
        }

        public static XmlElement Serialize(Object obj,
                                              Type type,
                                              string xmlFile)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(type);

            StringWriter strWriter = new StringWriter();
            xmlSerializer.Serialize(strWriter, obj);
            strWriter.Close();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(strWriter.ToString());
            xmlDoc.Save(xmlFile);

            return xmlDoc.DocumentElement;
        }

        ///<summary>
        ///Overloaded Serialize(Object, Type).
		/// </summary>
        ///
        ///<param name="extraTypes">
        /// Additional parameters for types.
		/// </param>
		///
		///<returns>
		/// The serialized Xml as an XmlElement.
		/// </returns>
        public static XmlElement Serialize(Object obj,
                                               Type type,
                                               Type[] extraTypes)
        {
            XmlSerializer xmlSerializer = GetSerializer(type, extraTypes);
            
            StringWriter strWriter = new StringWriter();
            xmlSerializer.Serialize(strWriter, obj);
            strWriter.Close();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(strWriter.ToString());

            return xmlDoc.DocumentElement;
        }



        ///<summary>
        /// Serializes an object to Xml.
        ///</summary>
        ///
        ///<param name="pObject">
        /// Object that can potentially be serialized to Xml by passing in the Type as a parameter.
        /// </param>
        ///
        ///<param name="type">
        /// The type of the Xml object.
        /// </param>
        ///
        ///<returns>
        /// The serialized Xml as a string.
        /// </returns>
        public static string SerializeObject(Object pObject, Type type)
        {
            // Any failure is logged and null is returned instead of throwing, so callers must
            // check for null.
            try
            {
                string xmlizedString = null;
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(type);

                // Encoding.UTF8 writes a byte-order mark at the start of the stream, so the
                // returned string can begin with U+FEFF.
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);



                xs.Serialize(xmlTextWriter, pObject);
                // BaseStream is the same MemoryStream; ToArray copies only the bytes written.
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                xmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
                return xmlizedString;
            }
            catch (Exception e)
            {
                Logger.LogException("SerializeObject", e);
                return null;
            }
        }
        ///<summary>
        ///Converts a UTF8 byte array to a string.
        ///</summary>
        private static string UTF8ByteArrayToString(Byte[] characters)
        {
            UTF8Encoding Encoding = new UTF8Encoding();
            string containsData = Encoding.GetString(characters);
            return containsData;
        }
        ///<summary>
        /// Writes string to memory as UTF8 encoded byte array.
        ///</summary>
        private static Byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding Encoding = new UTF8Encoding();
            Byte[] byteArray = Encoding.GetBytes(pXmlString);
            return byteArray;
        }
        ///<summary>
        /// Deserializes an Xml string to an object of the specified type.
        ///</summary>
        ///
        ///<param name="pXmlizedString">
        /// Xml string that can potentially be deserialized to an object by passing in the Type as a parameter.
        /// </param>
        ///
        ///<param name="type">
        /// Expected type of the deserializable object.
        /// </param>
        ///
        ///<returns>
        /// The serialized Xml as the passed in type.
        /// </returns>
        public static object DeserializeObject(string pXmlizedString, Type type)
        {
            XmlSerializer xs = new XmlSerializer(type);
            MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
            XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
            // The text is re-encoded as UTF-8 and parsed from the stream. GetBytes adds no
            // byte-order mark.
            return xs.Deserialize(memoryStream);
        }

        ///<summary>
        /// Returns a cached serializer for the given type and extra types.
        ///</summary>
        public static XmlSerializer GetSerializer(Type type, Type[] extraTypes)
        {
            // The key joins assembly-qualified names with '|'. A type T with extras E1 and E2
            // gives "T|E1|E2". A null entry leaves an empty slot, as in "T||E2".
            StringBuilder key = new StringBuilder(type != null ? type.AssemblyQualifiedName : "");
            if (extraTypes != null)
            {
                foreach (Type extra in extraTypes)
                {
                    key.Append('|').Append(extra != null ? extra.AssemblyQualifiedName : "");
                }
            }
            string cacheKey = key.ToString();
            // Lookup and insert happen under one lock, so two threads never both build and Add the
            // same key. Dictionary.Add would throw on the duplicate.
            lock (_serializerCache)
            {
                XmlSerializer serializer;
                if (!_serializerCache.TryGetValue(cacheKey, out serializer))
                {
                    serializer = new XmlSerializer(type, extraTypes);
                    _serializerCache.Add(cacheKey, serializer);
                }
                return serializer;
            }
        }

        /// <summary>
        /// Entries are never removed; there is one per distinct type combination for the life of
        /// the process.
        /// </summary>
        private static readonly Dictionary<string, XmlSerializer> _serializerCache = new Dictionary<string, XmlSerializer>();

        // Attributes
        private XmlSerializer _xmlSerializer = null;
    }
}
