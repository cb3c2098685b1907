/*
 * Runs an external console tool that sits beside the installed SDK and turns each licensing query
 * or action into one command-line call whose standard output is the result. The constructor finds
 * the tool's folder in the registry. The MachineID, LicenseKey, OnlineActivationCode and Status
 * properties run the tool once and cache its answer. Activate, OnlineActivate, OnlineDeactivate,
 * CheckInternet, CheckActivatedOnlineBefore and Deactivate clear that cache through Refresh, so
 * the next property read asks the tool again. Translate rewrites the lease-days message as a
 * calendar date.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace ActionCenter
{
  public class Activation
  {
    private string exeName;
    private string machineID;
    private string licenseKey;
    private string status;
    private string onlineActivationCode;
    private string onlinePageCounts;

    public ActivationOption activationOption;

    public Activation()
    {
      string appPath;
      
      // The 64-bit install path value is read first, then the plain path value, then a fixed
      // default folder.
      appPath = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\TORMENEX Technologies\easyConverter SDK 5", "ProgramPath64", string.Empty);
      if (appPath.Length == 0)
        appPath = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\TORMENEX Technologies\easyConverter SDK 5", "ProgramPath", string.Empty);
      
      if (appPath.Length == 0)
        appPath = @"c:\Program Files\TORMENEX Technologies\easyConverter SDK 5\Common\";
      
      exeName = System.IO.Path.Combine(appPath, "MachineID-Console.exe");
    }

    public string MachineID
    {
      get
      {
        if (machineID == null)
          machineID = RunExeReadOutput(exeName, "GetMachineID");

        return machineID;
      }
    }

    public string LicenseKey
    {
      get
      {
        if (licenseKey == null)
          licenseKey = RunExeReadOutput(exeName, "GetLicenseKey");

        return licenseKey;
      }
    }

    public string OnlineActivationCode
    {
      get
      {
        if (onlineActivationCode == null)
          onlineActivationCode = RunExeReadOutput(exeName, "GetOnlineActivationCode");

        return onlineActivationCode;
      }
    }

    /// <summary>
    /// Unlike the other properties, this one is never cached, so each read starts the tool again.
    /// </summary>
    public string OnlinePageCounts
    {
      get
      {
        onlinePageCounts = RunExeReadOutput(exeName, "GetOnlinePageCounts");
        return onlinePageCounts;
      }
    }

    public string Status
    {
      get
      {
        if (status == null)
          status = RunExeReadOutput(exeName, "Status");

        return status;
      }
    }

    /// <summary>
    /// The page count field is not cleared here because its getter always queries the tool again.
    /// </summary>
    private void Refresh()
    {
      machineID = null;
      licenseKey = null;
      status = null;
      onlineActivationCode = null;
    }

    public string Activate(string licenseKey)
    {
      string result;
      
      result = RunExeReadOutput(exeName, "Activate " + QuoteArgument(licenseKey));
      Refresh();

      return result;
    }
    
    public string OnlineActivate(string onlineActivationCode)
    {
      string result;
      
      result = RunExeReadOutput(exeName, "OnlineActivate " + QuoteArgument(onlineActivationCode));
      Refresh();

      return result;
    }
    
    public string OnlineDeactivate()
    {
      string result;
      
      result = RunExeReadOutput(exeName, "OnlineDeactivate");
      Refresh();

      return result;
    }
        
    public string CheckInternet()
    {
      string result;
      
      result = RunExeReadOutput(exeName, "CheckInternetAccess");
      Refresh();

      return result;
    }

    public string CheckActivatedOnlineBefore()
    {
      string result;
      
      result = RunExeReadOutput(exeName, "ActivatedOnlineBefore");
      Refresh();

      return result;
    }
    
    public void Deactivate()
    {
      // The tool's reply is discarded.
      RunExeReadOutput(exeName, "Deactivate"); // Ignore - let user go back in to try again.
      Refresh();
    }

    /// <summary>
    /// Embedded quotes are removed and trailing backslashes trimmed, because a final backslash
    /// would escape the closing quote, so a\"b\\ becomes "ab".
    /// </summary>
    private static string QuoteArgument(string value)
    {
      return "\"" + (value ?? string.Empty).Replace("\"", string.Empty).TrimEnd('\\') + "\"";
    }

    /// <summary>
    /// Returns an empty string when the tool is missing or anything in starting or reading it
    /// throws.
    /// </summary>
    private string RunExeReadOutput(string filename, string arguments)
    {
      string result;
      int nLastChar;

			if (File.Exists(filename))
      {
	      try    
	      {
					var p = new Process {
						StartInfo = {
	        		UseShellExecute = false,
	        		CreateNoWindow = true,
	        		WindowStyle = ProcessWindowStyle.Hidden,
		          RedirectStandardOutput = true,
		          FileName = filename,
		          Arguments = arguments
		        }
		      };
	        p.Start();
	        result = p.StandardOutput.ReadToEnd();
	        // Cuts the output before its last newline and also drops the character just before it,
	        // which for "\r\n" endings is the carriage return, so "OK\r\n" gives "OK".
	        nLastChar = result.LastIndexOf('\n');
	        if (nLastChar >= 0)
	        {
	        	result = result.Substring(0, nLastChar-1);
	        }
	        // Output is read to the end before waiting, so a full output pipe cannot stall the
	        // child process.
	        p.WaitForExit();
	        return result;
	      }
	      catch 
	      {
	        return string.Empty;
	      }
      }
     	else
     		return string.Empty;
    }
    
    public static string Translate(string message)
    {
      if (message.StartsWith("Your lease expires in"))
      {
        // Translate to date
        // 01234567890123456789012
        // Your lease expires in nnn days.
        int pos = message.IndexOf(" day");
        int days = 0;
        // The day count begins at index 22, just after "Your lease expires in ", and runs up to "
        // day", so "Your lease expires in 30 days." yields 30, which is added to today's date.
        if (int.TryParse(message.Substring(22, pos - 22), out days))
        {
          DateTime date;
          
          DateTime now = DateTime.Now;
          now = now.AddDays(days);
          date = now.Date;
          
          return string.Format("Your license expires on {0:MMMM dd, yyyy}.", date);
        }
      }

      return message;
    }
  }
}
