/*
 * Tests the Microsoft Translator connector: creating a connection through a dialog that insists on
 * a secret, translating with placeholders and markup, and refusals. The connection string is the
 * client id and key separated by slashes, with a trailing slash for the empty category. A string
 * without that trailing part also translates.
 */
using ReferenceConnector;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 015_MSTranslatorConnector through 020, against the Services stand-in.
    /// </summary>
    public class MSTranslatorTests
    {
        private const string Connection = "GenericMT:MSTranslatorConnector://client/" + Stand.Key + "/";

        [Fact]
        public void NewConnectionComesFromTheDialogWhichWantsASecret()
        {
            ReferenceExtensionPrivate extension = Stand.Load("MSTranslatorConnector");
            ReferenceConnectorTransactionStorage storage = Stand.Storage();
            bool refused = false;
            // The steps run in order. Pressing OK with only a client id brings up a message box,
            // recognised by its lack of an okButton, which is then closed. The dialog then counts
            // as new again, because the last form handled was the message box, so the third step
            // fills in the secret and confirms.
            Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection),
                dialog => { dialog.Set("clientIDBox", "client"); dialog.Press("okButton"); },
                message => { refused = message.Controls.Find("okButton", true).Length == 0; message.Close(); },
                dialog => { dialog.Set("clientSecretBox", Stand.Key); dialog.Press("okButton"); });
            Assert.True(refused);
            Assert.True(storage.Connected);
            Assert.Equal(Connection, storage.ConnectionString);
        }

        [Fact]
        public void TranslatesOneSegmentKeepingThePlaceholders()
        {
            ReferenceConnectorTransactionStorage storage = Stand.Load("MSTranslatorConnector").Translate(Connection, "English (United States)", "German (Germany)", "Hello ^^^^ <b>world</b>");
            Assert.True(storage.Connected);
            Assert.Equal("[de] Hello ^^^^ <b>world</b>", storage.TargetText);

            // Without a category the connection string has only the client id and the secret.
            storage = Stand.Load("MSTranslatorConnector").Translate("GenericMT:MSTranslatorConnector://client/" + Stand.Key, "English (United States)", "German (Germany)", "Hello");
            Assert.Equal("[de] Hello", storage.TargetText);
        }

        [Fact]
        public void AnUnsupportedLanguageOrAWrongKeyGivesNoTranslation()
        {
            ReferenceExtensionPrivate extension = Stand.Load("MSTranslatorConnector");
            ReferenceConnectorTransactionStorage storage = extension.Translate(Connection, "English (United States)", "Russian (Russia)", "Hello");
            Assert.False(storage.Connected);
            // An unsupported target language leaves the connection closed with this fixed message.
            Assert.Equal("The source or target language is not supported by Microsoft Translator.", storage.ErrorMsg);

            // A wrong key makes the connector show a message box, which is closed. The connection
            // fails and TargetText stays null.
            Stand.WithDialogs(() => storage = extension.Translate("GenericMT:MSTranslatorConnector://client/WRONG/", "English (United States)", "German (Germany)", "Hello"),
                message => message.Close());
            Assert.False(storage.Connected);
            Assert.Null(storage.TargetText);
        }
    }
}
