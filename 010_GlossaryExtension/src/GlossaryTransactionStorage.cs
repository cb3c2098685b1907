using System;
using System.Runtime.InteropServices;

namespace GlossaryExtension
{
    #region Plugin types enum

    /// <summary>
    /// enum types used to identify the glossary plugin type
    /// </summary>
    [ComVisible(true)]
    public enum GlossaryExtensionType
    {
        /// <summary>
        /// None must stay 0, so a default-initialised storage has TransactType None and Process
        /// passes nothing to the connector.
        /// </summary>
        None = 0,
        GenericGlossary = 1,
    }
    #endregion

    #region GenericGlossaryTransactionStorage struct

    /// <summary>
    /// serializable struct that provides Input/Output data about the document/glossary transaction
    /// this syup[ports marshalling between unmanaged c(code) class that interfaces with this C# data struct
    /// </summary>
    [ComVisible(true)]
    [Serializable]
    public struct GenericGlossaryTransactionStorage
    {
        #region Private members

        /// <summary>
        /// The struct keeps sequential layout, so field order is what the native caller sees.
        /// Reorder or insert fields only together with the caller. Strings cross as BSTRs.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _SourceText;
        [MarshalAs(UnmanagedType.BStr)]
        private string _TargetText;
        [MarshalAs(UnmanagedType.BStr)]
        private string _SourceLanguage;
        [MarshalAs(UnmanagedType.BStr)]
        private string _TargetLanguage;
        [MarshalAs(UnmanagedType.BStr)]
        private string _ConnectionString;
        [MarshalAs(UnmanagedType.Bool)]
        private bool _Connected;
        [MarshalAs(UnmanagedType.BStr)]
        private string _ConnectorClassName;
        [MarshalAs(UnmanagedType.BStr)]
        private string _SearchString;
        [MarshalAs(UnmanagedType.BStr)]
        private string _TargetFolder;
        private GlossaryExtensionType _transactType;
        /// <summary>
        /// Holds a GenericGlossarySubTaskType value as an int. Process compares it after casting,
        /// and any other value calls no connector method.
        /// </summary>
        private int _transactSubType;
        private int _TranslationCount;
        private int _TranslationNumber;
        /// <summary>
        /// Process sets this to false before calling the connector. The connector must set it to
        /// true, or the host uses the default local glossary.
        /// </summary>
        private bool _OperationHandled;
        [MarshalAs(UnmanagedType.BStr)]
        private string _Credentials;

        #endregion

        #region Public Members

        /// <summary>
        /// transaction type - set to GlossaryExtensionType.None for no glossary events. 
        /// </summary>
        public GlossaryExtensionType TransactType
        {
            get { return _transactType; }
            set { _transactType = value; }
        }
        /// <summary>
        /// transaction subtype - currently there are the following GenericGlossarySubTaskType types:
        /// CreateNewGlossaryConnection = 0
        /// CreateGlossaryConnection = 1
        /// GetGlossaryHitsCount = 2
        /// GetGlossaryHit = 3
        /// </summary>
        public int TransactSubType
        {
            get { return _transactSubType; }
            set { _transactSubType = value; }
        }
        /// <summary>
        /// source string as a concatenated string of all the TWSegment's in the transaction
        /// </summary>
        public String SourceText
        {
            get { return _SourceText; }
            set { _SourceText = value; }
        }
        /// <summary>
        /// target string as a concatenated string of all the TWSegment's in the transaction
        /// </summary>
        public String TargetText
        {
            get { return _TargetText; }
            set { _TargetText = value; }
        }
        /// <summary>
        /// source language of the transaction
        /// </summary>
        public String SourceLanguage
        {
            get { return _SourceLanguage; }
            set { _SourceLanguage = value; }
        }
        /// <summary>
        /// target language of the transaction
        /// </summary>
        public String TargetLanguage
        {
            get { return _TargetLanguage; }
            set { _TargetLanguage = value; }
        }
        /// <summary>
        /// used if the class uses a connection string to identify the glossary resource
        /// </summary>
        public String ConnectionString
        {
            get { return _ConnectionString; }
            set { _ConnectionString = value; }
        }
        /// <summary>
        /// connection object indicator
        /// </summary>
        public Boolean Connected
        {
            get { return _Connected; }
            set { _Connected = value; }
        }
        /// <summary>
        /// if more than one glossary connector for a given glossary lookup is enabled from the same glossary lookup type - this value will be used to test for the correct Connector - matched against the class name of the Connector
        /// </summary>
        public String ConnectorClassName
        {
            get { return _ConnectorClassName; }
            set { _ConnectorClassName = value; }
        }
        /// <summary>
        /// address of the target folder for the glossary handler
        /// </summary>
        public String TargetFolder
        {
            get { return _TargetFolder; }
            set { _TargetFolder = value; }
        }
        /// <summary>
        /// search string for the glossary lookup
        /// </summary>
        public String SearchString
        {
            get { return _SearchString; }
            set { _SearchString = value; }
        }
        /// <summary>
        /// if this is true then the operation is handled in the connector
        /// </summary>
        public Boolean OperationHandled
        {
            get { return _OperationHandled; }
            set { _OperationHandled = value; }
        }
        /// <summary>
        /// number of hits for the GlossaryConnector
        /// </summary>
        public Int32 TranslationCount
        {
            get { return _TranslationCount; }
            set { _TranslationCount = value; }
        }
        /// <summary>
        /// Hit number for the GlossaryConnector
        /// </summary>
        public Int32 TranslationNumber
        {
            get { return _TranslationNumber; }
            set { _TranslationNumber = value; }
        }
        /// <summary>
        /// credentials required for the GlossaryExtension to access a Glossary
        /// </summary>
        public String Credentials
        {
            get { return _Credentials; }
            set { _Credentials = value; }
        }
        #endregion

        // next 3 methods are used to test equality, but will not have much use for this struct
        // because we aren't interested in testing for equality
        #region IEquatable<GenericGlossaryTransactionStorage> Methods

        public override Boolean Equals(Object obj)
        {
            if (false == (obj is GenericGlossaryTransactionStorage))
            {
                return false;
            }
            return Equals((GenericGlossaryTransactionStorage)obj);
        }

        /// <summary>
        /// Equality uses only SourceText, compared case-sensitively, so transactions that differ in
        /// any other field are equal.
        /// </summary>
        public Boolean Equals(GenericGlossaryTransactionStorage other)
        {
            if (this._SourceText != other._SourceText)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Hashes the lower-cased SourceText. Equal texts give equal hashes, while texts that
        /// differ only in case collide but are not equal. A null text hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (_SourceText == null)
            {
                return 0;
            }
            return _SourceText.ToLower().GetHashCode();
        }
        #endregion

        #region Operator overloads

        /// <summary>
        /// Both operators follow Equals, so they compare SourceText only.
        /// </summary>
        public static Boolean operator ==(GenericGlossaryTransactionStorage seg1, GenericGlossaryTransactionStorage seg2)
        {
            return seg1.Equals(seg2);
        }
        public static Boolean operator !=(GenericGlossaryTransactionStorage seg1, GenericGlossaryTransactionStorage seg2)
        {
            return !seg1.Equals(seg2);
        }
        #endregion
    }
    #endregion
}
