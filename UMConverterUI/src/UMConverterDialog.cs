/*
 * Shows one converter tab per displayed category and keeps the tabs in step. Init reads the
 * options, loads the engine's categories and units into Globals, and builds a ConverterControlXL
 * for each tab, subscribing to its events. A unit-system change on any tab makes every other tab
 * redraw its filter controls. A find request goes back to the tab that raised it, and Insert
 * formula and tab switches act on the selected tab's converter. Init must run before the dialog is
 * shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using UMCEngine;

namespace UMConverter.UI
{
    /// <summary>
    /// The converter dialog: one ConverterControlXL tab per displayed category. The unit-system
    /// filters are shared options, so a change on one tab is shown on every other tab.
    /// </summary>
    public class UMConverterDialog : System.Windows.Forms.Form
    {
        #region Private Members declaration
        private System.Windows.Forms.TabControl tabCategories;
        private System.Windows.Forms.Button btnInsertFormula;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// One engine instance is shared by every tab's converter.
        /// </summary>
        private UMCEngine.IUMConverterEngine _umEngine;

        private System.ComponentModel.IContainer components = null;
        #endregion

        public UMConverterDialog()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabCategories = new System.Windows.Forms.TabControl();
            this.btnInsertFormula = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // tabCategories
            // 
            this.tabCategories.Location = new System.Drawing.Point(8, 8);
            this.tabCategories.Name = "tabCategories";
            this.tabCategories.SelectedIndex = 0;
            this.tabCategories.Size = new System.Drawing.Size(697, 375);
            this.tabCategories.TabIndex = 0;
            this.tabCategories.SelectedIndexChanged += new System.EventHandler(this.tabCategories_SelectedIndexChanged);
            // 
            // btnInsertFormula
            // 
            this.btnInsertFormula.Location = new System.Drawing.Point(499, 391);
            this.btnInsertFormula.Name = "btnInsertFormula";
            this.btnInsertFormula.Size = new System.Drawing.Size(100, 23);
            this.btnInsertFormula.TabIndex = 1;
            this.btnInsertFormula.Text = "Insert formula";
            this.toolTip1.SetToolTip(this.btnInsertFormula, "Insert the conversion formula into the output cell");
            this.btnInsertFormula.UseVisualStyleBackColor = true;
            this.btnInsertFormula.Click += new System.EventHandler(this.btnInsertFormula_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(605, 391);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // UMConverterDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(713, 422);
            this.Controls.Add(this.tabCategories);
            this.Controls.Add(this.btnInsertFormula);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UMConverterDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "UM Converter";
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Reads the saved options, loads the unit library and adds one tab per displayed category
        /// that the library holds; the evaluation edition keeps only its own categories.
        /// </summary>
        public void Init(object hostApplication)
        {
            // Options are read first, because DisplayedCategoriesList below decides which tabs
            // exist.
            Options.ReadUserOptions();
            _umEngine = new UMConverterEngine();
            Globals.AllCategories = _umEngine.GetUMCategories();
            // The list is rebuilt on each Init and keyed by abbreviation. SortedList.Add throws
            // ArgumentException if two units share an abbreviation, even across categories.
            Globals.AllCategoriesUnitsList = new SortedList<string, Unit>();
            foreach (UMCategory category in Globals.AllCategories)
                foreach (Unit unit in category.Units)
                    Globals.AllCategoriesUnitsList.Add(unit.Abbreviation, unit);

            foreach (string categoryName in Options.DisplayedCategoriesList)
            {
                // Names are compared exactly and case-sensitively. A displayed name that the
                // library lacks gives null, and its tab is skipped.
                UMCategory category = Array.Find(Globals.AllCategories, c => c.Name == categoryName);
                if (category == null || (Globals.IsEvalVersion && Array.IndexOf(Globals.EVAL_VERSION_CATEGORIES, categoryName) < 0))
                    continue;

                ConverterControlXL converter = new ConverterControlXL();
                converter.Init(category, _umEngine);
                // The `as` cast gives null, not an exception, when the host object is not an
                // Excel.Application.
                converter.ExcelApplication = hostApplication as Excel.Application;
                converter.FromUMSystemChanged += new EventHandler(this.converter_UMSystemChanged);
                // Both filter events share one handler, because either change means the other tabs
                // must redraw both filters.
                converter.ToUMSystemChanged += new EventHandler(this.converter_UMSystemChanged);
                converter.FindUMInvoked += new GenericEventHandler<ConverterControl, Unit, bool>(this.converter_FindUMInvoked);

                TabPage page = new TabPage(category.Name);
                page.Controls.Add(converter);
                this.tabCategories.TabPages.Add(page);
            }
        }

        private ConverterControlXL SelectedConverter
        {
            // This relies on each page holding its converter as Controls[0], as Init adds it.
            get { return (ConverterControlXL)this.tabCategories.SelectedTab.Controls[0]; }
        }

        private void converter_UMSystemChanged(object sender, EventArgs e)
        {
            foreach (TabPage page in this.tabCategories.TabPages)
            {
                ConverterControlXL converter = (ConverterControlXL)page.Controls[0];
                // The sender already shows its own change, so only the other tabs refresh.
                if (converter != sender)
                {
                    converter.SetFromUMSystemFilterControls();
                    converter.SetToUMSystemFilterControls();
                }
            }
        }

        private void converter_FindUMInvoked(ConverterControl sender, Unit unit, bool findOutput)
        {
            // The found unit goes back to the tab that raised the request, with findOutput passed
            // through unchanged.
            sender.SetUMSelection(unit, findOutput);
        }

        private void tabCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SelectedConverter.SetFocusOnValue();
        }

        private void btnInsertFormula_Click(object sender, EventArgs e)
        {
            this.SelectedConverter.PutFormula();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
