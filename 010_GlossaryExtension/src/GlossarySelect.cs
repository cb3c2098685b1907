using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GlossaryExtension
{
    /// <summary>
    /// dialog to select a Glossary Connector from a list of Glossary Connector names - useful where there is more than one Glossary Connector available for each installed Glossary
    /// </summary>
    public partial class GlossarySelect : Form
    {
        public string ConnectorSelection
        {
            get { return _ConnectorSelection; }
            set { _ConnectorSelection = value; }
        }
        /// <summary>
        /// Stays empty unless an item is selected when OK or double-click closes the dialog. The
        /// caller reads it after ShowDialog returns.
        /// </summary>
        string _ConnectorSelection = "";
        public List<String> glossaryConnectors = new List<String>();
        public List<Bitmap> glossaryImages = new List<Bitmap>();

        /// <summary>
        /// constructor for the dialog 
        /// </summary>
        public GlossarySelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// selecting the Glossary Connector and closing the dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, EventArgs e)
        {
            // assign the Glossary Connector selected and close the dialog
            if (glossaryListBox.SelectedItems.Count > 0)
            {
                _ConnectorSelection = glossaryListBox.SelectedItems[0].Text;
            }
            this.Close();
        }

        /// <summary>
        /// cancel the Glossary Connector selection and close the dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Load the listview with Glossary Connector names and images
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GlossarySelect_Load(object sender, EventArgs e)
        {
            // Names and images are paired by index. A null image (no Connector.bmp) or a missing
            // image entry throws here, so that connector and every one after it are left out of
            // the list.
            for (int i = 0; i < glossaryConnectors.Count; i++)
            {
                try
                {
                    connectorImageList.Images.Add(glossaryImages[i]);
                    // Image index i is valid because the image was added just before. When that
                    // add fails, this item is skipped too.
                    glossaryListBox.Items.Add(glossaryConnectors[i].ToString(), i);
                }
                catch (SystemException)
                {
                    // break if any error is thrown
                    break;
                }
            }
        }

        /// <summary>
        /// listview double click event 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void glossaryListBox_DoubleClick(object sender, EventArgs e)
        {
            if (glossaryListBox.SelectedItems.Count > 0)
            {
                _ConnectorSelection = glossaryListBox.SelectedItems[0].Text;
            }
            this.Close();
        }
    }
}
