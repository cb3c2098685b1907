namespace GlossaryExtension
{
    /// <summary>
    /// Core vtable class
    /// </summary>
    public interface IGenericGlossary : IGlossaryBase
    {
        /// <summary>
        /// central method to run a GenericGlossary Connection
        /// need to pass back a value indicating whether the runMethod has been successful
        /// *** Note *** - if GenericGlossaryTransactionStorage.OperationHandled is not set to true then the default local glossary will be invoked
        /// </summary>
        /// <param name="transStorage"></param>
        void RunCreateNewGlossaryConnection(ref GenericGlossaryTransactionStorage transStorage);
        /// <summary>
        /// central method to create the connection context for the Glossary connection
        /// need to pass back a value indicating whether the runMethod has been successful
        /// *** Note *** - if GenericGlossaryTransactionStorage.OperationHandled is not set to true then the default local glossary will be invoked
        /// </summary>
        /// <param name="transStorage"></param>
        void RunCreateConnectionContext(ref GenericGlossaryTransactionStorage transStorage);
        /// <summary>
        /// central method to get the number of hits
        /// need to pass back a value indicating whether the runMethod has been successful
        /// *** Note *** - if GenericGlossaryTransactionStorage.OperationHandled is not set to true then the default local glossary will be invoked
        /// </summary>
        /// <param name="transStorage"></param>
        void RunGetGlossaryHitsCount(ref GenericGlossaryTransactionStorage transStorage);
        /// <summary>
        /// central method to get a single hit by its number
        /// need to pass back a value indicating whether the runMethod has been successful
        /// *** Note *** - if GenericGlossaryTransactionStorage.OperationHandled is not set to true then the default local glossary will be invoked
        /// </summary>
        /// <param name="transStorage"></param>
        void RunGetHitNumber(ref GenericGlossaryTransactionStorage transStorage);
    }
}
