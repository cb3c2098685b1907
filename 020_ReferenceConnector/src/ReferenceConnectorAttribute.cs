using System;

namespace ReferenceConnector;

/// <summary>
/// The reference connector Attribute
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class ReferenceConnectorAttribute : Attribute
{
	/// <summary>
	/// The type of the connector
	/// </summary>
	private ReferenceConnectorType _ReferenceConnectorType;

	/// <summary>
	/// Constructor for the connector attribute
	/// </summary>
	/// <param name="extensionType">the type of connector</param>
	public ReferenceConnectorAttribute(ReferenceConnectorType extensionType)
	{
		// One attribute may be applied several times to the same class, since AllowMultiple is
		// true.
		_ReferenceConnectorType = extensionType;
	}

	/// <summary>
	/// Gets the extension type
	/// </summary>
	public ReferenceConnectorType ExtensionType
	{
		get
		{
			return _ReferenceConnectorType;
		}
	}
}
