/*
 * Lets the user pick one unit. Init stores a category and a unit-system filter and fills the list,
 * each edit of the find box rebuilds it, and OK copies the selected row's Unit into SelectedUnit.
 * Rows come from Globals.AllCategoriesUnitsList, which must be loaded before Init is called.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using UMCEngine;

namespace UMConverter.UI
{
    /// <summary>
    /// Lists the units of one category that pass a system filter, narrowed to those whose name or
    /// abbreviation holds the typed text. The units come from Globals.AllCategoriesUnitsList.
    /// </summary>
    public class FindDialog : System.Windows.Forms.Form
    {
        #region Private Members declaration
        private System.Windows.Forms.Label lblFind;
        private System.Windows.Forms.TextBox txtFind;
        private System.Windows.Forms.ListView lvUnits;
        private System.Windows.Forms.ColumnHeader headerName;
        private System.Windows.Forms.ColumnHeader headerAbbr;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        private string _categoryName = string.Empty;
        /// <summary>
        /// UMSystem.All lets every unit through; any other value keeps only the units of exactly
        /// that system.
        /// </summary>
        private UMSystem _umSystemFilter = UMSystem.All;
        private Unit _selectedUnit;

        private System.ComponentModel.IContainer components = null;
        #endregion

        public FindDialog()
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
            this.lblFind = new System.Windows.Forms.Label();
            this.txtFind = new System.Windows.Forms.TextBox();
            this.lvUnits = new System.Windows.Forms.ListView();
            this.headerName = new System.Windows.Forms.ColumnHeader();
            this.headerAbbr = new System.Windows.Forms.ColumnHeader();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblFind
            // 
            this.lblFind.AutoSize = true;
            this.lblFind.Location = new System.Drawing.Point(9, 15);
            this.lblFind.Name = "lblFind";
            this.lblFind.Size = new System.Drawing.Size(30, 13);
            this.lblFind.TabIndex = 0;
            this.lblFind.Text = "Find:";
            // 
            // txtFind
            // 
            this.txtFind.Location = new System.Drawing.Point(45, 12);
            this.txtFind.Name = "txtFind";
            this.txtFind.Size = new System.Drawing.Size(247, 20);
            this.txtFind.TabIndex = 1;
            this.txtFind.TextChanged += new System.EventHandler(this.txtFind_TextChanged);
            // 
            // lvUnits
            // 
            this.lvUnits.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.headerName,
            this.headerAbbr});
            this.lvUnits.FullRowSelect = true;
            this.lvUnits.GridLines = true;
            this.lvUnits.HideSelection = false;
            this.lvUnits.Location = new System.Drawing.Point(12, 38);
            this.lvUnits.MultiSelect = false;
            this.lvUnits.Name = "lvUnits";
            this.lvUnits.Size = new System.Drawing.Size(280, 200);
            this.lvUnits.TabIndex = 2;
            this.lvUnits.UseCompatibleStateImageBehavior = false;
            this.lvUnits.View = System.Windows.Forms.View.Details;
            // 
            // headerName
            // 
            this.headerName.Text = "Name";
            this.headerName.Width = 170;
            // 
            // headerAbbr
            // 
            this.headerAbbr.Text = "Abbreviation";
            this.headerAbbr.Width = 85;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(136, 247);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(217, 247);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FindDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(304, 282);
            this.Controls.Add(this.lblFind);
            this.Controls.Add(this.txtFind);
            this.Controls.Add(this.lvUnits);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Find Unit of Measure";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// The unit chosen with OK; null when the dialog was cancelled or nothing was selected.
        /// </summary>
        public Unit SelectedUnit
        {
            get { return _selectedUnit; }
        }

        /// <summary>
        /// Must be called before the dialog is shown, because FillList filters on the category
        /// stored here.
        /// </summary>
        public void Init(string categoryName, UMSystem umSystemFilter)
        {
            _categoryName = categoryName;
            _umSystemFilter = umSystemFilter;
            FillList();
        }

        private void FillList()
        {
            // The text is trimmed and upper-cased, so " kg " matches "KG" or "Kg" in either
            // column. An empty box matches every unit, because Contains of an empty string is
            // true.
            string text = txtFind.Text.Trim().ToUpperInvariant();
            lvUnits.BeginUpdate();
            lvUnits.Items.Clear();
            // Rows follow the key order of the sorted list, which UMConverterDialog.Init keys by
            // abbreviation.
            foreach (Unit unit in Globals.AllCategoriesUnitsList.Values)
            {
                if (unit.Category == _categoryName
                    && (_umSystemFilter == UMSystem.All || _umSystemFilter == unit.UMSystem)
                    && (unit.Name.ToUpperInvariant().Contains(text) || unit.Abbreviation.ToUpperInvariant().Contains(text)))
                {
                    ListViewItem lvItem = new ListViewItem(unit.Name);
                    lvItem.SubItems.Add(unit.Abbreviation);
                    // The Tag carries the Unit, so btnOK_Click reads it back without a lookup.
                    lvItem.Tag = unit;
                    lvUnits.Items.Add(lvItem);
                }
            }
            // The first row is preselected so that OK or Enter returns a unit without a click. An
            // empty list leaves nothing selected, and OK then yields null.
            if (lvUnits.Items.Count > 0)
                lvUnits.Items[0].Selected = true;
            lvUnits.EndUpdate();
        }

        private void txtFind_TextChanged(object sender, EventArgs e)
        {
            FillList();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // This runs before ShowDialog returns OK, so SelectedUnit is set by the time the
            // caller reads it.
            _selectedUnit = lvUnits.SelectedItems.Count > 0 ? lvUnits.SelectedItems[0].Tag as Unit : null;
        }
    }
}
