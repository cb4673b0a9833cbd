/*
 * Tests the per-category converter control on a live form, together with the find dialog, the
 * numeric text box, cell input and formula output. It runs against the real engine's Length
 * category and the in-memory Excel.Application. The filters and user options are static and saved
 * to isolated storage, so each test starts with both filters at All and ends by saving that state.
 * Parallel test runs are turned off for the whole assembly because tests share those statics, the
 * clipboard and the registry. The static Find, Units and ResetFilters helpers are also used by the
 * other test classes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Security.Policy;
using System.Windows.Forms;
using UMCEngine;
using UMConverter.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UMConverter.Tests
{
    public class ConverterControlTests : IDisposable
    {
        private readonly UMConverterEngine _engine = new UMConverterEngine();
        private readonly Form _form = new Form();
        private readonly ConverterControlXL _control = new ConverterControlXL();

        public ConverterControlTests()
        {
            // The filters are reset before Init; otherwise a filter left by an earlier test would
            // narrow the lists.
            ResetFilters();
            _form.Controls.Add(_control);
            _form.Show();
            // Init runs after the form is shown, so the control already has its window handles
            // when it fills its lists.
            _control.Init(_engine.GetUMCategories().First(c => c.Name == "Length"), _engine);
        }

        public void Dispose()
        {
            _form.Dispose();
            ResetFilters();
            // Saving the reset filters stops a test such as the system-filter one from leaving
            // Metric or English in the options file for later tests.
            Options.WriteUserOptions();
        }

        internal static void ResetFilters()
        {
            Options.FromUMSystemFilter = UMSystem.All;
            Options.ToUMSystemFilter = UMSystem.All;
        }

        internal static T Find<T>(Control root, string name) where T : Control
        {
            // The search covers all descendants. When no control has that name, the [0] index
            // throws, so the test fails at the lookup.
            return (T)root.Controls.Find(name, true)[0];
        }

        internal static IEnumerable<Unit> Units(ListView list)
        {
            // Each row's Tag holds the Unit it shows, which lets tests check a list by
            // abbreviation or by system.
            return list.Items.Cast<ListViewItem>().Select(i => (Unit)i.Tag);
        }

        private T Find<T>(string name) where T : Control
        {
            return Find<T>(_control, name);
        }

        private double ResultOf(string abbreviation)
        {
            // The third column (SubItems[2]) of the To row with that abbreviation holds its
            // converted value. An abbreviation that is not in the list makes First throw.
            return double.Parse(Find<ListView>("lvTo").Items.Cast<ListViewItem>()
                .First(i => ((Unit)i.Tag).Abbreviation == abbreviation).SubItems[2].Text);
        }

        private Unit Length(string abbreviation)
        {
            return _engine.GetUMsByUMCategory("Length").First(u => u.Abbreviation == abbreviation);
        }

        [Fact]
        public void TypingAValue_FillsEveryToRow_AndTheResultBox()
        {
            // The flag picks the side: false sets the From unit and true sets the To unit, as the
            // label checks below confirm.
            _control.SetUMSelection(Length("ft"), false);
            _control.SetUMSelection(Length("in"), true);
            Find<TextBox>("txtNumInput").Text = "2";

            Assert.Equal("ft", Find<Label>("lblFromUM").Text);
            // 2 ft gives 0.6096 m and 24 in, so every To row is converted from the From unit, not
            // only the selected To unit.
            Assert.Equal(0.6096, ResultOf("m"), 10);
            Assert.Equal(24, ResultOf("in"), 10);
            // Length has eight units here, and every To row shows a result once a value is typed.
            Assert.Equal(8, Find<ListView>("lvTo").Items.Cast<ListViewItem>().Count(i => i.SubItems[2].Text != ""));
            Assert.Equal("24", Find<TextBox>("txtResult").Text);
            Assert.Equal("in", Find<Label>("lblToUM").Text);
        }

        [Fact]
        public void SystemFilter_ShowsOnlyThatSystem_AndIsSavedInTheOptions()
        {
            // Checking a radio button applies its filter at once; no other step is needed.
            Find<RadioButton>("rbMetricFrom").Checked = true;
            Find<RadioButton>("rbEnglishTo").Checked = true;

            // With Metric on the From side and English on the To side, each list keeps its four
            // units in this order.
            Assert.Equal(new[] { "m", "km", "cm", "mm" }, Units(Find<ListView>("lvFrom")).Select(u => u.Abbreviation));
            Assert.Equal(new[] { "in", "ft", "yd", "mi" }, Units(Find<ListView>("lvTo")).Select(u => u.Abbreviation));
            // Resetting the statics and reading the saved options back shows that the radio
            // changes were written to storage, not only kept in memory.
            ResetFilters();
            Options.ReadUserOptions();
            Assert.Equal(UMSystem.Metric, Options.FromUMSystemFilter);
            Assert.Equal(UMSystem.English, Options.ToUMSystemFilter);

            // A folder in the file's place: the options file can't be created, and saving fails quietly.
            IsolatedStorageFile store = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly,
                null, null, typeof(Options).Assembly.Evidence, typeof(Url));
            // Earlier saves have created the file, so it is deleted before a folder takes its
            // name. The finally block removes the folder so later saves work again.
            store.DeleteFile("UMConverterUserOptions_11.dat");
            store.CreateDirectory("UMConverterUserOptions_11.dat");
            try
            {
                // The test passes only if this call throws nothing.
                Options.WriteUserOptions();
            }
            finally
            {
                store.DeleteDirectory("UMConverterUserOptions_11.dat");
            }
        }

        [Fact]
        public void FindDialog_NarrowsByTextWithinTheFilter_AndTheFoundUnitIsSelected()
        {
            // The main dialog is initialised and disposed before the find dialog is used, so only
            // the effects of its Init matter here.
            using (UMConverterDialog dialog = new UMConverterDialog())
                dialog.Init(new Excel.Application());

            using (FindDialog find = new FindDialog())
            {
                find.Init("Length", UMSystem.English);
                ListView list = Find<ListView>(find, "lvUnits");
                // The English filter leaves four length units.
                Assert.Equal(new[] { "ft", "in", "mi", "yd" }, Units(list).Select(u => u.Abbreviation));
                // Text typed in capitals still narrows the list to the foot alone.
                Find<TextBox>(find, "txtFind").Text = "FO";
                Assert.Equal("ft", Units(list).Single().Abbreviation);
                // The dialog is shown before the OK click because Button.PerformClick does nothing
                // on a button that cannot be selected, which a button on a hidden form cannot be.
                find.Show();
                Find<Button>(find, "btnOK").PerformClick();
                // The test itself hands the found unit to the control as the To unit.
                _control.SetUMSelection(find.SelectedUnit, true);
            }
            Assert.Equal("ft", Find<Label>("lblToUM").Text);

            using (FindDialog find = new FindDialog())
            {
                find.Init("Length", UMSystem.All);
                find.Show();
                Find<Button>(find, "btnCancel").PerformClick();
                Assert.Null(find.SelectedUnit);
            }
        }

        [Fact]
        public void CellInput_FollowsChangesToThatCell()
        {
            Excel.Application app = new Excel.Application();
            // Assigning the application lets the control react to the SheetChange that the
            // in-memory Range raises on every Value assignment.
            _control.ExcelApplication = app;
            Find<RadioButton>("rbInputCell").Checked = true;
            Find<TextBox>("txtInputCellRef").Text = "$A$1";

            // A1 holds 2 and the From unit is metres, so the cm row shows 200. B1 is not the input
            // cell, so its later change must leave that result alone; otherwise the row would show
            // 500.
            app.get_Range("A1", null).Value = 2.0;
            app.get_Range("B1", null).Value = 5.0;

            // In cell-input mode the typed-value box is disabled.
            Assert.False(Find<TextBox>("txtNumInput").Enabled);
            Assert.Equal(200, ResultOf("cm"), 10);
        }

        [Fact]
        public void PutFormula_WritesTheConversionIntoTheOutputCell()
        {
            Excel.Application app = new Excel.Application();
            _control.ExcelApplication = app;
            // Only the To unit is set, so the From unit stays at its default, metres.
            _control.SetUMSelection(Length("ft"), true);
            Find<TextBox>("txtOutputCellRef").Text = "$B$2";
            Find<TextBox>("txtNumInput").Text = "5";

            _control.PutFormula();
            // The typed value is written as the first argument, with the From and To abbreviations
            // as text arguments.
            Assert.Equal("=UMConvert(5,\"m\",\"ft\")", app.get_Range("$B$2", null).Formula);

            // The formula takes a point as its decimal separator, whatever the culture the value is typed in.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under de-DE the comma is the decimal separator, so "-1,5" reads as minus one and a
            // half. The original culture is restored in the finally block so later tests parse as
            // before.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Find<TextBox>("txtNumInput").Text = "-1,5";
                _control.PutFormula();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Equal("=UMConvert(-1.5,\"m\",\"ft\")", app.get_Range("$B$2", null).Formula);

            // With cell input, the formula takes the cell reference instead of the value. Reading
            // B2 without dollar signs reaches the same cell as $B$2.
            Find<RadioButton>("rbInputCell").Checked = true;
            Find<TextBox>("txtInputCellRef").Text = "$A$1";
            _control.PutFormula();
            Assert.Equal("=UMConvert($A$1,\"m\",\"ft\")", app.get_Range("B2", null).Formula);
        }

        /// <summary>
        /// Subclassing gives access to the protected OnKeyPress. Handled set to true means the box
        /// rejected the key.
        /// </summary>
        private class KeyProbe : NumericTextbox
        {
            public bool Rejects(char key)
            {
                KeyPressEventArgs e = new KeyPressEventArgs(key);
                OnKeyPress(e);
                return e.Handled;
            }
        }

        [Fact]
        public void NumericTextbox_TakesDigitsOneSeparatorAndALeadingMinus()
        {
            // The separator is taken from the current culture, so the test holds in any locale.
            char separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
            KeyProbe box = new KeyProbe();
            // On an empty box, both a minus sign and a digit are accepted.
            Assert.False(box.Rejects('-'));
            Assert.False(box.Rejects('7'));
            Assert.True(box.Rejects('a'));
            box.Text = "1" + separator + "5";
            // With the caret after "1", separator, "5", a second separator is rejected, and so is
            // a minus sign that is not at the start.
            box.SelectionStart = 3;
            Assert.True(box.Rejects(separator));
            Assert.True(box.Rejects('-'));
        }

        [Fact]
        public void CopyButton_PutsTheResultOnTheClipboard()
        {
            Find<TextBox>("txtNumInput").Text = "3";
            // The copied text must exactly equal the text of the result box.
            Find<Button>("btnCopy").PerformClick();
            Assert.Equal(Find<TextBox>("txtResult").Text, Clipboard.GetText());
        }

        [Fact]
        public void ColumnClick_SortsByNameOnlyFromTheNameAndAbbreviationColumns()
        {
            // OnColumnClick is protected, so reflection stands in for a click on a column header.
            MethodInfo click = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            ListView from = Find<ListView>("lvFrom");
            ListView to = Find<ListView>("lvTo");

            // A click on column 1, the abbreviation column, puts Centimeter first. The following
            // click on the name column puts Yard first, so the order reverses from one click to
            // the next.
            click.Invoke(from, new object[] { new ColumnClickEventArgs(1) });
            Assert.Equal("Centimeter", from.Items[0].Text);
            click.Invoke(from, new object[] { new ColumnClickEventArgs(0) });
            Assert.Equal("Yard", from.Items[0].Text);
            // A click on the result column of the To list does not sort it: Sorting stays None.
            click.Invoke(to, new object[] { new ColumnClickEventArgs(2) });
            Assert.Equal(SortOrder.None, to.Sorting);
        }
    }
}
