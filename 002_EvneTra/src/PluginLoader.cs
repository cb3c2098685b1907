/*
 * Loads a plugin assembly from a path, returning null instead of throwing when the file is absent
 * or not a loadable assembly.
 */
using System;

using System.IO;
using System.Reflection;

namespace EvneTra
{
    class PluginLoader
    {
        private PluginLoader()
        {
        }

        public static Assembly LoadPlugin(string pluginPath)
        {
            try
            {
                if (!File.Exists(pluginPath))
                    return null;

                return Assembly.LoadFrom(pluginPath);
            }
            catch (BadImageFormatException) { }
            catch (FileLoadException) { }
            return null;
        }

    }
}
