using System.Runtime.InteropServices;

namespace InternalEventAPIExtension
{
    /// <summary>
    /// Used by Catalyst and its Plugins to register themselves to extend the Catalyst
    /// engine in whatever way that they need to.
    /// Used For internalEvent Distribution
    /// </summary>
    [ComVisible(true)]
    public interface IInternalEventAPI
    {
        /// <summary>
        /// Configure runs a full Initialize first, so it also replaces the current plugin.
        /// </summary>
        void Configure(InternalEventType extType);
        bool Initialize(InternalEventType extType);
        void Process(ref InternalEventAPITransactionStorage transStorage);
        void OnPreprocess(ref InternalEventAPITransactionStorage transStorage);
        void OnPostprocess(ref InternalEventAPITransactionStorage transStorage);

        /// <summary>
        /// The batch members share one list inside the implementing object. Fill it, run the batch
        /// steps, then read the results back by index.
        /// </summary>
        void ClearBatchStorage();
        void GetBatchStorageSize(ref int nSize);
        void AddTransactionInBatchStorage(ref InternalEventAPITransactionStorage transStorage);
        void GetTransactionFromBatchStorage(ref InternalEventAPITransactionStorage transStorage, int nIndex);
        /// <summary>
        /// Each batch step passes the whole list to the plugin and replaces it with whatever array
        /// comes back.
        /// </summary>
        void ProcessBatch();
        void OnPreprocessBatch();
        void OnPostprocessBatch();

        /// <summary>
        /// Commands carry their own TransactType and are routed only for Validate2 and
        /// OnlineValidate2.
        /// </summary>
        void OnExecuteCommand(ref AlchemyInternalCommandArray commandArray);
        void OnSetParentWindow(ref AlchemyInternalCommandArray commandArray);
        void OnMenuAction(ref AlchemyInternalCommandArray commandArray);
    }

    /// <summary>
    /// COM callers see the numeric values, None 0 through Render 8. Inserting a member shifts every
    /// later value.
    /// </summary>
    [ComVisible(true)]
    public enum InternalEventType
    {
        /// <summary>
        /// None is the default for a fresh storage. Dispatch always ignores it, and Initialize
        /// returns false for it.
        /// </summary>
        None = 0,
        Pseudo,
        Validate,
        FileIO,
        Event,
        Spellchecker,  // Spellchecker is separate to pick up a wider range of plugins
        Validate2,
        /// <summary>
        /// IOnlineValidation2 adds nothing to IValidation2, so this type value alone decides which
        /// routing applies.
        /// </summary>
        OnlineValidate2,
        Render
    }

    [ComVisible(true)]
    public enum ValidateSubtaskType
    {
        Standard,
        ArbitraryFutureTask,
    }

    [ComVisible(true)]
    public enum Validate2SubtaskType
    {
        Standard,
    }

    [ComVisible(true)]
    public enum OnlineValidate2SubtaskType
    {
        Standard,
    }

    /// <summary>
    /// TransactSubType holds these as int: OnInsert 0, OnExtract 1, OnAlign 2. Because 0 is the
    /// struct default, an unset subtype selects OnInsert.
    /// </summary>
    [ComVisible(true)]
    public enum FileIOSubtaskType
    {
        OnInsert,
        OnExtract,
        OnAlign,
    }

    /// <summary>
    /// OnStartup 0, OnShutdown 1. Unset means OnStartup.
    /// </summary>
    [ComVisible(true)]
    public enum EventSubtaskType
    {
        OnStartup,
        OnShutdown,
    }

    /// <summary>
    /// IsCorrectSpelling 0, GetSpellingSuggestions 1. Unset means the spelling check.
    /// </summary>
    [ComVisible(true)]
    public enum SpellcheckerSubtaskType
    {
        IsCorrectSpelling,
        GetSpellingSuggestions,
    }

    [ComVisible(true)]
    public enum RenderSubtaskType
    {
        /// <summary>
        /// GetRender is 0 and is the only render subtype dispatched.
        /// </summary>
        GetRender,
    }

    ///<summary>
    ///This interface defines a basic Extension
    ///</summary>
    public interface IBase
    {
        ///<summary>
        ///Called when the plugin should Configure.
        ///</summary>
        ///<return>none</return>
        void OnConfigure();
    }

    ///<summary>
    ///This interface defines an internal event extension and is used
    /// by the InternalEvent object to initiate the instantiation the plugin,
    /// determine the type of the pugin (this interface takes precendence
    /// over IValidation, IFileIO, and IEvent) and process the plugin.
    ///</summary>
    public interface IPseudoTranslation : IBase
    {
        ///<summary>
        ///Called when the plugin should execute the pseudo translation.
        ///</summary>
        ///<return>none</return>
        void OnPreProcess(ref InternalEventAPITransactionStorage transStorage);

        ///<summary>
        ///Called when the plugin should execute the pseudo translation.
        ///</summary>
        ///<return>none</return>
        void OnProcess(ref InternalEventAPITransactionStorage transStorage);

        ///<summary>
        ///Called when the plugin should execute.
        ///</summary>
        ///<return>none</return>
        void OnPostProcess(ref InternalEventAPITransactionStorage transStorage);
    }

    ///<summary>
    ///This interface defines an internal event extension and is used
    /// by the InternalEvent object to initiate the instantiation the plugin,
    /// determine the type of the pugin (this interface takes precendence
    /// over IValidation, IFileIO, and IEvent) and process the plugin.
    ///</summary>
    public interface IValidation: IBase
    {
        ///<summary>
        ///Called when the plugin should execute the validation.
        ///</summary>
        ///<return>none</return>
        void OnPreProcess(ref InternalEventAPITransactionStorage transStorage);

