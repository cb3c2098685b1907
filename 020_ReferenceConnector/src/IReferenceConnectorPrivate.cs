using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ReferenceConnector
{
    /// <summary>
    /// Exposed to COM, so member order and signatures form part of the binary contract seen by COM
    /// clients.
    /// </summary>
    [ComVisible(true)]
    public interface IReferenceConnectorPrivate
    {
        /// <summary>
        /// Configre the DLL
        /// </summary>
        /// <param name="extType">ReferenceConnectorType enum - Generic TM, Generic MT or 
        /// Full TM connector</param>
        void Configure(ReferenceConnectorType extType);

        /// <summary>
        /// Called by the Single plugin's COM interface. Calls the Initialize method 
        /// of the TM connector that the extension is for
        /// </summary>
        bool Initialize(ReferenceConnectorType extType, string ConnectorNamespace);

        /// <summary>
        /// Called by the Multi part plugin's thread pool
        /// </summary>
        void Process(ref ReferenceConnectorTransactionStorage transStorage);
    }
}
