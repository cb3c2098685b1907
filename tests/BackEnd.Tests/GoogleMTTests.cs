/*
 * Exercises the Google Translate connector through the loader's Process entry point. Each test
 * loads the connector by class name through Stand.Load, which first starts the Services host and
 * points GOOGLEMT_URL at it. Creating a connection is checked both when the service answers and
 * when it cannot be reached. Translation is checked for which characters are removed, and language
 * checks for unknown and same-language pairs.
 */
using System;
using ReferenceConnector;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 012_GoogleMT through 020, against the Services stand-in.
    /// </summary>
    public class GoogleMTTests
    {
        /// <summary>
        /// Expected result of CreateNewConnection when no dialog is needed, and reused as the input
        /// connection string for every Translate call below.
        /// </summary>
        private const string Connection = "GenericMT:GoogleTranslate://;;False";

        [Fact]
        public void NewConnectionIsDirectWhenTheServiceAnswers()
        {
            ReferenceExtensionPrivate extension = Stand.Load("GoogleTranslateConnector");
            ReferenceConnectorTransactionStorage storage = Stand.Storage();
            extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection);
            Assert.True(storage.Connected);
            Assert.Equal(Connection, storage.ConnectionString);
        }

        [Fact]
        public void UnreachableServiceAsksForAProxyAndCancelLeavesItUnconnected()
        {
            ReferenceExtensionPrivate extension = Stand.Load("GoogleTranslateConnector");
            string service = Environment.GetEnvironmentVariable("GOOGLEMT_URL");
            // Points the connector at a loopback port that FreePort has just released, so nothing
            // listens there and the connection attempt fails. The finally block restores the
            // variable because Stand sets it once for all tests in the process.
            Environment.SetEnvironmentVariable("GOOGLEMT_URL", "http://127.0.0.1:" + Stand.FreePort() + "/googlemt");
            ReferenceConnectorTransactionStorage storage = Stand.Storage();
            bool asked = false;
            try
            {
                // The single step ticks the proxy box and then cancels. If no form ever shows, the
                // step never runs and asked stays false, so the first assert proves the dialog
                // appeared.
                Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection),
                    dialog => { asked = true; dialog.Tick("proxyCB"); dialog.Press("cancelButton"); });
            }
            finally
            {
                Environment.SetEnvironmentVariable("GOOGLEMT_URL", service);
            }
            Assert.True(asked);
            Assert.False(storage.Connected);
            Assert.Equal("", storage.ConnectionString);
        }

        [Fact]
        public void TranslatesOneSegmentWithoutTheCharactersTheServiceRejects()
        {
            ReferenceExtensionPrivate extension = Stand.Load("GoogleTranslateConnector");
            ReferenceConnectorTransactionStorage storage = extension.Translate(Connection, "English (United States)", "German (Germany)", "Hello world");
            Assert.Equal("[de] Hello world", storage.TargetText);
            // Ampersand and underscore are dropped from what is sent, so R&D_team comes back as
            // RDteam. SourceText keeps the text as given.
            storage = extension.Translate(Connection, "English (United States)", "German (Germany)", "R&D_team");
            Assert.Equal("[de] RDteam", storage.TargetText);
            Assert.Equal("R&D_team", storage.SourceText);
            // Hash, plus and percent pass through unchanged, so only certain characters are
            // removed, not punctuation in general.
            storage = extension.Translate(Connection, "English (United States)", "German (Germany)", "C# + C++ at 100%");
            Assert.Equal("[de] C# + C++ at 100%", storage.TargetText);
        }

        [Fact]
        public void UnknownOrEqualLanguagesGiveNoTranslation()
        {
            ReferenceExtensionPrivate extension = Stand.Load("GoogleTranslateConnector");
            ReferenceConnectorTransactionStorage storage = extension.Translate(Connection, "English (United States)", "Klingon", "Hello");
            Assert.Equal("Google Translate cannot process target language", storage.ErrorMsg);
            // A TranslationCount of 0 shows the refusal produced no result. The next case shows
            // that two variants of English count as the same language even though their regions
            // differ.
            Assert.Equal(0, storage.TranslationCount);

            storage = extension.Translate(Connection, "English (United States)", "English (United Kingdom)", "Hello");
            Assert.Equal("Target language cannot be the same as source language", storage.ErrorMsg);
            Assert.Equal(0, storage.TranslationCount);
        }
    }
}
