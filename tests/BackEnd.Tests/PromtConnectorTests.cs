/*
 * Tests the PROMT connector, loaded by the class name PromptConnector, against the host's SOAP
 * endpoint using the user and password Stand registered. It covers creating a connection through a
 * dialog that shows the last values when reopened, and translating with a matching direction while
 * settings are saved in the current user's registry under Stand.RegistryRoot. It also covers
 * refusals for equal languages, a pair with no direction, and wrong credentials.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using ReferenceConnector;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 019_LorbeNex's PromptConnector through 020, against the SOAP endpoint of the stand-in.
    /// </summary>
    public class PromtConnectorTests
    {
        private static string Server => Stand.Services.BaseUrl + "promt";

        /// <summary>
        /// Fields are an empty first field, False, server URL, user and password, all separated by
        /// semicolons; the password argument lets a test supply a wrong one.
        /// </summary>
        private static string Connection(string password = Stand.Password) => "GenericMT:PromtConnector://;;False;" + Server + ";" + Stand.User + ";" + password;

        [Fact]
        public void NewConnectionIsTestedByTheDialogAndPrefillsItWhenOpenedAgain()
        {
            ReferenceExtensionPrivate extension = Stand.Load("PromptConnector");
            ReferenceConnectorTransactionStorage storage = Stand.Storage("", "English (United States)", "German (Germany)");
            Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection), dialog =>
            {
                dialog.Set("serverUrlBox", Server);
                dialog.Set("usernameBox", Stand.User);
                dialog.Set("passwordBox", Stand.Password);
                dialog.Press("okButton");
            });
            Assert.True(storage.Connected);
            Assert.Equal(Connection(), storage.ConnectionString);

            string user = null, password = null;
            // Connected is reset so the cancel can be seen to leave it false. The storage still
            // carries the connection string from the first call.
            storage.Connected = false;
            Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection), dialog =>
            {
                user = dialog.Controls.Find("usernameBox", true)[0].Text;
                password = dialog.Controls.Find("passwordBox", true)[0].Text;
                dialog.Press("cancelButton");
            });
            Assert.Equal(Stand.User, user);
            Assert.Equal(Stand.Password, password);
            Assert.False(storage.Connected);
        }

        [Fact]
        public void TranslatesWithTheMatchingDirectionAndSavesTheSettings()
        {
            ReferenceConnectorTransactionStorage storage = Stand.Load("PromptConnector").Translate(Connection(), "English (United States)", "French (France)", "Hello world");
            Assert.True(storage.Connected);
            Assert.Equal("[fr] Hello world", storage.TargetText);
            using (RegistryKey settings = Registry.CurrentUser.OpenSubKey(Stand.RegistryRoot + "\\MTSettings"))
            {
                Assert.Equal(Server, settings.GetValue("PROMTServer"));
                // English to French is stored as direction 1.
                Assert.Equal(1, settings.GetValue("PROMTSelectedDirection"));
                byte[] password = Convert.FromBase64String((string)settings.GetValue("PROMTPassword"));
                // The stored password is Base64 of DPAPI-protected UTF-8 bytes, so the test
                // reverses it with CurrentUser scope and no extra entropy.
                Assert.Equal(Stand.Password, Encoding.UTF8.GetString(ProtectedData.Unprotect(password, null, DataProtectionScope.CurrentUser)));
            }
        }

        [Fact]
        public void RefusesSameLanguagesAPairWithoutDirectionAndWrongCredentials()
        {
            ReferenceExtensionPrivate extension = Stand.Load("PromptConnector");
            ReferenceConnectorTransactionStorage storage = extension.Translate(Connection(), "English (United States)", "English (United Kingdom)", "Hello");
            Assert.False(storage.Connected);
            Assert.Equal("The source and target languages must be different.", storage.ErrorMsg);

            // No direction exists for English to Russian, which gives the same message as the
            // partial matches below.
            storage = extension.Translate(Connection(), "English (United States)", "Russian (Russia)", "Hello");
            Assert.False(storage.Connected);
            Assert.Equal("The translation server has no direction for this language pair.", storage.ErrorMsg);
            // English-French matches only the target and German-English only the source.
            storage = extension.Translate(Connection(), "German (Germany)", "French (France)", "Hallo");
            Assert.False(storage.Connected);
            Assert.Equal("The translation server has no direction for this language pair.", storage.ErrorMsg);

            bool told = false;
            // A wrong password makes the connector show a message box, and told proves that it
            // appeared.
            Stand.WithDialogs(() => storage = extension.Translate(Connection("wrong"), "English (United States)", "German (Germany)", "Hello"),
                message => { told = true; message.Close(); });
            Assert.True(told);
            Assert.False(storage.Connected);
        }
    }
}
