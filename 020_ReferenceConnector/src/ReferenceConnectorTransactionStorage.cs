using System;
using System.Runtime.InteropServices;

namespace ReferenceConnector
{
    /// <summary>
    ///     Defines the transaction state of of the reference connector plugin
    ///     This structure is used to span several AppDomain layers which are used to isolate some
    ///     third party plugins. Because of that, the user has to be able to serialize the data to cross the layer.
    ///     This is why this has been developed this way, rather than as a few static properties on the plugin object
    ///     itself
    ///     This has also let this plugin be run in-process or out of process on a server channel with no modifications to
    ///     the code
    ///     The transaction state is established on each call to the AbstractConnector class methods
    ///     When all pipeline methods are completed the transaction state storage is no longer used and will be
    ///     reinitialized from the caller next Translation Job
    /// </summary>
    [Serializable, ComVisible(true)]
    public struct ReferenceConnectorTransactionStorage
    {
        /// <summary>
        ///     Source Text from Source document segment
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _SourceText;

        /// <summary>
        ///     Source document segment in xliff
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _SourceXliff;

        /// <summary>
        ///     Result from translation provider inside Plugin
        ///     This is the translation in plain text format.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _TargetText;

        /// <summary>
        ///     Result of translation in xliff
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _TargetXliff;

        /// <summary>
        ///     Catalyst Data string for .Net tags, Open/Close/Self Closing
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _CatalystData;

        /// <summary>
        ///     acronym for the Source language
        ///     English = ENU, Traditional Chinese = CHT
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _SourceLanguage;

        /// <summary>
        ///     acronym for the target language
        ///     English = ENU, Traditional Chinese = CHT
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _TargetLanguage;

        /// <summary>
        ///     TM Connection String
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _ConnectionString;

        /// <summary>
        ///     Define if the  plugin has been connected successfully and is able to send / receive data
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        private bool _Connected;

        /// <summary>
        ///     Name of the connector class
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _ConnectorClassName;

        /// <summary>
        ///     The search string when the TranslateSingleString method is called
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _SearchString;

