/*
 * Tests the "WordFastServer" extension loaded through Stand: opening a connection, exact and fuzzy
 * lookups, escaping, and refused passwords. Connection builds the connection string these tests
 * expect the extension to store and accept. A test either opens the connection through the dialog,
 * whose handlers Stand.WithDialogs calls in the order given, or passes that string to Translate.
 * Results are then read from the ReferenceConnectorTransactionStorage that each Call receives by
 * ref.
 */
using System.Threading.Tasks;
using ReferenceConnector;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 022_WordFastConnector through 020, its relay and wrapper stand-ins, against the Wordfast
    /// server of the stand-in.
    /// </summary>
    public class WordFastTests
    {
        /// <summary>
        /// Semicolon-separated fields: host, Stand's Wordfast port, user, password, "General", then
        /// two empty fields. Connection("wrong") changes only the fourth field.
        /// </summary>
        private static string Connection(string password = Stand.Password) =>
            "GenericTM:WordfastServer://127.0.0.1;" + Stand.Services.WordFastPort + ";" + Stand.User + ";" + password + ";General;;";

        [Fact]
        public void NewConnectionOpensASessionFromTheDialog()
        {
            ReferenceExtensionPrivate extension = Stand.Load("WordFastServer");
            ReferenceConnectorTransactionStorage storage = Stand.Storage();
            // Only the second handler, which closes the message box, sets this flag, so a true
            // value shows the attempt without a password was refused before the dialog was shown
            // again.
            bool refused = false;
            // The user name alone is sent too, and refused; then the password is added.
            Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection), dialog =>
            {
                dialog.Set("serverNameBox", "127.0.0.1");
                dialog.Set("portNumberBox", Stand.Services.WordFastPort.ToString());
                dialog.Set("userNameBox", Stand.User);
                dialog.Set("tmNameBox", "General");
                dialog.Press("okButton");
            },
            message => { refused = true; message.Close(); },
            dialog => { dialog.Set("passwordBox", Stand.Password); dialog.Press("okButton"); });
            Assert.True(refused);
            Assert.True(storage.Connected);
            // The string built from the dialog fields matches Connection() with the default
            // password, field for field.
            Assert.Equal(Connection(), storage.ConnectionString);
        }

        [Fact]
        public void FindsExactAndFuzzyUnitsAboveTheThreshold()
        {
            ReferenceExtensionPrivate extension = Stand.Load("WordFastServer");
            ReferenceConnectorTransactionStorage storage = extension.Translate(Connection(), "1033", "1036", "Hello world");
            Assert.True(storage.Connected);
            Assert.Equal("Bonjour le monde", storage.TargetText);

            // At 80 both the exact unit and the 91% fuzzy unit qualify, giving a count of 2.
            storage.FuzzyThreshold = 80;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetFuzzyTranslations);
            Assert.Equal(2, storage.TranslationCount);
            // Selects the unit read back below, the fuzzy one at 91%.
            storage.TranslationNumber = 1;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetFuzzyTranslationAtIndex);
            Assert.Equal("Hello world!", storage.SourceText);
            Assert.Equal("Bonjour le monde !", storage.TargetText);
            Assert.Equal(91, storage.PercentageMatch);

            // 91 is below 95, so only one unit is left.
            storage.FuzzyThreshold = 95;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetFuzzyTranslations);
            Assert.Equal(1, storage.TranslationCount);

            // GetReferenceNames leaves TmArray empty for this connection.
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetReferenceNames);
            Assert.Empty(storage.TmArray);
        }

        [Fact]
        public void ASegmentWithAmpersandAndQuotesSurvivesTheEscapes()
        {
            // The source has an ampersand and curly quotes, and both the target and the echoed
            // source come back with these characters unchanged.
            ReferenceConnectorTransactionStorage storage = Stand.Load("WordFastServer").Translate(Connection(), "1033", "1036", "Tom & “Jerry”");
            Assert.Equal(1, storage.TranslationCount);
            Assert.Equal("Tom & « Jerry »", storage.TargetText);
            Assert.Equal("Tom & “Jerry”", storage.SourceText);
        }

        [Fact]
        public void AWrongPasswordIsRefused()
        {
            Assert.False(Stand.Load("WordFastServer").Translate(Connection("wrong"), "1033", "1036", "Hello world").Connected);
            // A user name without a password is sent to the server, which refuses it, whatever
            // the relay's last status was.
            Assert.True(Stand.Load("WordFastServer").Translate(Connection(), "1033", "1036", "Hello world").Connected);
            // Runs on a worker thread so that, if the empty-password call hangs, Wait returns
            // false after 20 seconds and the test fails instead of blocking.
            Task<bool> empty = Task.Run(() => Stand.Load("WordFastServer").Translate(Connection(""), "1033", "1036", "Hello world").Connected);
            Assert.True(empty.Wait(20000));
            Assert.False(empty.Result);
        }
    }
}
