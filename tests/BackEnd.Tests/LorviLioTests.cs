/*
 * Tests the LorviLio connector against the Services host, whose base URL is only known at run
 * time, so the expected connection string is built from it. A connection comes from a dialog
 * filled with host and key. A translated segment keeps the ^^^^ placeholder and the quotes.
 * Batch-mode connection attempts fail for a wrong key or for a language pair the host does not
 * list.
 */
using ReferenceConnector;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 008_LorviLio through 020, against the Services stand-in (its address is a setting).
    /// </summary>
    public class LorviLioTests
    {
        private static string Host => Stand.Services.BaseUrl + "lorvilio";

        /// <summary>
        /// The key defaults to the one Stand registered with the host; any other value yields a
        /// connection the host rejects.
        /// </summary>
        private static string Connection(string key = Stand.Key) => "GenericMT:LorviLio://" + Host + ";;;False;" + key + ";generic";

        [Fact]
        public void NewConnectionComesFromTheDialog()
        {
            ReferenceExtensionPrivate extension = Stand.Load("LorviLio");
            ReferenceConnectorTransactionStorage storage = Stand.Storage();
            Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection),
                dialog => { dialog.Set("hostNameTB", Host); dialog.Set("subscriptionKeyTB", Stand.Key); dialog.Press("okButton"); });
            Assert.True(storage.Connected);
            Assert.Equal(Connection(), storage.ConnectionString);
        }

        [Fact]
        public void TranslatesOneSegmentKeepingThePlaceholders()
        {
            ReferenceConnectorTransactionStorage storage = Stand.Load("LorviLio").Translate(Connection(), "English (United States)", "German (Germany)", "Hello ^^^^ \"world\"");
            Assert.True(storage.Connected);
            Assert.Equal("[de] Hello ^^^^ \"world\"", storage.TargetText);
        }

        [Fact]
        public void ConnectionIsRefusedForAWrongKeyOrAnUnsupportedPair()
        {
            ReferenceExtensionPrivate extension = Stand.Load("LorviLio");
            Assert.False(extension.Translate(Connection("WRONG"), "English (United States)", "German (Germany)", "Hello", batchMode: true).Connected);

            ReferenceConnectorTransactionStorage storage = extension.Translate(Connection(), "German (Germany)", "French (France)", "Hallo", batchMode: true);
            Assert.False(storage.Connected);
            Assert.StartsWith("The language pair is not supported", storage.ErrorMsg);
            // The error ends with the language-list URL built from the host, so the message shows
            // where the pair was checked.
            Assert.EndsWith(" " + Host + "/api/listlanguages", storage.ErrorMsg);
        }
    }
}
