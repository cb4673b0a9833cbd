/*
 * Tests the main dialog, which holds one converter tab per category, against the in-memory
 * Excel.Application. Before Init, both filters are set to All and saved, so the dialog starts
 * unfiltered whatever an earlier test left; Dispose saves that state again. The Find helper
 * searches a single tab page, because every tab contains controls with the same names.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using UMCEngine;
using UMConverter.UI;
using Xunit;

namespace UMConverter.Tests
{
    public class UMConverterDialogTests : IDisposable
    {
        private readonly Excel.Application _app = new Excel.Application();
        private readonly UMConverterDialog _dialog = new UMConverterDialog();
        private readonly TabControl _tabs;

        public UMConverterDialogTests()
        {
            ConverterControlTests.ResetFilters();
            Options.WriteUserOptions();
            _dialog.Init(_app);
            _dialog.Show();
            _tabs = ConverterControlTests.Find<TabControl>(_dialog, "tabCategories");
        }

        public void Dispose()
        {
            _dialog.Dispose();
            ConverterControlTests.ResetFilters();
            Options.WriteUserOptions();
        }

        private T Find<T>(int tab, string name) where T : Control
        {
            return ConverterControlTests.Find<T>(_tabs.TabPages[tab], name);
        }

        [Fact]
        public void Init_GivesTheEvaluationCategories_EachConverting()
        {
            // The evaluation edition shows only the Length, Mass and Temperature tabs.
            Assert.Equal(new[] { "Length", "Mass", "Temperature" }, _tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
            for (int tab = 0; tab < 3; tab++)
            {
                _tabs.SelectedIndex = tab;
                Find<TextBox>(tab, "txtNumInput").Text = "1";
                // double.Parse throws on a blank or non-numeric cell, so every To row must hold a
                // number.
                Assert.All(Find<ListView>(tab, "lvTo").Items.Cast<ListViewItem>(), i => double.Parse(i.SubItems[2].Text));
                // Typing 1 gives 1, so each tab starts with the same unit on both sides.
                Assert.Equal("1", Find<TextBox>(tab, "txtResult").Text);
            }
        }

        [Fact]
        public void FilterChangeOnOneTab_ShowsOnTheOthers()
        {
            Find<RadioButton>(0, "rbEnglishFrom").Checked = true;
            // Checking English on the first tab also checks it on the third tab and filters the
            // second, so all tabs follow one shared filter.
            Assert.True(Find<RadioButton>(2, "rbEnglishFrom").Checked);
            Assert.All(ConverterControlTests.Units(Find<ListView>(1, "lvFrom")), u => Assert.Equal(UMSystem.English, u.UMSystem));

            Find<RadioButton>(0, "rbMetricTo").Checked = true;
            Assert.All(ConverterControlTests.Units(Find<ListView>(1, "lvTo")), u => Assert.Equal(UMSystem.Metric, u.UMSystem));
        }

        [Fact]
        public void InsertButton_WritesTheFormulaIntoTheOutputCell()
        {
            _tabs.SelectedIndex = 2;
            Find<TextBox>(2, "txtOutputCellRef").Text = "$C$3";
            Find<TextBox>(2, "txtNumInput").Text = "4";
            ConverterControlTests.Find<Button>(_dialog, "btnInsertFormula").PerformClick();
            // The Temperature tab starts with K on both sides, so the formula converts K to K. C3
            // without dollar signs names the cell that was entered as $C$3.
            Assert.Equal("=UMConvert(4,\"K\",\"K\")", _app.get_Range("C3", null).Formula);
        }
    }
}
