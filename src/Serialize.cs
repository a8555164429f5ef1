using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

// Writes and reads the members of a type as XmlSerializer would take them (public fields, and
// public properties with a public get and set), less the [XmlIgnore] and [SaveLoadDeprecated]
// ones: each as an element named after the member.
public class Serialize
{
	private static Dictionary<MemberInfo, XmlSerializer> m_serializers = new Dictionary<MemberInfo, XmlSerializer>(); // one a member

	public static void WriteObject( XmlWriter writer, Type type, object obj )
	{
		foreach ( MemberInfo member in GetMembers( type ) )
		{
			FieldInfo field = member as FieldInfo;
			object value = field != null ? field.GetValue( obj ) : ((PropertyInfo)member).GetValue( obj );
			GetSerializer( member ).Serialize( writer, value );
		}
	}

	// Reads the whole element the reader is on, as IXmlSerializable requires; unknown members are
	// skipped and missing ones keep their values.
	public static void ReadObject( XmlReader reader, Type type, object obj )
	{
		List<MemberInfo> members = GetMembers( type );
		bool empty = reader.IsEmptyElement;
		reader.ReadStartElement();
		if ( empty )
			return;
		while ( reader.MoveToContent() == XmlNodeType.Element )
		{
			MemberInfo member = members.Find( ( m ) => { return m.Name == reader.LocalName; } );
			if ( member == null )
			{
				reader.Skip();
				continue;
			}
			object value = GetSerializer( member ).Deserialize( reader );
			FieldInfo field = member as FieldInfo;
			if ( field != null )
				field.SetValue( obj, value );
			else
				((PropertyInfo)member).SetValue( obj, value );
		}
		reader.ReadEndElement();
	}

	private static List<MemberInfo> GetMembers( Type type )
	{
		List<MemberInfo> members = new List<MemberInfo>( type.GetFields( BindingFlags.Public | BindingFlags.Instance ) );
		foreach ( PropertyInfo property in type.GetProperties( BindingFlags.Public | BindingFlags.Instance ) )
			if ( property.GetGetMethod() != null && property.GetSetMethod() != null )
				members.Add( property );
		members.RemoveAll( ( m ) => { return m.IsDefined( typeof(XmlIgnoreAttribute), true )
			|| m.IsDefined( typeof(SaveLoadDeprecatedAttribute), true ); } );
		return members;
	}

	private static XmlSerializer GetSerializer( MemberInfo member )
	{
		XmlSerializer serializer;
		if ( !m_serializers.TryGetValue( member, out serializer ) )
		{
			FieldInfo field = member as FieldInfo;
			Type type = field != null ? field.FieldType : ((PropertyInfo)member).PropertyType;
			serializer = new XmlSerializer( type, new XmlRootAttribute( member.Name ) );
			m_serializers[member] = serializer;
		}
		return serializer;
	}
}
