/*
 * Tests ReferenceExtensionPrivate and PluginHelpers before any connector call, pointing Deployment
 * at an empty temp folder and restoring the default deployment in Dispose. A second class checks
 * how Stand.Load resolves a class name, identifier or title to a connector class. It also checks
 * how a list dialog chooses one when the name is null.
 */
using System;
using System.IO;
using ReferenceConnector;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// What 020's loader does before any connector is involved.
    /// </summary>
    public class ReferenceConnectorTests : IDisposable
    {
        /// <summary>
        /// Not created by the constructor; tests create it only when they need it, which is why
        /// Dispose checks that it exists before deleting.
        /// </summary>
        private readonly string emptyPublic = Path.Combine(Path.GetTempPath(), "backend-empty-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Deployment.Use();
            if (Directory.Exists(emptyPublic))
            {
                Directory.Delete(emptyPublic, true);
            }
        }

        [Fact]
        public void PluginDirectoryIsUnderTheCommonDesktopsParent()
        {
            Deployment.Use(emptyPublic);
            // With an empty deployment root the plug-in folder is not found, and null comes back
            // instead of a path.
            Assert.Null(PluginHelpers.GetPluginDirectory());
            string plugins = Path.Combine(emptyPublic, "Contoso Labs", "Catalyst 2023", "Plugin");
            Directory.CreateDirectory(plugins);
            // The returned path is turned to forward slashes before it is compared.
            Assert.Equal(plugins, PluginHelpers.GetPluginDirectory().Replace('\\', '/'));
        }

        [Fact]
        public void NothingIsLoadedFromAnEmptyOrMissingFolder()
        {
            ReferenceExtensionPrivate extension = new ReferenceExtensionPrivate();
            // A None type with an empty name loads nothing, even while the default deployment is
            // in place.
            Assert.False(extension.Initialize(ReferenceConnectorType.None, ""));
            Deployment.Use(emptyPublic);
            Assert.False(extension.Initialize(ReferenceConnectorType.GenericTm, "AnyConnector"));
            Directory.CreateDirectory(Path.Combine(emptyPublic, "Contoso Labs", "Catalyst 2023", "Plugin"));
            // An existing but empty plug-in folder fails the same way as a missing one.
            Assert.False(extension.Initialize(ReferenceConnectorType.GenericTm, "AnyConnector"));

            ReferenceConnectorTransactionStorage storage = new ReferenceConnectorTransactionStorage();
            storage.TransactType = ReferenceConnectorType.GenericTm;
            storage.TransactSubType = (int)ReferenceConnectorSubTaskType.GetSingleTranslation;
            // OperationHandled is set to true first, so false afterwards proves that Process
            // cleared it on an extension that loaded nothing.
            storage.OperationHandled = true;
            extension.Process(ref storage);
            Assert.False(storage.OperationHandled);
        }

        [Fact]
        public void ConfigureReachesTheOnlyDeployedConnector()
        {
            string plugins = Path.Combine(emptyPublic, "Contoso Labs", "Catalyst 2023", "Plugin");
            Directory.CreateDirectory(plugins);
            // Only LorviLio.dll is copied before switching to the empty root, so Configure finds
            // exactly one connector and reaches it without the choice dialog.
            File.Copy(Path.Combine(Deployment.Public, "Contoso Labs", "Catalyst 2023", "Plugin", "LorviLio.dll"), Path.Combine(plugins, "LorviLio.dll"));
            Deployment.Use(emptyPublic);
            // LorviLio.Configure is not used, and says so.
            Assert.Throws<NotSupportedException>(() => new ReferenceExtensionPrivate().Configure(ReferenceConnectorType.GenericTm));

            // With two connectors deployed, the user picks the one to configure.
            File.Copy(Path.Combine(Deployment.Public, "Contoso Labs", "Catalyst 2023", "Plugin", "GoogleMT.dll"), Path.Combine(plugins, "GoogleMT.dll"));
            Exception thrown = null;
            // Record.Exception captures the throw inside the job, so the type is asserted after
            // WithDialogs has stopped its timer.
            Stand.WithDialogs(() => thrown = Record.Exception(() => new ReferenceExtensionPrivate().Configure(ReferenceConnectorType.GenericTm)), dialog =>
            {
                ((System.Windows.Forms.ListView)dialog.Controls.Find("connectorListBox", true)[0]).FindItemWithText("LorviLio").Selected = true;
                dialog.Press("okButton");
            });
            Assert.IsType<NotSupportedException>(thrown);
        }
    }
}

namespace BackEnd.Tests
{
    /// <summary>
    /// How 020 picks one of the deployed connectors.
    /// </summary>
    public class ConnectorChoiceTests
    {
        [Fact]
        public void ChoosesByClassNameIdentifierOrTitle()
        {
            Assert.Equal("GoogleConnector", Stand.Loaded(Stand.Load("GoogleConnector")));
            Assert.Equal("GoogleTranslateConnector", Stand.Loaded(Stand.Load("GoogleTranslateConnector")));
            // A title with spaces and the names GoogleTranslate and GoogleMT each resolve to a
            // class. An unknown name gives null because Initialize returned false.
            Assert.Equal("GoogleConnector", Stand.Loaded(Stand.Load("Google Paid MT Service")));
            Assert.Equal("GoogleTranslateConnector", Stand.Loaded(Stand.Load("GoogleTranslate")));
            Assert.Equal("GoogleTranslateConnector", Stand.Loaded(Stand.Load("GoogleMT")));
            Assert.Null(Stand.Load("NoSuchConnector"));
        }

        [Fact]
        public void UserPicksFromTheListWhenNoNameIsGiven()
        {
            ReferenceExtensionPrivate extension = null;
            // A null class name makes Initialize show the connector list. Selecting the GoogleMT
            // entry loads GoogleTranslateConnector.
            Stand.WithDialogs(() => extension = Stand.Load(null), dialog =>
            {
                System.Windows.Forms.ListView list = (System.Windows.Forms.ListView)dialog.Controls.Find("connectorListBox", true)[0];
                list.FindItemWithText("GoogleMT").Selected = true;
                dialog.Press("okButton");
            });
            Assert.Equal("GoogleTranslateConnector", Stand.Loaded(extension));
        }
    }
}
