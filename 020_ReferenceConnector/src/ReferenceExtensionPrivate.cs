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
		private Assembly _Plugin;

		private Type _ClassType;

		private string _Description;

		private string _AssemblyTitle;

		private Bitmap _ConnectorImage;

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
		if (extType == ReferenceConnectorType.None)
		{
			return false;
		}
		Type customType = null;
		// customType is only meaningful when a non-null assembly comes back.
		Assembly assembly = GetCorrectPlugin(extType, ConnectorNamespace, out customType);
		// If no plugin is found, a connector created by an earlier call is dropped.
		_tmBaseInterface = null;
		if (null != assembly)
		{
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
		customType = null;
		try
		{
			List<TmDetails> list = new List<TmDetails>();
			List<TmDetails> list2 = new List<TmDetails>();
			string[] files;
			// May be null, in which case Directory.GetFiles throws ArgumentNullException, caught
			// by the outer handler.
			string connectorsDirectoryPath = PluginHelpers.GetPluginDirectory();
			try
			{
				files = Directory.GetFiles(connectorsDirectoryPath, "*.dll", SearchOption.TopDirectoryOnly);
			}
			catch (PathTooLongException ex)
			{
				Debug.WriteLine("Reference Connector Path too long. " + ex.Message);
				return null;
			}
			catch (DirectoryNotFoundException ex2)
			{
				Debug.WriteLine("Reference Connector Directory not found. " + ex2.Message);
				return null;
			}
			catch (IOException ex3)
			{
				Debug.WriteLine("Reference Connector IO exception. " + ex3.Message);
				return null;
			}
			catch (UnauthorizedAccessException ex4)
			{
				Debug.WriteLine("Reference Connector unauthorize access. " + ex4.Message);
				return null;
			}
			string[] array = files;
			foreach (string text in array)
			{
				Assembly assembly = LoadPlugin(text);
				if ((Assembly)null == assembly)
				{
					continue;
				}
				AssemblyDescriptionAttribute assemblyDescriptionAttribute;
				AssemblyTitleAttribute assemblyTitleAttribute;
				// Declared per file, not per type, so an identifier from an earlier type in the
				// same assembly carries over to later types lacking one.
				string text2 = "";
				try
				{
					assemblyDescriptionAttribute = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute));
					assemblyTitleAttribute = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));
				}
				catch (AmbiguousMatchException ex5)
				{
					Debug.WriteLine("Reference Connector ambiguous match " + ex5.Message);
					// One ambiguous attribute aborts the whole search, not just this file.
					return null;
				}
				try
				{
					Type[] exportedTypes = assembly.GetExportedTypes();
					foreach (Type type in exportedTypes)
					{
						object[] customAttributes = null;
						try
						{
							customAttributes = type.GetCustomAttributes(inherit: true);
						}
						catch (InvalidOperationException ex6)
						{
							Debug.WriteLine("Reference Connector Invalid Operation. " + ex6.Message);
							// A failure reading attributes on any one type stops the search for
							// all remaining plugins.
							return null;
						}
						catch (TypeLoadException ex7)
						{
							Debug.WriteLine("Reference Connector Failed to create connector object. " + ex7.Message);
							return null;
						}
						object[] array2 = customAttributes;
						foreach (object obj in array2)
						{
							Type type2 = obj.GetType();
							if (typeof(ReferenceConnectorAttribute) != type2)
							{
								continue;
							}
							// Only GenericTm and FullTm requests can ever match; any other
							// requested type returns null.
							if (ReferenceConnectorType.GenericTm != extType && ReferenceConnectorType.FullTm != extType)
							{
								continue;
							}
							// A GenericTm request accepts GenericTm, FullTm and GenericMt
							// connectors; a FullTm request accepts FullTm and GenericMt, though
							// GenericMt is later dropped for FullTm.
							if (((ReferenceConnectorAttribute)obj).ExtensionType != extType && ((ReferenceConnectorAttribute)obj).ExtensionType != ReferenceConnectorType.FullTm && ((ReferenceConnectorAttribute)obj).ExtensionType != ReferenceConnectorType.GenericMt)
							{
								continue;
							}
							foreach (object obj2 in customAttributes)
							{
								Type type3 = obj2.GetType();
								Type typeFromHandle = typeof(ConnectorIdentifier);
								if (type3 == typeFromHandle)
								{
									text2 = ((ConnectorIdentifier)obj2).IdentifierString;
								}
							}
							// An exact class-name match returns at once and skips the selection
							// dialog.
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
							item.AssemblyIdentifier = text2;
							// list holds TM candidates and list2 MT candidates; a FullTm request
							// keeps only connectors declared FullTm.
							if (((ReferenceConnectorAttribute)obj).ExtensionType == ReferenceConnectorType.GenericMt)
							{
								if (ReferenceConnectorType.FullTm != extType)
								{
									list2.Add(item);
								}
							}
							else if (ReferenceConnectorType.FullTm != extType)
							{
								list.Add(item);
							}
							else if (((ReferenceConnectorAttribute)obj).ExtensionType == ReferenceConnectorType.FullTm)
							{
								list.Add(item);
							}
						}
					}
				}
				catch (Exception ex8)
				{
					Debug.WriteLine("Reference Connector Couldn't find assembly to run connector: " + ex8.Message);
				}
			}
			// More than one candidate in total needs a choice, by the user or by
			// ConnectorClassName.
			if (list.Count + list2.Count > 1)
			{
				TmSelect tmSelect = new TmSelect();
				foreach (TmDetails item3 in list)
				{
					tmSelect.tmConnectors.Add(item3.AssemblyTitle);
					tmSelect.tmImages.Add(item3.ConnectorImage);
				}
				foreach (TmDetails item4 in list2)
				{
					tmSelect.mtConnectors.Add(item4.AssemblyTitle);
					tmSelect.mtImages.Add(item4.ConnectorImage);
				}
				string text3 = "";
				if (ConnectorClassName == null)
				{
					// Only a null name shows the dialog; an empty name skips it and the selection
					// is then read from the dialog without it being shown.
					tmSelect.ShowDialog();
				}
				else
				{
					text3 = ConnectorClassName;
				}
				// MT candidates are appended after TM ones, so on an ambiguous match a TM
				// connector wins.
				foreach (TmDetails item5 in list2)
				{
					list.Add(item5);
				}
				foreach (TmDetails item6 in list)
				{
					if (text3 == "")
					{
						int num2 = 0;
						// The selection may read "Title - extra"; text before the first " - " is
						// kept. For "Acme TM - v2" the index is 7, giving "Acme TM".
						num2 = tmSelect.ConnectorSelection.IndexOf(" - ");
						try
						{
							text3 = ((num2 <= 0) ? tmSelect.ConnectorSelection : tmSelect.ConnectorSelection.Remove(num2, tmSelect.ConnectorSelection.Length - num2));
						}
						catch (ArgumentOutOfRangeException ex9)
						{
							Debug.WriteLine("Reference Connector Argument out of Range. " + ex9.Message);
							return null;
						}
					}
					// Matching is by substring, so a short title contained in a longer selection
					// can pick the wrong connector. Identifiers of one character or less are
					// ignored.
					if (text3.Contains(item6.AssemblyTitle) || (item6.AssemblyIdentifier.Length > 1 && text3.Contains(item6.AssemblyIdentifier)))
					{
						customType = item6.ClassType;
						return item6.Plugin;
					}
				}
				return null;
			}
			// Exactly one candidate is returned without asking the user.
			if (list.Count == 1)
			{
				foreach (TmDetails item7 in list)
				{
					customType = item7.ClassType;
					return item7.Plugin;
				}
			}
			if (list2.Count == 1)
			{
				foreach (TmDetails item8 in list2)
				{
					customType = item8.ClassType;
					return item8.Plugin;
				}
			}
		}
		catch (ArgumentNullException ex10)
		{
			Debug.WriteLine("Reference Connector Failed. " + ex10.Message);
			return null;
		}
		catch (ArgumentException ex11)
		{
			Debug.WriteLine("Reference Connector Failed. " + ex11.Message);
			return null;
		}
		catch (DirectoryNotFoundException ex12)
		{
			Debug.WriteLine("Reference Connector Failed. " + ex12.Message);
			return null;
		}
		catch (Exception ex13)
		{
			Debug.WriteLine("Reference Connector Failed. " + ex13.Message);
			return null;
		}
		// Reached when no candidate was found.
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
			if (plugin == (Assembly)null)
			{
				return null;
			}
			if ((Type)null == typeToCreate)
			{
				return null;
			}
			// ignoreCase lets a name differ only in case; the class needs a public parameterless
			// constructor or MissingMethodException is raised.
			obj = plugin.CreateInstance(typeToCreate.FullName, ignoreCase: true);
			if (obj != null)
			{
				// Null if the created object does not implement IReferenceConnectorBase.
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
		try
		{
			// Reset first so a transaction no connector handles reports false.
			transStorage.OperationHandled = false;
			if (_tmBaseInterface == null || transStorage.TransactType == ReferenceConnectorType.None)
			{
				return;
			}
			// Only TM transaction types are forwarded; each subtype is dispatched only when the
			// connector implements the matching interface.
			if (transStorage.TransactType == ReferenceConnectorType.GenericTm || transStorage.TransactType == ReferenceConnectorType.FullTm)
			{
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
				if (transStorage.TransactSubType == (int)ReferenceConnectorSubTaskType.UpdateTranslation && _tmBaseInterface is IReferenceConnectorExtension2)
				{
					(_tmBaseInterface as IReferenceConnectorExtension2).UpdateTranslation(ref transStorage);
				}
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
				// This check is repeated just below, so a busy-status query calls
				// GetPluginBusyStatus twice.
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
