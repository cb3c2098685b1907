/*
 * Finds a connector plugin in the plugin folder, creates its connector object and forwards
 * transactions to it. Initialize calls GetCorrectPlugin, which loads each DLL in the folder and
 * collects exported types marked with a fitting ReferenceConnectorAttribute as TM or MT
 * candidates. It then picks one by exact class name, by the user's choice in the TmSelect dialog,
 * or as the only candidate. CreateExtensionObject builds an instance of the picked type, kept in
 * _tmBaseInterface as the state shared by Configure, Process and ExtensionInterface. Process
 * therefore needs a successful Initialize first; until then it only clears OperationHandled and
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ReferenceConnector;

/// <summary>
/// Implementation of the IReferenceConnectorPrivate interface to locate and inteface
/// with Reference connectors.
/// </summary>
[ComVisible(true)]
public class ReferenceExtensionPrivate : IReferenceConnectorPrivate
{
	/// <summary>
	/// Details of a connector found in the plugin folder
	/// </summary>
	internal struct TmDetails
	{
		/// <summary>
		/// Each TmDetails is filled field by field from a default value in GetCorrectPlugin; being
		/// a struct, the candidate list keeps its own copy of it.
		/// </summary>
		private Assembly _Plugin;

		/// <summary>
		/// The type CreateExtensionObject later instantiates, looked up again by its full name.
		/// </summary>
		private Type _ClassType;

		private string _Description;

		/// <summary>
		/// The title is what the selection dialog lists, and a selection containing it picks this
		/// candidate.
		/// </summary>
		private string _AssemblyTitle;

		/// <summary>
		/// Null when the assembly embeds no Connector.bmp under the type's namespace or reading it
		/// fails with one of the exceptions GetConnectorImage catches.
		/// </summary>
		private Bitmap _ConnectorImage;

		/// <summary>
		/// Compared against the selection only when it is longer than one character.
		/// </summary>
		private string _AssemblyIdentifier;

		/// <summary>
		/// The assembly holding the connector
		/// </summary>
		public Assembly Plugin
		{
			get
			{
				return _Plugin;
			}
			set
			{
				_Plugin = value;
			}
		}

		/// <summary>
		/// The connector class
		/// </summary>
		public Type ClassType
		{
			get
			{
				return _ClassType;
			}
			set
			{
				_ClassType = value;
			}
		}

		/// <summary>
		/// The assembly description
		/// </summary>
		public string Description
		{
			get
			{
				return _Description;
			}
			set
			{
				_Description = value;
			}
		}

		/// <summary>
		/// The connector identifier
		/// </summary>
		public string AssemblyIdentifier
		{
			get
			{
				return _AssemblyIdentifier;
			}
			set
			{
				_AssemblyIdentifier = value;
			}
		}

		/// <summary>
		/// The assembly title
		/// </summary>
		public string AssemblyTitle
		{
			get
			{
				return _AssemblyTitle;
			}
			set
			{
				_AssemblyTitle = value;
			}
		}

		/// <summary>
		/// The connector image
		/// </summary>
		public Bitmap ConnectorImage
		{
			get
			{
				return _ConnectorImage;
			}
			set
			{
				_ConnectorImage = value;
			}
		}
	}

	/// <summary>
	/// Filter the plugin location
	/// </summary>
	private const string dllFilterText = "*.dll";

	/// <summary>
	/// The Reference Extension Base interface
	/// </summary>
	private IReferenceConnectorBase _tmBaseInterface;

	/// <summary>
	/// Extension Interface
	/// </summary>
	/// <remarks>Internal interface to share with Switchboard</remarks>
	internal IReferenceConnectorBase ExtensionInterface => _tmBaseInterface;

	/// <summary>
	/// Open the plugin's configuration form
	/// </summary>
	/// <param name="extType">the type of connector to create</param>
	[STAThread]
	public void Configure(ReferenceConnectorType extType)
	{
		// No class name, so when several connectors fit, the user picks one in the selection
		// dialog.
		string ConnectorNamespace = null;
		// Initialize returns true only when it built a connector for a type other than None, so
		// the connector's own Configure is reached only then.
		if (Initialize(extType, ConnectorNamespace) && _tmBaseInterface != null && extType != ReferenceConnectorType.None)
		{
			_tmBaseInterface.Configure();
		}
	}

	/// <summary>
	/// Initialize the Reference Connector
	/// </summary>
	/// <param name="extType">the type of connector to create</param>
	[STAThread]
	public bool Initialize(ReferenceConnectorType extType, string ConnectorNamespace)
	{
		// None asks for no connector, so nothing is searched and any connector from an earlier
		// call is kept.
		if (extType == ReferenceConnectorType.None)
		{
			return false;
		}
		Type customType = null;
		// customType is set only together with a non-null assembly; both stay null when no
		// candidate fits.
		Assembly assembly = GetCorrectPlugin(extType, ConnectorNamespace, out customType);
		// If no plugin is found, a connector created by an earlier call is dropped.
		_tmBaseInterface = null;
		if (null != assembly)
		{
			// CreateExtensionObject gives null when the type can't be built or doesn't implement
			// IReferenceConnectorBase, and Initialize then returns false.
			_tmBaseInterface = CreateExtensionObject(assembly, customType);
		}
		if (_tmBaseInterface != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Get the correct plugin based on the requested extension
	/// </summary>
	/// <param name="extType">the type of connector to create</param>
	/// <param name="ConnectorClassName">classname of specific connector (empty if not available)</param>
	/// <param name="customType">the type of connector plugin to create</param>
	/// <returns>An <see cref="T:System.Reflection.Assembly" /> containing the plugin</returns>
	internal static Assembly GetCorrectPlugin(ReferenceConnectorType extType, string ConnectorClassName, out Type customType)
	{
		// Cleared first, so every early return leaves customType null unless a candidate was
		// chosen.
		customType = null;
		try
		{
			List<TmDetails> tmCandidates = new List<TmDetails>();
			List<TmDetails> mtCandidates = new List<TmDetails>();
			string[] files;
			// A missing plugin folder gives null here, which makes GetFiles throw
			// ArgumentNullException; none of the inner handlers catch it, so the outer handler
			// returns null.
			string connectorsDirectoryPath = PluginHelpers.GetPluginDirectory();
			try
			{
				// Only DLLs directly in the plugin folder are considered; subfolders are not
				// searched.
				files = Directory.GetFiles(connectorsDirectoryPath, "*.dll", SearchOption.TopDirectoryOnly);
			}
			catch (PathTooLongException ex)
			{
				Debug.WriteLine("Reference Connector Path too long. " + ex.Message);
				return null;
			}
			catch (DirectoryNotFoundException ex)
			{
				Debug.WriteLine("Reference Connector Directory not found. " + ex.Message);
				return null;
			}
			catch (IOException ex)
			{
				Debug.WriteLine("Reference Connector IO exception. " + ex.Message);
				return null;
			}
			catch (UnauthorizedAccessException ex)
			{
				Debug.WriteLine("Reference Connector unauthorize access. " + ex.Message);
				return null;
			}
			foreach (string file in files)
			{
				// A file that doesn't exist or that LoadFrom rejects as a bad or unloadable image
				// gives null and is skipped.
				Assembly assembly = LoadPlugin(file);
				if (null == assembly)
				{
					continue;
				}
				AssemblyDescriptionAttribute assemblyDescriptionAttribute;
				AssemblyTitleAttribute assemblyTitleAttribute;
				string identifier = "";
				try
				{
					// A missing description or title gives null here; such an assembly can still
					// be returned by an exact class-name match below, but never becomes a
					// candidate.
					assemblyDescriptionAttribute = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute));
					assemblyTitleAttribute = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));
				}
				catch (AmbiguousMatchException ex)
				{
					Debug.WriteLine("Reference Connector ambiguous match " + ex.Message);
					// An ambiguous attribute ends the whole search with null, not just this file.
					return null;
				}
				try
				{
					// Only public types are examined; most failures while reading this assembly
					// are caught at the end of this try, logged, and the next file is tried.
					Type[] exportedTypes = assembly.GetExportedTypes();
					foreach (Type type in exportedTypes)
					{
						object[] customAttributes = null;
						try
						{
							// inherit: true lets a class pick up a ReferenceConnectorAttribute
							// declared on a base class, which the attribute's Inherited = true
							// allows.
							customAttributes = type.GetCustomAttributes(inherit: true);
						}
						catch (InvalidOperationException ex)
						{
							Debug.WriteLine("Reference Connector Invalid Operation. " + ex.Message);
							// These two failures end the whole search, unlike other exceptions
							// from this assembly.
							return null;
						}
						catch (TypeLoadException ex)
						{
							Debug.WriteLine("Reference Connector Failed to create connector object. " + ex.Message);
							return null;
						}
						foreach (object attribute in customAttributes)
						{
							// Exact type comparison; with AllowMultiple each
							// ReferenceConnectorAttribute on the type is tested on its own.
							if (typeof(ReferenceConnectorAttribute) != attribute.GetType())
							{
								continue;
							}
							// Only GenericTm and FullTm requests find candidates; for any other
							// requested type every attribute is skipped and the result is null.
							if (ReferenceConnectorType.GenericTm != extType && ReferenceConnectorType.FullTm != extType)
							{
								continue;
							}
							// Accepted attribute types are GenericTm, FullTm and GenericMt for a
							// GenericTm request, and FullTm and GenericMt for a FullTm request,
							// where GenericMt survives only through an exact class-name match.
							if (((ReferenceConnectorAttribute)attribute).ExtensionType != extType && ((ReferenceConnectorAttribute)attribute).ExtensionType != ReferenceConnectorType.FullTm && ((ReferenceConnectorAttribute)attribute).ExtensionType != ReferenceConnectorType.GenericMt)
							{
								continue;
							}
							// When a type carries several ConnectorIdentifier attributes, the last
							// one in the list wins.
							foreach (object identifierAttribute in customAttributes)
							{
								if (identifierAttribute.GetType() == typeof(ConnectorIdentifier))
								{
									identifier = ((ConnectorIdentifier)identifierAttribute).IdentifierString;
								}
							}
							// An exact class-name match returns at once, skipping the dialog and
							// the description and title check; a null ConnectorClassName never
							// matches, since a type name is never null.
							if (ConnectorClassName == type.Name)
							{
								customType = type;
								return assembly;
							}
							// An assembly without a description or title is no candidate.
							if (assemblyDescriptionAttribute == null || assemblyTitleAttribute == null)
							{
								continue;
							}
							TmDetails item = default(TmDetails);
							item.Plugin = assembly;
							item.ConnectorImage = PluginHelpers.GetConnectorImage(type.Namespace, assembly);
							item.ClassType = type;
							item.Description = assemblyDescriptionAttribute.Description;
							item.AssemblyTitle = assemblyTitleAttribute.Title;
							item.AssemblyIdentifier = identifier;
							// tmCandidates holds TM connectors and mtCandidates MT ones; a FullTm request
							// keeps only connectors declared FullTm.
							if (((ReferenceConnectorAttribute)attribute).ExtensionType == ReferenceConnectorType.GenericMt)
							{
								if (ReferenceConnectorType.FullTm != extType)
								{
									mtCandidates.Add(item);
								}
							}
							else if (ReferenceConnectorType.FullTm != extType)
							{
								tmCandidates.Add(item);
							}
							else if (((ReferenceConnectorAttribute)attribute).ExtensionType == ReferenceConnectorType.FullTm)
							{
								tmCandidates.Add(item);
							}
						}
					}
				}
				catch (Exception ex)
				{
					Debug.WriteLine("Reference Connector Couldn't find assembly to run connector: " + ex.Message);
				}
			}
			// With two or more candidates, for example one TM and one MT, the user or
			// ConnectorClassName decides; the dialog gets TM and MT titles, each with its image,
			// in separate lists.
			if (tmCandidates.Count + mtCandidates.Count > 1)
			{
				TmSelect tmSelect = new TmSelect();
				foreach (TmDetails candidate in tmCandidates)
				{
					tmSelect.tmConnectors.Add(candidate.AssemblyTitle);
					tmSelect.tmImages.Add(candidate.ConnectorImage);
				}
				foreach (TmDetails candidate in mtCandidates)
				{
					tmSelect.mtConnectors.Add(candidate.AssemblyTitle);
					tmSelect.mtImages.Add(candidate.ConnectorImage);
				}
				string selection = "";
				// A class name that matched no type exactly is compared as text against titles and
				// identifiers instead, and the dialog is not shown.
				if (ConnectorClassName == null)
				{
					tmSelect.ShowDialog();
				}
				else
				{
					selection = ConnectorClassName;
				}
				// MT candidates are appended after TM ones, so when several match the selection
				// the first TM candidate wins.
				foreach (TmDetails candidate in mtCandidates)
				{
					tmCandidates.Add(candidate);
				}
				foreach (TmDetails candidate in tmCandidates)
				{
					// selection is derived from the dialog's choice on the first pass only, since
					// it is no longer empty afterwards.
					if (selection == "")
					{
						// Text from the first " - " on is cut, e.g. "Alpha - Beta" becomes
						// "Alpha"; with no separator, or one at the very start, the whole choice
						// is used.
						int dashIndex = tmSelect.ConnectorSelection.IndexOf(" - ");
						try
						{
							selection = ((dashIndex <= 0) ? tmSelect.ConnectorSelection : tmSelect.ConnectorSelection.Remove(dashIndex, tmSelect.ConnectorSelection.Length - dashIndex));
						}
						catch (ArgumentOutOfRangeException ex)
						{
							Debug.WriteLine("Reference Connector Argument out of Range. " + ex.Message);
							return null;
						}
					}
					// A substring test, so a selection that contains several titles picks the
					// earliest candidate in list order.
					if (selection.Contains(candidate.AssemblyTitle) || (candidate.AssemblyIdentifier.Length > 1 && selection.Contains(candidate.AssemblyIdentifier)))
					{
						customType = candidate.ClassType;
						return candidate.Plugin;
					}
				}
				// Candidates existed but none matched the selection, so the caller gets no plugin.
				return null;
			}
			// Reached with at most one candidate in total, so at most one of these two branches
			// can return.
			if (tmCandidates.Count == 1)
			{
				foreach (TmDetails candidate in tmCandidates)
				{
					customType = candidate.ClassType;
					return candidate.Plugin;
				}
			}
			if (mtCandidates.Count == 1)
			{
				foreach (TmDetails candidate in mtCandidates)
				{
					customType = candidate.ClassType;
					return candidate.Plugin;
				}
			}
		}
		catch (ArgumentNullException ex)
		{
			Debug.WriteLine("Reference Connector Failed. " + ex.Message);
			return null;
		}
		catch (ArgumentException ex)
		{
			Debug.WriteLine("Reference Connector Failed. " + ex.Message);
			return null;
		}
		catch (DirectoryNotFoundException ex)
		{
			Debug.WriteLine("Reference Connector Failed. " + ex.Message);
			return null;
		}
		catch (Exception ex)
		{
			Debug.WriteLine("Reference Connector Failed. " + ex.Message);
			return null;
		}
		// No candidate at all, or a requested type other than GenericTm or FullTm.
		return null;
	}

	/// <summary>
	/// Load the specified plug-in from the file system.
	/// </summary>
	/// <param name="pluginName">The name of the Plugin to load.</param>
	/// <returns>
	/// <see cref="T:System.Reflection.Assembly" /> representing the
	/// dynamically loaded Plugin.
	/// </returns>
	internal static Assembly LoadPlugin(string pluginName)
	{
		// Exceptions other than a bad image or a failed load are not caught by the loader and
		// reach the caller.
		return ReferenceConnectorPluginLoader.LoadPlugin(pluginName);
	}

	/// <summary>
	/// Creates an instance of the selected connector type
	/// </summary>
	/// <param name="plugin">The plgin that contains this interface</param>
	/// <param name="typeToCreate">The connector class to create</param>
	/// <returns>IReferenceConnectorBase object for calling Reference Connector functions</returns>
	internal static IReferenceConnectorBase CreateExtensionObject(Assembly plugin, Type typeToCreate)
	{
		object obj = null;
		try
		{
			if (plugin == null)
			{
				return null;
			}
			if (null == typeToCreate)
			{
				return null;
			}
			// The type is found again by full name, case ignored, and built with its public
			// parameterless constructor; a type without one throws MissingMethodException, caught
			// below.
			obj = plugin.CreateInstance(typeToCreate.FullName, ignoreCase: true);
			if (obj != null)
			{
				// An object that doesn't implement IReferenceConnectorBase becomes null through
				// the as cast.
				return obj as IReferenceConnectorBase;
			}
		}
		catch (MissingMethodException ex)
		{
			Debug.WriteLine("Reference Connector missing method. " + ex.Message);
			return null;
		}
		return null;
	}

	/// <summary>
	/// Process Commands to and from SwitchBoard
	/// </summary>
	/// <param name="transStorage">Extension Arguments</param>
	[STAThread]
	public void Process(ref ReferenceConnectorTransactionStorage transStorage)
	{
		// Any exception from the connector is swallowed by the empty catch below, so the caller
		// only sees what was written to transStorage before the failure.
		try
		{
			// Cleared first, so an early return or an unmatched subtype reports the operation as
			// not handled unless the connector sets it.
			transStorage.OperationHandled = false;
			if (_tmBaseInterface == null || transStorage.TransactType == ReferenceConnectorType.None)
			{
				return;
			}
			// Only GenericTm and FullTm transactions are forwarded; others leave the storage
			// untouched apart from OperationHandled.
			if (transStorage.TransactType == ReferenceConnectorType.GenericTm || transStorage.TransactType == ReferenceConnectorType.FullTm)
			{
				// Connection and lookup subtypes need IReferenceConnectorExtension; a connector
				// without it leaves these requests unhandled.
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.CreateNewConnection && _tmBaseInterface is IReferenceConnectorExtension)
				{
					(_tmBaseInterface as IReferenceConnectorExtension).RunCreateNewConnection(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.CreateConnectionContext && _tmBaseInterface is IReferenceConnectorExtension)
				{
					(_tmBaseInterface as IReferenceConnectorExtension).RunCreateConnectionContext(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.GetFuzzyTranslations && _tmBaseInterface is IReferenceConnectorExtension)
				{
					(_tmBaseInterface as IReferenceConnectorExtension).RunGetFuzzyTranslations(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.GetFuzzyTranslationAtIndex && _tmBaseInterface is IReferenceConnectorExtension)
				{
					(_tmBaseInterface as IReferenceConnectorExtension).RunGetFuzzyTranslationAtIndex(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.GetSingleTranslation && _tmBaseInterface is IReferenceConnectorExtension)
				{
					(_tmBaseInterface as IReferenceConnectorExtension).RunGetSingleTranslation(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.GetReferenceCount && _tmBaseInterface is IReferenceConnectorExtension)
				{
					(_tmBaseInterface as IReferenceConnectorExtension).RunGetReferenceCount(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.GetReferenceNames && _tmBaseInterface is IReferenceConnectorExtension)
				{
					(_tmBaseInterface as IReferenceConnectorExtension).RunGetReferenceNames(ref transStorage);
				}
				// The remaining subtypes need IReferenceConnectorExtension2, so a connector that
				// implements only the first extension interface ignores them.
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.UpdateTranslation && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).UpdateTranslation(ref transStorage);
				}
				// WaitOnTask and ResetTranslationList are called without the storage.
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.WaitOnTask && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).WaitOnTask();
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.ResetTranslationList && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).ResetTranslationList();
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.BuildTranslationList && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).BuildTranslationList(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.GetTranslationCount && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).GetTranslationCount(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.SetThreadPoolSize && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).SetThreadPoolSize(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.GetFuzzyTranslationFromMap && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).RunGetFuzzyTranslationFromMap(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.IsPluginBusy && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).GetPluginBusyStatus(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.IsPluginBusy && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).GetPluginBusyStatus(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.HasErrors && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).HasErrors(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.ErrorCount && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).GetErrorCount(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.GetError && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).GetError(ref transStorage);
				}
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.ClearErrors && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).ClearErrors(ref transStorage);
				}
			}
		}
		catch
		{
		}
	}
}
