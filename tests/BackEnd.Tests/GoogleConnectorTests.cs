/*
 * Tests the Google connector through the same call interface as the other MT connectors: dialog
 * setup, a single translation, batch pre-translation, errors kept for refused segments, and
 * refused connections. Unlike the DeepL string, this connection string puts the key last, after
 * two empty fields and False. Languages are numeric codes, and the translated text shows them as
 * lowercase tags; for example, 1031 becomes "[de] ".
 */
using ReferenceConnector;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 011_GoogleAPIConnector through 020, against the Services stand-in.
    /// </summary>
    public class GoogleConnectorTests
    {
        private const string Connection = "GenericMT:Google Paid MT Service://;;False;" + Stand.Key;

        [Fact]
        public void NewConnectionComesFromTheDialog()
        {
            ReferenceExtensionPrivate extension = Stand.Load("GoogleConnector");
            ReferenceConnectorTransactionStorage storage = Stand.Storage();
            Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection),
                dialog => { dialog.Set("txtGoogleAPI", Stand.Key); dialog.Press("okButton"); });
            Assert.True(storage.Connected);
            Assert.Equal(Connection, storage.ConnectionString);
            Assert.Equal(Stand.Key, storage.Credentials);
        }

        [Fact]
        public void TranslatesOneSegment()
        {
            ReferenceConnectorTransactionStorage storage = Stand.Load("GoogleConnector").Translate(Connection, "1033", "1031", "Hello world");
            Assert.True(storage.Connected);
            Assert.Equal(1, storage.TranslationCount);
            Assert.Equal("[de] Hello world", storage.TargetText);
        }

        [Fact]
        public void BatchPreTranslatesAndWaitsForEverySegment()
        {
            ReferenceExtensionPrivate extension = Stand.Load("GoogleConnector");
            ReferenceConnectorTransactionStorage storage = Stand.Storage(Connection, "1033", "1036");
            extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateConnectionContext);
            Assert.True(storage.Connected);
            string[] texts = { "One", "Two", "Three", "Four" };
            storage.MinThreads = 2;
            storage.MaxThreads = 32;
            // The pool bounds are stored before Batch queues the four segments.
            extension.Call(ref storage, ReferenceConnectorSubTaskType.SetThreadPoolSize);
            extension.Batch(ref storage, texts);
            // PluginIsBusy being false means every segment has finished. Each is then read back by
            // index; for example, index 2 yields "[fr] Three".
            Assert.False(storage.PluginIsBusy);
            for (int i = 0; i < texts.Length; i++)
            {
                storage.SourceSegmentNumber = i;
                extension.Call(ref storage, ReferenceConnectorSubTaskType.GetTranslationCount);
                Assert.Equal(1, storage.TranslationCount);
                extension.Call(ref storage, ReferenceConnectorSubTaskType.GetFuzzyTranslationFromMap);
                Assert.Equal("[fr] " + texts[i], storage.TargetText);
            }
            // A batch in which every request succeeded leaves no errors.
            extension.Call(ref storage, ReferenceConnectorSubTaskType.HasErrors);
            Assert.False(storage.HasErrors);

            // A second result for segment 0 is dropped, and the segments queued after it finish.
            Assert.True(extension.BatchAfterADuplicate(ref storage, "More"));
            // Segment 16 was queued after the duplicate. Only its result is checked here, not an
            // error count.
            storage.SourceSegmentNumber = 16;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetTranslationCount);
            Assert.Equal(1, storage.TranslationCount);
        }

        [Fact]
        public void BatchKeepsTheSegmentsTheServiceRefused()
        {
            // The key is valid only for connecting. Removing it afterwards makes the next request
            // fail with a 400.
            Stand.Services.Keys.Add("SHORT-LIVED");
            ReferenceExtensionPrivate extension = Stand.Load("GoogleConnector");
            ReferenceConnectorTransactionStorage storage = Stand.Storage("GenericMT:Google Paid MT Service://;;False;SHORT-LIVED", "1033", "1031");
            extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateConnectionContext);
            Assert.True(storage.Connected);
            Stand.Services.Keys.Remove("SHORT-LIVED");
            storage.SourceSegmentNumber = 7;
            storage.SearchString = "Refused";
            extension.Call(ref storage, ReferenceConnectorSubTaskType.BuildTranslationList);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.WaitOnTask);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.HasErrors);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.ErrorCount);
            Assert.True(storage.HasErrors);
            Assert.Equal(1, storage.ErrorCount);
            // GetError reads the error at position 0 and overwrites SourceSegmentNumber with the
            // segment it belongs to, which is 7.
            storage.SourceSegmentNumber = 0;
            extension.Call(ref storage, ReferenceConnectorSubTaskType.GetError);
            Assert.Equal(7, storage.SourceSegmentNumber);
            Assert.Contains("400", storage.ErrorMsg);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.ClearErrors);
            extension.Call(ref storage, ReferenceConnectorSubTaskType.HasErrors);
            Assert.False(storage.HasErrors);
        }

        [Fact]
        public void ConnectionIsRefusedForAWrongKeyOrAnUnusableLanguagePair()
        {
            ReferenceExtensionPrivate extension = Stand.Load("GoogleConnector");
            // A rejected key is checked only for the closed connection, not for its message.
            Assert.False(extension.Translate("GenericMT:Google Paid MT Service://;;False;WRONG", "1033", "1031", "Hello").Connected);

            // 1049 is a target the connector rejects. With 2057, the connector reports the target
            // as the same language as source 1033, so that pair is refused too.
            ReferenceConnectorTransactionStorage storage = extension.Translate(Connection, "1033", "1049", "Hello");
            Assert.False(storage.Connected);
            Assert.Equal("Google Paid MT cannot process target language", storage.ErrorMsg);

            storage = extension.Translate(Connection, "1033", "2057", "Hello");
            Assert.False(storage.Connected);
            Assert.Equal("Target language cannot be the same as source language", storage.ErrorMsg);
        }
    }
}