        ///<summary>
        ///Called when the plugin should execute the validation.
        ///</summary>
        ///<return>none</return>
        void OnProcess(ref InternalEventAPITransactionStorage transStorage);

        ///<summary>
        ///Called when the plugin should execute the validation.
        ///</summary>
        ///<return>none</return>
        void OnPostProcess(ref InternalEventAPITransactionStorage transStorage);
    }

    ///<summary>
    ///This interface defines an internal event extension and is used
    /// by the InternalEvent object to initiate the instantiation the plugin,
    /// determine the type of the pugin (this interface takes precendence
    /// over IValidation, IFileIO, and IEvent) and process the plugin.
    ///</summary>
    public interface IValidation2: IValidation, IBase
    {
        ///<summary>
        ///Called when the plugin should execute the validation.
        ///</summary>
        ///<return>none</return>
        void OnPreProcessBatch(ref InternalEventAPITransactionStorage[] transStorageArray);

        ///<summary>
        ///Called when the plugin should execute the validation.
        ///</summary>
        ///<return>none</return>
        void OnProcessBatch(ref InternalEventAPITransactionStorage[] transStorageArray);

        ///<summary>
        ///Called when the plugin should execute the validation.
        ///</summary>
        ///<return>none</return>
        void OnPostProcessBatch(ref InternalEventAPITransactionStorage[] transStorageArray);

        /// <summary>
        /// Called when the plugin should perform the execute Command action.
        /// Used to pass action calls to another point and is invocable from the WhatsWrong Right
        /// Click Menu.
        /// </summary>
        /// <param name="commandArray">AlchemyInternalCommandArray of data</param>
        ///<return>none</return>
        void OnExecuteCommand(ref AlchemyInternalCommandArray commandArray);

        /// <summary>
        /// Called when the plugin should perform the OnSetParentWindow action.
        /// Used to set a window if a Custom UI uses Modals.  It is possible that 
        /// this call can come in after the system is shut down.
        /// </summary>
        /// <param name="commandArray">AlchemyInternalCommandArray of data</param>
        ///<return>none</return>
        void OnSetParentWindow(ref AlchemyInternalCommandArray commandArray);

        /// <summary>
        /// Called when the plugin should perform the OnMenuAction action.
        /// </summary>
        /// <param name="commandArray">AlchemyInternalCommandArray of data</param>
        ///<return>none</return>
        void OnMenuAction(ref AlchemyInternalCommandArray commandArray);
    }

    ///<summary>
    ///This interface defines an internal event extension and is used
    /// by the InternalEvent object to initiate the instantiation the plugin,
    /// determine the type of the pugin (this interface takes precendence
    /// over IValidation, IFileIO, and IEvent) and process the plugin.
    ///</summary>
    public interface IOnlineValidation2 : IValidation2, IBase
    {
    }

    ///<summary>
    ///This interface defines an internal event extension and is used
    /// by the InternalEvent object to initiate the instantiation the plugin,
    /// determine the type of the pugin (this interface takes precendence
    /// over IValidation, IFileIO, and IEvent) and process the plugin.
    ///</summary>
    public interface IFileIO: IBase
    {
        ///<summary>
        ///Called when the plugin should execute the plugin.
        ///</summary>
        ///<return>none</return>
        void OnInsert(ref InternalEventAPITransactionStorage transStorage);

        ///<summary>
        ///Called when the plugin should execute the plugin.
        ///</summary>
        ///<return>none</return>
        void OnExtract(ref InternalEventAPITransactionStorage transStorage);

        ///<summary>
        ///Called when the plugin should execute the plugin.
        ///</summary>
        ///<return>none</return>
        void OnLoadForAlignment(ref InternalEventAPITransactionStorage transStorage);
    }

    ///<summary>
    ///This interface defines an internal event extension and is used
    /// by the InternalEvent object to initiate the instantiation the plugin,
    /// determine the type of the pugin (this interface takes precendence
    /// over IValidation, IFileIO, and IEvent) and process the plugin.
    ///</summary>
    public interface IEvent: IBase
    {
        ///<summary>
        ///Called when the plugin should execute the plugin.
        ///</summary>
        ///<return>none</return>
        void OnStartup(ref InternalEventAPITransactionStorage transStorage);

        ///<summary>
        ///Called when the plugin should execute the plugin.
        ///</summary>
        ///<return>none</return>
        void OnShutdown(ref InternalEventAPITransactionStorage transStorage);
    }

    /// <summary>
    /// Spellchecker is a Catalyst only sub-type of Pseudotrans. 
    /// </summary>
    public interface ISpellchecker: IBase
    {
        /// <summary>
        /// Process calls these three in Pre, Run, Post order on one storage. Each call sees the
        /// previous call's writes.
        /// </summary>
        void PreRunIsCorrectSpelling(ref InternalEventAPITransactionStorage transStorage);
        void RunIsCorrectSpelling(ref InternalEventAPITransactionStorage transStorage);
        void PostRunIsCorrectSpelling(ref InternalEventAPITransactionStorage transStorage);

        /// <summary>
        /// Called in the same order as the spelling check for the suggestions subtype.
        /// </summary>
        void PreRunGetSpellSuggestions(ref InternalEventAPITransactionStorage transStorage);
        void RunGetSpellSuggestions(ref InternalEventAPITransactionStorage transStorage);
        void PostRunGetSpellSuggestions(ref InternalEventAPITransactionStorage transStorage);
    }

    /// <summary>
    /// Process calls GetRendering only for RenderSubtaskType.GetRender.
    /// </summary>
    public interface IRenderer : IBase
    {
        void GetRendering(ref InternalEventAPITransactionStorage transStorage);
    }
}
