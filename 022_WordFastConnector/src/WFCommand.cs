/*
 * Carries the status that the native WaitStatus call returns: FuncName names the command answered
 * and ErrCode its outcome, 1 meaning success and 0 with a matching FuncName meaning the reply is
 * still pending.
 */
namespace WordFastConnector
{
    struct WFCommand
    {
        private byte _ErrCode;
        private byte _FuncName;

        public byte ErrCode
        {
            get { return _ErrCode; }
            set { _ErrCode = value;}
        }

        public byte FuncName
        {
            get { return _FuncName; }
            set { _FuncName = value; }
        }
        
        private byte _FileType;

        public byte FileType
        {
            get { return _FileType; }
            set { _FileType = value; }
        }

        private byte _Other;

        public byte Other
        {
            get { return _Other; }
            set { _Other = value; }
        }
    }
}
