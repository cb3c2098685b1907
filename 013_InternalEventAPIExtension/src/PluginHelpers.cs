using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;

namespace InternalEventAPIExtension
{
    /// <summary>
    /// Helper class for dealing with the plugin dlls.
    /// </summary>
    public sealed class PluginHelpers
    {
        /// <summary>
        /// These CSIDL values are passed to SHGetSpecialFolderLocation. The plugin folder sits
        /// beside the folder they name, not inside it.
        /// </summary>
        private const Int32 CSIDL_COMMON_STARTMENU = 0x0016; // All Users\Start Menu
        private const Int32 CSIDL_COMMON_DESKTOPDIRECTORY = 0x0019; // All Users\Desktop
        /// <summary>
        /// This relative path is appended to the parent of the chosen special folder.
        /// </summary>
        private const string catalystPath = "Alchemy Software\\Catalyst 2023\\Plugin";

        [DllImport("Shell32.DLL")]
        public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, Int32 nFolder, out IntPtr ppidl);
        [DllImport("Shell32.DLL")]
        public static extern int SHGetPathFromIDList(IntPtr pidl, StringBuilder Path);

        /// <summary>
        /// Performs operation related to Plugins...
        /// </summary>
        /// <returns>If successful it returns the path to the CatalystPlugin</returns>
        public static string GetPluginDirectory()
        {
            // Example: if the shell gives "X:\Shared\Desktop", the last separator and what follows
            // are cut to leave "X:\Shared", and the relative plugin path is combined onto that.
            // Returns null if the resulting folder does not exist.
            String special = "";
            //For Vista, we have to go the Common Desktop
            if (Environment.OSVersion.Version.Major >= 6)
            {
                special = GetSpecialFolder(CSIDL_COMMON_DESKTOPDIRECTORY);
            }
            else
            {
                // Get the base directory.
                special = GetSpecialFolder(CSIDL_COMMON_STARTMENU);
            }
            // Find the location of the '\'
            Int32 PosCatalyst = special.LastIndexOf(Path.DirectorySeparatorChar);
            // Trim it off.. and we have the path..
            special = special.Remove(PosCatalyst, special.Length - PosCatalyst);
            special = Path.Combine(special, catalystPath);
            if (!Directory.Exists(special))
            {
                return null;
            }

            return special;
        }

        /// <summary>
        /// Helper function used to get the special folder path or null.
        /// </summary>
        private static String GetSpecialFolder(Int32 folderType)
        {
            IntPtr Special;
            // A negative HRESULT means failure.
            if (SHGetSpecialFolderLocation(new IntPtr(0), folderType, out Special) < 0)
            {
                return null;
            }
            // 500 characters exceeds the 260-character MAX_PATH that SHGetPathFromIDList writes.
            StringBuilder StringBuilder = new StringBuilder(500);
            int found = SHGetPathFromIDList(Special, StringBuilder);
            // The shell allocated the item id list; it is freed whatever the lookup gave.
            Marshal.FreeCoTaskMem(Special);
            // A zero return means the item has no file system path.
            if (found == 0)
            {
                return null;
            }

            // Return the string.
            return StringBuilder.ToString();
        }

        /// <summary>
        /// Loads an assembly
        /// </summary>
        /// <param name="pluginPath"></param>
        /// <returns></returns>
        public static Assembly LoadPlugin(string pluginPath)
        {
            // Only BadImageFormatException and FileLoadException become null; other exceptions
            // reach the caller.
            try
            {
                if (!File.Exists(pluginPath))
                {
                    // These are not the droids we are looking for...
                    return null;
                }

                // This will should thrown an exception if the dll isn't managed
                return Assembly.LoadFrom(pluginPath);


            }
            catch (BadImageFormatException)
            {
                // Issue loading.. continue
            }
            catch (FileLoadException)
            {
                // Issue loading.. continue
            }
            return null;
        }

        /// <summary>
        /// Checks to see if an assembly has the correct public token
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="expectedToken"></param>
        /// <returns></returns>
        public static bool CheckToken(Assembly assembly, byte[] expectedToken)
        {
            if (assembly == null)
            {
                return false;
            }

            if (expectedToken == null)
            {
                return false;
            }

            try
            {
                // An unsigned assembly gives an empty token, which fails the length test.
                byte[] assemblyToken = assembly.GetName().GetPublicKeyToken();

                if (assemblyToken.Length != expectedToken.Length)
                {
                    return false;
                }

                for (int i = 0; i < assemblyToken.Length; i++)
                {
                    if (assemblyToken[i] != expectedToken[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (FileNotFoundException)
            {
                return false;
            }
            catch (BadImageFormatException)
            {
                return false;
            }
        }
    }

}
