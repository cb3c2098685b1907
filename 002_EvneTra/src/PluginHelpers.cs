/*
 * Finds the plugin folder and checks assembly public key tokens. GetPluginDirectory asks the
 * Windows shell for an all-users special folder through the two Shell32 imports, moves up to that
 * folder's parent, appends a fixed relative path, and returns the result only if the directory
 * exists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.IO;
using System.Reflection;

using Microsoft.Win32;

namespace EvneTra
{
    public sealed class PluginHelpers
    {
        #region Private Constants
        /// <summary>
        /// Shell folder ids for SHGetSpecialFolderLocation; GetPluginDirectory picks one by the
        /// operating system's major version.
        /// </summary>
        private const int CSIDL_COMMON_STARTMENU = 0x0016;
        private const int CSIDL_COMMON_DESKTOPDIRECTORY = 0x0019;

        private const string catalystPath = @"Alchemy Software\Catalyst 2023\Plugin";

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns an HRESULT, and a negative value means failure. On success ppidl points to
        /// shell-allocated memory that the caller must free.
        /// </summary>
        [DllImport("Shell32.DLL")] 
        public static extern int SHGetSpecialFolderLocation(IntPtr hwndOwner, int nFolder, out IntPtr ppidl);

        [DllImport("Shell32.DLL")]  
        public static extern int SHGetPathFromIDList(IntPtr pidl, StringBuilder Path);

        #endregion

        #region Public Methods

        /// <summary>
        /// From major version 6 on, the common desktop folder is used, otherwise the common start
        /// menu; either way only its parent is kept. For example, C:\X\Desktop becomes C:\X, which
        /// is then combined with the relative path. If the shell lookup returns null, the
        /// LastIndexOf call throws; GetCorrectPlugin absorbs that.
        /// </summary>
        public static string GetPluginDirectory()
        {
		string dirPath = "";
		
		if(System.Environment.OSVersion.Version.Major >= 6)
                dirPath = GetSpecialFolder(CSIDL_COMMON_DESKTOPDIRECTORY);
		else
                dirPath = GetSpecialFolder(CSIDL_COMMON_STARTMENU);

                int lastPart = dirPath.LastIndexOf(Path.DirectorySeparatorChar);
                dirPath = dirPath.Remove(lastPart, dirPath.Length - lastPart);
                dirPath = Path.Combine(dirPath, catalystPath);

            if (!Directory.Exists(dirPath))
                return null;

            return dirPath;
        }

        private static string GetSpecialFolder(int folderType)
        {
            IntPtr myStartMenu;
            if (SHGetSpecialFolderLocation(new IntPtr(0), folderType, out myStartMenu) < 0)
                return null; //error

            // 500 characters is more than MAX_PATH (260), which SHGetPathFromIDList expects as its
            // minimum buffer size.
            StringBuilder sb = new StringBuilder(500);
            int found = SHGetPathFromIDList(myStartMenu, sb);
            // The shell allocated the item id list; it is freed whatever the lookup gave.
            Marshal.FreeCoTaskMem(myStartMenu);
            if (found == 0)
                return null; //error

            return sb.ToString();
        }

        /// <summary>
        /// Compares the assembly's public key token with expectedToken byte by byte. Null input or
        /// a length difference returns false, and so does a load error raised while reading the
        /// name.
        /// </summary>
        public static bool CheckToken(Assembly assembly, byte[] expectedToken)
        {
            if (assembly == null)
                return false;
            if (expectedToken == null)
                return false;

            try
            {
                byte[] token = assembly.GetName().GetPublicKeyToken();
                if (token.Length != expectedToken.Length)
                    return false;
                for (int index = 0; index < token.Length; ++index)
                {
                    if (token[index] != expectedToken[index])
                        return false;
                }
            }
            catch (FileNotFoundException) { return false; }
            catch (BadImageFormatException) { return false; }
            return true;
        }

        #endregion

    }
}
