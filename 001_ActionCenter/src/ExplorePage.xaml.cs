/*
 * Shows one tab per installed converter, and each tab's button launches the matching explorer
 * program. The constructor removes the tabs of missing converters, so a visible tab index can
 * differ from the fixed order Word 0, Excel 1, HTML 2. ActivateTab turns a converter name into a
 * visible index. The selection handler turns the visible index back into the fixed order before
 * raising TabChanged.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace ActionCenter
{
    /// <summary>
    /// Interaction logic for ExplorePage.xaml
    /// </summary>
    public partial class ExplorePage : Page
    {
        public ExplorePage(bool a_wordInstalled, bool a_excelInstalled, bool a_htmlInstalled)
        {
            wordInstalled = a_wordInstalled;
            excelInstalled = a_excelInstalled;
            htmlInstalled = a_htmlInstalled;

            InitializeComponent();

            // Tabs are removed from the highest index down, so each RemoveAt still reaches its
            // intended tab. Removing index 0 first would shift Excel and HTML one place left.
            if (!htmlInstalled)
                tabControl.Items.RemoveAt(2);
            if (!excelInstalled)
                tabControl.Items.RemoveAt(1);
            if (!wordInstalled)
                tabControl.Items.RemoveAt(0);
        }

        private bool wordInstalled;
        private bool excelInstalled;
        private bool htmlInstalled;

        /// <summary>
        /// Starts the Word explorer executable from the entry assembly's folder. Any exception from
        /// the lookup or the launch is swallowed, so the page stays as it was. The Excel and HTML
        /// handlers work the same way.
        /// </summary>
        private void buttonWord_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string path = Assembly.GetEntryAssembly().Location;
                path = Path.GetDirectoryName(path);
                string exePath = Path.Combine(path, @"PDF2WordExplorer.exe");
                Process.Start(exePath);
            }
            catch
            {
            }
        }

        private void buttonExcel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string path = Assembly.GetEntryAssembly().Location;
                path = Path.GetDirectoryName(path);
                string exePath = Path.Combine(path, @"PDF2ExcelExplorer.exe");
                Process.Start(exePath);
            }
            catch
            {
            }
        }

        private void buttonHTML_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string path = Assembly.GetEntryAssembly().Location;
                path = Path.GetDirectoryName(path);
                string exePath = Path.Combine(path, @"PDF2HTMLExplorer.exe");
                Process.Start(exePath);
            }
            catch
            {
            }
        }

        public delegate void TabChangedEvent(int index);
        public event TabChangedEvent TabChanged;

        public void ActivateTab(string name)
        {
            switch (name)
            {
                case "Word": tabControl.SelectedIndex = 0; break;
                // Excel follows Word, so it moves up when the Word tab was removed.
                case "Excel": tabControl.SelectedIndex = wordInstalled ? 1 : 0; break;
                // When HTML is present it is always the last tab, whatever was removed before it.
                case "HTML": tabControl.SelectedIndex = tabControl.Items.Count - 1; break;
            }
        }

        public void FireTabChanged()
        {
            // The handler ignores its arguments, so passing nulls is fine.
            tabControl_SelectionChanged(null, null);
        }

        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TabChanged != null)
            {
                int actualItem = tabControl.SelectedIndex;
                // Example: with Word missing, visible 0 becomes 1 (Excel). With Word and Excel
                // both missing, visible 0 becomes 1 and then 2 (HTML). With only Excel missing,
                // visible 1 becomes 2, and visible 0 stays 0.
                if (!wordInstalled) actualItem++;
                if (!excelInstalled && actualItem >= 1) actualItem++;
                TabChanged(actualItem);
            }
        }
    }
}
