// Stand-in for Interop.WFRelayWrap, the COM wrapper through which 022_WordFastConnector reads the
// relay's replies: it reads the last reply from the relay stand-in (stubs/WfRelay).
using System;
using System.Runtime.InteropServices;

namespace Interop.WFRelayWrap
{
    public class WFRelayWrapperClass
    {
        [DllImport("WfRelay.dll", ExactSpelling = true)]
        private static extern IntPtr LastReply();

        /// <summary>
        /// The server's reply to the last command the relay ran, as a string.
        /// </summary>
        public object GetReplyFromServer(ref decimal J)
        {
            return Marshal.PtrToStringAnsi(LastReply());
        }
    }
}
