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
			var xmlSrlzr = new XmlSerializer(o.GetType());

			using (var sw = new StringWriter())
			{
				xmlSrlzr.Serialize(sw, o);
				return sw.ToString();
			}
		}

		public static string Serialize(object o, Type type)
		{
			var xmlSrlzr = new XmlSerializer(type);

			using (var sw = new StringWriter())
			{
				xmlSrlzr.Serialize(sw, o);
				return sw.ToString();
			}
		}

		/// <summary>
		/// Deserializes an object from string
		/// </summary>
        public static object Deserialize(string o, Type type)
		{
            var xmlSrlzr = new XmlSerializer(type);
				
			using (var sr = new StringReader(o))
			{
			    return xmlSrlzr.Deserialize(sr);
			}
		}
	}
}
