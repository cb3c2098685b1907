/*
 * Converts an XML resource description into a compiled resource file, picking the output by input
 * extension: ".xres" becomes a ".resx" beside it, ".bres" becomes a ".resources" beside it. Main
 * checks the argument and the file, then calls one writer. Each writer gathers keys, values,
 * types, comments, metadata and image bytes into fresh lists through PopulateArraysFromCRes before
 * handing them to AssemblyGen. Failures come back to Main through the shared ref failureCode,
 * which becomes the exit code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Collections;

using CatEditor;

namespace NetResources
{
    class Program
    {
        private SortedList<string, byte[]> _aImages = new SortedList<string, byte[]>();

        /// <summary>
        /// Exit codes: -1 with no argument, -2 when the file is absent, -3 or -4 from the writers,
        /// otherwise whatever AssemblyGen leaves in failureCode. The extension test is
        /// case-sensitive, so any other extension, including ".XRES", writes nothing and exits 0.
        /// </summary>
        public static int Main(System.String[] args)
        {
            int failureCode = 0;

            if (args.Length < 1)
                return -1;

            System.String _sCResFilename = args[0];

            if (!File.Exists(_sCResFilename))
            {
                Console.WriteLine("NetResources failed to find " + _sCResFilename);
                return -2;
            }

            if (".bres" == Path.GetExtension(_sCResFilename))
            {
                WriteDotResources(_sCResFilename, ref failureCode);
            }
            else if (".xres" == Path.GetExtension(_sCResFilename))
            {
                WriteResXFile(_sCResFilename, ref failureCode);
            }

            return failureCode;
        }


        /// <summary>
        /// Any exception from parsing or from AssemblyGen is caught and turned into -3. For
        /// example, "C:\res\app.xres" produces "C:\res\app.resx". Main ignores the bool result and
        /// reads only failureCode.
        /// </summary>
        private static bool WriteResXFile(System.String resFilename, ref int failureCode)
        {
            try
            {
                List<string> lstKeys = new List<string>();
                List<string> lstValues = new List<string>();
                List<string> lstComments = new List<string>();
                List<string> lstTypes = new List<string>();
                List<string> lstMetaDatas = new List<string>();
                SortedList<string, byte[]> _aImages = new SortedList<string, byte[]>();
                List<string> lstWarnings = new List<string>();
                List<string> lstInfoMsgs = new List<string>();

                // A parse failure counts as a failed conversion.
                if (!PopulateArraysFromCRes(resFilename, ref lstKeys, ref lstValues, ref lstTypes, ref lstMetaDatas, ref lstComments, ref _aImages))
                {
                    failureCode = -3;
                    return false;
                }

                // The image cache is passed alongside the parallel string arrays. It is cleared
                // once generation returns.
                AssemblyGen.GenerateResXFile(Path.ChangeExtension(resFilename, ".resx"), lstKeys.ToArray(), lstValues.ToArray(), lstTypes.ToArray(),
                                                 lstMetaDatas.ToArray(), lstComments.ToArray(), _aImages,
                                                 ref failureCode, ref lstWarnings, ref lstInfoMsgs);
                _aImages.Clear();
            }
            catch (Exception)
            {
                failureCode = -3;
                return false;
            }

            return true;
        }


        /// <summary>
        /// Unlike WriteResXFile, this has no try block; only a parse failure maps to -4. Comments
        /// and metadata are gathered but not passed on.
        /// </summary>
        private static bool WriteDotResources(string CResFilename, ref int failureCode)
        {
            List<string> lstKeys = new List<string>();
            List<string> lstValues = new List<string>();
            List<string> lstComments = new List<string>();
            List<string> lstTypes = new List<string>();
            List<string> lstMetaDatas = new List<string>();
            SortedList<string, byte[]> _aImages = new SortedList<string, byte[]>();

            if (!PopulateArraysFromCRes(CResFilename, ref lstKeys, ref lstValues, ref lstTypes, ref lstMetaDatas, ref lstComments, ref _aImages))
            {
                failureCode = -4;
                return false;
            }

            return AssemblyGen.WriteDotResourcesToDisk(lstKeys.ToArray(), lstValues.ToArray(), lstTypes.ToArray(), _aImages,
                                                       ref failureCode, Path.ChangeExtension(CResFilename, ".resources"));
        }


        /// <summary>
        /// Fills the caller's lists in document order, one entry per data element for keys, values,
        /// types and comments. Metadata is added only when non-empty, so that list can be shorter
        /// than keys. Returns false rather than throwing on any error.
        /// </summary>
        private static bool PopulateArraysFromCRes(System.String resFilename, ref List<String> keys, ref List<String> values, ref List<String> types,
                                                  ref List<String> metadatas, ref List<String> comments, ref SortedList<String, Byte[]> _aImages)
        {
            try
            {
                string resDirectory = Path.GetDirectoryName(resFilename);
                // Keys are joined with a backslash onto the description file's folder, so image
                // paths are resolved relative to it; a bare file name leaves them relative to the
                // current folder.
                if (resDirectory.Length > 0)
                    resDirectory += "\\";

                // A path without either resource extension is taken as one image and cached under
                // its bare file name. No XML is read in that case.
                if (!resFilename.EndsWith(".xres") && !resFilename.EndsWith(".bres"))
                {
                    // this is a single image file - not an XML/string CRes.
                    if (File.Exists(resFilename))
                    {
                        // add the image file to the images dictionary.
                        byte[] imageData = File.ReadAllBytes(resFilename);
                        _aImages.Add(Path.GetFileName(resFilename), imageData);
                        return true;
                    }
                    else return false;
                }

                // XmlResolver null stops external resources from being fetched. Normalization
                // false leaves attribute values as read.
                XmlTextReader xmlReader = new XmlTextReader(resFilename);
                xmlReader.XmlResolver = null;
                xmlReader.Normalization = false;
                xmlReader.Read();
                // The loop ends when the reader reaches end of file, where NodeType becomes None.
                // ReadToFollowing jumps straight to the next data element, so other elements are
                // skipped.
                while (XmlNodeType.None != xmlReader.NodeType)
                {
                    if (xmlReader.Name.CompareTo("data") == 0)
                    {
                        // Child elements are read in the fixed order key, value, type, comment,
                        // metadata, each by sibling search from the previous one.
                        xmlReader.ReadToDescendant("key");
                        string _key = xmlReader.ReadString();
                        keys.Add(_key);

                        // read the key (name) of the image file, if it exists on disk - and cache it
                        if (File.Exists(resDirectory + _key))
                        {
                            byte[] imageData = File.ReadAllBytes(resDirectory + _key);
                            // Add throws on a key already cached, for example two data entries
                            // naming "logo.png". The catch then turns the whole parse into false,
                            // which the writers report as -3 or -4.
                            _aImages.Add(_key, imageData);
                        }

                        xmlReader.ReadToNextSibling("value");
                        string _value = xmlReader.ReadString();
                        values.Add(_value);

                        xmlReader.ReadToNextSibling("type");
                        string _type = xmlReader.ReadString();
                        types.Add(_type);

                        xmlReader.ReadToNextSibling("comment");
                        string _comment = xmlReader.ReadString();
                        comments.Add(_comment);

                        xmlReader.ReadToNextSibling("metadata");
                        string _metadata = xmlReader.ReadString();
                        if (!string.IsNullOrEmpty(_metadata))
                        {
                            metadatas.Add(_metadata);
                        }
                    }
                    xmlReader.ReadToFollowing("data");
                }

                xmlReader.Close();

                // Now parse the imagedata entries and cache the referenced image files from disk.

                XmlTextReader xmlImageReader = new XmlTextReader(resFilename);
                xmlImageReader.XmlResolver = null;
                xmlImageReader.Normalization = false;
                xmlImageReader.Read();
                while (XmlNodeType.None != xmlImageReader.NodeType)
                {
                    if (xmlImageReader.Name.CompareTo("imagedata") == 0)
                    {
                        xmlImageReader.ReadToDescendant("key");
                        string _key = xmlImageReader.ReadString();

                        // read the key (name) of the image file, if it exists on disk - and cache it
                        if (File.Exists(resDirectory + _key))
                        {
                            byte[] imageData = File.ReadAllBytes(resDirectory + _key);
                            // A name already cached from a data entry is the same file, cached again.
                            _aImages[_key] = imageData;
                        }
                    }
                    // The indexer store above, unlike Add, lets imagedata entries repeat a key
                    // without failing the parse.
                    xmlImageReader.ReadToFollowing("imagedata");
                }

                xmlImageReader.Close();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
