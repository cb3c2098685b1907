/*
 * Tests the DeepL connector through the extension's call interface. Stand loads the connector,
 * builds the transaction storage and drives its dialogs, and Stand.Services decides which keys are
 * accepted. Storage is passed by ref into every Call, so connection state, translations and errors
 * are read back from that same storage. The batch test adds a key to Stand.Services.Keys and later
 * removes it, which relies on the assembly-wide setting in Deployment.cs that keeps tests from
 * running in parallel.
 */
using ReferenceConnector;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 006_DeepLConnector through 020, against the Services stand-in.
    /// </summary>
    public class DeepLConnectorTests
    {
        /// <summary>
        /// The key is followed by three semicolon-separated fields: two empty, then False. The
        /// dialog test expects exactly this string back from a dialog-accepted key.
        /// </summary>
        private const string Connection = "GenericMT:DeepL://" + Stand.Key + ";;;False";

        [Fact]
        public void NewConnectionComesFromTheDialog()
        {
            ReferenceExtensionPrivate extension = Stand.Load("DeepLConnector");
            ReferenceConnectorTransactionStorage storage = Stand.Storage();
            Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection),
                dialog => { dialog.Set("txtDeepLAPI", Stand.Key); dialog.Press("okButton"); });
            Assert.True(storage.Connected);
            Assert.Equal(Connection, storage.ConnectionString);
            Assert.Equal(Stand.Key, storage.Credentials);

            // A refused key, then Cancel: the dialog opened again still shows the accepted key.
            Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection),
                dialog => { dialog.Set("txtDeepLAPI", "WRONG"); dialog.Press("okButton"); },
                message => message.Close(),
                dialog => dialog.Press("cancelButton"));
            // Three forms open in turn: the dialog with a rejected key, a message that is closed,
            // then the dialog again, where Cancel leaves storage disconnected.
            Assert.False(storage.Connected);
            // Storage is replaced before the dialog reopens, so the key read back must come from
            // what the extension kept from the earlier accepted connection.
            storage = Stand.Storage();
            string key = null;
            Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection),
                dialog => { key = dialog.Controls.Find("txtDeepLAPI", true)[0].Text; dialog.Press("cancelButton"); });
            Assert.Equal(Stand.Key, key);
        }

        [Fact]
        public void TranslatesOneSegmentKeepingThePlaceholders()
        {
            // Languages are passed as names here. The connector prefixes "[DE] " and passes "^^^^"
            // and "&" through unchanged.
            ReferenceConnectorTransactionStorage storage = Stand.Load("DeepLConnector").Translate(Connection, "English (United States)", "German (Germany)", "Hello ^^^^ world & more");
            Assert.True(storage.Connected);
            Assert.Equal(1, storage.TranslationCount);
            Assert.Equal("[DE] Hello ^^^^ world & more", storage.TargetText);
        }

        [Fact]
        public void BatchPreTranslatesAndKeepsTheRefusedSegments()
        {
            // The key works only while it is in Keys, so connecting now and removing it later
            // makes a later request fail with a 403.
            Stand.Services.Keys.Add("DEEPL-SHORT-LIVED");
            ReferenceExtensionPrivate extension = Stand.Load("DeepLConnector");
            ReferenceConnectorTransactionStorage storage = Stand.Storage("GenericMT:DeepL://DEEPL-SHORT-LIVED;;;False", "English (United States)", "French (France)");
            extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateConnectionContext);
            Assert.True(storage.Connected);
            string[] texts = { "One ^^^^", "Two" };
            extension.Batch(ref storage, texts);
            Assert.False(storage.PluginIsBusy);
            for (int i = 0; i < texts.Length; i++)
            {
                // SourceSegmentNumber selects the batch result that the next two calls report; for
                // example, index 1 gives "[FR] Two".
                storage.SourceSegmentNumber = i;
                extension.Call(ref storage, ReferenceConnectorSubTaskType.GetTranslationCount);
                Assert.Equal(1, storage.TranslationCount);
                extension.Call(ref storage, ReferenceConnectorSubTaskType.GetFuzzyTranslationFromMap);
                Assert.Equal("[FR] " + texts[i], storage.TargetText);
            }

            Stand.Services.Keys.Remove("DEEPL-SHORT-LIVED");
            // Segment 2 was not batched, so this sends "Refused" with the removed key. WaitOnTask
            // lets that request finish before the error queries run.
            storage.SourceSegmentNumber = 2;
            storage.SearchString = "Refused";
            extension.Call(ref storage, ReferenceConnectorSubTaskType.BuildTranslationList);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.WaitOnTask);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.HasErrors);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.ErrorCount);
            Assert.True(storage.HasErrors);
            Assert.Equal(1, storage.ErrorCount);
            // For GetError, SourceSegmentNumber picks the error by position. Error 0 returns the
            // failed search text and the status in ErrorMsg.
            storage.SourceSegmentNumber = 0;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetError);
            Assert.Equal("Refused", storage.SearchString);
            Assert.Contains("403", storage.ErrorMsg);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.ClearErrors);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.ErrorCount);
            Assert.Equal(0, storage.ErrorCount);

            // A second result for segment 0 is an error, and the segments queued after it finish.
            Stand.Services.Keys.Add("DEEPL-SHORT-LIVED");
            // The key is valid only around this call, so the segments queued after the duplicate
            // can finish. Because the errors were cleared above, the one error counted next is the
            // duplicate.
            Assert.True(extension.BatchAfterADuplicate(ref storage, "More"));
            Stand.Services.Keys.Remove("DEEPL-SHORT-LIVED");
            extension.Call(ref storage, ReferenceConnectorSubTaskType.ErrorCount);
            Assert.Equal(1, storage.ErrorCount);
            storage.SourceSegmentNumber = 16;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetTranslationCount);
            Assert.Equal(1, storage.TranslationCount);
        }

        [Fact]
        public void ConnectionIsRefusedForAWrongKeyOrAnUnsupportedLanguage()
        {
            ReferenceExtensionPrivate extension = Stand.Load("DeepLConnector");
            // A rejected key and an unsupported target language both leave storage disconnected,
            // each with its own message.
            ReferenceConnectorTransactionStorage storage = extension.Translate("GenericMT:DeepL://WRONG;;;False", "English (United States)", "German (Germany)", "Hello");
            Assert.False(storage.Connected);
            Assert.Equal("API Key is invalid", storage.ErrorMsg);

            storage = extension.Translate(Connection, "English (United States)", "Russian (Russia)", "Hello");
            Assert.False(storage.Connected);
            Assert.Equal("Language pair does not exist in DeepL", storage.ErrorMsg);
        }
    }
}
