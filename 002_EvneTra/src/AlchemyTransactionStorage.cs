using System;
using System.Runtime.InteropServices;

namespace EvneTra
{
    /// <summary>
    /// The transaction AlchemyPrivate hands to its plug-ins: 013's InternalEventAPITransactionStorage
    /// under its older name, with the members AlchemyPrivate uses.
    /// </summary>
    [Serializable()]
    [ComVisible(true)]
    public struct AlchemyTransactionStorage
    {
        private EvneTraType _transactType;
        private int _transactSubType;

        public EvneTraType TransactType
        {
            get { return _transactType; }
            set { _transactType = value; }
        }

        public int TransactSubType
        {
            get { return _transactSubType; }
            set { _transactSubType = value; }
        }
    }

    /// <summary>
    /// The command AlchemyPrivate hands to its plug-ins: 013's AlchemyInternalCommandArray under
    /// its older name, with the members AlchemyPrivate uses.
    /// </summary>
    [Serializable()]
    [ComVisible(true)]
    public struct AlchemyCommandArray
    {
        private EvneTraType _transactType;

        public EvneTraType TransactType
        {
            get { return _transactType; }
            set { _transactType = value; }
        }
    }

    /// <summary>
    /// This interface defines an online validation extension, as 013 declares it.
    /// </summary>
    public interface IOnlineValidation2 : IValidation2, IBase
    {
    }
}
