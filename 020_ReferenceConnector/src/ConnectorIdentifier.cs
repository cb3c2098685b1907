using System;

namespace ReferenceConnector;

/// <summary>
/// Custom Attribute for Connector name
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class ConnectorIdentifier : Attribute
{
	/// <summary>
	/// Identifier for the ConnectorType
	/// </summary>
	private string _Identifier;

	/// <summary>
	/// Constructor for the connector identifier
	/// </summary>
	/// <param name="szIdentifier">the connector type</param>
	public ConnectorIdentifier(string szIdentifier)
	{
		// The identifier may be null or empty; GetCorrectPlugin only matches on it when it is
		// longer than one character.
		_Identifier = szIdentifier;
	}

	/// <summary>
	/// Gets the connector identifier
	/// </summary>
	public string IdentifierString
	{
		get
		{
			return _Identifier;
		}
	}
}
