/*
 * Drives 005_CatUtilLib's TBX loader, thumbnail album, TM info dialog and glossary pair editor
 * through ref parameters and bool results. Input files come from the data folder beside the test
 * assembly. The dialog tests give Stand.WithDialogs two things: a call that shows the dialog, and
 * a callback that edits its controls and presses a named button. The tests then read the results
 * back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CatUtilLib;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 005_CatUtilLib through the classes the host calls.
    /// </summary>
    public class CatUtilLibTests
    {
        private static string Data(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);

        /// <summary>
        /// Reads the count with GetPairsCount, then fetches each row from 0 to count-1 with
        /// GetTbxTerms; a row holds a source term and its target.
        /// </summary>
        private static string[][] Rows(TbxLoader tbx)
        {
            int count = 0;
            tbx.GetPairsCount(ref count);
            return Enumerable.Range(0, count).Select(i => { string[] terms = null; tbx.GetTbxTerms(i, ref terms); return terms; }).ToArray();
        }

        [Fact]
        public void LoadsTbx2WithSynonymsAndWithoutBlacklistedTermsAndTbx3()
        {
            TbxLoader tbx = new TbxLoader();
            Assert.True(tbx.Load(Data("terms2.tbx")));
            string[] languages = null;
            tbx.GetTbxLanguages(ref languages);
            Assert.Equal(new[] { "en-us", "fr-fr" }, languages);
            string[][] rows = Rows(tbx);
            Assert.Equal(new[] { "file", "fichier" }, rows[0]);
            // A source with two targets gives one row per target, and a term with no target keeps
            // a null in the second slot.
            Assert.Equal(new[] { "folder", "dossier" }, rows[1]);
            Assert.Equal(new[] { "folder", "répertoire" }, rows[2]);
            Assert.Equal("save", rows[3][0]);
            Assert.Null(rows[3][1]);

            // The same loader reads another file.
            Assert.True(tbx.Load(Data("terms3.tbx")));
            // Loading again replaces the earlier rows: only the one row of terms3.tbx is left.
            Assert.Equal(new[] { "window", "Fenster" }, Rows(tbx).Single());
        }

        [Fact]
        public void TheAlbumCachesFiltersAndReportsTheClickedImage()
        {
            using (ThumbnailsInterface album = new ThumbnailsInterface())
            {
                IntPtr handle = IntPtr.Zero;
                Assert.True(album.CreateForm(ref handle));
                Assert.False(album.ThumbAlreadyCached(1, "photo1.jpg", "Bitmap", "app.rc", 10));
                Assert.True(album.CacheImage(File.ReadAllBytes(Data("photo1.jpg")), 1, 100, "photo1.jpg", "Bitmap", "app.rc", 10));
                Assert.True(album.CacheImage(File.ReadAllBytes(Data("photo2.jpg")), 2, 200, "photo2.jpg", "Bitmap", "app.rc", 20));
                Assert.True(album.ThumbAlreadyCached(1, "photo1.jpg", "Bitmap", "app.rc", 10));
                // The cache match takes the resource file into account, so the same image under
                // other.rc counts as not cached.
                Assert.False(album.ThumbAlreadyCached(1, "photo1.jpg", "Bitmap", "other.rc", 10));

                Form window = (Form)Control.FromHandle(handle);
                ImageControl[] before = window.Controls.OfType<ImageControl>().ToArray();
                // Filtering on 200 and app.rc disposes every control shown and rebuilds only the
                // images cached with 200, so just photo2.jpg remains.
                album.FilterOnResourceLocation(200, "app.rc");
                Assert.All(before, control => Assert.True(control.IsDisposed));
                ImageControl shown = window.Controls.OfType<ImageControl>().Single();
                Assert.Equal("photo2.jpg", shown.DialogText);

                // OnClick is protected, so it is called by reflection to click the image without a
                // message loop. The album then reports the 2, the 20 and the name that the image
                // was cached with.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(shown, new object[] { EventArgs.Empty });
                int location = 0, segment = 0;
                string text = "";
                Assert.True(album.ImageClickedByUser(ref location, ref segment, ref text));
                Assert.Equal(2, location);
                Assert.Equal(20, segment);
                Assert.Equal("photo2.jpg", text);
                // A click is reported once: the next call returns false.
                Assert.False(album.ImageClickedByUser(ref location, ref segment, ref text));

                // Zero and null show both cached images again.
                album.FilterOnResourceLocation(0, null);
                before = window.Controls.OfType<ImageControl>().ToArray();
                Assert.Equal(2, before.Length);
                album.ClearImagesFromForm();
                Assert.All(before, control => Assert.True(control.IsDisposed));
            }
        }

        [Fact]
        public void TmInfoShowsThePairsAndReportsOk()
        {
            TmInfo info = new TmInfo();
            info.AddTmLanguagePair(new TmLanguagePairShared { _File = "General.tm", _Source = "en-US", _Target = "fr-FR" });
            info.AddTmLanguagePair(new TmLanguagePairShared { _File = "General.tm", _Source = "en-US", _Target = "de-DE" });
            int files = 0;
            bool ok = false;
            Stand.WithDialogs(() => ok = info.ShowDialog(), dialog =>
            {
                // Both pairs share General.tm, so the tree holds one file node.
                files = ((TreeView)dialog.Controls.Find("TmInfoDataTreeView", true)[0]).Nodes.Count;
                dialog.Press("Ok_Button");
            });
            Assert.True(ok);
            Assert.Equal(1, files);
            Assert.False(info.UserAskedForHelp());
        }

        [Fact]
        public void AnEditedPairIsReadBackAndCancelKeepsThem()
        {
            SuppGlossEdit edit = new SuppGlossEdit();
            edit.AddGlosssWordPair(new GlossWordPairShared { _Source = "file", _Target = "fichier" });
            edit.AddGlosssWordPair(new GlossWordPairShared { _Source = "folder", _Target = "classeur" });
            bool cancelled = true;
            Stand.WithDialogs(() => edit.ShowDialog(ref cancelled), dialog =>
            {
                ((DataGridView)dialog.Controls.Find("pairGrid", true)[0]).Rows[1].Cells[1].Value = "dossier";
                dialog.Press("okButton");
            });
            Assert.False(cancelled);
            GlossWordPairShared pair = new GlossWordPairShared();
            // GetFirstEditResult yields the first pair and each GetEditResult the next one. With
            // two pairs the third read returns false, and the second read carries the edited
            // target.
            Assert.True(edit.GetFirstEditResult(ref pair));
            Assert.True(edit.GetEditResult(ref pair));
            Assert.Equal("dossier", pair._Target);
            Assert.False(edit.GetEditResult(ref pair));

            Stand.WithDialogs(() => edit.ShowDialog(ref cancelled), dialog =>
            {
                ((DataGridView)dialog.Controls.Find("pairGrid", true)[0]).Rows[0].Cells[1].Value = "document";
                // Cancel discards the grid edit: cancelled is set and the first pair keeps
                // fichier.
                dialog.Press("cancelButton");
            });
            Assert.True(cancelled);
            Assert.True(edit.GetFirstEditResult(ref pair));
            Assert.Equal("fichier", pair._Target);
        }
    }
}
