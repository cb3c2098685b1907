/*
 * Tests the translation-memory connector against a server at Stand.Services.BaseUrl: login,
 * lookup, batch pre-translation, write-back and refused connections. Connection builds a
 * seven-field string from server, user, password, TM name and update passcode. Open puts that
 * string into storage with source 1033 and a target code, then creates the connection context.
 * Tests that use Open then pass the same storage by ref to Call and read the results from it. A
 * fresh extension is loaded whenever the passcode or TM changes, so no connector state carries
 * over from an earlier connection.
 */
using System;
using System.Windows.Forms;
using ReferenceConnector;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 009_FenmeTro through 020, against the TalbeRio TM server of the stand-in (TM "General",
    /// en-US to fr-FR, update passcode "upd123"; TM "Archive" disabled).
    /// </summary>
    public class FenmeTroTests
    {
        private static string Server => Stand.Services.BaseUrl + "talberio/tms";

        /// <summary>
        /// The defaults give a connection to "General" with no update passcode. The two trailing
        /// empty fields are where a dialog-built string carries the languages, for example
        /// ";General;;en-US;fr-FR".
        /// </summary>
        private static string Connection(string password = Stand.Password, string tm = "General", string updatePassword = "") =>
            "GenericTM:TalbeRio TM Server v5://" + Server + ";" + Stand.User + ";" + password + ";" + tm + ";" + updatePassword + ";;";

        /// <summary>
        /// The target defaults to 1036. Together with 1033, that is the pair the dialog-built
        /// string records as en-US and fr-FR. CleaningUp is set before the context is created, so
        /// the connector sees it while connecting.
        /// </summary>
        private static ReferenceConnectorTransactionStorage Open(ReferenceExtensionPrivate extension, string connection, string target = "1036", bool cleaningUp = false)
        {
            ReferenceConnectorTransactionStorage storage = Stand.Storage(connection, "1033", target);
            storage.CleaningUp = cleaningUp;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateConnectionContext);
            return storage;
        }

        [Fact]
        public void NewConnectionLogsInFromTheDialog()
        {
            ReferenceExtensionPrivate extension = Stand.Load("FenmeTro");
            ReferenceConnectorTransactionStorage storage = Stand.Storage();
            // Both dialog runs fill the same five boxes, ticking the login box first so the user
            // and password count, and differ only in the button pressed.
            Action<Form, string> fillAndPress = (dialog, button) =>
            {
                dialog.Set("_serverNameBox", Server);
                dialog.Tick("_checkLogin");
                dialog.Set("_userNameBox", Stand.User);
                dialog.Set("_passwordBox", Stand.Password);
                dialog.Set("_tmBox", "General");
                dialog.Press(button);
            };
            // Test opens a confirmation form, which is closed. OK on the dialog then connects and
            // writes the language codes into the connection string.
            Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection),
                dialog => fillAndPress(dialog, "_TestConnection"),
                connected => connected.Close(),
                dialog => dialog.Press("_okButton"));
            Assert.True(storage.Connected);
            Assert.Equal("GenericTM:TalbeRio TM Server v5://" + Server + ";alice;secret;General;;en-US;fr-FR", storage.ConnectionString);

            // OK without Test connects with what the boxes show.
            storage = Stand.Storage();
            // OK is pressed with the filled boxes, the form that follows is closed, then Cancel is
            // pressed on the dialog. The call still ends connected.
            Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection),
                dialog => fillAndPress(dialog, "_okButton"),
                refused => refused.Close(),
                dialog => dialog.Press("Cancelbutton"));
            Assert.True(storage.Connected);
        }

        [Fact]
        public void LooksUpExactAndFuzzyMatches()
        {
            ReferenceExtensionPrivate extension = Stand.Load("FenmeTro");
            ReferenceConnectorTransactionStorage storage = Open(extension, Connection());
            Assert.True(storage.Connected);
            storage.SearchString = "Hello world";
            // An exact source match comes back as the target text with PercentageMatch 100.
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetSingleTranslation);
            Assert.Equal("Bonjour le monde", storage.TargetText);
            Assert.Equal(100, storage.PercentageMatch);

            storage.SearchString = "Open the files";
            // "Open the files" finds two fuzzy hits. TranslationNumber 1 selects the second,
            // "Close the file".
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetFuzzyTranslations);
            Assert.Equal(2, storage.TranslationCount);
            storage.TranslationNumber = 1;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetFuzzyTranslationAtIndex);
            Assert.Equal("Close the file", storage.SourceText);
            Assert.Equal("Fermez le fichier", storage.TargetText);

            // The reference count is returned in TmCount: 1 for this connection to one TM.
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetReferenceCount);
            Assert.Equal(1, storage.TmCount);
        }

        [Fact]
        public void BatchPreTranslatesEachSegment()
        {
            ReferenceExtensionPrivate extension = Stand.Load("FenmeTro");
            ReferenceConnectorTransactionStorage storage = Open(extension, Connection());
            storage.MinThreads = 2;
            storage.MaxThreads = 32;
            // The pool bounds are read from storage by this call, before Batch queues the
            // segments.
            extension.Call(ref storage, ReferenceConnectorSubTaskType.SetThreadPoolSize);
            string[] texts = { "Good morning", "Nothing like it" };
            extension.Batch(ref storage, texts);
            Assert.False(storage.PluginIsBusy);
            storage.SourceSegmentNumber = 0;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetTranslationCount);
            Assert.Equal(1, storage.TranslationCount);
            storage.TranslationNumber = 0;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetFuzzyTranslationFromMap);
            Assert.Equal("Bonjour", storage.TargetText);
            // "Nothing like it" has no unit in the TM, so its segment reports zero translations.
            storage.SourceSegmentNumber = 1;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetTranslationCount);
            Assert.Equal(0, storage.TranslationCount);

            // A second search for segment 0 fails, and the searches queued after it finish.
            Assert.True(extension.BatchAfterADuplicate(ref storage, "Good morning"));
            // Segment 16 was queued after the duplicate search. Its single result shows that the
            // rest of the batch completed.
            storage.SourceSegmentNumber = 16;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetTranslationCount);
            Assert.Equal(1, storage.TranslationCount);
        }

        [Fact]
        public void AUnitWrittenBackIsFoundAgainOnlyWithTheUpdatePasscode()
        {
            ReferenceExtensionPrivate extension = Stand.Load("FenmeTro");
            ReferenceConnectorTransactionStorage storage = Open(extension, Connection());
            storage.SourceText = "Read-only attempt";
            storage.TargetText = "Essai";
            // Without an update passcode the write fails. WaitOnTask lets the update finish, so
            // HasErrors reflects it.
            extension.Call(ref storage, ReferenceConnectorSubTaskType.UpdateTranslation);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.WaitOnTask);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.HasErrors);
            Assert.True(storage.HasErrors);

            extension = Stand.Load("FenmeTro");
            // The extension is reloaded so the connection carrying passcode "upd123" starts from
            // fresh connector state.
            storage = Open(extension, Connection(updatePassword: "upd123"), cleaningUp: true);
            Assert.True(storage.Connected);
            storage.SourceText = "Save the document";
            storage.TargetText = "Enregistrez le document";
            // The value is unique to this run, so reading it back proves the lookup returned this
            // write rather than an earlier unit with the same source.
            storage.CatalystData = "cd-" + Guid.NewGuid().ToString("N");
            string catalystData = storage.CatalystData;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.UpdateTranslation);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.WaitOnTask);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.HasErrors);
            Assert.False(storage.HasErrors);

            storage.SearchString = "Save the document";
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetFuzzyTranslations);
            Assert.Equal(1, storage.TranslationCount);
            storage.TranslationNumber = 0;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetFuzzyTranslationAtIndex);
            Assert.Equal(catalystData, storage.CatalystData);
        }

        [Fact]
        public void RefusesWrongPasswordUnknownOrDisabledTmAndOtherLanguages()
        {
            ReferenceExtensionPrivate extension = Stand.Load("FenmeTro");
            // Each case leaves Connected false with its own message: wrong password, unknown TM,
            // disabled TM, and finally a target of 1031 that the TM's languages don't include.
            ReferenceConnectorTransactionStorage storage = Open(extension, Connection(password: "wrong"));
            Assert.False(storage.Connected);
            Assert.Contains("Invalid user name or password", storage.ErrorMsg);

            storage = Open(Stand.Load("FenmeTro"), Connection(tm: "Missing"));
            Assert.False(storage.Connected);
            Assert.Contains("Invalid TM", storage.ErrorMsg);

            storage = Open(Stand.Load("FenmeTro"), Connection(tm: "Archive"));
            Assert.False(storage.Connected);
            Assert.Contains("disabled", storage.ErrorMsg);

            storage = Open(Stand.Load("FenmeTro"), Connection(), target: "1031");
            Assert.False(storage.Connected);
            Assert.Equal("The languages of the TM do not match the languages of the project.", storage.ErrorMsg);
        }

        [Fact]
        public void AnExpiredTicketFindsNothing()
        {
            ReferenceExtensionPrivate extension = Stand.Load("FenmeTro");
            TimeSpan lifetime = Stand.Services.TicketLifetime;
            // A zero lifetime makes the ticket issued at login expire at once. The finally
            // restores the old lifetime even if Open throws, so later tests get working tickets.
            Stand.Services.TicketLifetime = TimeSpan.Zero;
            ReferenceConnectorTransactionStorage storage;
            try
            {
                storage = Open(extension, Connection());
            }
            finally
            {
                Stand.Services.TicketLifetime = lifetime;
            }
            // Connecting still succeeds; only the later search made with the expired ticket finds
            // nothing.
            Assert.True(storage.Connected);
            storage.SearchString = "Hello world";
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetSingleTranslation);
            Assert.Equal(0, storage.TranslationCount);
        }
    }
}
