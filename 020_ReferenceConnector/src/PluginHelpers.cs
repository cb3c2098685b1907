using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace ReferenceConnector;

/// <summary>
/// Helper class for common dll functions
/// </summary>
public sealed class PluginHelpers
{
	/// <summary>
	/// Set on every call to GetPluginDirectory before use; the initial empty value is never read by
	/// the shown code.
	/// </summary>
	private static string catalystPath = "";

	private const int CSIDL_COMMON_STARTMENU = 22;

	private const int CSIDL_COMMON_DESKTOPDIRECTORY = 25;

	[DllImport("Shell32.DLL")]
	public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);

	[DllImport("Shell32.DLL")]
	public static extern int SHGetPathFromIDList(IntPtr pidl, StringBuilder Path);

	/// <summary>
	/// The path to the document folder
	/// Edited v14.4.1.3
	/// </summary>
	/// <returns>Access Path to Document (or Desktop) Folder on Windows 7 / Vista / 2008</returns>
	public static string GetPluginDirectory()
	{
		catalystPath = "Contoso Labs\\Catalyst 2023\\Plugin";
		// Versions before 6 use the common Start Menu folder, later ones the common desktop
		// folder; either way only the parent of that folder is kept below.
		string path = ((Environment.OSVersion.Version.Major < 6) ? GetSpecialFolder(CSIDL_COMMON_STARTMENU) : GetSpecialFolder(CSIDL_COMMON_DESKTOPDIRECTORY));
		// If GetSpecialFolder returned null this throws, and callers see the exception rather than
		// a null result.
		int position = path.LastIndexOf(Path.DirectorySeparatorChar);
		// Drops the last path segment, so the plugin path is built under the parent of the special
		// folder.
		path = path.Remove(position, path.Length - position);
		path = Path.Combine(path, catalystPath);
		// Returns null rather than a path when the folder is absent, so callers must handle null.
		if (!Directory.Exists(path))
		{
			return null;
		}
		return path;
	}

	/// <summary>
	/// Get special folders using CSIDL
	/// </summary>
	/// <param name="folderType">the type of folder want (i.e. CSIDL_Common_DesktopDirectory)</param>
	/// <returns>a string to the Special folder</returns>
	private static string GetSpecialFolder(int folderType)
	{
		// A negative HRESULT means the folder location could not be resolved; the caller then gets
		// null.
		if (SHGetSpecialFolderLocation(new IntPtr(0), folderType, out var ppidl) < 0)
		{
			return null;
		}
		// Capacity 500 is passed implicitly as the buffer for SHGetPathFromIDList, which writes a
		// path no longer than that buffer expects.
		StringBuilder stringBuilder = new StringBuilder(500);
		// Zero means the ID list could not be turned into a file-system path.
		int found = SHGetPathFromIDList(ppidl, stringBuilder);
		// The shell allocated the item id list; it is freed whatever the lookup gave.
		Marshal.FreeCoTaskMem(ppidl);
		if (found == 0)
		{
			return null;
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Get the Connector's .bmp image from the dll
	/// </summary>
	/// <param name="classNamespace">the namespace for the plugin class</param>
	/// <param name="plugin">the plugin to search</param>
	/// <returns>Image for reference connector.</returns>
	public static Bitmap GetConnectorImage(string classNamespace, Assembly plugin)
	{
		Bitmap result = null;
		// The image is found by the convention "<namespace>.Connector.bmp" inside the plugin's
		// embedded resources.
		string name = classNamespace + ".Connector.bmp";
		try
		{
			using Stream stream = plugin.GetManifestResourceStream(name);
			// A missing resource gives a null stream, which leaves the result null without an
			// exception.
			if (stream != null)
			{
				// A copy, because a bitmap made from a stream needs the stream for its lifetime.
				using Bitmap image = new Bitmap(stream);
				result = new Bitmap(image);
			}
		}
		catch (ArgumentNullException ex)
		{
			Debug.WriteLine("Reference Connector Failed to Get Image " + ex.Message);
		}
		catch (ArgumentException ex)
		{
			Debug.WriteLine("Reference Connector Failed to Get Image " + ex.Message);
		}
		catch (FileNotFoundException ex)
		{
			Debug.WriteLine("Reference Connector Failed to Get Image " + ex.Message);
		}
		catch (FileLoadException ex)
		{
			Debug.WriteLine("Reference Connector Failed to Get Image " + ex.Message);
		}
		catch (BadImageFormatException ex)
		{
			Debug.WriteLine("Reference Connector Failed to Get Image " + ex.Message);
		}
		// Null when the resource is missing or any listed load error occurs; other exception types
		// are not caught here.
		return result;
	}
}
