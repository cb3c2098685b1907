using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace ReferenceConnector;

/// <summary>
/// Dynamic plugin loader, takes the plugin filename as a parameter.
/// </summary>
internal class ReferenceConnectorPluginLoader
{
	private ReferenceConnectorPluginLoader()
	{
	}

	/// <summary>
	/// Load the specified plug-in from the file system.
	/// </summary>
	/// <param name="pluginPath">The path of the Plugin to load.</param>
	/// <returns>
	/// <see cref="T:System.Reflection.Assembly" /> representing the
	/// dynamically loaded Plugin.
	/// </returns>
	public static Assembly LoadPlugin(string pluginPath)
	{
		try
		{
			// A missing file gives null without an exception.
			if (File.Exists(pluginPath))
			{
				// LoadFrom loads into the load-from context, so dependencies are resolved from the
				// plugin's own folder.
				return Assembly.LoadFrom(pluginPath);
			}
		}
		catch (BadImageFormatException ex)
		{
			Debug.WriteLine("Reference Connector Exception loading plugin. " + ex.Message);
		}
		catch (FileLoadException ex)
		{
			Debug.WriteLine("Reference Connector Exception loading plugin. " + ex.Message);
		}
		return null;
	}
}
