/*
 * Converts an object to XML text with XmlSerializer, and converts XML back for a given type. The
 * caller must pass the type that was written and cast the object it gets back.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Assets.Game.Util
{
    /// <summary>
    /// XML save format of the data classes.
    /// </summary>
    public static class SerializerHelper
    {
        public static string Serialize(object o)
        {
            // This uses the object's runtime type, so a subclass is written with its own fields; a
            // null object throws here.
            XmlSerializer serializer = new XmlSerializer(o.GetType());
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, o);
                return writer.ToString();
            }
        }

        public static object Deserialize(Type t, string xml)
        {
            XmlSerializer serializer = new XmlSerializer(t);
            using (StringReader reader = new StringReader(xml))
            {
                return serializer.Deserialize(reader);
            }
        }
    }
}
