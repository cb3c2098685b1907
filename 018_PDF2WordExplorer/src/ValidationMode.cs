/*
 * Names three modes, with no explicit values, for handling validation.
 */
using System.Windows.Markup;

namespace PDF2WordExplorer
{
    public enum ValidationMode
    {
        Silent,
        MessageBox,
        Highlight
    }
}
