/*
 * Loads one plugin assembly from the plugin directory and forwards host calls to it. Initialize
 * uses GetCorrectPlugin to scan the directory's dlls. It keeps those that pass the token or name
 * check, finds an exported class whose InternalEventAPIAttribute names the requested
 * InternalEventType, and stores a new instance of that class in _catExtensionBaseInterface. Every
 * later call (Process, the pre and post hooks, the batch methods and the command calls) reads that
 * one field. Each calls into the plugin only when it implements the interface matching the
 * request's TransactType or, for batches, IValidation2 or IOnlineValidation2. The batch methods
 * work on _transactionStorageArray, which the host fills with AddTransactionInBatchStorage and
 * reads back by index after the plugin has run. Exceptions raised inside the dispatch and batch
 * methods are caught and discarded, so the caller sees no error.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;

namespace InternalEventAPIExtension
{
    /// <summary>
    /// Provides the interface by which external objects make one or more 
    /// typesafe method calls to implement the operations defined for a DOC Model Node or
    /// Composite object. Uses the extension interface as a component object model helper 
    /// or "type helper"  and consists of all the implementable functions,
    /// specific to that extension, available from an ACE object 
    /// This acts as the main entry point to the Extension Tool
    /// Used For internalEvent Distribution
    /// </summary>
    [ComVisible(true)]
    public class InternalEvent : IInternalEventAPI
    {
        /// <summary>
        /// Batch buffer shared by the batch storage methods and the three batch calls. Entries are
        /// struct copies kept in insertion order, and their positions are the indexes
        /// GetTransactionFromBatchStorage accepts. The batch calls replace its whole contents with
        /// whatever the plugin hands back.
        /// </summary>
        private List<InternalEventAPITransactionStorage> _transactionStorageArray = new List<InternalEventAPITransactionStorage>();
        
        /// <summary>
        /// The one active plugin. It is null until Initialize succeeds, is replaced by each
        /// successful Initialize, and is set back to null when a later search or creation fails.
        /// Every dispatch method does nothing while it is null.
        /// </summary>
        private IBase _catExtensionBaseInterface;

        /// <summary>
        /// Search pattern passed to Directory.GetFiles; only the top level of the plugin directory
        /// is searched, not its subfolders.
        /// </summary>
        private const string dllFilterText = "*.dll";

        /// <summary>
        /// Without this call, entries accumulate across batches, because the batch calls refill the
        /// buffer rather than empty it.
        /// </summary>
        public void ClearBatchStorage()
        {
            _transactionStorageArray.Clear();
        }

        /// <summary>
        /// Reports the count through the ref parameter rather than a return value. Valid indexes
        /// for GetTransactionFromBatchStorage run from 0 to this count minus one.
        /// </summary>
        public void GetBatchStorageSize(ref Int32 nSize)
        {
            nSize = _transactionStorageArray.Count;
        }

        /// <summary>
        /// The struct is copied into the list, so later changes to the caller's variable don't
        /// reach the stored entry. Adding the same transaction twice stores two separate entries.
        /// </summary>
        public void AddTransactionInBatchStorage(ref InternalEventAPITransactionStorage transStorage)
        {
            _transactionStorageArray.Add(transStorage);
        }

        /// <summary>
        /// Overwrites the caller's struct with a copy of the stored entry at nIndex. An index
        /// outside 0 to count minus one throws ArgumentOutOfRangeException, which this method
        /// doesn't catch.
        /// </summary>
        public void GetTransactionFromBatchStorage(ref InternalEventAPITransactionStorage transStorage, int nIndex)
        {
            transStorage = _transactionStorageArray[nIndex];
        }
        

        ///<summary>
        ///This method performs a search on the extensions folder for the extension
        /// of the type passed and calls Configure on the correct extension.
        ///</summary>
        ///<param name="extType">The extension type to search for.</param> 
        ///<return>none</return>
        public void Configure(InternalEventType extType)
        {
            // This will load the correct catExtension (if it isn't 
            // already loaded) and call configure on it.
            if (!Initialize(extType))
            {
                // Nothing was found or created, so there is no plugin to configure.
                return;
            }

            if (this._catExtensionBaseInterface != null && extType != InternalEventType.None)
            {
                // Each Configure creates a fresh plugin instance through Initialize before calling
                // OnConfigure, so state held by the previous instance is not carried over.
                _catExtensionBaseInterface.OnConfigure();
            }
        }

        ///<summary>
        ///This method performs a search on the extensions folder for the extension
        /// of the type passed and initilizes the base interface to the correct plugin.
        ///</summary>
        ///<param name="extType">The extension type to search for.</param> 
        ///<return>true if a plugin was created</return>
        public bool Initialize(InternalEventType extType)
        {
            // Returns before the field is reset below, so asking for None leaves any previously
            // created plugin active.
            if (extType == InternalEventType.None)
            {
                return false;
            }

            // Get the correct pluginAssembly for the interface and create the corresponding
            // base interface..
            Type customType;
            // customType receives the matching exported class and is meaningful only when an
            // assembly is returned.
            Assembly pluginAssembly = GetCorrectPlugin(extType, out customType);
            // A plugin created by an earlier call is dropped when none is found now.
            _catExtensionBaseInterface = null;
            if (null != pluginAssembly)
            {
                // This can still give null when the class has no public parameterless constructor
                // or doesn't implement IBase. An exception thrown by the plugin's constructor is
                // not caught on this path and reaches the caller of Initialize or Configure.
                _catExtensionBaseInterface = CreateExtensionObject(pluginAssembly, customType);
            }

            // Return the results of creating the object.
            if (_catExtensionBaseInterface != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Internal object that takes an InternalEventType, and returns the plugin that has that category.
        /// </summary>
        /// <param name="extType">The extension type we are looking for.</param>
        /// <param name="customType">Custom type interface</param>
        /// <returns>The plugin found or null.</returns>
        internal static Assembly GetCorrectPlugin(InternalEventType extType, out Type customType)
        {
            // Setup our defaults
            customType = null;
            // When the plugin directory is missing, GetPluginDirectory returns null and
            // Directory.GetFiles throws on it. The general catch below turns that into a null
            // result, and any other failure of the scan ends the same way.
            try
            {
                // Now get the plugin dir and loop thru each one to get the dll's...
                string[] files = Directory.GetFiles(PluginHelpers.GetPluginDirectory(), dllFilterText,
                                            SearchOption.TopDirectoryOnly);
                // Files are tried in the order Directory.GetFiles returns them, which the file
                // system decides, and the first match wins. When two dlls serve the same
                // InternalEventType, that order decides which one is used.
                foreach (String file in files)
                {
                    // Each candidate dll is loaded into the process before any check, including
                    // those that are skipped later. Files that are not loadable managed assemblies
                    // come back null.
                    Assembly ass = PluginHelpers.LoadPlugin(file);
                    if (null == ass)
                    {
                        // Issue loading.. continue
                        continue;
                    }

                    // check the public token to make sure that the dll was made by the vendor.
                    byte[] token = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
                    // A file passes either by matching the expected public key token or by its
                    // path containing a fixed name fragment; all others are skipped.
                    if (!PluginHelpers.CheckToken(ass, token) && !file.Contains("Acrolinx"))
                    {
                        // Invalid signature.
                        continue;
                    }

                    // Make sure there are no issues..
                    try
                    {
                        // A failure while reading this assembly's types or attributes is caught by
                        // the inner handler, so the scan moves on to the next file.
                        Type[] Types = ass.GetExportedTypes();

                        // Passing true to GetCustomAttributes also returns attributes inherited
                        // from base classes, which InternalEventAPIAttribute permits.
                        foreach (Type type in Types)
                        {
                            // We found one..
                            // Now we need to find the attribs directive...
                            object[] myCustomAttributes = type.GetCustomAttributes(true);

                            // One class may carry several InternalEventAPIAttribute instances,
                            // since the attribute allows multiples, and each is compared. A class
                            // can therefore serve more than one InternalEventType.
                            foreach (object attrib in myCustomAttributes)
                            {
                                Type thisType = attrib.GetType();
                                if (typeof(InternalEventAPIAttribute) == thisType)
                                {
                                    InternalEventAPIAttribute pluginCustomAttribute =
                                        (InternalEventAPIAttribute)attrib;
                                    if (pluginCustomAttribute.ExtensionType == extType)
                                    {
                                        // We found it...
                                        customType = type;
                                        // Returns at the first exported type whose attribute
                                        // matches; later types and files are not inspected.
                                        return ass;
                                    } // if(pPluginCustomAttribute..)
                                } // If(typeof..)
                            } // for(custom...
                        } //for(ExportedTypes)
                    } // try
                    catch (Exception)
                    {
                    } //catch

                } // for(files...
            } // try
            catch (DirectoryNotFoundException)
            {
                // Do nothing..
            }
            catch
            {
            }
            // No plugin found.
            return null;
        }

        ///<summary>
        /// This method takes a type corresponding to an Extension class and attempts to call
        /// CreateInstance on the assembly plugin.
        ///</summary>
        ///<param name="plugin">A reference to the Assembly to use for creating the Extension Object.</param> 
        ///<param name="typeToCreate">The type corresponding to a Extension class.</param>
        internal static IBase CreateExtensionObject(Assembly plugin, Type typeToCreate)
        {
            // Null is the result for a null argument, a missing constructor, or a created object
            // that isn't an IBase.
            IBase catExtensionBaseInterface = null;
            // CreateInstance receives the full type name with ignoreCase set to true and needs a
            // public parameterless constructor. Without one it throws MissingMethodException,
            // which the catch below absorbs.
            try
            {
                // The plugin needs to be a valid reference...
                if (null == plugin)
                {
                    return null;
                }

                // Type to create needs to be valid
                if (null == typeToCreate)
                {
                    return null;
                }

                //Create an instance of the plugin
                Object pPlugin = plugin.CreateInstance(typeToCreate.FullName, true);

                // A created object that doesn't implement IBase becomes null through the as cast.
                if (pPlugin != null)
                {
                    //Cast the pPlugin to an IBase
                    catExtensionBaseInterface = pPlugin as IBase;
                }
            }
            catch (MissingMethodException)
            {
                // Do nothing, do not create an attribute...
            }
            return catExtensionBaseInterface;
        }

        /// <summary>
        /// Chooses the plugin method from TransactType and, for FileIO, Event, Spellchecker and
        /// Render, also from TransactSubType. When the plugin lacks the interface for that type, or
        /// the subtype matches no case, nothing happens and nothing is reported. The struct travels
        /// by ref, so whatever the plugin writes into it reaches the caller.
        /// </summary>
        public void Process(ref InternalEventAPITransactionStorage transStorage)
        {
            // Any exception from the plugin is discarded, and the struct keeps whatever the plugin
            // wrote before it threw.
            try
            {
                if (this._catExtensionBaseInterface != null)
                {
                    if (transStorage.TransactType == InternalEventType.None)
                    {
                        return;
                    }

                    if (transStorage.TransactType == InternalEventType.Pseudo)
                    {
                        if (this._catExtensionBaseInterface is IPseudoTranslation)
                        {
                            (this._catExtensionBaseInterface as IPseudoTranslation).OnProcess(ref transStorage);
                        }
                    }
                    else if (transStorage.TransactType == InternalEventType.Validate)
                    {
                        // IOnlineValidation2 extends IValidation2, which extends IValidation. One
                        // online plugin therefore satisfies the Validate, Validate2 and
                        // OnlineValidate2 branches alike.
                        if (this._catExtensionBaseInterface is IValidation)
                        {
                            (this._catExtensionBaseInterface as IValidation).OnProcess(ref transStorage);
                        }
                    }
                    else if (transStorage.TransactType == InternalEventType.Validate2)
                    {
                        if (this._catExtensionBaseInterface is IValidation2)
                        {
                            (this._catExtensionBaseInterface as IValidation2).OnProcess(ref transStorage);
                        }
                    }
                    else if (transStorage.TransactType == InternalEventType.OnlineValidate2)
                    {
                        if (this._catExtensionBaseInterface is IOnlineValidation2)
                        {
                            (this._catExtensionBaseInterface as IOnlineValidation2).OnProcess(ref transStorage);
                        }
                    }
                    else if(transStorage.TransactType == InternalEventType.FileIO)
                    {
                        if(_catExtensionBaseInterface is IFileIO)
                        {
                            // Subtypes are compared as ints against the enum values: OnInsert 0,
                            // OnExtract 1, OnAlign 2. TransactSubType holds a single value, so at
                            // most one of these three calls runs.
                            if(transStorage.TransactSubType == (Int32)FileIOSubtaskType.OnInsert)
                            {
                                (_catExtensionBaseInterface as IFileIO).OnInsert(ref transStorage);
                            }

                            if (transStorage.TransactSubType == (Int32)FileIOSubtaskType.OnExtract)
                            {
                                (_catExtensionBaseInterface as IFileIO).OnExtract(ref transStorage);
                            } // IF(EXTRACT..)

                            // The OnAlign subtype is served by the plugin's OnLoadForAlignment
                            // method.
                            if (transStorage.TransactSubType == (Int32)FileIOSubtaskType.OnAlign)
                            {
                                (_catExtensionBaseInterface as IFileIO).OnLoadForAlignment(ref transStorage);
                            } // IF(LoadForAlignment..)
                        } // IF(IFileIO..)
                    } //IF(FileIO..)
                    else if (transStorage.TransactType == InternalEventType.Event)
                    {
                        if(_catExtensionBaseInterface is IEvent)
                        {
                            // OnStartup is 0 and OnShutdown is 1; any other subtype calls nothing.
                            if (transStorage.TransactSubType == (Int32)EventSubtaskType.OnStartup)
                            {
                                (_catExtensionBaseInterface as IEvent).OnStartup(ref transStorage);
                            } //IF(STARTUP..)
                           
                            if (transStorage.TransactSubType == (Int32)EventSubtaskType.OnShutdown)
                            {
                                (_catExtensionBaseInterface as IEvent).OnShutdown(ref transStorage);
                            } //IF(SHUTDOWN..)
                        } //IF(IEvents..)
                    } // IF(Event..)
                    else if (transStorage.TransactType == InternalEventType.Spellchecker)
                    {
                        if (_catExtensionBaseInterface is ISpellchecker)
                        {
                            // The three calls run in order on the same struct, so values set in
                            // the pre step are seen by the run step, and those set by the run step
                            // are seen by the post step. If one step throws, the remaining steps
                            // are skipped.
                            if (transStorage.TransactSubType == (Int32)SpellcheckerSubtaskType.IsCorrectSpelling) 
                            { 
                                (_catExtensionBaseInterface as ISpellchecker).PreRunIsCorrectSpelling(ref transStorage);
                                (_catExtensionBaseInterface as ISpellchecker).RunIsCorrectSpelling(ref transStorage);
                                (_catExtensionBaseInterface as ISpellchecker).PostRunIsCorrectSpelling(ref transStorage);
                            }

                            if (transStorage.TransactSubType == (Int32)SpellcheckerSubtaskType.GetSpellingSuggestions) 
                            { 
                                (_catExtensionBaseInterface as ISpellchecker).PreRunGetSpellSuggestions(ref transStorage);
                                (_catExtensionBaseInterface as ISpellchecker).RunGetSpellSuggestions(ref transStorage);
                                (_catExtensionBaseInterface as ISpellchecker).PostRunGetSpellSuggestions(ref transStorage);
                            }

                        } //IF(ISpellchecker..)
                    } // IF(Spellchecker..)
                    else if (transStorage.TransactType == InternalEventType.Render)
                    {
                        // Render needs both the IRenderer interface and the subtype GetRender,
                        // which is 0.
                        if ((_catExtensionBaseInterface is IRenderer) && transStorage.TransactSubType == (Int32)RenderSubtaskType.GetRender)
                        {
                            (_catExtensionBaseInterface as IRenderer).GetRendering(ref transStorage);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

        } // Process(..)

        /// <summary>
        /// Handles only Pseudo, Validate, Validate2 and OnlineValidate2, calling the plugin's
        /// OnPreProcess. FileIO, Event, Spellchecker and Render requests do nothing here.
        /// </summary>
        public void OnPreprocess(ref InternalEventAPITransactionStorage transStorage)
        {
            try
            {
                if (this._catExtensionBaseInterface != null)
                {
                    if (transStorage.TransactType == InternalEventType.None)
                    {
                        return;
                    }

                    if (transStorage.TransactType == InternalEventType.Pseudo)
                    {
                        if (this._catExtensionBaseInterface is IPseudoTranslation)
                        {
                            (this._catExtensionBaseInterface as IPseudoTranslation).OnPreProcess(ref transStorage);
                        }
                    }
                    else if (transStorage.TransactType == InternalEventType.Validate)
                    {
                        if (this._catExtensionBaseInterface is IValidation)
                        {
                            (this._catExtensionBaseInterface as IValidation).OnPreProcess(ref transStorage);
                        }
                    }
                    else if (transStorage.TransactType == InternalEventType.Validate2)
                    {
                        if (this._catExtensionBaseInterface is IValidation2)
                        {
                            (this._catExtensionBaseInterface as IValidation2).OnPreProcess(ref transStorage);
                        }
                    }
                    else if (transStorage.TransactType == InternalEventType.OnlineValidate2)
                    {
                        if (this._catExtensionBaseInterface is IOnlineValidation2)
                        {
                            (this._catExtensionBaseInterface as IOnlineValidation2).OnPreProcess(ref transStorage);
                        }
                    }
                } // IF(Plugin...)
            }
            catch
            {
            }

        }

        /// <summary>
        /// Mirrors OnPreprocess for the same four types, calling OnPostProcess; requests of any
        /// other type are ignored.
        /// </summary>
        public void OnPostprocess(ref InternalEventAPITransactionStorage transStorage)
        {
            try
            {
                if (this._catExtensionBaseInterface != null)
                {
                    if (transStorage.TransactType == InternalEventType.None)
                    {
                        return;
                    }

                    if (transStorage.TransactType == InternalEventType.Pseudo)
                    {
                        if (this._catExtensionBaseInterface is IPseudoTranslation)
                        {
                            (this._catExtensionBaseInterface as IPseudoTranslation).OnPostProcess(ref transStorage);
                        }
                    }
                    else if (transStorage.TransactType == InternalEventType.Validate)
                    {
                        if (this._catExtensionBaseInterface is IValidation)
                        {
                            (this._catExtensionBaseInterface as IValidation).OnPostProcess(ref transStorage);
                        }
                    }
                    else if (transStorage.TransactType == InternalEventType.Validate2)
                    {
                        if (this._catExtensionBaseInterface is IValidation2)
                        {
                            (this._catExtensionBaseInterface as IValidation2).OnPostProcess(ref transStorage);
                        }
                    }
                    else if (transStorage.TransactType == InternalEventType.OnlineValidate2)
                    {
                        if (this._catExtensionBaseInterface is IOnlineValidation2)
                        {
                            (this._catExtensionBaseInterface as IOnlineValidation2).OnPostProcess(ref transStorage);
                        }
                    }
                } // If(Plugin interface...)
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks at no TransactType; the plugin's interface alone decides whether the batch is
        /// sent.
        /// </summary>
        public void ProcessBatch()
        {
            try
            {
                if (this._catExtensionBaseInterface != null)
                {
                    if (this._catExtensionBaseInterface is IValidation2)
                    {
                        // The buffer goes out as an array by ref, so the plugin may change
                        // entries, drop them or hand back a different array.
                        InternalEventAPITransactionStorage[] transStorageArray = _transactionStorageArray.ToArray();

                        (this._catExtensionBaseInterface as IValidation2).OnProcessBatch(ref transStorageArray);

                        // The buffer is rebuilt from the returned array, so its size and order
                        // afterwards follow the plugin. Example: three stored entries and a
                        // returned array of two leave GetBatchStorageSize reporting 2. If the
                        // plugin throws, the catch is reached before this Clear and the buffer
                        // stays as it was. If it returns null, the loop below throws after the
                        // Clear and the buffer is left empty.
                        _transactionStorageArray.Clear();

                        foreach (InternalEventAPITransactionStorage transStorage in transStorageArray)
                        {
                            _transactionStorageArray.Add(transStorage);
                        }
                    }
                    else if (this._catExtensionBaseInterface is IOnlineValidation2)
                    {
                        InternalEventAPITransactionStorage[] transStorageArray = _transactionStorageArray.ToArray();

                        (this._catExtensionBaseInterface as IOnlineValidation2).OnProcessBatch(ref transStorageArray);

                        _transactionStorageArray.Clear();

                        foreach (InternalEventAPITransactionStorage transStorage in transStorageArray)
                        {
                            _transactionStorageArray.Add(transStorage);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void OnPreprocessBatch()
        {
            try
            {
                // The is test is false for a null field, so without a plugin nothing is called
                // even though there is no explicit null check.
                if (this._catExtensionBaseInterface is IValidation2)
                {
                    // Uses the same copy-out and rebuild as ProcessBatch, around the plugin's
                    // OnPreProcessBatch.
                    InternalEventAPITransactionStorage[] transStorageArray = _transactionStorageArray.ToArray();

                    (this._catExtensionBaseInterface as IValidation2).OnPreProcessBatch(ref transStorageArray);

                    _transactionStorageArray.Clear();

                    foreach (InternalEventAPITransactionStorage transStorage in transStorageArray)
                    {
                        _transactionStorageArray.Add(transStorage);
                    }
                }
                else if (this._catExtensionBaseInterface is IOnlineValidation2)
                {
                    InternalEventAPITransactionStorage[] transStorageArray = _transactionStorageArray.ToArray();

                    (this._catExtensionBaseInterface as IOnlineValidation2).OnPreProcessBatch(ref transStorageArray);

                    _transactionStorageArray.Clear();

                    foreach (InternalEventAPITransactionStorage transStorage in transStorageArray)
                    {
                        _transactionStorageArray.Add(transStorage);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same copy-out and rebuild as ProcessBatch for OnPostProcessBatch, so afterwards
        /// the buffer holds what GetTransactionFromBatchStorage will return.
        /// </summary>
        public void OnPostprocessBatch()
        {
            try
            {
                if (this._catExtensionBaseInterface != null)
                {
                    if (this._catExtensionBaseInterface is IValidation2)
                    {
                        InternalEventAPITransactionStorage[] transStorageArray = _transactionStorageArray.ToArray();

                        (this._catExtensionBaseInterface as IValidation2).OnPostProcessBatch(ref transStorageArray);

                        _transactionStorageArray.Clear();

                        foreach (InternalEventAPITransactionStorage transStorage in transStorageArray)
                        {
                            _transactionStorageArray.Add(transStorage);
                        }
                    }
                    else if (this._catExtensionBaseInterface is IOnlineValidation2)
                    {
                        InternalEventAPITransactionStorage[] transStorageArray = _transactionStorageArray.ToArray();

                        (this._catExtensionBaseInterface as IOnlineValidation2).OnPostProcessBatch(ref transStorageArray);

                        _transactionStorageArray.Clear();

                        foreach (InternalEventAPITransactionStorage transStorage in transStorageArray)
                        {
                            _transactionStorageArray.Add(transStorage);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only Validate2 and OnlineValidate2 command arrays reach the plugin. The struct travels
        /// by ref, so fields the plugin writes return to the caller.
        /// </summary>
        public void OnExecuteCommand(ref AlchemyInternalCommandArray commandArray)
        {
            try
            {
                if (this._catExtensionBaseInterface != null)
                {
                    if (commandArray.TransactType == InternalEventType.None)
                    {
                        return;
                    }

                    // An online plugin also implements IValidation2, so it is reached whether the
                    // command says Validate2 or OnlineValidate2.
                    if (commandArray.TransactType == InternalEventType.Validate2)
                    {
                        if (this._catExtensionBaseInterface is IValidation2)
                        {
                            (this._catExtensionBaseInterface as IValidation2).OnExecuteCommand(ref commandArray);
                        }
                    }
                    else if (commandArray.TransactType == InternalEventType.OnlineValidate2)
                    {
                        if (this._catExtensionBaseInterface is IOnlineValidation2)
                        {
                            (this._catExtensionBaseInterface as IOnlineValidation2).OnExecuteCommand(ref commandArray);
                        }
                    }
                } // If(Plugin interface...)
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same routing as OnExecuteCommand, passing the command array to the plugin's
        /// OnSetParentWindow.
        /// </summary>
        public void OnSetParentWindow(ref AlchemyInternalCommandArray commandArray)
        {
            try
            {
                if (this._catExtensionBaseInterface != null)
                {
                    if (commandArray.TransactType == InternalEventType.None)
                    {
                        return;
                    }

                    if (commandArray.TransactType == InternalEventType.Validate2)
                    {
                        if (this._catExtensionBaseInterface is IValidation2)
                        {
                            (this._catExtensionBaseInterface as IValidation2).OnSetParentWindow(ref commandArray);
                        }
                    }
                    else if (commandArray.TransactType == InternalEventType.OnlineValidate2)
                    {
                        if (this._catExtensionBaseInterface is IOnlineValidation2)
                        {
                            (this._catExtensionBaseInterface as IOnlineValidation2).OnSetParentWindow(ref commandArray);
                        }
                    }
                } // If(Plugin interface...)
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same routing again for OnMenuAction; other types, including Pseudo and
        /// Validate, are ignored.
        /// </summary>
        public void OnMenuAction(ref AlchemyInternalCommandArray commandArray)
        {
            try
            {
                if (this._catExtensionBaseInterface != null)
                {
                    if (commandArray.TransactType == InternalEventType.None)
                    {
                        return;
                    }

                    if (commandArray.TransactType == InternalEventType.Validate2)
                    {
                        if (this._catExtensionBaseInterface is IValidation2)
                        {
                            (this._catExtensionBaseInterface as IValidation2).OnMenuAction(ref commandArray);
                        }
                    }
                    else if (commandArray.TransactType == InternalEventType.OnlineValidate2)
                    {
                        if (this._catExtensionBaseInterface is IOnlineValidation2)
                        {
                            (this._catExtensionBaseInterface as IOnlineValidation2).OnMenuAction(ref commandArray);
                        }
                    }
                } // If(Plugin interface...)
            }
            catch
            {
            }
        }
}
}
