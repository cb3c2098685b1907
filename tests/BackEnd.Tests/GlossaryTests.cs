/*
 * Tests how the glossary front end finds, loads and calls a connector from the plug-in folder
 * under PUBLIC. Call stamps the transaction type and sub-task on the storage and passes it to
 * Process by ref, so each step sees what earlier steps set, such as the connection string and the
 * connected flag. Most tests point PUBLIC at the build's folder. The picker test instead builds a
 * temporary folder tree. Dispose restores PUBLIC and removes that tree after each test.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using GlossaryExtension;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 010's GlossaryPrivate with the stand-in glossary connector deployed.
    /// </summary>
    public class GlossaryTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own unique
        /// folder path.
        /// </summary>
        private readonly string otherPublic = Path.Combine(Path.GetTempPath(), "backend-glossary-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Deployment.Use();
            if (Directory.Exists(otherPublic))
            {
                Directory.Delete(otherPublic, true);
            }
        }

        private static GenericGlossaryTransactionStorage Call(GlossaryPrivate glossary, GenericGlossaryTransactionStorage storage, GenericGlossarySubTaskType subType)
        {
            storage.TransactType = GlossaryExtensionType.GenericGlossary;
            storage.TransactSubType = (int)subType;
            glossary.Process(ref storage);
            return storage;
        }

        [Fact]
        public void LooksUpTheTermsOfASearchString()
        {
            Deployment.Use();
            GlossaryPrivate glossary = new GlossaryPrivate();
            GenericGlossaryTransactionStorage storage = Call(glossary, new GenericGlossaryTransactionStorage(), GenericGlossarySubTaskType.CreateGlossaryConnection);
            // Until Initialize has loaded a connector, requests are not handled.
            Assert.False(storage.OperationHandled);

            Assert.True(glossary.Initialize(GlossaryExtensionType.GenericGlossary, "TabGlossary"));
            // The connection string is the path of a tab-separated glossary file in the
            // repository's stubs folder.
            storage.ConnectionString = Path.Combine(Deployment.RepoRoot, "stubs", "Glossary", "glossary.tsv");
            storage = Call(glossary, storage, GenericGlossarySubTaskType.CreateNewGlossaryConnection);
            Assert.True(storage.OperationHandled && storage.Connected);
            storage = Call(glossary, storage, GenericGlossarySubTaskType.CreateGlossaryConnection);
            storage.SearchString = "Save the file";
            storage = Call(glossary, storage, GenericGlossarySubTaskType.GetGlossaryHitsCount);
            // "Save the file" yields two hits. TranslationNumber 1 picks the second, "save" to
            // "enregistrer".
            Assert.Equal(2, storage.TranslationCount);
            storage.TranslationNumber = 1;
            storage = Call(glossary, storage, GenericGlossarySubTaskType.GetGlossaryHit);
            Assert.True(storage.OperationHandled);
            Assert.Equal("save", storage.SourceText);
            Assert.Equal("enregistrer", storage.TargetText);
        }

        [Fact]
        public void ConfigureLeavesTheConnectorLoaded()
        {
            Deployment.Use();
            GlossaryPrivate glossary = new GlossaryPrivate();
            // Configure alone leaves a connector loaded, so the Process call below is handled
            // without calling Initialize.
            glossary.Configure(GlossaryExtensionType.GenericGlossary);
            GenericGlossaryTransactionStorage storage = new GenericGlossaryTransactionStorage();
            storage.ConnectionString = Path.Combine(Deployment.RepoRoot, "stubs", "Glossary", "glossary.tsv");
            storage = Call(glossary, storage, GenericGlossarySubTaskType.CreateNewGlossaryConnection);
            Assert.True(storage.OperationHandled);
        }

        [Fact]
        public void TheUserPicksWhenTwoConnectorsAreDeployed()
        {
            string plugins = Path.Combine(otherPublic, "Fernwood Labs", "Catalyst 2023", "Plugin");
            Directory.CreateDirectory(plugins);
            string deployed = Path.Combine(Deployment.Public, "Fernwood Labs", "Catalyst 2023", "Plugin", "TabGlossary.dll");
            // Two copies of the deployed connector under different file names give two titled
            // candidates.
            File.Copy(deployed, Path.Combine(plugins, "TabGlossary.dll"));
            File.Copy(deployed, Path.Combine(plugins, "TabGlossaryCopy.dll"));
            // A connector in an assembly without title or description is passed over.
            AssemblyBuilder untitled = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Untitled"), AssemblyBuilderAccess.Save, plugins);
            // The type carries only the connector attribute. Save writes Untitled.dll into the
            // plug-in folder given as the assembly's directory, so the folder holds three
            // assemblies while the list shows two.
            TypeBuilder connector = untitled.DefineDynamicModule("Untitled", "Untitled.dll").DefineType("Untitled.Connector", TypeAttributes.Public);
            connector.SetCustomAttribute(new CustomAttributeBuilder(typeof(GlossaryExtensionAttribute).GetConstructor(new[] { typeof(GlossaryExtensionType) }), new object[] { GlossaryExtensionType.GenericGlossary }));
            connector.CreateType();
            untitled.Save("Untitled.dll");
            // PUBLIC is switched only once the folder is complete. Dispose switches it back.
            Deployment.Use(otherPublic);
            GlossaryPrivate glossary = new GlossaryPrivate();
            int listed = 0;
            bool loaded = false;
            // With an empty name, Initialize shows a list to choose from. The handler records the
            // list's size, selects the first entry and presses OK, after which Initialize returns
            // true.
            Stand.WithDialogs(() => loaded = glossary.Initialize(GlossaryExtensionType.GenericGlossary, ""), dialog =>
            {
                ListView list = (ListView)dialog.Controls.Find("glossaryListBox", true)[0];
                listed = list.Items.Count;
                list.Items[0].Selected = true;
                dialog.Press("okButton");
            });
            Assert.Equal(2, listed);
            Assert.True(loaded);
        }
    }
}
