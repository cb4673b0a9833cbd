// Stand-in for Excel's Application object: Excel can't run here. Holds the cells of one sheet in
// memory, with only the members that the add-in calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Excel
{
    public interface _Application
    {
        object InputBox(object Prompt, object Title, object Default, object Left, object Top,
            object HelpFile, object HelpContextID, object Type);
        Range get_Range(object Cell1, object Cell2);
    }

    public delegate void SheetChangeEventHandler(object Sh, Range Target);

    public class Application : _Application
    {
        private readonly Dictionary<string, Range> _cells = new Dictionary<string, Range>();

        /// <summary>
        /// Raised when a cell's Value is set.
        /// </summary>
        public event SheetChangeEventHandler SheetChange;

        /// <summary>
        /// Prompts for a text prefilled with Default and returns false when cancelled. With Type 8
        /// the text is a cell address and the cell's Range is returned.
        /// </summary>
        public object InputBox(object Prompt, object Title, object Default, object Left, object Top,
            object HelpFile, object HelpContextID, object Type)
        {
            using (Form form = new Form())
            {
                Label label = new Label() { Text = Prompt.ToString(), Location = new Point(8, 8), Size = new Size(280, 30) };
                TextBox text = new TextBox() { Text = Default as string, Location = new Point(8, 40), Size = new Size(280, 20) };
                Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 70) };
                Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 70) };
                form.Text = Title.ToString();
                form.ClientSize = new Size(296, 100);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.Controls.AddRange(new Control[] { label, text, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                return Equals(Type, 8) ? (object)this.get_Range(text.Text, null) : text.Text;
            }
        }

        /// <summary>
        /// The cell at an A1 address such as "B2" or "$B$2"; it is created empty on first use.
        /// </summary>
        public Range get_Range(object Cell1, object Cell2)
        {
            string address = Range.Absolute(Cell1.ToString());
            Range range;
            if (!_cells.TryGetValue(address, out range))
            {
                range = new Range(this, address);
                _cells.Add(address, range);
            }
            return range;
        }

        internal void OnSheetChange(Range target)
        {
            if (SheetChange != null)
                SheetChange(this, target);
        }
    }
}
