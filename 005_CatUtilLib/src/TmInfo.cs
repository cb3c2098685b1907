/*
 * Gathers the TM language pairs the host adds, shows them in a modal display form, and keeps
 * whether help was clicked there so the host can ask after the dialog has closed.
 */
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CatUtilLib
{
    /// <summary>
    /// The TM info dialog the host calls: it collects the language pairs, then shows them.
    /// </summary>
    [ComVisible(true)]
    public class TmInfo : ITmInfo
    {
        private readonly Collection<TmLanguagePairShared> pairs = new Collection<TmLanguagePairShared>();
        private bool helpClicked;

        public void AddTmLanguagePair(TmLanguagePairShared tmLanguagePairShared)
        {
            pairs.Add(tmLanguagePairShared);
        }

        public bool ShowDialog()
        {
            using (TmInfoDisplayForm form = new TmInfoDisplayForm(pairs))
            {
                bool ok = form.ShowDialog() == DialogResult.OK;
                // Read before the using block disposes the form; until ShowDialog has run once,
                // UserAskedForHelp returns false.
                helpClicked = form.HelpClicked;
                return ok;
            }
        }

        public bool UserAskedForHelp()
        {
            return helpClicked;
        }
    }
}
