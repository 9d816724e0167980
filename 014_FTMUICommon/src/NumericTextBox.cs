using System.Globalization;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// A text box that takes a number: digits and the culture's decimal separator, a minus sign
    /// when AllowNegativeSign, spaces when AllowSpace; control keys (backspace, copy, paste) pass.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        public bool AllowNegativeSign { get; set; }

        public bool AllowSpace { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            NumberFormatInfo format = CultureInfo.CurrentCulture.NumberFormat;
            string key = e.KeyChar.ToString();
            bool allowed = char.IsDigit(e.KeyChar)
                || char.IsControl(e.KeyChar)
                || key == format.NumberDecimalSeparator
                || (AllowNegativeSign && key == format.NegativeSign)
                || (AllowSpace && e.KeyChar == ' ');
            if (!allowed)
            {
                e.Handled = true;
            }
        }
    }
}
