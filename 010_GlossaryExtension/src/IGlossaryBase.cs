namespace GlossaryExtension
{
    /// <summary>
    /// the base Connector interface
    /// </summary>
    public interface IGlossaryBase
    {
        /// <summary>
        /// main configure method invoked by the Glossary Extension Manager
        /// </summary>
        void OnConfigure();
    }
}
