/*
 * Tests WebView2Interface by opening its window under a parent form and checking what that window
 * reports back. Show names the window, sets the message id for a user close, navigates under the
 * parent's handle and returns the newest WebViewForm. The test checks the title, the browser's
 * source and that dev tools and default context menus are off. It then checks that a close by the
 * user posts one message carrying the id, while CloseWebView disposes the window and posts
 * nothing.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WebView2Control;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 021's WebView2Interface with the run-time stand-ins of the WebView2 control and User32.
    /// </summary>
    public class WebViewTests
    {
        /// <summary>
        /// The test compares this count before and after each close, so posts made earlier in the
        /// run do not affect the result.
        /// </summary>
        [DllImport("User32.dll")]
        private static extern int PostedMessageCount();

        [DllImport("User32.dll")]
        private static extern int LastPostedMessage();

        private static WebViewForm Show(WebView2Interface web, Form parent)
        {
            web.SetTitle("Help page");
            web.SetUserClosedMsgID(4711);
            web.Navigate("http://127.0.0.1:1/help", parent.Handle);
            // The last open WebViewForm is taken as the one just opened, so Navigate must have
            // created it by the time it returns.
            return Application.OpenForms.OfType<WebViewForm>().Last();
        }

        [Fact]
        public void AWindowTheUserClosesTellsTheHostAndOneTheHostClosesDoesNot()
        {
            using (Form parent = new Form())
            {
                WebView2Interface web = new WebView2Interface();
                WebViewForm window = Show(web, parent);
                Assert.Equal("Help page", window.Text);
                var browser = (Microsoft.Web.WebView2.WinForms.WebView2)window.Controls.Find("webEdgeBrowser", true)[0];
                Assert.Equal("http://127.0.0.1:1/help", browser.Source.ToString());
                Assert.False(browser.CoreWebView2.Settings.AreDevToolsEnabled);
                Assert.False(browser.CoreWebView2.Settings.AreDefaultContextMenusEnabled);

                // Baseline for both closes below: the user close adds exactly one post, and the
                // host close adds none.
                int posted = PostedMessageCount();
                window.Close();
                Assert.Equal(posted + 1, PostedMessageCount());
                Assert.Equal(4711, LastPostedMessage());

                // The same WebView2Interface opens a second window, so the title and message id
                // set in Show apply to it as well.
                window = Show(web, parent);
                Assert.True(window.Visible);
                web.CloseWebView();
                Assert.True(window.IsDisposed);
                // Still posted + 1, so closing through CloseWebView posted no message.
                Assert.Equal(posted + 1, PostedMessageCount());
            }
        }
    }
}
