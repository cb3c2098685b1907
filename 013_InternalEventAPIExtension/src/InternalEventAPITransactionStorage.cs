/*
 * Two COM-visible, serializable structs carry data between the host and plugins.
 * InternalEventAPITransactionStorage carries one transaction or batch entry, and
 * AlchemyInternalCommandArray carries command, menu and parent-window calls. Each is plain private
 * fields behind get and set properties. Being structs, they are copied on assignment and reach
 * plugins by ref, so a plugin's writes flow back to the caller. Equality is deliberately narrow: a
 * transaction compares only SourceText and a command array only TransactType, and == and != both
 * go through Equals. The MarshalAs attributes make string fields cross COM as BSTRs and string
 * arrays as SAFEARRAYs.
 */
using System;
using System.Runtime.InteropServices;

namespace InternalEventAPIExtension
{
    /// <summary>
    /// Used to hold our information in out batch.
    /// </summary>
    /// 
    [Serializable()]    
    [ComVisible(true)]
    public struct InternalEventAPITransactionStorage
    {

        /// <summary>
        /// Always set
        /// </summary>
        private InternalEventType _transactType;

        /// <summary>
        /// Always Set
        /// </summary>
        private int _transactSubType;

        /// <summary>
        /// This will come back for pseudo
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray)]
        private string[] _ReturnArray;

        private bool _HasFeedback ;

        /// <summary>
        /// These will either come back or be passed to a plugin
        /// </summary>
        [MarshalAs(UnmanagedType.SafeArray)]
        private string[] _FeedbackArray;

        /// <summary>
        /// Sent for insert and extract for tracking and setting join characters from base.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _StringId;        

        /// <summary>
        /// Always set
        /// </summary>
        private int _SegIndex;        
        
        /// <summary>
        /// Always set
        /// </summary>
        private int _ID;        

        /// <summary>
        /// Set for Validate, Pseudo
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _SourceText;        

        /// <summary>
        /// Set for Validate, Pseudo
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _TargetText;                

        /// <summary>
        /// Set for Validate, Pseudo
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _SourceLanguage;                

        /// <summary>
        /// Set for  Validate, Pseudo
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _TargetLanguage;                

        /// <summary>
        /// Set for  Validate, Pseudo
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _MemoText;                

        /// <summary>
        /// Set for  Validate, Pseudo
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _ContextLink;        

        /// <summary>
        /// Set for FileIO:Insert/Extract
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _FileName;        

        /// <summary>
        /// Set for FileIO:Insert/Extract
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _NewFileName;                

        /// <summary>
        /// Set for  Validate, Pseudo
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _ParentDescription;                        

        [MarshalAs(UnmanagedType.BStr)]
        private string _ParentName;                        

        private int _MaxStringLength;

        private int _Status;

        private int _EventId;        
        
        private int _EventSubId;        

        private string _EventString;
        
        #region extra things
        /// <summary>
        /// These fields are read and written only through their properties. InternalEvent never
        /// touches them, so their meaning is agreed between the host and the plugin.
        /// </summary>
        private int miscIdentifier;

        private int miscSubId;

        private string miscString;

        private string miscString2;

		private bool miscInt;

		private bool miscInt2;

        private bool miscBool;

        private bool miscBool2;

        [MarshalAs(UnmanagedType.SafeArray)]
        private string[] miscArray;
         
        #endregion

        public int MiscIdentifier
        {
            get { return miscIdentifier; }
            set { miscIdentifier = value; }
        }

        public int MiscSubId
        {
            get { return miscSubId; }
            set { miscSubId = value; }
        }

        public string MiscString
        {
            get { return miscString; }
            set { miscString = value; }
        }

        public string MiscString2
        {
            get { return miscString2; }
            set { miscString2 = value; }
        }

        public bool MiscInt
        {
            get { return miscInt; }
            set { miscInt= value; }
        }

        public bool MiscInt2
        {
            get { return miscInt2; }
            set { miscInt2 = value; }
        }
        
        public bool MiscBool
        {
            get { return miscBool; }
            set { miscBool = value; }
        }
        
        public bool MiscBool2
        {
            get { return miscBool2; }
            set { miscBool2 = value; }
        }

        public string[] MiscArray
        {
            get { return miscArray; }
            set { miscArray = value; }
        }



        /// <summary>
        /// InternalEvent reads only this and TransactSubType from a transaction when deciding which
        /// plugin method runs.
        /// </summary>
        public InternalEventType TransactType
        {
            get { return _transactType; }
            set { _transactType = value; }
        }

        /// <summary>
        /// Stored as an int so that one field can hold the value of whichever subtask enum matches
        /// TransactType. For example, 1 means OnExtract under FileIO but OnShutdown under Event.
        /// </summary>
        public int TransactSubType
        {
            get { return _transactSubType; }
            set { _transactSubType = value; }
        }

        public string StringId
        {
            get { return _StringId; }
            set { _StringId = value; }
        }

        /// <summary>
        /// Exposes the _SegIndex field under the name Index.
        /// </summary>
        public int Index
        {
            get { return _SegIndex; }
            set { _SegIndex = value;}
        }

        /// <summary>
        /// Exposes the _ID field under the name NumericId.
        /// </summary>
        public int NumericId
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string SourceText
        {
            get { return _SourceText; }
            set { _SourceText = value; }
        }

        public string TargetText
        {
            get { return _TargetText; }
            set { _TargetText = value; }
        }

        public string SourceLanguage
        {
            get { return _SourceLanguage; }
            set { _SourceLanguage = value; }
        }

        public string TargetLanguage
        {
            get { return _TargetLanguage; }
            set { _TargetLanguage = value; }
        }

        public string MemoText
        {
            get { return _MemoText; }
            set { _MemoText = value; }
        }

        public string ContextLink
        {
            get { return _ContextLink; }
            set { _ContextLink = value; }
        }
        
        public int MaxStringLength
        {
            get { return _MaxStringLength; }
            set { _MaxStringLength = value; }
        }

        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        public string NewFileName
        {
            get { return _NewFileName; }
            set { _NewFileName = value; }
        }

        public string ParentName
        {
            get {return _ParentName;}
            set { _ParentName = value; }
        }

        public string ParentDescription
        {
            get { return _ParentDescription; }
            set { _ParentDescription = value; }
        }

        public string[] ReturnArray
        {
            get { return _ReturnArray; }
            set { _ReturnArray = value; }
        }

        public bool HasFeedback
        {
            get { return _HasFeedback; }
            set { _HasFeedback = value; }
        }

        public string[] FeedbackArray
        {
            get { return _FeedbackArray; }
            set { _FeedbackArray= value; }
        }

        public int EventId
        {
            get { return _EventId; }
            set { _EventId = value; }
        }
        
        public int EventSubId
        {
            get { return _EventSubId; }
            set { _EventSubId = value; }
        }
        
        public string EventString
        {
            get { return _EventString; }
            set { _EventString = value; }
        }

        /// <summary>
        /// Null and boxed values of any other type give false; a boxed
        /// InternalEventAPITransactionStorage is unboxed and compared through the typed overload.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            if (obj is InternalEventAPITransactionStorage == false)
            {
                return false;
            }

            return this.Equals((InternalEventAPITransactionStorage)obj);
        }

        /// <summary>
        /// Two transactions are equal when their SourceText strings match exactly, using an
        /// ordinal, case-sensitive comparison. Every other field, including TransactType and the
        /// IDs, is ignored, and two entries whose SourceText is null are equal.
        /// </summary>
        public Boolean Equals(InternalEventAPITransactionStorage other)
        {

            if (this._SourceText != other._SourceText)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hashes the lower-cased SourceText, and null text gives 0. Texts that are Equal are
        /// identical, so they always share a hash. "Hello" and "HELLO" also share a hash without
        /// being Equal, which hash-based collections allow.
        /// </summary>
        public override int GetHashCode()
        {
            if (this._SourceText == null)
            {
                return 0;
            }

            return this._SourceText.ToLower().GetHashCode();
        }

        /// <summary>
        /// The operator gives value equality through Equals, so it too compares SourceText alone.
        /// </summary>
        public static bool operator ==(InternalEventAPITransactionStorage segment, InternalEventAPITransactionStorage segmentToCompare)
        {
            return segment.Equals(segmentToCompare);
        }

        public static bool operator !=(InternalEventAPITransactionStorage segment, InternalEventAPITransactionStorage segmentToCompare)
        {
            return !segment.Equals(segmentToCompare);
        }
    }

    /// <summary>
    /// Used to hold our information in out batch.
    /// </summary>
    /// 
    [Serializable()]
    [ComVisible(true)]
    public struct AlchemyInternalCommandArray
    {
        /// <summary>
        /// Always set
        /// </summary>
        private InternalEventType _transactType;

        /// <summary>
        /// Always Set
        /// </summary>
        private int _transactSubType;

        /// <summary>
        /// Menu action Id
        /// </summary>
        private int _MenuActionId;

        /// <summary>
        /// Parent Window
        /// </summary>
        private int _ParentWindow;

        /// <summary>
        /// This will come back for pseudo
        /// </summary>
        private bool _HasCommand;

        /// <summary>
        /// This will come back for pseudo
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        private string _ExecuteCommand;

        public int MenuActionId
        {
            get { return _MenuActionId; }
            set { _MenuActionId = value; }
        }

        public int ParentWindow
        {
            get { return _ParentWindow; }
            set { _ParentWindow = value; }
        }

        /// <summary>
        /// For command arrays, InternalEvent routes on this value alone and never consults
        /// TransactSubType.
        /// </summary>
        public InternalEventType TransactType
        {
            get { return _transactType; }
            set { _transactType = value; }
        }

        public int TransactSubType
        {
            get { return _transactSubType; }
            set { _transactSubType = value; }
        }

        public bool HasCommand
        {
            get { return _HasCommand; }
            set { _HasCommand = value; }
        }

        public string ExecuteCommand
        {
            get { return _ExecuteCommand; }
            set { _ExecuteCommand = value; }
        }

        public override Boolean Equals(Object obj)
        {
            if (obj is AlchemyInternalCommandArray == false)
            {
                return false;
            }

            return this.Equals((AlchemyInternalCommandArray)obj);
        }

        /// <summary>
        /// Command arrays are equal when their TransactType matches; MenuActionId, ParentWindow,
        /// HasCommand and ExecuteCommand don't count.
        /// </summary>
        public Boolean Equals(AlchemyInternalCommandArray other)
        {

            if (!this._transactType.Equals(other._transactType))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the enum's own hash, which agrees with equality based on TransactType alone.
        /// </summary>
        public override int GetHashCode()
        {
            return this._transactType.GetHashCode();
        }

        public static bool operator ==(AlchemyInternalCommandArray commands, AlchemyInternalCommandArray commandsToCompare)
        {
            return commands.Equals(commandsToCompare);
        }

        public static bool operator !=(AlchemyInternalCommandArray commands, AlchemyInternalCommandArray commandsToCompare)
        {
            return !commands.Equals(commandsToCompare);
        }
    }
}
