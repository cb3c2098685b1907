using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ActionCenter
{
   /// <summary>
   /// Interaction logic for DocumentViewer.xaml: the product manual held in a zip beside the exe,
   /// unpacked once and shown from its first HTML page. A missing zip shows a note instead.
   /// </summary>
   public partial class DocumentViewer : Page
   {
      public DocumentViewer(string zipFileName, bool oem)
      {
         InitializeComponent();

         string page = File.Exists(zipFileName) ? Unpack(zipFileName) : null;
         if (page == null)
         {
            webBrowser.Visibility = Visibility.Collapsed;
            textBlockMissing.Visibility = Visibility.Visible;
            textBlockMissing.Text = "The manual " + Path.GetFileName(zipFileName) + " is not installed.";
            return;
         }
         webBrowser.Navigate(new Uri(page));
      }

      /// <summary>
      /// Unpacks the manual into the temporary folder; its start page (index.htm(l) if there is
      /// one), or null when it holds no HTML page or can't be read.
      /// </summary>
      private static string Unpack(string zipFileName)
      {
         try
         {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(zipFileName));
            if (!Directory.Exists(folder))
               ZipFile.ExtractToDirectory(zipFileName, folder);
            string[] pages = Directory.GetFiles(folder, "*.htm*", SearchOption.AllDirectories);
            return pages.FirstOrDefault(p => Path.GetFileNameWithoutExtension(p).Equals("index", StringComparison.OrdinalIgnoreCase)) ?? pages.FirstOrDefault();
         }
         catch (Exception)
         {
            return null;
         }
      }
   }
}
