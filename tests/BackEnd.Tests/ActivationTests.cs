/*
 * Points the registry's ProgramPath64 at the test output folder, runs Activation against the tool
 * found there, and puts the machine back afterwards. The tests share that registry value, the
 * trial file beside the tool and the MACHINEID_CONSOLE_PROBE variable. The constructor registers
 * the folder and removes the trial file. Dispose removes the file, clears the variable and
 * restores or deletes the registry value.
 */
using System;
using System.IO;
using ActionCenter;
using Microsoft.Win32;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// 001's Activation as MainWindow uses it, against the licence tool stand-in, which the
    /// registry value Activation reads points at (file-backed under Mono).
    /// </summary>
    public class ActivationTests : IDisposable
    {
        private const string Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\TORMENEX Technologies\easyConverter SDK 5";

        private static readonly string Tool = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Holds a trial start date as yyyy-MM-dd. With no file, Status reports a 30-day lease, and
        /// a date 31 days back makes it expired.
        /// </summary>
        private static readonly string TrialFile = Path.Combine(Tool, "MachineID-Console.trial");

        /// <summary>The tool the README's setup step registered, put back after each test.</summary>
        private readonly object registered = Registry.GetValue(Key, "ProgramPath64", null);

        public ActivationTests()
        {
            Registry.SetValue(Key, "ProgramPath64", Tool);
            // Starts each test with no trial date; File.Delete does nothing when the file is
            // absent.
            File.Delete(TrialFile);
        }

        public void Dispose()
        {
            File.Delete(TrialFile);
            Environment.SetEnvironmentVariable("MACHINEID_CONSOLE_PROBE", null);
            // A value that existed before the test is written back. Otherwise the value the
            // constructor created is deleted, and DeleteValue with false does not throw if it is
            // already gone.
            if (registered != null)
            {
                Registry.SetValue(Key, "ProgramPath64", registered);
                return;
            }
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Key.Substring(@"HKEY_LOCAL_MACHINE\".Length), true))
            {
                key.DeleteValue("ProgramPath64", false);
            }
        }

        [Fact]
        public void TheToolAnswersEachCommandAndRefusesEveryActivation()
        {
            Activation activation = new Activation();
            Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){3}$", activation.MachineID);
            Assert.Equal("", activation.LicenseKey);
            Assert.Equal("", activation.OnlineActivationCode);
            Assert.Equal("", activation.OnlinePageCounts);
            Assert.Equal("Your lease expires in 30 days.", activation.Status);
            Assert.Equal("Your license expires on " + DateTime.Now.AddDays(30).ToString("MMMM dd, yyyy") + ".", Activation.Translate(activation.Status));
            Assert.Equal(ActivationOption.Online, activation.activationOption);

            Assert.Equal("Invalid license key", activation.Activate("1111-2222-3333-4444-5555"));
            Assert.False(activation.OnlineActivate("ABCD").StartsWith("Thank"));
            Assert.False(activation.OnlineDeactivate().StartsWith("Deactivated"));
            Assert.Equal("No", activation.CheckActivatedOnlineBefore());
            activation.Deactivate();
            // Without the probe variable the check reports Not connected; pointing the variable at
            // the googleapi address under Stand.Services.BaseUrl makes it Connected.
            Assert.Equal("Not connected", activation.CheckInternet());
            Environment.SetEnvironmentVariable("MACHINEID_CONSOLE_PROBE", Stand.Services.BaseUrl + "googleapi");
            Assert.Equal("Connected", activation.CheckInternet());
        }

        [Fact]
        public void AnExpiredTrialAndAMissingToolAreReported()
        {
            File.WriteAllText(TrialFile, DateTime.Today.AddDays(-31).ToString("yyyy-MM-dd"));
            Assert.Equal("Sorry, this license key has expired", new Activation().Status);

            // A registered folder that does not exist gives an empty MachineID and Status rather
            // than an exception.
            Registry.SetValue(Key, "ProgramPath64", Path.Combine(Path.GetTempPath(), "no-such-tool-folder"));
            Activation missing = new Activation();
            Assert.Equal("", missing.MachineID);
            Assert.Equal("", missing.Status);
        }
    }
}
