using System;
using System.Linq;
using System.Windows.Forms;
using ReferenceConnector;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 014_ZennoVel through 020, against the Services stand-in.
    /// </summary>
    public class ZennoVelTests
    {
        [Fact]
        public void NewConnectionComesFromTheDialogsEngineList()
        {
            ReferenceExtensionPrivate extension = Stand.Load("ZennoVel");
            ReferenceConnectorTransactionStorage storage = Stand.Storage("", "English (United States)", "German (Germany)");
            Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection),
                dialog => { dialog.Set("apiTokenBox", Stand.Key); dialog.Press("checkTokenButton"); dialog.Press("okButton"); });
            Assert.True(storage.Connected);
            // No engine is picked in the dialog, and the stored string ends in General.
            Assert.Equal("GenericMT:ZennoVel://" + Stand.Key + "/General", storage.ConnectionString);
        }

        /// <summary>
        /// Runs the action once the condition holds, checked by a WinForms timer.
        /// </summary>
        private static void Once(Func<bool> ready, Action act)
        {
            // A System.Windows.Forms timer, so the ready check and the action run on the UI thread
            // that shows the dialog, once every 100 ms.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                if (ready())
                {
                    // Stopping before act keeps further ticks from running act again while it is
                    // still in progress.
                    timer.Stop();
                    act();
                }
            };
            timer.Start();
        }

        [Fact]
        public void ShuttingDownRightAfterALaunchSettledPollsUntilTheEngineIsOffline()
        {
            // A separate key, so this test's launch and shutdown use their own engine state.
            Stand.Services.Keys.Add("ZENNO-POLL");
            ReferenceExtensionPrivate extension = Stand.Load("ZennoVel");
            ReferenceConnectorTransactionStorage storage = Stand.Storage("", "English (United States)", "French (France)");
            // Deadline for the last handler, so the test ends even if the button never becomes
            // enabled again.
            DateTime until = DateTime.Now.AddSeconds(25);
            Stand.WithDialogs(() => extension.Call(ref storage, ReferenceConnectorSubTaskType.CreateNewConnection),
                dialog =>
                {
                    dialog.Set("apiTokenBox", "ZENNO-POLL");
                    dialog.Press("checkTokenButton");
                    ((ComboBox)dialog.Controls.Find("engineList", true)[0]).SelectedIndex = 1;
                    // The first press launches; Once presses the same button again for shutdown as
                    // soon as it is enabled, and the next handler answers the confirmation with
                    // Yes.
                    dialog.Press("launchShutdownButton");
                    // Shut down as soon as the launch has settled, while the polling worker sleeps.
                    Control button = dialog.Controls.Find("launchShutdownButton", true)[0];
                    Once(() => button.Enabled, () => dialog.Press("launchShutdownButton"));
                },
                question => question.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Yes").PerformClick(),
                dialog =>
                {
                    // The last handler waits until the button is enabled again or 25 seconds have
                    // passed, and presses OK in the first case and Cancel in the second.
                    Control button = dialog.Controls.Find("launchShutdownButton", true)[0];
                    Once(() => button.Enabled || DateTime.Now > until, () => dialog.Press(button.Enabled ? "okButton" : "cancelButton"));
                });
            Assert.True(storage.Connected);
            Assert.Equal("GenericMT:ZennoVel://ZENNO-POLL/Legal", storage.ConnectionString);
        }

        [Fact]
        public void TranslatesOneSegment()
        {
            ReferenceConnectorTransactionStorage storage = Stand.Load("ZennoVel").Translate("GenericMT:ZennoVel://" + Stand.Key + "/General", "English (United States)", "German (Germany)", "Hello ^^^^ R&D_team");
            // The German target adds "[de] " and keeps "^^^^", while "&" and "_" are dropped:
            // "R&D_team" becomes "RDteam".
            Assert.Equal("[de] Hello ^^^^ RDteam", storage.TargetText);
        }

        [Fact]
        public void BatchConnectLaunchesAnOfflineEngineAndWaitsForIt()
        {
            Stand.Services.Keys.Add("ZENNO-BATCH");
            ReferenceExtensionPrivate extension = Stand.Load("ZennoVel");
            // Batch mode on a freshly added key: the call returns connected with the French "[fr]
            // " prefix.
            ReferenceConnectorTransactionStorage storage = extension.Translate("GenericMT:ZennoVel://ZENNO-BATCH/Legal", "English (United States)", "French (France)", "Hello", batchMode: true);
            Assert.True(storage.Connected);
            Assert.Equal("[fr] Hello", storage.TargetText);
        }

        [Fact]
        public void AnOfflineEngineOrAWrongTokenGivesNoTranslation()
        {
            Stand.Services.Keys.Add("ZENNO-OFFLINE");
            ReferenceExtensionPrivate extension = Stand.Load("ZennoVel");
            ReferenceConnectorTransactionStorage storage = extension.Translate("GenericMT:ZennoVel://ZENNO-OFFLINE/Legal", "English (United States)", "French (France)", "Hello");
            Assert.False(storage.Connected);
            Assert.Equal("", storage.TargetText);

            // An unknown token in batch mode fails with the message below in ErrorMsg.
            storage = extension.Translate("GenericMT:ZennoVel://WRONG/General", "English (United States)", "German (Germany)", "Hello", batchMode: true);
            Assert.False(storage.Connected);
            Assert.Equal("The token is entered is not valid please enter a valid token.", storage.ErrorMsg);
        }
    }
}
