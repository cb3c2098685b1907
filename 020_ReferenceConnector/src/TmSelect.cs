using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ReferenceConnector
{
    /// <summary>
    /// dialog to select a Reference Connector from the TM and MT connector titles found in the plugin folder
    /// </summary>
    public partial class TmSelect : Form
    {
        /// <summary>
        /// The title of the connector picked; stays empty unless an item is selected when OK or
        /// double-click closes the dialog.
        /// </summary>
        public string ConnectorSelection { get; set; } = "";

        public List<string> tmConnectors = new List<string>();
        public List<string> mtConnectors = new List<string>();
        /// <summary>
        /// Paired with the titles by index; an entry is null when a connector embeds no Connector.bmp.
        /// </summary>
        public List<Bitmap> tmImages = new List<Bitmap>();
        public List<Bitmap> mtImages = new List<Bitmap>();

        public TmSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load the listview with the TM connectors, then the MT connectors
        /// </summary>
        private void TmSelect_Load(object sender, EventArgs e)
        {
            AddConnectors(tmConnectors, tmImages);
            AddConnectors(mtConnectors, mtImages);
        }

        private void AddConnectors(List<string> titles, List<Bitmap> images)
        {
            for (int i = 0; i < titles.Count; i++)
            {
                Bitmap image = i < images.Count ? images[i] : null;
                if (image == null)
                {
                    connectorListBox.Items.Add(titles[i]);
                    continue;
                }
                connectorImageList.Images.Add(image);
                connectorListBox.Items.Add(titles[i], connectorImageList.Images.Count - 1);
            }
        }

        /// <summary>
        /// selecting the connector and closing the dialog
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (connectorListBox.SelectedItems.Count > 0)
            {
                ConnectorSelection = connectorListBox.SelectedItems[0].Text;
            }
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
