/*
 * Loads one extension object from a plugin assembly and forwards host requests to it. Initialize
 * scans the plugin directory for the first exported type whose EvneTraAttribute names the
 * requested extension type, creates an instance and keeps it as the single current extension;
 * Configure runs Initialize and then calls OnConfigure. Each per-transaction method sends a
 * storage to the interface method that matches its TransactType and, for some types, its
 * TransactSubType. The batch methods pass the accumulated list to the extension and rebuild the
 * list from the array that comes back. Every dispatch method swallows exceptions, so a failing
 * extension leaves the call with no effect.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using System.IO;
using System.Reflection;

namespace EvneTra
{
    #region Interfaces
    [ComVisibleAttribute(true)]
    public enum ValidateSubtaskType
    {
        Standard,
        ArbitraryFutureTask
    }

    [ComVisibleAttribute(true)]
    public enum Validate2SubtaskType
    {
        Standard
    }

    [ComVisibleAttribute(true)]
    public enum OnlineValidate2SubtaskType
    {
        Standard
    }

    /// <summary>
    /// Root that every extension implements. The loaded object is held through this type and tested
    /// against the richer interfaces at each dispatch; OnConfigure is what Configure calls after a
    /// successful Initialize.
    /// </summary>
    public interface IBase
    {
        void OnConfigure();
    }


    /// <summary>
    /// Each step is reached through a separate host call (OnPreprocess, Process, OnPostprocess), so
    /// the caller decides their order.
    /// </summary>
    public interface IPseudoTranslation : IBase
    {
        void OnPreProcess(ref AlchemyTransactionStorage transStorage);
        void OnProcess(ref AlchemyTransactionStorage transStorage);
        void OnPostProcess(ref AlchemyTransactionStorage transStorage);
    }


    public interface IValidation : IBase
    {
        void OnPreProcess(ref AlchemyTransactionStorage transStorage);
        void OnProcess(ref AlchemyTransactionStorage transStorage);
        void OnPostProcess(ref AlchemyTransactionStorage transStorage);
    }

    /// <summary>
    /// Inherits IValidation, so a Validate2 extension also passes the IValidation checks. The batch
    /// methods take the whole batch as a ref array, so the extension may hand back a different
    /// array, even one of another length, and the host adopts it. The command methods are reached
    /// only when the command array's TransactType is Validate2.
    /// </summary>
    public interface IValidation2 : IValidation
    {
        void OnPreProcessBatch(ref AlchemyTransactionStorage[] transStorageArray);
        void OnProcessBatch(ref AlchemyTransactionStorage[] transStorageArray);
        void OnPostProcessBatch(ref AlchemyTransactionStorage[] transStorageArray);

        void OnExecuteCommand(ref AlchemyCommandArray commandArray);
        void OnSetParentWindow(ref AlchemyCommandArray commandArray);
        void OnMenuAction(ref AlchemyCommandArray commandArray);
    }

    /// <summary>
    /// Process compares TransactSubType with these members cast to int (0, 1, 2), so reordering
    /// them changes which handler runs.
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum FileIOSubtaskType
    {
        OnInsert,  
        OnExtract, 
        OnAlign    
    }

    /// <summary>
    /// Matched against TransactSubType as ints in Process: OnStartup is 0, OnShutdown is 1.
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum EventSubtaskType
    {
        OnStartup,
        OnShutdown
    }

    /// <summary>
    /// Selects which Pre/Run/Post group Process runs: 0 for the spelling check, 1 for suggestions.
    /// </summary>
    [ComVisibleAttribute(true)]
    public enum SpellcheckerSubtaskType
    {
        IsCorrectSpelling,
        GetSpellingSuggestions
    }

    [ComVisibleAttribute(true)]
    public enum RenderSubtaskType
    {
        GetRender
    }

    // Interface for the granular FileIO extension
    public interface IFileIO : IBase
    {
        /// <summary>
        /// Process calls one of these, chosen by TransactSubType; OnLoadForAlignment is the one
        /// reached by FileIOSubtaskType.OnAlign.
        /// </summary>
        void OnInsert(ref AlchemyTransactionStorage transStorage);
        void OnExtract(ref AlchemyTransactionStorage transStorage);
        void OnLoadForAlignment(ref AlchemyTransactionStorage transStorage);
    }

    public interface IEvent : IBase
    {
        void OnStartup(ref AlchemyTransactionStorage transStorage);
        void OnShutdown(ref AlchemyTransactionStorage transStorage);
    }

    /// <summary>
    /// Process calls the Pre, Run and Post methods of one group back to back, in that order,
    /// passing the same storage by ref, so each step sees the changes made by the one before.
    /// </summary>
    public interface ISpellchecker : IBase
    {
        void PreRunIsCorrectSpelling(ref AlchemyTransactionStorage transStorage);
        void RunIsCorrectSpelling(ref AlchemyTransactionStorage transStorage);
        void PostRunIsCorrectSpelling(ref AlchemyTransactionStorage transStorage);

        void PreRunGetSpellSuggestions(ref AlchemyTransactionStorage transStorage);
        void RunGetSpellSuggestions(ref AlchemyTransactionStorage transStorage);
        void PostRunGetSpellSuggestions(ref AlchemyTransactionStorage transStorage);
    }

    public interface IRenderer : IBase
    {
        void GetRendering(ref AlchemyTransactionStorage transStorage);
    }

    #endregion


    /// <summary>
    /// Marks a plugin class with the extension type it provides, and GetCorrectPlugin matches
    /// ExtensionType against the requested type. AllowMultiple lets one class name several types.
    /// Inherited, together with the inherit flag used in the lookup, lets subclasses of a marked
    /// class match too.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class EvneTraAttribute : Attribute
    {
        private EvneTraType _evneTraType;

        public EvneTraAttribute(EvneTraType extensionType)
        {
            _evneTraType = extensionType;
        }

        public EvneTraType ExtensionType
        {
            get { return _evneTraType; }
        }

    }

    /// <summary>
    /// None (0) means no request: Initialize refuses it, and every per-transaction and command
    /// dispatch returns at once on it. The values are explicit, so a COM caller that passes an
    /// integer reaches the same member whatever the declaration order.
    /// </summary>
    [ComVisible(true)]
    public enum EvneTraType
    {
        None = 0,
        Pseudo = 1,
        Validate = 2,
        FileIO = 3,
        Event = 4,
        Spellchecker = 5,
        Render = 6,
        Validate2 = 7,
        OnlineValidate2 = 8,
    };

    /// <summary>
    /// Contract the host drives through COM. An extension must be loaded through Configure or
    /// Initialize first; until then every dispatch does nothing. For batches, the host fills the
    /// storage with AddTransactionInBatchStorage, runs the batch steps, then reads results back by
    /// size and index.
    /// </summary>
    [ComVisible(true)]
    public interface IAlchemyPrivate
    {
        void Configure(EvneTraType extType);

        bool Initialize(EvneTraType extType);

        void Process(ref AlchemyTransactionStorage transStorage);

        void OnPreprocess(ref AlchemyTransactionStorage transStorage);

        void OnPostprocess(ref AlchemyTransactionStorage transStorage);

        void ClearBatchStorage();

        void GetBatchStorageSize(ref int nSize);

        void AddTransactionInBatchStorage(ref AlchemyTransactionStorage transStorage);

        void GetTransactionFromBatchStorage(ref AlchemyTransactionStorage transStorage, int nIndex);

        void ProcessBatch();

        void OnPreprocessBatch();

        void OnPostprocessBatch();

        void OnExecuteCommand(ref AlchemyCommandArray commandArray);
        void OnSetParentWindow(ref AlchemyCommandArray commandArray);
        void OnMenuAction(ref AlchemyCommandArray commandArray);
    };

    [ComVisible(true)]
    public class AlchemyPrivate : IAlchemyPrivate
    {

        /// <summary>
        /// The one loaded extension. It is null before Initialize succeeds and after a failed
        /// Initialize, and every dispatch method does nothing while it is null.
        /// </summary>
        private IBase _catExtensionBaseInterface = null;

        /// <summary>
        /// Batch list filled by AddTransactionInBatchStorage and read back by index. The batch
        /// steps replace its contents with the array the extension returns. Initialize does not
        /// clear it, so items survive a reload of the extension.
        /// </summary>
        private List<AlchemyTransactionStorage> _transactionStorageArray = new List<AlchemyTransactionStorage>();

        #region Constructor/Destructor

        public AlchemyPrivate()
        {
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// File pattern passed to GetFiles; only the top level of the plugin directory is searched.
        /// </summary>
        private const string dllFilterText = "*.dll";
        #endregion

        #region IAlchemyPrivate Interface Implementation
        /// <summary>
        /// The list must be emptied before a new batch, because additions always append to what is
        /// already there.
        /// </summary>
        public void ClearBatchStorage()
        {
            _transactionStorageArray.Clear();
        }
        public void GetBatchStorageSize(ref int nSize)
        {
            nSize = _transactionStorageArray.Count;
        }
        /// <summary>
        /// Appends in call order, so the third call lands at index 2, unless a batch step has since
        /// reordered the array.
        /// </summary>
        public void AddTransactionInBatchStorage(ref AlchemyTransactionStorage transStorage)
        {
            _transactionStorageArray.Add(transStorage);
        }
        /// <summary>
        /// The index is not range-checked here. An index outside 0..Count-1 makes the list throw
        /// ArgumentOutOfRangeException to the caller, unlike the dispatch methods, which swallow
        /// errors.
        /// </summary>
        public void GetTransactionFromBatchStorage(ref AlchemyTransactionStorage transStorage, int nIndex)
        {
            transStorage = _transactionStorageArray[nIndex];
        }
        /// <summary>
        /// OnConfigure runs only after Initialize has loaded an extension for extType. Initialize
        /// already returns false for None and for a missing extension, so the two checks after it
        /// cannot fail once it returns true. Each call reloads the plugin, so OnConfigure always
        /// runs on a fresh instance.
        /// </summary>
        public void Configure(EvneTraType extType)
        {
            if (false == Initialize(extType))
                return;

            if (_catExtensionBaseInterface == null)
                return;

            if (EvneTraType.None == extType)
                return;

            _catExtensionBaseInterface.OnConfigure();
        }
        /// <summary>
        /// Each call rescans the directory and creates a new instance, replacing any extension held
        /// before, so state kept inside a previous extension object is lost.
        /// </summary>
        public bool Initialize(EvneTraType extType)
        {
            if (EvneTraType.None == extType)
                return false;

            Type ActualType = null;
            // Returns the assembly that matched and sets ActualType to the marked type; on no
            // match both are null.
            Assembly plugin = GetCorrectPlugin(extType, out ActualType);

            // A plugin created by an earlier call is dropped when none is found now.
            _catExtensionBaseInterface = null;
            if (null != plugin)
            {
                _catExtensionBaseInterface = CreateExtensionObject(plugin, ActualType);
            }

            // True only when an instance was created and implements IBase; any other outcome
            // leaves the field null.
            if (null != _catExtensionBaseInterface)
                return true;

            return false;
        }

        /// <summary>
        /// Walks every .dll in the plugin directory in the order GetFiles returns them and loads
        /// each one. The first exported type whose EvneTraAttribute carries extType wins, and its
        /// assembly is returned with customType set. An exception while reading one assembly's
        /// types skips only that file. Any other failure, including a missing directory or a null
        /// directory path (GetFiles throws, the bare catch absorbs it), returns null with
        /// customType null.
        /// </summary>
        internal static Assembly GetCorrectPlugin(EvneTraType extType, out Type customType)
        {
            customType = null;
            try
            {
                string[] fileNames = Directory.GetFiles(PluginHelpers.GetPluginDirectory(), dllFilterText, SearchOption.TopDirectoryOnly);
                Assembly plugin;
                foreach (string fileName in fileNames)
                {
                    // Null means the file is missing or not a loadable assembly; the loop moves on
                    // to the next file.
                    plugin = LoadPlugin(fileName);
                    if (null == plugin)
                        continue;
                    try
                    {
                        // Only public types are listed, so a non-public class with the attribute
                        // is never found. An exception here is caught below and skips only this
                        // file.
                        Type[] pluginTypes = plugin.GetExportedTypes();
                        foreach (Type type in pluginTypes)
                        {
                            // True includes attributes inherited from base classes.
                            object[] attributes = type.GetCustomAttributes(true);
                            foreach (object attribute in attributes)
                            {
                                Type attributeType = attribute.GetType();
                                // An exact type comparison is enough because EvneTraAttribute is
                                // sealed.
                                if (typeof(EvneTraAttribute) == attributeType)
                                {
                                    EvneTraAttribute extensionAttribute = (EvneTraAttribute)attribute;
                                    if (extensionAttribute.ExtensionType == extType)
                                    {
                                        customType = type;
                                        return plugin;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch (DirectoryNotFoundException) { }
            catch { }
            return null;
        }

        internal static Assembly LoadPlugin(string pluginName)
        {
            return PluginLoader.LoadPlugin(pluginName);
        }

        /// <summary>
        /// Creates the instance by full type name with case ignored, through a public parameterless
        /// constructor. A type without one throws MissingMethodException, which gives null. Any
        /// other exception, such as one thrown inside the constructor, is not caught here and
        /// reaches the caller of Initialize or Configure.
        /// </summary>
        internal static IBase CreateExtensionObject(Assembly plugin, Type typeToCreate)
        {
            try
            {
                if (plugin == null)
                    return null;

                if (null == typeToCreate)
                    return null;

                object obj = plugin.CreateInstance(typeToCreate.FullName, true);
                // An object that does not implement IBase becomes null through the as cast, so
                // Initialize reports failure.
                if (null != obj)
                    return obj as IBase;
            }
            catch (MissingMethodException) { }
            return null;
        }
        /// <summary>
        /// Dispatches on TransactType, and only when the held extension implements the matching
        /// interface; for example, a Validate transaction while a FileIO extension is loaded does
        /// nothing. For FileIO, Event, Spellchecker and Render, TransactSubType picks the method:
        /// FileIO with subtype 1 calls OnExtract, and a subtype outside the enum calls nothing.
        /// Exceptions from the extension are swallowed.
        /// </summary>
        public void Process(ref AlchemyTransactionStorage transStorage)
        {
            try
            {
                if (_catExtensionBaseInterface != null)
                {
                    if (EvneTraType.None == transStorage.TransactType)
                    {
                        return;
                    }
                    else if (EvneTraType.Pseudo == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IPseudoTranslation)
                        {
                            (_catExtensionBaseInterface as IPseudoTranslation).OnProcess(ref transStorage);
                        }
                    }
                    else if (EvneTraType.Validate == transStorage.TransactType)
                    {
                        // IValidation2 inherits IValidation, so a Validate2 extension also gets
                        // plain Validate transactions here.
                        if (_catExtensionBaseInterface is IValidation)
                        {
                            (_catExtensionBaseInterface as IValidation).OnProcess(ref transStorage);
                        }
                    }
                    else if (EvneTraType.Validate2 == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IValidation2)
                        {
                            (_catExtensionBaseInterface as IValidation2).OnProcess(ref transStorage);
                        }
                    }
                    else if (EvneTraType.OnlineValidate2 == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IOnlineValidation2)
                        {
                            (_catExtensionBaseInterface as IOnlineValidation2).OnProcess(ref transStorage);
                        }
                    }
                    else if (EvneTraType.FileIO == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IFileIO)
                        {
                            // The subtype tests are separate ifs, and transStorage is passed by
                            // ref. A handler that changes TransactSubType can therefore make a
                            // later test in the same chain match as well.
                            if (transStorage.TransactSubType == (int)FileIOSubtaskType.OnInsert)
                                (_catExtensionBaseInterface as IFileIO).OnInsert(ref transStorage);
                            if (transStorage.TransactSubType == (int)FileIOSubtaskType.OnExtract)
                                (_catExtensionBaseInterface as IFileIO).OnExtract(ref transStorage);
                            if (transStorage.TransactSubType == (int)FileIOSubtaskType.OnAlign)
                                (_catExtensionBaseInterface as IFileIO).OnLoadForAlignment(ref transStorage);
                        }
                    }
                    else if (EvneTraType.Event == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IEvent)
                        {
                            // Same separate-if pattern as FileIO: OnStartup may change the subtype
                            // and so trigger OnShutdown in the same call.
                            if (transStorage.TransactSubType == (int)EventSubtaskType.OnStartup)
                                (_catExtensionBaseInterface as IEvent).OnStartup(ref transStorage);
                            if (transStorage.TransactSubType == (int)EventSubtaskType.OnShutdown)
                                (_catExtensionBaseInterface as IEvent).OnShutdown(ref transStorage);
                        }
                    }
                    else if (EvneTraType.Spellchecker == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is ISpellchecker)
                        {
                            // If any of the three steps throws, the rest are skipped and the
                            // exception is swallowed at the end of Process.
                            if ((int)SpellcheckerSubtaskType.IsCorrectSpelling == transStorage.TransactSubType)
                            {
                                (_catExtensionBaseInterface as ISpellchecker).PreRunIsCorrectSpelling(ref transStorage);
                                (_catExtensionBaseInterface as ISpellchecker).RunIsCorrectSpelling(ref transStorage);
                                (_catExtensionBaseInterface as ISpellchecker).PostRunIsCorrectSpelling(ref transStorage);
                            }
                            
                            if ((int)SpellcheckerSubtaskType.GetSpellingSuggestions == transStorage.TransactSubType)
                            {
                                (_catExtensionBaseInterface as ISpellchecker).PreRunGetSpellSuggestions(ref transStorage);
                                (_catExtensionBaseInterface as ISpellchecker).RunGetSpellSuggestions(ref transStorage);
                                (_catExtensionBaseInterface as ISpellchecker).PostRunGetSpellSuggestions(ref transStorage);
                            }                            
                        }
                    }
                    else if (EvneTraType.Render == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IRenderer)
                        {
                            // Only subtype 0 (GetRender) is served; any other subtype does
                            // nothing.
                            if ((int)RenderSubtaskType.GetRender == transStorage.TransactSubType)
                            {
                                (_catExtensionBaseInterface as IRenderer).GetRendering(ref transStorage);
                            }
                        }			
                    }
                }
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Serves only the pipeline types Pseudo, Validate, Validate2 and the online variant;
        /// FileIO, Event, Spellchecker and Render storages pass through untouched.
        /// </summary>
        public void OnPreprocess(ref AlchemyTransactionStorage transStorage)
        {
            try
            {
                if (_catExtensionBaseInterface != null)
                {
                    if (EvneTraType.None == transStorage.TransactType)
                    {
                        return;
                    }
                    else if (EvneTraType.Pseudo == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IPseudoTranslation)
                        {
                            (_catExtensionBaseInterface as IPseudoTranslation).OnPreProcess(ref transStorage);
                        }
                    }
                    else if (EvneTraType.Validate == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IValidation)
                        {
                            (_catExtensionBaseInterface as IValidation).OnPreProcess(ref transStorage);
                            
                        }
                    }
                    else if (EvneTraType.Validate2 == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IValidation2)
                        {
                            (_catExtensionBaseInterface as IValidation2).OnPreProcess(ref transStorage);
                        }
                    }
                    else if (EvneTraType.OnlineValidate2 == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IOnlineValidation2)
                        {
                            (_catExtensionBaseInterface as IOnlineValidation2).OnPreProcess(ref transStorage);
                        }
                    }
                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Mirrors OnPreprocess with the post-processing step, serving the same four transaction
        /// types.
        /// </summary>
        public void OnPostprocess(ref AlchemyTransactionStorage transStorage)
        {
            try
            {
                if (_catExtensionBaseInterface != null)
                {
                    if (EvneTraType.None == transStorage.TransactType)
                    {
                        return;
                    }
                    else if (EvneTraType.Pseudo == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IPseudoTranslation)
                        {
                            (_catExtensionBaseInterface as IPseudoTranslation).OnPostProcess(ref transStorage);
                        }
                    }
                    else if (EvneTraType.Validate == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IValidation)
                        {
                            (_catExtensionBaseInterface as IValidation).OnPostProcess(ref transStorage);
                        }
                    }
                    else if (EvneTraType.Validate2 == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IValidation2)
                        {
                            (_catExtensionBaseInterface as IValidation2).OnPostProcess(ref transStorage);
                        }
                    }
                    else if (EvneTraType.OnlineValidate2 == transStorage.TransactType)
                    {
                        if (_catExtensionBaseInterface is IOnlineValidation2)
                        {
                            (_catExtensionBaseInterface as IOnlineValidation2).OnPostProcess(ref transStorage);
                        }
                    }
                }
            }
            catch 
            { 
            }
        }

        /// <summary>
        /// Copies the list into an array, lets the extension change it by ref, then rebuilds the
        /// list from the array it returns, so any items it adds, removes or reorders become the new
        /// batch. The item TransactTypes are ignored here; the choice depends only on which
        /// interface the extension implements, and IValidation2 is tested first.
        /// </summary>
        public void OnPreprocessBatch()
        {
            try
            {
                if (_catExtensionBaseInterface != null)
                {
                    if (_catExtensionBaseInterface is IValidation2)
                    {
                        AlchemyTransactionStorage[] tp = _transactionStorageArray.ToArray();
                        (_catExtensionBaseInterface as IValidation2).OnPreProcessBatch(ref tp);
                        // If the extension threw, this line is never reached and the batch keeps
                        // its old contents. If it set the array to null, the foreach throws after
                        // the clear, the exception is swallowed, and the batch is left empty.
                        _transactionStorageArray.Clear();
                        foreach (AlchemyTransactionStorage transactionStorage in tp)
                            _transactionStorageArray.Add(transactionStorage);
                    }
                    else if (_catExtensionBaseInterface is IOnlineValidation2)
                    {
                        AlchemyTransactionStorage[] tp = _transactionStorageArray.ToArray();
                        (_catExtensionBaseInterface as IOnlineValidation2).OnPreProcessBatch(ref tp);
                        _transactionStorageArray.Clear();
                        foreach (AlchemyTransactionStorage transactionStorage in tp)
                            _transactionStorageArray.Add(transactionStorage);
                    }
                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Same copy, call and rebuild sequence as OnPreprocessBatch, for the process step. Each
        /// batch step works on the list left by the one before, so running them in pre, process,
        /// post order passes results forward.
        /// </summary>
        public void ProcessBatch()
        {
            try
            {
                if (_catExtensionBaseInterface != null)
                {
                    if (_catExtensionBaseInterface is IValidation2)
                    {
                        AlchemyTransactionStorage[] tp = _transactionStorageArray.ToArray();
                        (_catExtensionBaseInterface as IValidation2).OnProcessBatch(ref tp);
                        _transactionStorageArray.Clear();
                        foreach (AlchemyTransactionStorage transactionStorage in tp)
                            _transactionStorageArray.Add(transactionStorage);
                    }
                    else if (_catExtensionBaseInterface is IOnlineValidation2)
                    {
                        AlchemyTransactionStorage[] tp = _transactionStorageArray.ToArray();
                        (_catExtensionBaseInterface as IOnlineValidation2).OnProcessBatch(ref tp);
                        _transactionStorageArray.Clear();
                        foreach (AlchemyTransactionStorage transactionStorage in tp)
                            _transactionStorageArray.Add(transactionStorage);
                    }
                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Final batch step with the same copy, call and rebuild sequence; the rebuilt list is what
        /// GetTransactionFromBatchStorage returns afterwards.
        /// </summary>
        public void OnPostprocessBatch()
        {
            try
            {
                if (_catExtensionBaseInterface != null)
                {
                    if (_catExtensionBaseInterface is IValidation2)
                    {
                        AlchemyTransactionStorage[] tp = _transactionStorageArray.ToArray();
                        (_catExtensionBaseInterface as IValidation2).OnPostProcessBatch(ref tp);
                        _transactionStorageArray.Clear();
                        foreach (AlchemyTransactionStorage transactionStorage in tp)
                            _transactionStorageArray.Add(transactionStorage);
                    }
                    else if (_catExtensionBaseInterface is IOnlineValidation2)
                    {
                        AlchemyTransactionStorage[] tp = _transactionStorageArray.ToArray();
                        (_catExtensionBaseInterface as IOnlineValidation2).OnPostProcessBatch(ref tp);
                        _transactionStorageArray.Clear();
                        foreach (AlchemyTransactionStorage transactionStorage in tp)
                            _transactionStorageArray.Add(transactionStorage);
                    }
                }
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Routes by the command array's own TransactType. Only Validate2 and the online variant
        /// are served; other types do nothing, even when the extension implements the interface.
        /// </summary>
        public void OnExecuteCommand(ref AlchemyCommandArray commandArray)
        {
            try
            {
                if (_catExtensionBaseInterface != null)
                {
                    if (EvneTraType.None == commandArray.TransactType)
                    {
                        return;
                    }
                    else if (EvneTraType.Validate2 == commandArray.TransactType)
                    {
                        if (_catExtensionBaseInterface is IValidation2)
                        {
                            (_catExtensionBaseInterface as IValidation2).OnExecuteCommand(ref commandArray);
                        }
                    }
                    else if (EvneTraType.OnlineValidate2 == commandArray.TransactType)
                    {
                        if (_catExtensionBaseInterface is IOnlineValidation2)
                        {
                            (_catExtensionBaseInterface as IOnlineValidation2).OnExecuteCommand(ref commandArray);
                        }
                    }
                }
            }
            catch
            { 
            }
        }
        /// <summary>
        /// Same routing as OnExecuteCommand, passing the command array on for parent-window setup.
        /// </summary>
        public void OnSetParentWindow(ref AlchemyCommandArray commandArray)
        {
            try
            {
                if (_catExtensionBaseInterface != null)
                {
                    if (EvneTraType.None == commandArray.TransactType)
                    {
                        return;
                    }
                    else if (EvneTraType.Validate2 == commandArray.TransactType)
                    {
                        if (_catExtensionBaseInterface is IValidation2)
                        {
                            (_catExtensionBaseInterface as IValidation2).OnSetParentWindow(ref commandArray);
                        }
                    }
                    else if (EvneTraType.OnlineValidate2 == commandArray.TransactType)
                    {
                        if (_catExtensionBaseInterface is IOnlineValidation2)
                        {
                            (_catExtensionBaseInterface as IOnlineValidation2).OnSetParentWindow(ref commandArray);
                        }
                    }
                }
            }
            catch
            { 
            }
        }
        /// <summary>
        /// Same routing as OnExecuteCommand for menu actions; exceptions from the extension are
        /// swallowed.
        /// </summary>
        public void OnMenuAction(ref AlchemyCommandArray commandArray)
        {
            try
            {
                if (_catExtensionBaseInterface != null)
                {
                    if (EvneTraType.None == commandArray.TransactType)
                    {
                        return;
                    }
                    else if (EvneTraType.Validate2 == commandArray.TransactType)
                    {
                        if (_catExtensionBaseInterface is IValidation2)
                        {
                            (_catExtensionBaseInterface as IValidation2).OnMenuAction(ref commandArray);
                        }
                    }
                    else if (EvneTraType.OnlineValidate2 == commandArray.TransactType)
                    {
                        if (_catExtensionBaseInterface is IOnlineValidation2)
                        {
                            (_catExtensionBaseInterface as IOnlineValidation2).OnMenuAction(ref commandArray);
                        }
                    }
                }
            }
            catch
            { 
            }
        }
        #endregion
    }

}
