using System.Collections.Generic;

using Newtonsoft.Json;
using ReferenceConnector;


namespace DeepLConnector
{
	//Define a struct to hold information about transactions queued by ThreadPool
	//thread
	public struct TaskInfo
	{
		/// <summary>
		/// State handed to a ThreadPool work item. args holds the pre-built form body, without the
		/// auth key.
		/// </summary>
		public ReferenceConnectorTransactionStorage transStorage;
		public string args;
	}

	public struct Segment
	{
		public string	source;
		public Translation translation;
	}

	/// <summary>
	/// Field names match the service's JSON property names for deserialization.
	/// </summary>
	public struct Translation
	{
		public string detected_source_language;
		public string text;
	}
	public struct Translations
	{
		public List<Translation> translations;
	}

	/// <summary>
	/// The connection settings DeepLHelper holds: the key, the service and proxy addresses, and the
	/// language pair found by AreTTKLanguagesSupported.
	/// </summary>
	public struct ConnectionDetails
	{
		public string ApiKey;
		public string ProxyServer;
		public string PortNumber;
		public string HostName;
		public bool UseProxy;
		public bool IsValidAPIKey;
		public bool IsValidProxy;
		public DeepLLanguage SourceLang;
		public DeepLLanguage TargetLang;
	}

	/// <summary>
	/// One entry of the service's language list; field names match its JSON "language" and "name".
	/// </summary>
	public struct DeepLLanguage
	{
		public string Language;
		public string Name;
	}

	/// <summary>
	/// The segments queued for translation.
	/// </summary>
	public class SegmentsToTranslate : List<ReferenceConnectorTransactionStorage>
	{
	}
}
