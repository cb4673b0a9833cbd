/*
 * Filters each key press so only digits, control keys, a leading minus and one current-culture
 * decimal separator reach the text.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace UMConverter.UI
{
    public class NumericTextbox : TextBox
    {
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			char separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0];
			// Since && binds tighter than ||, a minus passes only with the caret at index 0, and a
			// separator only while the text has none.
			if (Char.IsDigit(e.KeyChar)
				|| Char.IsControl(e.KeyChar)
				|| e.KeyChar == (char)Keys.Back
				|| e.KeyChar.ToString() == "-" &&
				this.SelectionStart == 0 ||
				e.KeyChar == separator && this.Text.IndexOf(separator) == -1)
			{
				e.Handled = false;
			}
			else
			{
				e.Handled = true;
			}
			base.OnKeyPress(e);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// NumericTextbox
			this.ResumeLayout(false);

		}
    }
}
