using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Drawing;

namespace GlossaryExtension
{
    #region Extension Helper Attribute Class

    /// <summary>
    /// this is a custom attribute class that is used to apply a GlossaryExtensionType enum value to a class
    /// the custom attribute is applied to a Connector class that inherits from one of the base plugin classes - ie GenericGlossary
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class GlossaryExtensionAttribute : Attribute
    {
        private GlossaryExtensionType _GlossaryExtensionType;

        /// <summary>
        /// constructor for the GlossaryExtensionAttribute class
        /// The Catalyst Glossary Manager will find all the Connector classes and can them apply the correct Plugin attritue to that class
        /// Provides the supported glossary type of the Plugin to the Catalyst Glossary Manager
        /// </summary>
        /// <param name="extensionType"></param>
        public GlossaryExtensionAttribute(GlossaryExtensionType extensionType)
        {
            _GlossaryExtensionType = extensionType;
        }

        /// <summary>
        /// Provides the enum transaction type the plugin provides support - currently this is restricted to a generic glossary
        /// </summary>
        public GlossaryExtensionType ExtensionType
        {
            get { return _GlossaryExtensionType; }
        }
    }

    #endregion


    /// <summary>
    /// This is the main initialization class that provides the connection between a Catalyst Glossary and any inherent plugins
    /// The class watches for any Plugins in the Catalyst installation folder
    /// and confirms if they are supported by Catalyst Glossary - see sample plugins for the different methods available and how to access them
    /// </summary>
    [ComVisible(true)]
    public class GlossaryPrivate : IGlossaryPrivate
    {
        /// <summary>
        /// Null until Initialize finds and creates a connector. Once set, a later Initialize that
        /// finds no plugin leaves it unchanged.
        /// </summary>
        private IGlossaryBase _glossaryBaseInterface;
        private const string dllFilterText = "*.dll";

        /// <summary>
        /// constructor for the GlossaryPrivate class
        /// </summary>
        public GlossaryPrivate()
        {
        }

        /// <summary>
        /// the connector object that has been loaded from the plugin
        /// </summary>
        internal IGlossaryBase ExtensionInterface
        {
            get { return _glossaryBaseInterface; }
        }

        /// <summary>
        /// checks all Plugins and initializes any valid Plugins that are supported by the current client
        /// </summary>
        /// <param name="extType"></param>
        [STAThread]
        public void Configure(GlossaryExtensionType extType)
        {
            // An empty name never equals a type name, so GetCorrectPlugin gathers every matching
            // connector and asks the user to choose when there is more than one.
            String ncName = "";
            if (!this.Initialize(extType, ncName))
            {
                return;
            }
            // only return the first object that is found where if no plugin or no publishing plugin exist
            if (this._glossaryBaseInterface == null)
            {
                return;
            }
            // if we have loaded a plugin and there are more than one plugin the user should be selecting the correct plugin - in this case this is the main plugin
            if (extType == GlossaryExtensionType.None)
            {
                return;
            }
            // we have our plugin and we need to invoke a "Configure" on the plugin and wait for that to appear
            _glossaryBaseInterface.OnConfigure();
        }

