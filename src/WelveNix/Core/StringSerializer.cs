/*
 * Turns objects into XML text and back with XmlSerializer, going through a StringWriter or
 * StringReader instead of a file.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace WelveNix.Core
{
	public class StringSerializer
	{
		/// <summary>
		/// Serializes an object to string
		/// </summary>
		public static string Serialize(object o) 
		{
			// The object's runtime type picks the serializer, so o must not be null.
			var serializer = new XmlSerializer(o.GetType());

			using (var sw = new StringWriter())
			{
				serializer.Serialize(sw, o);
				return sw.ToString();
			}
		}

		public static string Serialize(object o, Type type)
		{
			var serializer = new XmlSerializer(type);

			using (var sw = new StringWriter())
			{
				serializer.Serialize(sw, o);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Deserializes an object from string
		/// </summary>
        public static object Deserialize(string o, Type type)
		{
            var serializer = new XmlSerializer(type);
				
			using (var sr = new StringReader(o))
			{
			    return serializer.Deserialize(sr);
			}
		}
	}
}
