/*
 * Declares the operations a reference connector extension exposes: a base configuration call, a
 * first set of connection and lookup operations, and an extended set adding translation updates,
 * list building, thread pool sizing, busy status and error handling. Except for Configure,
 * WaitOnTask and ResetTranslationList, every operation takes a
 * ReferenceConnectorTransactionStorage by ref, so an implementation can read its inputs from it
 * and write results back, even replacing the caller's instance.
 */
namespace ReferenceConnector
{
    public interface IReferenceConnectorBase
    {
        void Configure();
    }

    public interface IReferenceConnectorExtension : IReferenceConnectorBase
    {
        void RunCreateNewConnection(ref ReferenceConnectorTransactionStorage transStorage);
        void RunCreateConnectionContext(ref ReferenceConnectorTransactionStorage transStorage);
        void RunGetReferenceCount(ref ReferenceConnectorTransactionStorage transStorage);
        void RunGetReferenceNames(ref ReferenceConnectorTransactionStorage transStorage);
        void RunGetSingleTranslation(ref ReferenceConnectorTransactionStorage transStorage);
        void RunGetFuzzyTranslations(ref ReferenceConnectorTransactionStorage transStorage);
        void RunGetFuzzyTranslationAtIndex(ref ReferenceConnectorTransactionStorage transStorage);
    }

    public interface IReferenceConnectorExtension2 : IReferenceConnectorExtension, IReferenceConnectorBase
    {
        void UpdateTranslation(ref ReferenceConnectorTransactionStorage transStorage);

        /// <summary>
        /// WaitOnTask and ResetTranslationList take no storage, so they can neither receive inputs
        /// nor report results through it.
        /// </summary>
        void WaitOnTask();
        void ResetTranslationList();
        void BuildTranslationList(ref ReferenceConnectorTransactionStorage transStorage);
        void GetTranslationCount(ref ReferenceConnectorTransactionStorage transStorage);
        void SetThreadPoolSize(ref ReferenceConnectorTransactionStorage transStorage);
        void RunGetFuzzyTranslationFromMap(ref ReferenceConnectorTransactionStorage transStorage);
        void GetPluginBusyStatus(ref ReferenceConnectorTransactionStorage transStorage);
        //Error handling
        void HasErrors(ref ReferenceConnectorTransactionStorage transStorage);
        void GetErrorCount(ref ReferenceConnectorTransactionStorage transStorage);
        void GetError(ref ReferenceConnectorTransactionStorage transStorage);
        void ClearErrors(ref ReferenceConnectorTransactionStorage transStorage);
    }
}
