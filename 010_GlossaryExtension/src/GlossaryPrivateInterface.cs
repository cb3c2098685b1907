using System;
using System.Runtime.InteropServices;


namespace GlossaryExtension
{
    #region Plugin subtype enums

    /// <summary>
    /// Constants used to set the correct task type - sub types must be an int type by default enums will revert to interger ordinal numbers.
    /// </summary>
    [ComVisible(true)]
    public enum GenericGlossarySubTaskType
    {
        /// <summary>
        /// These numbers are what the host stores in TransactSubType, and Process dispatches on
        /// them by casting to int, so renumbering breaks existing callers. Each value maps to one
        /// IGenericGlossary method, with GetGlossaryHit calling RunGetHitNumber.
        /// </summary>
        CreateNewGlossaryConnection = 0,
        CreateGlossaryConnection = 1,
        GetGlossaryHitsCount = 2,
        GetGlossaryHit = 3,
    }
    #endregion


    #region IGlossaryPrivate interface

    /// <summary>
    /// this is the only public interface that is used to register the Extension Manager with Catalyst
    /// </summary>
    [ComVisible(true)]
    public interface IGlossaryPrivate
    {
        /// <summary>
        /// context sensitive initialization for the extension - currently one initialization value (GlossaryExtensionType) is set to 0 - this is used to indicate there is no plugin registered for the primary connector.
        /// If there are multiple plugins supported by a single Extension Manager then GlossarySelect will be used to select the Plugin to use
        /// </summary>
        /// <param name="extType"></param>
        void Configure(GlossaryExtensionType extType);
        /// <summary>
        /// initialization function to invoke a context sensitive initialization for the selected plugin - currently one initialization value (GlossaryExtensionType) is set to 0 - this is used to indicate there is no plugin registered for the primary connector - returns a bool indicating that the initialization was successful
        /// If there are multiple plugins supported by a single Extension Manager then GlossarySelect will be used to select the Plugin to use
        /// </summary>
        /// <param name="extType"></param>
        /// <param name="ConnectorNamespace"></param>
        /// <returns></returns>
        bool Initialize(GlossaryExtensionType extType, String ConnectorNamespace);
        /// <summary>
        /// process method to continue processing of the transaction
        /// </summary>
        /// <param name="transStorage"></param>
        void Process(ref GenericGlossaryTransactionStorage transStorage);
    }
    #endregion
}
