// Stand-in for the vendor's licence console tool (MachineID-Console.exe) that 001_ActionCenter
// asks. The licence check stays in force: no key or online code is ever accepted. It answers
// from this machine: its id, and a trial counted from the day the tool first ran here (kept in
// MachineID-Console.trial beside it). Every answer ends in "\r\n".
//   MachineID-Console.exe --register   points Activation at this folder (registry ProgramPath64)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace MachineIDConsole
{
    internal static class Program
    {
        private const int TrialDays = 30;

        private static int Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            switch (args.FirstOrDefault())
            {
                case "--register":
                    Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\TORMENEX Technologies\easyConverter SDK 5", "ProgramPath64", folder);
                    return 0;
                case "GetMachineID":
                    return Answer(MachineId());
                case "GetLicenseKey":
                case "GetOnlineActivationCode":
                case "GetOnlinePageCounts":
                    return Answer("");
                case "Status":
                    return Answer(Status(Path.Combine(folder, "MachineID-Console.trial")));
                case "Activate":
                    return Answer("Invalid license key");
                case "OnlineActivate":
                    return Answer("Invalid online activation code");
                case "OnlineDeactivate":
                    return Answer("This machine has not been activated online");
                case "Deactivate":
                    return Answer("This machine has not been activated");
                case "ActivatedOnlineBefore":
                    return Answer("No");
                case "CheckInternetAccess":
                    return Answer(Reachable(Environment.GetEnvironmentVariable("MACHINEID_CONSOLE_PROBE")) ? "Connected" : "Not connected");
                default:
                    return Answer("Unknown command");
            }
        }

        private static int Answer(string text)
        {
            Console.Write(text + "\r\n");
            return 0;
        }

        /// <summary>Derived from this machine's id (or name), grouped as XXXX-XXXX-XXXX-XXXX.</summary>
        private static string MachineId()
        {
            string source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
            using (SHA1 sha = SHA1.Create())
            {
                string hex = string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(source)).Take(8).Select(b => b.ToString("X2")));
                return string.Join("-", Enumerable.Range(0, 4).Select(i => hex.Substring(i * 4, 4)));
            }
        }

        private static string Status(string trialFile)
        {
            if (!File.Exists(trialFile))
            {
                File.WriteAllText(trialFile, DateTime.Today.ToString("yyyy-MM-dd"));
            }
            int left = TrialDays - (int)(DateTime.Today - DateTime.Parse(File.ReadAllText(trialFile).Trim())).TotalDays;
            return left > 0 ? "Your lease expires in " + left + " days." : "Sorry, this license key has expired";
        }

        /// <summary>True when the address, on this machine only, answers an HTTP request.</summary>
        private static bool Reachable(string address)
        {
            try
            {
                Uri uri = new Uri(address);
                if (!uri.IsLoopback)
                {
                    return false;
                }
                WebRequest request = WebRequest.Create(uri);
                request.Timeout = 3000;
                using (request.GetResponse())
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
