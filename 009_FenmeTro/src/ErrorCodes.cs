/*
 * Maps the service's error names to fixed integer codes. Lookup turns a name into its code, or
 * into -1 when the name is unknown.
 */
namespace FenmeTro
{
    using System.Collections.Generic;
    using System.Linq;

    public static class ErrorCodes
    {
        public static Dictionary<string, int> Errors = new Dictionary<string, int>
        {
            { "OK", 0 },
            { "InvalidCredentials", 1 },
            { "InvalidTMGroup", 2 },
            { "InvalidTM", 3 },
            { "UserNotAssigned", 4 },
            { "TMGroupDisabled", 5 },
            { "TMDisabled", 6 },
            { "InvalidTicket", 7 },
            { "ServerError", 8 },
            { "ReadOnlyTM", 9 },
            { "InvalidWorkGroupId", 10 },
            { "InvalidData", 11 }
        };

        public static int Lookup(string error)
        {
            // The match is case-sensitive, so "invalidtm" gives -1. A null name throws from
            // ContainsKey instead of returning -1.
            if (Errors.ContainsKey(error))
            {
                return Errors[error];
            }

            return -1;
        }
    }
}
