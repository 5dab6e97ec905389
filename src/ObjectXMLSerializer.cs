/*
 * Saves and loads objects of a reference type T, either as indented XML through XmlSerializer or
 * as binary through BinaryFormatter. Load and Save pick the private worker from the format
 * argument, which defaults to XML. The Stream overload of Load reads XML only. Results are cast
 * with as, so data holding some other type yields null rather than an exception.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public static class ObjectXMLSerializer<T> where T : class
{
	public enum SerializedFormat
	{
		Binary,
		Document
	}

	private static T LoadFromDocumentFormat( string path )
	{
		T obj = null;

		using ( TextReader reader = new StreamReader( path ) )
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			// With no resolver, external resources that the XML refers to are not fetched.
			settings.XmlResolver = null;

			using ( XmlReader xmlReader = XmlReader.Create( reader, settings ) )
			{
				XmlSerializer s = new XmlSerializer( typeof( T ) );
				obj = s.Deserialize( xmlReader ) as T;
			}
		}

		return obj;
	}

	/// <summary>
	/// Disposing the StreamReader also closes the caller's stream, so the stream cannot be read
	/// again afterwards.
	/// </summary>
	private static T LoadFromDocumentFormat( Stream stream )
	{
		T obj = null;

		using ( TextReader reader = new StreamReader( stream ) )
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.XmlResolver = null;

			using ( XmlReader xmlReader = XmlReader.Create( reader, settings ) )
			{
				XmlSerializer s = new XmlSerializer( typeof( T ) );
				obj = s.Deserialize( xmlReader ) as T;
			}
		}

		return obj;
	}

	private static T LoadFromBinaryFormat( string path )
	{
		T obj = null;

		// A missing path throws FileNotFoundException, and no file is created.
		using ( FileStream file = new FileStream( path, FileMode.Open ) )
		{
			BinaryFormatter binFormatter = new BinaryFormatter();
			obj = binFormatter.Deserialize( file ) as T;
		}

		return obj;
	}

	private static void SaveToDocumentFormat( T serializableObject, string path )
	{
		// StreamWriter opens the path for overwriting, so any existing file is replaced.
		using ( TextWriter writer = new StreamWriter( path ) )
		{
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
			// Mapping the empty prefix to the empty namespace stops XmlSerializer from writing its
			// default xmlns:xsi and xmlns:xsd attributes on the root.
			ns.Add( string.Empty, string.Empty );

			XmlSerializer s = new XmlSerializer( typeof( T) );
			s.Serialize( new XmlTextWriterFull( writer ), serializableObject, ns );
		}
	}

	private static void SaveToBinaryFormat( T serializableObject, string path )
	{
		// Create truncates an existing file, so no old trailing bytes are left.
		using ( FileStream file = new FileStream( path, FileMode.Create ) )
		{
			BinaryFormatter binFormatter = new BinaryFormatter();
			binFormatter.Serialize( file, serializableObject );
		}
	}

	public static T Load( string path, SerializedFormat serializedFormat = SerializedFormat.Document )
	{
		T obj = null;
		switch ( serializedFormat )
		{
			case SerializedFormat.Binary:
				obj = LoadFromBinaryFormat( path );
				break;
			case SerializedFormat.Document:
			// Any value outside the enum falls through to XML.
			default:
				obj = LoadFromDocumentFormat( path );
				break;
		}

		return obj;
	}

	public static T Load( Stream stream )
	{
		return LoadFromDocumentFormat( stream );
	}

	public static void Save(T serializableObject, string path, SerializedFormat serializedFormat = SerializedFormat.Document)
	{
		switch ( serializedFormat )
		{
			case SerializedFormat.Binary:
				SaveToBinaryFormat( serializableObject, path );
				break;
			case SerializedFormat.Document:
			default:
				SaveToDocumentFormat( serializableObject, path );
				break;
		}
	}

	/// <summary>
	/// Writes full end elements instead of self-closing tags
	/// </summary>
	public class XmlTextWriterFull : XmlTextWriter
	{
		public XmlTextWriterFull( TextWriter sink ) : base( sink )
		{
			Formatting = Formatting.Indented;
		}

		/// <summary>
		/// An empty element is written as &lt;name&gt;&lt;/name&gt; instead of &lt;name /&gt;.
		/// </summary>
		public override void WriteEndElement()
		{
			// Else an empty element's end tag goes on a new line and the indent becomes its text.
			if ( WriteState == WriteState.Element ) WriteRaw( string.Empty );
			base.WriteFullEndElement();
		}
	}
}
