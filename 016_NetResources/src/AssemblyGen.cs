using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;

namespace CatEditor
{
    /// <summary>
    /// Writes the entries of a resource description as a .resx or a binary .resources file.
    /// </summary>
    public static class AssemblyGen
    {
        /// <summary>Set in failureCode when an entry can't be written.</summary>
        private const int EntryFailed = 1;

        /// <summary>
        /// Writes each key with images[key] when the images hold it, else with its value converted
        /// to its type, and its comment; then each image no key names, under its own key; the
        /// metadata strings follow as resx metadata.
        /// </summary>
        public static void GenerateResXFile(string resxPath, string[] keys, string[] values, string[] types, string[] metadatas, string[] comments,
            SortedList<string, byte[]> images, ref int failureCode, ref List<string> warnings, ref List<string> infoMsgs)
        {
            using (ResXResourceWriter writer = new ResXResourceWriter(resxPath))
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    try
                    {
                        ResXDataNode node = new ResXDataNode(keys[i], EntryValue(keys[i], values[i], types[i], images));
                        node.Comment = i < comments.Length ? comments[i] : "";
                        writer.AddResource(node);
                    }
                    catch (Exception e)
                    {
                        failureCode = EntryFailed;
                        warnings.Add(keys[i] + ": " + e.Message);
                    }
                }
                foreach (string key in ImageOnlyKeys(keys, images))
                {
                    try
                    {
                        writer.AddResource(key, EntryValue(key, null, null, images));
                    }
                    catch (Exception e)
                    {
                        failureCode = EntryFailed;
                        warnings.Add(key + ": " + e.Message);
                    }
                }
                for (int i = 0; i < metadatas.Length; i++)
                {
                    writer.AddMetadata("Metadata" + (i + 1), metadatas[i]);
                }
                infoMsgs.Add(keys.Length + " entries written to " + resxPath);
            }
        }

        /// <summary>
        /// The same entries and images as a binary .resources file; false when one can't be written.
        /// </summary>
        public static bool WriteDotResourcesToDisk(string[] keys, string[] values, string[] types, SortedList<string, byte[]> images, ref int failureCode, string resourcesPath)
        {
            try
            {
                using (ResourceWriter writer = new ResourceWriter(resourcesPath))
                {
                    for (int i = 0; i < keys.Length; i++)
                    {
                        writer.AddResource(keys[i], EntryValue(keys[i], values[i], types[i], images));
                    }
                    foreach (string key in ImageOnlyKeys(keys, images))
                    {
                        writer.AddResource(key, EntryValue(key, null, null, images));
                    }
                }
                return true;
            }
            catch (Exception)
            {
                failureCode = EntryFailed;
                return false;
            }
        }

        /// <summary>
        /// The images cached from imagedata entries alone: those no data key names.
        /// </summary>
        private static string[] ImageOnlyKeys(string[] keys, SortedList<string, byte[]> images)
        {
            return images.Keys.Except(keys).ToArray();
        }

        /// <summary>
        /// The image held for the key, else the value converted to the named type (a string when
        /// no type is named).
        /// </summary>
        private static object EntryValue(string key, string value, string type, SortedList<string, byte[]> images)
        {
            if (images.TryGetValue(key, out byte[] image))
            {
                return new Bitmap(new MemoryStream(image));
            }
            if (string.IsNullOrEmpty(type))
            {
                return value;
            }
            Type target = Type.GetType(type, true);
            return TypeDescriptor.GetConverter(target).ConvertFromInvariantString(value);
        }
    }
}