        /// <summary>
        ///     this is a collection of the translations returned from a pretranslate or asnychronous search
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray)]
        private string[] _TmArray;

        /// <summary>
        ///     this is a collection of the translations returned from a pretranslate or asnychronous search
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray)]
        private string[] _FuzzyTranslationArray;

        /// <summary>
        ///     Root in Windows Registry for plugin configuration options
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _RegistryRoot;

        /// <summary>
        ///     this is the Machine Translation Text
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _MachineTranslation;

        /// <summary>
        ///     Credentials for OAuth, Login & Password, or other credential to connect to a Translation System
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _Credentials;

        /// <summary>
        ///     Any error messages returned by the connector
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _ErrorMsg;

        /// <summary>
        ///     This is the value that determines what kind of transaction the translation system will be considering
        ///     to determine what the return value should be in the ReferenceConnector's OperationHandled
        ///     property.
        /// </summary>
        private ReferenceConnectorType _transactType;

        /// <summary>
        ///     This is a subtype value that is additional context for the main type value; it is returned from Nova when
        ///     intializeing a transaction 
        /// </summary>
        private int _transactSubType;

        /// <summary>
        ///     This is the total number of Segments to be translated
        /// </summary>
        private int _TranslationCount;

        /// <summary>
        ///     This is the current Segment to be translated
        /// </summary>
        private int _TranslationNumber;

        /// <summary>
        ///     The lower number of threads running in the plugin
        /// </summary>
        private int _MinThreads;

        /// <summary>
        ///     The upper number of threads running in the plugin
        /// </summary>
        private int _MaxThreads;

        /// <summary>
        ///     This number will let the UI know the Index of the _SourceText.
        /// </summary>
        private int _SourceSegmentNumber;

        /// <summary>
        ///     Fuzzynes value, returned from Nova, to be used in a Concordance Search
        /// </summary>
        private int _FuzzyThreshold;

        /// <summary>
        ///     The minimum percentage match that this connector can return on a TranslateString/Search operation
        /// </summary>
        private int _PercentageMatch;

        /// <summary>
        ///     The number of TM's that this plugin is connected to
        /// </summary>
        private int _TmCount;

        /// <summary>
        ///     Defines if the translate operation is still occurring. Allows Parallel Batch Operations 
        /// </summary>
        private bool _PluginIsBusy;

        /// <summary>
        ///     indicates if this is a batch mode; executing successive call for TranslateSingle operations
        /// </summary>
        private bool _BatchMode;

        /// <summary>
        ///     This is used to signal that an error occurred in one or more operations
        /// </summary>
        private bool _HasErrors;

        /// <summary>
        ///     This counts the number of errors that have occurred for this batch transaction
        /// </summary>
        private int _ErrorCount;

        /// <summary>
        ///     This indicates that this shared object is in the process of disconnecting
        /// </summary>
        private bool _CleaningUp;

        /// <summary>
        ///     This is the return value for the TranslationConnector's OperationHandled
        ///     method.  This value will, at the end of the TranslateSingle, TranslateBatch, or
        ///     Pretranslate methods, contain a Boolean that either indicates the translation
        ///     service handled the transaction or did not.
        /// </summary>
        private bool _OperationHandled;

        /// <summary>
        ///     This is the _transactType member's public mutator
        /// </summary>
        public ReferenceConnectorType TransactType
        {
            // Because this is a struct, setting a property on a copy changes only that copy. A
            // copy can come from assignment, a return value or a by-value parameter. The caller
            // has to pass or store back the modified storage for the change to be seen elsewhere.
            get => _transactType;
            set => _transactType = value;
        }

        /// <summary>
        ///     This is the _transactSubType member's public mutator
        /// </summary>
        public int TransactSubType
        {
            get => _transactSubType;
            // The subtype is kept as a raw int with no check against any set of values.
            set => _transactSubType = value;
        }

        /// <summary>
        ///     This is the _SourceText member's public mutator
        /// </summary>
        public string SourceText
        {
            // In a default storage every string, including this one, is null, every number is zero
            // and every flag is false. Equals and GetHashCode both handle a null source text.
            get => _SourceText;

            set => _SourceText = value;
        }

        /// <summary>
        ///     This is the _SourceXliff member's public mutator
        /// </summary>
        public string SourceXliff
        {
            get => _SourceXliff;

            set => _SourceXliff = value;
        }

        /// <summary>
        ///     This is the _TargetText member's public mutator
        /// </summary>
        public string TargetText
        {
            get => _TargetText;
            set => _TargetText = value;
        }

        /// <summary>
        ///     This is the _TargetXliff member's public mutator
        /// </summary>
        public string TargetXliff
        {
            get => _TargetXliff;
            set => _TargetXliff = value;
        }

        /// <summary>
        ///     This is the CatalystData property's public mutator
        /// </summary>
        public string CatalystData
        {
            get => _CatalystData;
            set => _CatalystData = value;
        }

        /// <summary>
        ///     Mutator for registry root access
        /// </summary>
        public string RegistryRoot
        {
            get => _RegistryRoot;
            set => _RegistryRoot = value;
        }

        /// <summary>
        ///     This is the SourceLanguage Property's public mutator
        /// </summary>
        public string SourceLanguage
        {
            get => _SourceLanguage;
            set => _SourceLanguage = value;
        }

        /// <summary>
        ///     This is the TargetLanguage Property's public mutator
        /// </summary>
        public string TargetLanguage
        {
            get => _TargetLanguage;
            set => _TargetLanguage = value;
        }

        /// <summary>
        ///     This is the ConnectionString member's public mutator
        /// </summary>
        public string ConnectionString
        {
            get => _ConnectionString;
            set => _ConnectionString = value;
        }

        /// <summary>
        ///     This is the Connected member's public mutator
        /// </summary>
        public bool Connected
        {
            get => _Connected;
            // Only the state set by the caller is recorded here. Nothing in this struct opens,
            // checks or closes a connection.
            set => _Connected = value;
        }

        /// <summary>
        ///     This is the ConnectorClassName member's public mutator
        /// </summary>
        public string ConnectorClassName
        {
            get => _ConnectorClassName;
            set => _ConnectorClassName = value;
        }

        /// <summary>
        ///     This is the SearchString member's public mutator
        /// </summary>
        public string SearchString
        {
            get => _SearchString;
            set => _SearchString = value;
        }

        /// <summary>
        ///     This is the OperationHandled property's public mutator
        /// </summary>
        public bool OperationHandled
        {
            get => _OperationHandled;
            set => _OperationHandled = value;
        }

        /// <summary>
        ///     This is the Translation Count  public accessor
        /// </summary>
        public int TranslationCount
        {
            get => _TranslationCount;
            // TranslationCount and TranslationNumber are plain integers with no range check and no
            // relation enforced between them. A default storage starts both at zero.
            set => _TranslationCount = value;
        }

        /// <summary>
        ///     This is the Translation Number public accessor
        /// </summary>
        public int TranslationNumber
        {
            get => _TranslationNumber;
            set => _TranslationNumber = value;
        }

        /// <summary>
        ///     A public mutator for the FuzzyThreshold member
        /// </summary>
        public int FuzzyThreshold
        {
            get => _FuzzyThreshold;
            set => _FuzzyThreshold = value;
        }

        /// <summary>
        ///     A public mutator for the MachineTranslation member
        /// </summary>
        public string MachineTranslation
        {
            get => _MachineTranslation;

            set => _MachineTranslation = value;
        }

        /// <summary>
        ///     A public mutator for the ErrorMsg member
        /// </summary>
        public string ErrorMsg
        {
            get => _ErrorMsg;
            set => _ErrorMsg = value;
        }

        /// <summary>
        ///     This is the PercentageMatch property's public accessor
        /// </summary>
        public int PercentageMatch
        {
            get => _PercentageMatch;
            // No range is enforced on PercentageMatch or FuzzyThreshold; any int, including
            // negatives, is stored as given.
            set => _PercentageMatch = value;
        }

        /// <summary>
        ///     This is the SourceSegmentNumber property's public mutator
        /// </summary>
        public int SourceSegmentNumber
        {
            get => _SourceSegmentNumber;
            set => _SourceSegmentNumber = value;
        }

        /// <summary>
        ///     This is the _MinThreads member's public mutator
        /// </summary>
        public int MinThreads
        {
            get => _MinThreads;
            set => _MinThreads = value;
        }

        /// <summary>
        ///     This is the _MaxThreads member's public mutator
        /// </summary>
        public int MaxThreads
        {
            get => _MaxThreads;
            set => _MaxThreads = value;
        }

        /// <summary>
        ///     This is the _TmCount property's public mutator
        /// </summary>
        public int TmCount
        {
            get => _TmCount;
            set => _TmCount = value;
        }

        /// <summary>
        ///     This is the _PluginIsBusy property's public mutator
        /// </summary>
        public bool PluginIsBusy
        {
            get => _PluginIsBusy;
            // This flag lives in this value alone. A copy taken before the flag was set keeps its
            // old value, so the storage that other code reads has to be the one that gets updated.
            set => _PluginIsBusy = value;
        }

        /// <summary>
        ///     Standard implementation of the Equals() member for a struct
        /// </summary>
        public override bool Equals(object obj)
        {
            // A null argument or any other type fails the type test and yields false. A boxed
            // storage is unboxed into a copy before the field comparison.
            if (!(obj is ReferenceConnectorTransactionStorage)) return false;
            return Equals((ReferenceConnectorTransactionStorage)obj);
        }

        /// <summary>
        ///     Standard implementation of the Equals() member for a struct
        /// </summary>
        public bool Equals(ReferenceConnectorTransactionStorage other)
        {
            // Equality rests on the source text alone. Two storages whose targets, languages,
            // counts or flags differ still compare equal when their source text matches. The
            // comparison is ordinal and case-sensitive, so "Hello" and "hello" are unequal here,
            // and two null source texts count as equal.
            if (_SourceText != other._SourceText)
                return false;
            return true;
        }

        public string[] TmArray
        {
            // The array is held by reference, so copying the storage copies only that reference.
            // Every copy made by assignment or by passing the struct sees the same elements.
            // Serializing the storage across a boundary writes the elements out, and the other
            // side receives its own array. A default storage holds null here.
            get => _TmArray;
            set => _TmArray = value;
        }

        public string[] FuzzyTranslationArray
        {
            // This array is shared between copies in the same way as TmArray, and it is null in a
            // default storage.
            get => _FuzzyTranslationArray;
            set => _FuzzyTranslationArray = value;
        }

        /// <summary>
        ///     This is the BatchMode member's public mutator
        /// </summary>
        public bool BatchMode
        {
            get => _BatchMode;
            set => _BatchMode = value;
        }

        /// <summary>
        ///     This is the HasErrors member's public mutator
        /// </summary>
        public bool HasErrors
        {
            get => _HasErrors;
            // HasErrors and ErrorCount are stored independently. Raising the count does not set
            // this flag, and clearing the flag does not reset the count, so callers keep the two
            // in step themselves.
            set => _HasErrors = value;
        }

        /// <summary>
        ///     This is the ErrorCount member's public mutator
        /// </summary>
        public int ErrorCount
        {
            get => _ErrorCount;
            set => _ErrorCount = value;
        }

        /// <summary>
        ///     this defines that the plugin is cleaning up
        /// </summary>
        public bool CleaningUp
        {
            get => _CleaningUp;
            set => _CleaningUp = value;
        }

        /// <summary>
        ///     This is the Credentials Property's Accessor
        ///     This is most likely a serialized string of Login/Password or a OAuth token, etc.
        /// </summary>
        public string Credentials
        {
            // The struct is marked Serializable and no field is excluded from serialization. This
            // credential string is therefore written out with every other field whenever the
            // storage crosses a boundary.
            get => _Credentials;
            set => _Credentials = value;
        }

        /// <summary>
        /// Standard implmentation of the GetHashCode() member for a struct
        ///	Equal structs must return the same hash code
        /// </summary>
        public override int GetHashCode()
        {
            // The hash lower-cases the source text, so equal storages always share a hash. "Hello"
            // and "hello" also share one while still comparing unequal, which the hash contract
            // allows. A null source text hashes to 0, so no call is made on null.
            return _SourceText == null ? 0 : _SourceText.ToLower().GetHashCode();
        }

        /// <summary>
        ///     Overloaded operator for the equals operation for a struct
        /// </summary>
        public static bool operator ==(ReferenceConnectorTransactionStorage seg1,
            ReferenceConnectorTransactionStorage seg2)
        {
            // Both operands arrive as copies passed by value. The result follows Equals exactly,
            // so only the source text is compared.
            return seg1.Equals(seg2);
        }

        /// <summary>
        ///     overloaded operator for the inequality operation for a struct
        /// </summary>
        public static bool operator !=(ReferenceConnectorTransactionStorage seg1,
            ReferenceConnectorTransactionStorage seg2)
        {
            // This is the exact negation of Equals, so == and != never both hold for the same
            // pair.
            return !seg1.Equals(seg2);
        }
    }
}
