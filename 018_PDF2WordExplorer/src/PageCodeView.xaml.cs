using BCL.easyConverter.Word; // For options
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace PDF2WordExplorer
{
    /// <summary>
    /// Shows sample code that performs the conversion with the current settings,
    /// and lets the user copy it to the clipboard.
    /// </summary>
    public partial class PageCodeView : Page
    {
        /// <summary>
        /// Prepares the source code view page.
        /// </summary>
        public PageCodeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Updates the program code (fake source code).
        /// </summary>
        public void UpdateCode(string programCode)
        {
            // The text is replaced only when it changed, so repeated calls with the same code do
            // not reset the caret or the scroll position.
            if (textBox1.Text != programCode) 
            {
                textBox1.Text = programCode;
                // The caret goes to the start with no selection, so new code is shown from the
                // top.
                textBox1.Select(0, 0);
            }
        }

        /// <summary>
        /// This is called when the user clicks the copy to clipboard button..
        /// </summary>
        private void buttonCopy_Click(object sender, RoutedEventArgs e)
        {
            // The whole text is copied, whatever part of it is selected.
            Clipboard.SetText(textBox1.Text);
        }
    }

    /// <summary>
    /// Helper that appends C-style literals to a StringBuilder, used to build
    /// sample code for the chosen options.
    /// </summary>
    class CStyleGenerator
    {
        #region Internals
        /// <summary>
        /// The caller owns this builder. The generator only appends to it and never clears it.
        /// </summary>
        StringBuilder sb;
        #endregion

        /// <summary>
        /// Pass in a StringBuilder to contain the generated code.
        /// </summary>
        /// <param name="a_sb"></param>
        public CStyleGenerator(StringBuilder a_sb)
        {
            this.sb = a_sb;
        }

        /// <summary>
        /// Adds a string literal to the generated code.
        /// </summary>
        /// <param name="s"></param>
        public void StringLiteral(string s)
        {
            // Only the double quote and the backslash are escaped; every other character is copied
            // unchanged. For example, C:\a"b becomes "C:\\a\"b".
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"')
                    sb.Append("\\\"");
                else if (c == '\\')
                    sb.Append("\\\\");
                else
                    sb.Append(c);
            }
            sb.Append('"');
        }

        /// <summary>
        /// Adds a boolean literal to the generated code.
        /// </summary>
        /// <param name="b"></param>
        public void BoolLiteral(bool b)
        {
            sb.Append(b ? "true" : "false");
        }

        /// <summary>
        /// Adds an integer literal to the generated code.
        /// </summary>
        /// <param name="i"></param>
        public void IntLiteral(int i)
        {
            sb.Append(i);
        }

        /// <summary>
        /// Adds a 32 bit unsigned hex number to the generated code.
        /// </summary>
        /// <param name="u"></param>
        public void UnsignedLiteralHex(UInt32 u)
        {
            // The value uses uppercase hex digits with no padding, so 255 gives 0xFF and 0 gives
            // 0x0.
            sb.AppendFormat("0x{0:X}", u);
        }

        /// <summary>
        /// Adds a double precision floating point number to the generated code.
        /// </summary>
        /// <param name="d"></param>
        public void DoubleLiteral(double d)
        {
            // Invariant, so the literal has a decimal point whatever the locale.
            sb.Append(d.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Adds an enum literal to the generated code, written as the enum type name
        /// followed by a dot and the member name.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="value"></param>
        public void EnumLiteral(string type, string value)
        {
            // For example, ("optConversionMethod", "eReflow") appends optConversionMethod.eReflow.
            // Neither part is checked.
            sb.Append(type);
            sb.Append('.');
            sb.Append(value);
        }
    }
}
