// Run-time stand-in for the WebView2 WinForms control (a browser engine can't run here): it shows
// the address it was given and raises CoreWebView2InitializationCompleted when Source is first set.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.WinForms
{
    public class CoreWebView2CreationProperties
    {
        public string UserDataFolder { get; set; }
    }

    public class WebView2 : Control, ISupportInitialize
    {
        private Uri source;

        public CoreWebView2CreationProperties CreationProperties { get; set; }

        public double ZoomFactor { get; set; } = 1.0;

        /// <summary>Null until initialization has completed.</summary>
        public CoreWebView2 CoreWebView2 { get; private set; }

        public event EventHandler<CoreWebView2InitializationCompletedEventArgs> CoreWebView2InitializationCompleted;

        public Uri Source
        {
            get => source;
            set
            {
                source = value;
                // Unlike the real WebView2, which initializes asynchronously and raises
                // CoreWebView2InitializationCompleted later, this stub creates CoreWebView2 and
                // raises the event synchronously during the first Source set, before any title is
                // assigned.
                if (CoreWebView2 == null)
                {
                    CoreWebView2 = new CoreWebView2();
                    CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs());
                }
                CoreWebView2.DocumentTitle = value?.ToString() ?? "";
                Invalidate();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            TextRenderer.DrawText(e.Graphics, source?.ToString() ?? "", Font, new Point(8, 8), Color.Black);
        }
    }
}