        /// <summary>
        /// initializes the attributes requited for this class
        /// </summary>
        /// <param name="extType"></param>
        /// <returns></returns>
        [STAThread]
        public bool Initialize(GlossaryExtensionType extType, String ConnectorNamespace)
        {
            // no glossary type - nothing to initialize
            if (extType == GlossaryExtensionType.None)
            {
                // Returns before any folder scan, and a connector loaded earlier is not cleared.
                return false;
            }
            // get the base class from the plugin
            Type extensionType = null;
            // we should only be seeing one plugin unless this is a helper plugin
            Assembly dllToUse = GlossaryPrivate.GetCorrectPlugin(extType, ConnectorNamespace, out extensionType);
            // get the assembly into memory - this should only return a single dll
            if (null != dllToUse)
            {
                // Only replaced when an assembly is found. If the search returns null, a connector
                // loaded by an earlier call stays and Initialize still returns true.
                _glossaryBaseInterface = GlossaryPrivate.CreateExtensionObject(dllToUse, extensionType);
            }
            // its better to invoke a loaded glossary than no glossary
            if (_glossaryBaseInterface != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// process method to pass the transaction on to the loaded connector according to its type and subtype
        /// </summary>
        /// <param name="transStorage"></param>
        [STAThread]
        public void Process(ref GenericGlossaryTransactionStorage transStorage)
        {
            // Every exception, including one thrown by the connector, is swallowed here.
            // OperationHandled then keeps whatever value it had when the throw happened.
            try
            {
                // the default local glossary is used unless the connector handles the operation
                transStorage.OperationHandled = false;
                // OperationHandled is reset above before these early returns, so each of them
                // sends the host to the default local glossary.
                if (_glossaryBaseInterface == null)
                {
                    return;
                }
                if (transStorage.TransactType == GlossaryExtensionType.None)
                {
                    return;
                }
                if (transStorage.TransactType != GlossaryExtensionType.GenericGlossary)
                {
                    return;
                }
                // A connector that implements only IGlossaryBase can be configured but never
                // receives transactions.
                IGenericGlossary genericGlossary = _glossaryBaseInterface as IGenericGlossary;
                if (genericGlossary == null)
                {
                    return;
                }
                // each subtype is checked in turn against the current value of the transaction
                if (transStorage.TransactSubType == (int)GenericGlossarySubTaskType.CreateNewGlossaryConnection)
                {
                    genericGlossary.RunCreateNewGlossaryConnection(ref transStorage);
                }
                if (transStorage.TransactSubType == (int)GenericGlossarySubTaskType.CreateGlossaryConnection)
                {
                    genericGlossary.RunCreateConnectionContext(ref transStorage);
                }
                if (transStorage.TransactSubType == (int)GenericGlossarySubTaskType.GetGlossaryHitsCount)
                {
                    genericGlossary.RunGetGlossaryHitsCount(ref transStorage);
                }
                if (transStorage.TransactSubType == (int)GenericGlossarySubTaskType.GetGlossaryHit)
                {
                    genericGlossary.RunGetHitNumber(ref transStorage);
                }
            }
            catch
            {
            }
        }

        #region LoadorCreate

        /// <summary>
        /// gets the correct plugin based on the glossary type and connector name (there is the potential for this to return more than one plugin) - use the GlossarySelect if more than one plugin is returned
        /// the connector name will be used by the GlossaryExtensionManager before invoking the Configure method - this can display the plugin to use in the correct format - user choice only
        /// </summary>
        /// <param name="extType"></param>
        /// <returns></returns>
        internal static Assembly GetCorrectPlugin(GlossaryExtensionType extType, String ConnectorClassName, out Type customType)
        {
            // If the plugin folder is missing, GetPluginDirectory returns null, Directory.GetFiles
            // throws and the outer catch makes the method return null.
            customType = null;
            // get the correct plugin type and connector name combination
            try
            {
                // all the dlls in the plugin folder
                string[] files = Directory.GetFiles(GlossaryPrivate.GetPluginDirectory(), GlossaryPrivate.dllFilterText, SearchOption.TopDirectoryOnly);
                // all the plugins that support the connection
                List<GlossaryDetails> pluginDetails = new List<GlossaryDetails>();
                foreach (string s in files)
                {
                    // Every DLL in the folder is loaded with LoadFrom, plugin or not, and stays
                    // loaded in the process. Files that fail to load come back null and are
                    // skipped.
                    Assembly plugin = GlossaryPrivate.LoadPlugin(s);
                    if (null == plugin)
                    {
                        continue;
                    }
                    // These attributes are null when the plugin assembly does not declare them.
                    AssemblyDescriptionAttribute assyDescAttr = (AssemblyDescriptionAttribute)AssemblyDescriptionAttribute.GetCustomAttribute(plugin, typeof(AssemblyDescriptionAttribute));
                    AssemblyTitleAttribute assyTitleAttr = (AssemblyTitleAttribute)AssemblyTitleAttribute.GetCustomAttribute(plugin, typeof(AssemblyTitleAttribute));
                    // any of these can throw error - do not add to list if there is an error
                    try
                    {
                        // A missing dependency or a type that cannot be loaded throws here. Only
                        // the rest of this assembly is skipped, and candidates it already added
                        // stay in the list.
                        foreach (Type tp in plugin.GetExportedTypes())
                        {
                            // true includes inherited attributes, and the attribute is declared
                            // Inherited = true, so a class derived from a connector also counts as
                            // a connector.
                            Object[] objs = tp.GetCustomAttributes(true);
                            foreach (Object o in objs)
                            {
                                // we should have (if a Catalyst plugin) a custom attribute
                                Type typeInfo = o.GetType();
                                // check that the correct connector is being managed
                                // the custom attribute is registered in the DLL containing the class that you want to plugin. 
                                if (typeInfo == typeof(GlossaryExtensionAttribute))
                                {
                                    if (((GlossaryExtensionAttribute)o).ExtensionType == extType)
                                    {
                                        // found the correct connector and the correct type - hit upon first connector type match to connector name for the specific connector type (according to Catalyst rule) - return this as the glossary we want to use
                                        if (ConnectorClassName == tp.Name)
                                        {
                                            // set the type
                                            customType = tp;
                                            // return the correct plugin if we have a match on the connector class name
                                            return plugin;
                                        }
                                        // An assembly without a description or title is no
                                        // candidate; the search goes on with the others.
                                        if (null == assyDescAttr || null == assyTitleAttr)
                                        {
                                            continue;
                                        }
                                        // we have a supported plugin and it can be used for Connection and Conversion
                                        GlossaryDetails plugindetail = new GlossaryDetails();
                                        // assign the values
                                        plugindetail.Plugin = plugin;
                                        // get the connector image
                                        plugindetail.ConnectorImage = GetConnectorImage(tp.Namespace, plugin);
                                        plugindetail.ClassType = tp;
                                        plugindetail.Description = assyDescAttr.Description;
                                        plugindetail.AssemblyTitle = assyTitleAttr.Title;
                                        // add to the list
                                        pluginDetails.Add(plugindetail);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // there were more than one candidate checked in this case the user needs to select the connector they want to use
                if (pluginDetails.Count > 1)
                {
                    // select which plugin we want - save as a private string value
                    GlossarySelect glossarySelect = new GlossarySelect();
                    // Titles and images are added in step, so index i in the dialog refers to the
                    // same candidate in both lists.
                    foreach (GlossaryDetails s in pluginDetails)
                    {
                        glossarySelect.glossaryConnectors.Add(s.AssemblyTitle);
                        glossarySelect.glossaryImages.Add(s.ConnectorImage);
                    }
                    // modal
                    glossarySelect.ShowDialog();
                    foreach (GlossaryDetails s in pluginDetails)
                    {
                        int stringIndex = 0;
                        // The text from the first " - " onward is cut before comparing. Example: a
                        // title "Alpha - Beta" is listed as is, cut to "Alpha", and then equals no
                        // title, so that connector is not returned. Two candidates with the same
                        // title resolve to the first one.
                        stringIndex = glossarySelect.ConnectorSelection.IndexOf(" - ");
                        if (stringIndex == -1)
                        {
                            stringIndex = glossarySelect.ConnectorSelection.Length;
                        }
                        if (glossarySelect.ConnectorSelection.Remove(stringIndex, glossarySelect.ConnectorSelection.Length - stringIndex) == s.AssemblyTitle)
                        {
                            customType = s.ClassType;
                            return s.Plugin;
                        }
                    }
                }
                else if (pluginDetails.Count == 1)
                {
                    // A single candidate is used without showing the dialog.
                    foreach (GlossaryDetails s in pluginDetails)
                    {
                        customType = s.ClassType;
                        return s.Plugin;
                    }
                }
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// get a connector image file - this file must be appended to the connector DLL project - the resource name is the class namespace followed by Connector.bmp
        /// currently only bitmaps are supported - and they must be 32 x 32 pixels
        /// </summary>
        /// <param name="classNamespace"></param>
        /// <param name="plugin"></param>
        /// <returns></returns>
        public static Bitmap GetConnectorImage(string classNamespace, System.Reflection.Assembly plugin)
        {
            Bitmap connectorImage = null;
            // if connector adds an image resource to the DLL - use this in the image list
            string resourceIdentifier = classNamespace + ".Connector.bmp";
            try
            {
                // GetManifestResourceStream returns null when the resource is absent, giving a
                // null image. A resource that is not a valid image throws ArgumentException and
                // also gives null. A null namespace yields the name ".Connector.bmp".
                using (System.IO.Stream stream = plugin.GetManifestResourceStream(resourceIdentifier))
                {
                    if (stream != null)
                    {
                        connectorImage = new System.Drawing.Bitmap(stream);
                    }
                }
            }
            catch (ArgumentNullException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            catch (System.IO.FileLoadException)
            {
            }
            catch (BadImageFormatException)
            {
            }
            return connectorImage;
        }

        /// <summary>
        /// get the Plugin directory - the Glossary Extension Manager must be located in the Plugin directory
        /// </summary>
        /// <returns></returns>
        static string catalystPath = "";
        /// <summary>
        /// Takes the common desktop folder (the common Start menu folder when the OS major version
        /// is below 6), drops its last segment and appends catalystPath. Example:
        /// C:\Users\Public\Desktop becomes C:\Users\Public, then C:\Users\Public\ plus
        /// catalystPath. Returns null when that folder does not exist.
        /// </summary>
        private static String GetPluginDirectory()
        {
            catalystPath = @"Fernwood Labs\Catalyst 2023\Plugin";
            string desktopPath = "";
            // tested on Vista and above is Sev 6.0 or above
            if (System.Environment.OSVersion.Version.Major >= 6)
            {
                desktopPath = GetSpecialFolder(CSIDL_COMMON_DESKTOPDIRECTORY);
            }
            else
            {
                desktopPath = GetSpecialFolder(CSIDL_COMMON_STARTMENU);
            }
            // strip the last folder off - ends up as the common users folder
            int position = desktopPath.LastIndexOf(Path.DirectorySeparatorChar);
            // A null path throws on the line above, and a path without a separator (position -1)
            // throws here. GetCorrectPlugin catches either one and loads no connector.
            desktopPath = desktopPath.Remove(position, desktopPath.Length - position);

            // add cataPath to the the desktopPath
            desktopPath = Path.Combine(desktopPath, catalystPath);
            if (Directory.Exists(desktopPath) == false)
            {
                return null;
            }
            return desktopPath;
        }

        #region Special Folders
        private const int CSIDL_COMMON_STARTMENU = 22;
        private const int CSIDL_COMMON_DESKTOPDIRECTORY = 25;

        /// <summary>
        /// imported method to get the system windows location
        /// </summary>
        /// <param name="hwndOwner"></param>
        /// <param name="nFolder"></param>
        /// <param name="ppidl"></param>
        /// <returns></returns>
        [DllImport("Shell32.DLL", EntryPoint = "SHGetSpecialFolderLocation")]
        public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);

        /// <summary>
        /// imported method to get path from the windows ID table
        /// </summary>
        /// <param name="pidl"></param>
        /// <param name="Path"></param>
        /// <returns></returns>
        [DllImport("Shell32.DLL", EntryPoint = "SHGetPathFromIDList")]
        public static extern int SHGetPathFromIDList(IntPtr pidl, StringBuilder Path);

        /// <summary>
        /// iterate hte shell folders until we get the correct value
        /// </summary>
        /// <param name="folderType"></param>
        /// <returns></returns>
        private static String GetSpecialFolder(int folderType)
        {
            IntPtr pidl = new IntPtr();
            // A negative HRESULT means failure and yields null.
            if (SHGetSpecialFolderLocation(new IntPtr(0), folderType, out pidl) < 0)
            {
                return null;
            }
            // SHGetPathFromIDList writes at most a MAX_PATH path, which fits in 500 characters. A
            // zero return means there is no file-system path and yields null.
            StringBuilder path = new StringBuilder(500);
            int found = SHGetPathFromIDList(pidl, path);
            // The shell allocated the item id list; it is freed whatever the lookup gave.
            Marshal.FreeCoTaskMem(pidl);
            if (found == 0)
            {
                return null;
            }
            return path.ToString();
        }
        #endregion

        /// <summary>
        /// load a plugin from a file location - pluginName should be the fully qualified name - ie c:\Users\UserName\Documents\Visual Studio 2008\Projects\Glossary\GlossaryExtensions\bin\Debug\GlossaryExtensions.dll
        /// </summary>
        /// <param name="pluginName"></param>
        /// <returns></returns>
        internal static Assembly LoadPlugin(string pluginName)
        {
            return GlossaryExtension.PluginLoader.LoadPlugin(pluginName);
        }

        /// <summary>
        /// using an existing plugin and a specific type to create the object - this method will fire the correct Reflection.Invoke for that type
        /// </summary>
        /// <param name="plugin"></param>
        /// <param name="typeToCreate"></param>
        /// <returns></returns>
        internal static IGlossaryBase CreateExtensionObject(Assembly plugin, Type typeToCreate)
        {
            if (plugin == null)
            {
                return null;
            }
            if (null == typeToCreate)
            {
                return null;
            }
            // Needs a public parameterless constructor, otherwise CreateInstance throws
            // MissingMethodException, which neither this method nor Initialize catches. The type
            // name is matched ignoring case.
            Object objType = plugin.CreateInstance(typeToCreate.FullName, true);
            if (null != objType)
            {
                // An object that does not implement IGlossaryBase yields null.
                return objType as IGlossaryBase;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// One candidate connector: its assembly and class, plus the title and image shown in
        /// GlossarySelect.
        /// </summary>
        internal struct GlossaryDetails
        {
            private Assembly _Plugin;
            private Type _ClassType;
            private String _Description;
            private String _AssemblyTitle;
            private Bitmap _ConnectorImage;

            public Assembly Plugin
            {
                get { return _Plugin; }
                set { _Plugin = value; }
            }
            public Type ClassType
            {
                get { return _ClassType; }
                set { _ClassType = value; }
            }
            public String Description
            {
                get { return _Description; }
                set { _Description = value; }
            }
            public String AssemblyTitle
            {
                get { return _AssemblyTitle; }
                set { _AssemblyTitle = value; }
            }
            public Bitmap ConnectorImage
            {
                get { return _ConnectorImage; }
                set { _ConnectorImage = value; }
            }
        }
    }

    /// <summary>
    /// class definition for a PluginLoader class - this is not a public class and is only used internally by the Glossary Extension Manager
    /// </summary>
    internal class PluginLoader
    {
        private PluginLoader()
        {
        }

        /// <summary>
        /// method to load a plugin from a given path
        /// </summary>
        /// <param name="pluginPath"></param>
        /// <returns></returns>
        public static Assembly LoadPlugin(string pluginPath)
        {
            try
            {
                // BadImageFormatException (for example a native DLL) and FileLoadException give
                // null, so the scan skips the file. Other exceptions reach the caller's outer
                // catch and end the scan.
                if (System.IO.File.Exists(pluginPath) == false)
                {
                    return null;
                }
                return System.Reflection.Assembly.LoadFrom(pluginPath);
            }
            catch (BadImageFormatException)
            {
            }
            catch (System.IO.FileLoadException)
            {
            }
            return null;
        }
    }
}
