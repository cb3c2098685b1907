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
}
