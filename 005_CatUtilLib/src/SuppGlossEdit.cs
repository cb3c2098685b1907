/*
 * Collects glossary pairs from the host one call at a time and shows them in a two-column grid in
 * a modal dialog built in code. On OK the edited cells are written back over the stored pairs row
 * by row. The host then reads the results through a cursor: GetFirstEditResult rewinds it and
 * returns the first pair, and GetEditResult hands out one pair per call until the list runs out.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CatUtilLib
{
    /// <summary>
    /// The glossary-edit dialog the host calls: a grid of the pairs it was given, source and
    /// target, edited in place; the host walks the edited pairs afterwards.
    /// </summary>
    [ComVisible(true)]
    public class SuppGlossEdit : ISuppGlossEdit
    {
        private readonly List<GlossWordPairShared> pairs = new List<GlossWordPairShared>();
        private int next;

        public void AddGlosssWordPair(GlossWordPairShared GlossWordPairToAdd)
        {
            pairs.Add(GlossWordPairToAdd);
        }

        public bool ShowDialog(ref bool bCancelled)
        {
            using (Form form = new Form())
            {
                // With adding rows off, the grid has exactly one row per stored pair, so row i
                // still matches pairs[i] when the edits are written back.
                DataGridView grid = new DataGridView { Name = "pairGrid", Location = new Point(12, 12), Size = new Size(460, 260), AllowUserToAddRows = false };
                grid.Columns.Add("Source", "Source");
                grid.Columns.Add("Target", "Target");
                grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                foreach (GlossWordPairShared pair in pairs)
                {
                    grid.Rows.Add(pair._Source, pair._Target);
                }
                Button ok = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(316, 284), Size = new Size(75, 23) };
                Button cancel = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(397, 284), Size = new Size(75, 23) };
                form.Controls.AddRange(new Control[] { grid, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.ClientSize = new Size(484, 319);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Text = "Edit Glossary Entries";
                // Cancel, Escape and the window's close box all give a result other than OK, so
                // each counts as cancelled and the stored pairs stay as they were.
                bCancelled = form.ShowDialog() != DialogResult.OK;
                if (!bCancelled)
                {
                    // Commits a cell still in edit, so text typed without leaving the cell becomes
                    // part of the result.
                    grid.EndEdit();
                    for (int i = 0; i < pairs.Count; i++)
                    {
                        pairs[i] = new GlossWordPairShared { _Source = (string)grid.Rows[i].Cells[0].Value, _Target = (string)grid.Rows[i].Cells[1].Value };
                    }
                }
                return !bCancelled;
            }
        }

        public bool GetFirstEditResult(ref GlossWordPairShared GlossWordPairToAdd)
        {
            next = 0;
            return GetEditResult(ref GlossWordPairToAdd);
        }

        public bool GetEditResult(ref GlossWordPairShared GlossWordPairToAdd)
        {
            // Once every pair has been handed out, each further call returns false and leaves the
            // argument unchanged; with no pairs, the first call already returns false.
            if (next >= pairs.Count)
            {
                return false;
            }
            GlossWordPairToAdd = pairs[next++];
            return true;
        }
    }
}
