/*
 * Writes an object as indented XML to a stream and reads one back from a string, with a fresh
 * XmlSerializer for each call; writing uses the object's runtime type, reading uses T.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

public class XMLSerializer
{
	// writes obj as UTF-8 XML, with no byte-order mark
	public static void SerializeObject( Stream stream, object obj )
	{
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Encoding = new UTF8Encoding( false );
		settings.Indent = true;
		using ( XmlWriter writer = XmlWriter.Create( stream, settings ) )
			new XmlSerializer( obj.GetType() ).Serialize( writer, obj );
	}

	public static T DeserializeObject<T>( string xml )
	{
		using ( StringReader reader = new StringReader( xml ) )
			return (T)new XmlSerializer( typeof(T) ).Deserialize( reader );
	}
}
