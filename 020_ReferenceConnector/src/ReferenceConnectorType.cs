/*
 * Lists the connector kinds, with None as the zero default value.
 */
using System.Runtime.InteropServices;

namespace ReferenceConnector
{
    [ComVisible(true)]
    public enum ReferenceConnectorType
    {
        None,
        GenericTm,
        GenericMt,
        FullTm
    }
}
