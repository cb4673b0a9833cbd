/*
 * A Windows Forms user control that extends ConverterControl so the number to convert can come
 * either from a typed value or from an Excel cell, and so a conversion formula can be written into
 * a chosen output cell. The host must set ExcelApplication before the cell features work. The
 * browse buttons hide the parent form while Excel's range picker is open, store the picked
 * address, and for the input side read the cell into txtNumInput and recalculate. PutFormula later
 * turns the chosen input and unit labels into a worksheet formula.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

namespace UMConverter.UI
{
    public partial class ConverterControlXL : ConverterControl
    {
        #region Private members

        private IContainer components;
        private Button btnInputCellBrowse;
        private TextBox txtInputCellRef;
        private RadioButton rbInputCell;
        private RadioButton rbInputValue;
        private Button btnOutputCellBrowse;
        private TextBox txtOutputCellRef;
        private ToolTip toolTip2;
        /// <summary>
        /// Passed for every optional COM parameter so Excel uses its defaults.
        /// </summary>
        private object _missingParam = Missing.Value;

        #endregion

        #region Constructor

        public ConverterControlXL()
            : base()
        {
            InitializeComponent();
        }

        #endregion
        
        #region Dispose
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region get/set properties

        private Excel.Application _xlApp;

        /// <summary>
        /// The host's Excel application; its SheetChange keeps a Cell input up to date.
        /// </summary>
        public Excel.Application ExcelApplication
        {
            get { return _xlApp; }
            // Each assignment subscribes SheetChange on the new application; until this is set,
            // PickRange returns null.
            set
            {
                _xlApp = value;
                _xlApp.SheetChange += this._xlApp_SheetChange;
            }
        }

        #endregion

        #region Private functions
        #region InitializeComponent

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConverterControlXL));
            this.btnInputCellBrowse = new System.Windows.Forms.Button();
            this.txtInputCellRef = new System.Windows.Forms.TextBox();
            this.rbInputCell = new System.Windows.Forms.RadioButton();
            this.rbInputValue = new System.Windows.Forms.RadioButton();
            this.btnOutputCellBrowse = new System.Windows.Forms.Button();
            this.txtOutputCellRef = new System.Windows.Forms.TextBox();
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.gbFrom.SuspendLayout();
            this.gbTo.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbFrom
            // 
            this.gbFrom.Controls.Add(this.rbInputValue);
            this.gbFrom.Controls.Add(this.btnInputCellBrowse);
            this.gbFrom.Controls.Add(this.txtInputCellRef);
            this.gbFrom.Controls.Add(this.rbInputCell);
            this.gbFrom.Size = new System.Drawing.Size(325, 324);
            this.gbFrom.Controls.SetChildIndex(this.lblFromLabel, 0);
            this.gbFrom.Controls.SetChildIndex(this.btnFindFrom, 0);
            this.gbFrom.Controls.SetChildIndex(this.gbShowSistemFrom, 0);
            this.gbFrom.Controls.SetChildIndex(this.lblFromUM, 0);
            this.gbFrom.Controls.SetChildIndex(this.txtNumInput, 0);
            this.gbFrom.Controls.SetChildIndex(this.lvFrom, 0);
            this.gbFrom.Controls.SetChildIndex(this.rbInputCell, 0);
            this.gbFrom.Controls.SetChildIndex(this.txtInputCellRef, 0);
            this.gbFrom.Controls.SetChildIndex(this.btnInputCellBrowse, 0);
            this.gbFrom.Controls.SetChildIndex(this.rbInputValue, 0);
            // 
            // lblFromUM
            // 
            this.lblFromUM.Location = new System.Drawing.Point(239, 272);
            this.lblFromUM.TabIndex = 9;
            // 
            // gbTo
            // 
            this.gbTo.Controls.Add(this.txtOutputCellRef);
            this.gbTo.Controls.Add(this.btnOutputCellBrowse);
            this.gbTo.Size = new System.Drawing.Size(325, 324);
            this.gbTo.Controls.SetChildIndex(this.btnFindTo, 0);
            this.gbTo.Controls.SetChildIndex(this.gbShowSystemTo, 0);
            this.gbTo.Controls.SetChildIndex(this.lblToLabel, 0);
            this.gbTo.Controls.SetChildIndex(this.btnCopy, 0);
            this.gbTo.Controls.SetChildIndex(this.lblToUM, 0);
            this.gbTo.Controls.SetChildIndex(this.txtResult, 0);
            this.gbTo.Controls.SetChildIndex(this.lvTo, 0);
            this.gbTo.Controls.SetChildIndex(this.btnOutputCellBrowse, 0);
            this.gbTo.Controls.SetChildIndex(this.txtOutputCellRef, 0);
            // 
            // lblToUM
            // 
            this.lblToUM.Location = new System.Drawing.Point(183, 272);
            // 
            // txtResult
            // 
            this.txtResult.Location = new System.Drawing.Point(50, 268);
            // 
            // txtNumInput
            // 
            this.txtNumInput.Location = new System.Drawing.Point(90, 268);
            this.txtNumInput.TabIndex = 6;
            // 
            // lvFrom
            // 
            this.lvFrom.Location = new System.Drawing.Point(6, 53);
            this.lvFrom.TabIndex = 3;
            // 
            // imlIcons
            // 
            this.imlIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlIcons.ImageStream")));
            this.imlIcons.Images.SetKeyName(0, "find.png");
            // 
            // panel1
            // 
            this.panel1.Size = new System.Drawing.Size(675, 336);
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new System.Drawing.Point(247, 267);
            // 
            // gbShowSistemFrom
            // 
            this.gbShowSistemFrom.Location = new System.Drawing.Point(114, 12);
            this.gbShowSistemFrom.TabIndex = 1;
            // 
            // btnFindFrom
            // 
            this.btnFindFrom.TabIndex = 0;
            // 
            // lblFromLabel
            // 
            this.lblFromLabel.TabIndex = 2;
            // 
            // btnInputCellBrowse
            // 
            this.btnInputCellBrowse.Enabled = false;
            this.btnInputCellBrowse.Image = ((System.Drawing.Image)(resources.GetObject("btnInputCellBrowse.Image")));
            this.btnInputCellBrowse.Location = new System.Drawing.Point(162, 292);
            this.btnInputCellBrowse.Name = "btnInputCellBrowse";
            this.btnInputCellBrowse.Size = new System.Drawing.Size(23, 21);
            this.btnInputCellBrowse.TabIndex = 8;
            this.btnInputCellBrowse.Text = "button6";
            this.toolTip2.SetToolTip(this.btnInputCellBrowse, "Click to browse for input cell ...");
            this.btnInputCellBrowse.UseVisualStyleBackColor = true;
            this.btnInputCellBrowse.Click += new System.EventHandler(this.btnInputCellBrowse_Click);
            // 
            // txtInputCellRef
            // 
            this.txtInputCellRef.AcceptsReturn = true;
            this.txtInputCellRef.Enabled = false;
            this.txtInputCellRef.Location = new System.Drawing.Point(90, 293);
            this.txtInputCellRef.Name = "txtInputCellRef";
            this.txtInputCellRef.ReadOnly = true;
            this.txtInputCellRef.Size = new System.Drawing.Size(66, 20);
            this.txtInputCellRef.TabIndex = 7;
            // 
            // rbInputCell
            // 
            this.rbInputCell.AutoSize = true;
            this.rbInputCell.Location = new System.Drawing.Point(26, 292);
            this.rbInputCell.Name = "rbInputCell";
            this.rbInputCell.Size = new System.Drawing.Size(42, 17);
            this.rbInputCell.TabIndex = 5;
            this.rbInputCell.Text = "Cell";
            this.rbInputCell.UseVisualStyleBackColor = true;
            this.rbInputCell.CheckedChanged += new System.EventHandler(this.rbInputCell_CheckedChanged);
            // 
            // rbInputValue
            // 
            this.rbInputValue.AutoSize = true;
            this.rbInputValue.Checked = true;
            this.rbInputValue.Location = new System.Drawing.Point(26, 270);
            this.rbInputValue.Name = "rbInputValue";
            this.rbInputValue.Size = new System.Drawing.Size(52, 17);
            this.rbInputValue.TabIndex = 4;
            this.rbInputValue.TabStop = true;
            this.rbInputValue.Text = "Value";
            this.rbInputValue.UseVisualStyleBackColor = true;
            // 
            // btnOutputCellBrowse
            // 
            this.btnOutputCellBrowse.Image = ((System.Drawing.Image)(resources.GetObject("btnOutputCellBrowse.Image")));
            this.btnOutputCellBrowse.Location = new System.Drawing.Point(122, 292);
            this.btnOutputCellBrowse.Name = "btnOutputCellBrowse";
            this.btnOutputCellBrowse.Size = new System.Drawing.Size(23, 21);
            this.btnOutputCellBrowse.TabIndex = 8;
            this.btnOutputCellBrowse.Text = "button6";
            this.toolTip2.SetToolTip(this.btnOutputCellBrowse, "Click to browse for output cell ...");
            this.btnOutputCellBrowse.UseVisualStyleBackColor = true;
            this.btnOutputCellBrowse.Click += new System.EventHandler(this.btnOutputCellBrowse_Click);
            // 
            // txtOutputCellRef
            // 
            this.txtOutputCellRef.AcceptsReturn = true;
            this.txtOutputCellRef.Location = new System.Drawing.Point(50, 293);
            this.txtOutputCellRef.Name = "txtOutputCellRef";
            this.txtOutputCellRef.ReadOnly = true;
            this.txtOutputCellRef.Size = new System.Drawing.Size(66, 20);
            this.txtOutputCellRef.TabIndex = 7;
            // 
            // ConverterControlXL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "ConverterControlXL";
            this.Size = new System.Drawing.Size(681, 343);
            this.gbFrom.ResumeLayout(false);
            this.gbFrom.PerformLayout();
            this.gbTo.ResumeLayout(false);
            this.gbTo.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Event Handlers
        
        /// <summary>
        /// Only the Cell button's event is wired, but in a shared group it fires whenever either
        /// button changes state, so this handles both directions.
        /// </summary>
        private void rbInputCell_CheckedChanged(object sender, EventArgs e)
        {
            this.txtNumInput.Enabled = this.rbInputValue.Checked;
            this.txtInputCellRef.Enabled = !rbInputValue.Checked;
            this.btnInputCellBrowse.Enabled = !rbInputValue.Checked;
            if (this.rbInputValue.Checked)
            {
                this.txtNumInput.Focus();
            }
            else
            {
                // GetExcelRangeValue casts the cell value to double, so an empty reference or a
                // text cell throws; the empty catch keeps the previous number.
                try
                {
                    this.txtNumInput.Text = this.GetExcelRangeValue(txtInputCellRef.Text).ToString();
                }
                catch
                {
                }
                this.txtInputCellRef.Focus();
            }
            // For example, switching to Value with a blank box skips recalculation.
            if (txtNumInput.Text.Trim() != "")
            {
                this.FillResults(false);
            }
        }

        private void btnInputCellBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // Hidden so the user can click cells in Excel; the finally block shows it
                    // again even if picking fails.
                    this.ParentForm.Hide();
                    Excel.Range range = PickRange("Select the cell you want to convert from.", "Browse for input cell", this.txtInputCellRef.Text);
                    if (range != null)
                    {
                        this.txtInputCellRef.Text = range.get_AddressLocal(_missingParam, _missingParam, Excel.XlReferenceStyle.xlA1, _missingParam, _missingParam).ToString();
                        this.txtNumInput.Text = GetExcelRangeValue(this.txtInputCellRef.Text).ToString();
                        this.FillResults(false);
                    }
                }
                catch
                {
                    // Any failure, including a picked cell that is not numeric, clears the input.
                    this.txtNumInput.Text = "";
                }

            }
            finally
            {
                this.ParentForm.Visible = true;
                this.ParentForm.Focus();
            }
        }

        private void btnOutputCellBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    this.ParentForm.Hide();
                    // Only the address is stored here; no value is read and errors are ignored.
                    Excel.Range range = PickRange("Select the cell you want the conversion formula to be inserted into.", "Browse for otput cell", this.txtOutputCellRef.Text);
                    if (range != null)
                    {
                        this.txtOutputCellRef.Text = range.get_AddressLocal(_missingParam, _missingParam, Excel.XlReferenceStyle.xlA1, _missingParam, _missingParam).ToString();
                    }                
                }
                catch
                {
                }
            }
            finally
            {
                this.ParentForm.Visible = true;
            }
        }

        /// <summary>
        /// Excel raises this for edits in any sheet.
        /// </summary>
        private void _xlApp_SheetChange(object Sh, Excel.Range Target)
        {
            // Addresses are compared case-insensitively and must match exactly, so an edit to
            // $A$1:$B$2 does not refresh an input stored as $A$1.
            if (rbInputCell.Checked && Target.get_AddressLocal(_missingParam, _missingParam, Excel.XlReferenceStyle.xlA1, _missingParam, _missingParam).ToString().ToUpper().Equals(txtInputCellRef.Text.ToUpper()))
            {
                try
                {
                    txtNumInput.Text = this.GetExcelRangeValue(txtInputCellRef.Text).ToString();
                }
                catch
                {
                    txtNumInput.Text = "";
                }
                this.FillResults(false);
            }
        }
    
        #endregion
        #endregion

        #region Public functions

        private Excel.Range PickRange(string prompt, string title, string def)
        {
            if (_xlApp == null)
                return null;

            // Type 8 makes InputBox return a Range; on cancel it returns a non-range value, which
            // the as-cast turns into null.
            Excel.Range range = _xlApp.InputBox(prompt, title, def, _missingParam, _missingParam, _missingParam, _missingParam, 8) as Excel.Range;
            //this is required. because some reason Mouse it left in beging "Wait" mode. That makes Spinner window active.
            Cursor.Current = Cursors.Default;
            return range;
        }

        private double GetExcelRangeValue(string range)
        {
            // For a multi-cell range Value is an array and the cast throws; callers catch this.
            return (double)_xlApp.get_Range(range, _missingParam).Value;
        }

        private Excel.Range GetRange(string range)
        {
            return _xlApp.get_Range(range, _missingParam);
        }

        public void PutFormula()
        {
            if (!txtOutputCellRef.Text.Trim().Equals(string.Empty))
            {
                try
                {
                    Excel.Range outputRange = this.GetRange(txtOutputCellRef.Text);
                    if(outputRange!=null)
                    {
                        // In Cell mode the formula references the cell and follows later edits;
                        // otherwise the typed number is embedded, e.g. 1,5 under a comma-decimal
                        // culture becomes 1.5.
                        string inputValue = rbInputCell.Checked ? this.txtInputCellRef.Text : this.txtNumInput.Text.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, ".");
                        // Produces, for example, =UMConvert($A$1,"m","ft").
                        outputRange.Formula = "=UMConvert(" + inputValue + ",\"" + lblFromUM.Text + "\",\"" + lblToUM.Text + "\")";
                    }
                }
                catch (Exception ex)
                {
                    // Excel errors, such as rejecting the formula, are reported to the user rather
                    // than thrown.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        public void SetFocusOnValue()
        {
            this.txtNumInput.Select();
        }

        #endregion
    }
}
