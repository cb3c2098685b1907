/*
 * Exposes a COM-visible way for a host program to open a web page in a separate browser form tied
 * to one of its windows. The class keeps a single WebViewForm and creates a new one when the old
 * one is gone, passing the stored user-closed message id on to it. Navigate shows the form
 * centered on screen, records the host handle as the target of the close message, then loads the
 * URL. CloseWebView marks the form finished before closing it, so that close is not reported as
 * one made by the user.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WebView2Control
{
    [ComVisible(true)]
    public interface IWebView2Interface
    {
        void Navigate(string szURL, System.IntPtr wndHandle);
        void SetTitle(string szURL);
        void SetUserClosedMsgID(int nUserClosedMsgID);
        void CloseWebView();
    }

    [ComVisible(true)]
    public class WebView2Interface : IWebView2Interface
    {
        /// <summary>
        /// Replaced in Navigate once closed and disposed, so anything set on the old form must be
        /// applied again.
        /// </summary>
        private WebViewForm m_WebViewForm;

        /// <summary>
        /// -1 means no id has been set; keeping it here lets a newly created form receive it again.
        /// </summary>
        private int m_nUserClosedMsgID;

        /// <summary>
        /// Only stored here; it reaches the form on the next Navigate call.
        /// </summary>
        private string m_szTitle;

        public WebView2Interface()
        {
            m_WebViewForm = new WebViewForm();
            m_nUserClosedMsgID = -1;
        }

        public void Navigate(string szURL, System.IntPtr wndHandle)
        {
            if (m_WebViewForm is null || m_WebViewForm.IsDisposed)
            {
                m_WebViewForm = new WebViewForm();

                // A new form starts with -1, so the id is copied over only when the host has
                // already set one.
                if (m_nUserClosedMsgID > -1)
                {
                    m_WebViewForm.SetUserClosedMsgID(m_nUserClosedMsgID);
                }
            }

            if ((m_szTitle != string.Empty) && (m_WebViewForm != null) && (!m_WebViewForm.IsDisposed))
            {
                m_WebViewForm.SetTitle(m_szTitle);
            }

            m_WebViewForm.StartPosition = FormStartPosition.CenterScreen;
            m_WebViewForm.Show(NativeWindow.FromHandle(wndHandle));
            // The same handle becomes the window that receives the user-closed message when the
            // form closes.
            m_WebViewForm.SetParentWindow(wndHandle);
            m_WebViewForm.Navigate(szURL);
        }

        public void SetUserClosedMsgID(int nUserClosedMsgID)
        {
            m_nUserClosedMsgID = nUserClosedMsgID;

            if ((m_WebViewForm != null) && (!m_WebViewForm.IsDisposed))
            {
                m_WebViewForm.SetUserClosedMsgID(m_nUserClosedMsgID);
            }
        }

        public void CloseWebView()
        {
            if ((m_WebViewForm != null) && (!m_WebViewForm.IsDisposed))
            {
                // Setting finished before Close keeps FormClosed from posting the user-closed
                // message for this host-initiated close.
                m_WebViewForm.SetFinished(true);                
                m_WebViewForm.Close();
            }
        }

        public void SetTitle(string szTitle)
        {
            m_szTitle = szTitle;
        }
    }
}
