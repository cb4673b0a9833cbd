 /*
  * A user control that converts a typed number from one chosen source unit into every unit of a
  * category, one result per row of lvTo. Init stores the category's units and the engine, builds
  * both lists, then aligns the radio buttons with the filters kept in Options. Choosing a source
  * unit or editing the input runs FillResults, which converts the input into each lvTo row and
  * copies the selected row's result into txtResult. The radio buttons rewrite the Options filters,
  * rebuild one list, save the options and raise an event. The Find buttons open FindDialog and
  * raise FindUMInvoked so the parent can pick the unit, for instance through SetUMSelection.
  */
 using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using UMCEngine;

namespace UMConverter.UI
{
    public class ConverterControl : System.Windows.Forms.UserControl
    {
        #region Auto-Generated Code
        #region Private Members declaration
        private System.Windows.Forms.RadioButton rbEnglishFrom;
        private System.Windows.Forms.RadioButton rbMetricFrom;
        private System.Windows.Forms.RadioButton rbAllFrom;
        private System.Windows.Forms.ColumnHeader headerName;
        private System.Windows.Forms.ColumnHeader headerAbbr;
        private System.Windows.Forms.RadioButton rbEnglishTo;
        private System.Windows.Forms.RadioButton rbMetricTo;
        private System.Windows.Forms.RadioButton rbAllTo;
        private System.Windows.Forms.ColumnHeader headerAbbreviation2;
        protected System.Windows.Forms.GroupBox gbFrom;
        /// <summary>
        /// Holds the selected source unit's abbreviation; FillResults passes this text to the
        /// engine as the source unit, so it must stay in step with lvFrom's selection.
        /// </summary>
        protected System.Windows.Forms.Label lblFromUM;
        protected System.Windows.Forms.GroupBox gbTo;
        protected System.Windows.Forms.Label lblToUM;
        protected System.Windows.Forms.TextBox txtResult;
        /// <summary>
        /// Its text is parsed by FillResults on every change; blank text clears the result column
        /// instead of converting.
        /// </summary>
        protected NumericTextbox txtNumInput;
        protected System.Windows.Forms.ListView lvFrom;
        protected System.Windows.Forms.ListView lvTo;
        protected System.Windows.Forms.ImageList imlIcons;
        protected System.Windows.Forms.Panel panel1;
        protected System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.ToolTip toolTip1;
        protected System.Windows.Forms.GroupBox gbShowSistemFrom;
        protected System.Windows.Forms.Button btnFindFrom;
        protected System.Windows.Forms.Label lblFromLabel;
        protected System.Windows.Forms.GroupBox gbShowSystemTo;
        protected System.Windows.Forms.Button btnFindTo;
        protected System.Windows.Forms.Label lblToLabel;

        /// <summary>
        /// Stays empty until Init copies the category name; FindDialog is initialized with it.
        /// </summary>
        protected string _categoryName = string.Empty;

        /// <summary>
        /// Units of the current category; both lists are rebuilt from this array whenever a filter
        /// changes, so it must be set by Init before any filter handler or rebuild runs.
        /// </summary>
        protected UMCEngine.Unit[] _catUnits;
        /// <summary>
        /// True only inside Init; the radio handlers test it and do nothing while it is set.
        /// </summary>
        protected bool _initializing;
        /// <summary>
        /// Engine used by FillResults for every row; assigned in Init before the lists are built,
        /// because selecting the first source row there can already trigger a conversion.
        /// </summary>
        protected UMCEngine.IUMConverterEngine _umEngine;


        // the container for your components
        private System.ComponentModel.IContainer components;
        #endregion

        #region Construction
        /// <summary>
        /// The lists stay empty until Init is called with a category and an engine.
        /// </summary>
        public ConverterControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        #endregion

        #region Clean up any resources being used.
        /// <summary>
        /// The components container owns imlIcons and toolTip1, which were created with it, so
        /// disposing it releases both.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

		#region Designer generated code
        /// <summary>
        /// Both "All" radio buttons start checked, and lvTo gets three columns whose third, Result,
        /// is the cell FillResults writes; all event handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ColumnHeader headerToName;
            System.Windows.Forms.ColumnHeader headerResult;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConverterControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.gbFrom = new System.Windows.Forms.GroupBox();
            this.gbShowSistemFrom = new System.Windows.Forms.GroupBox();
            this.rbEnglishFrom = new System.Windows.Forms.RadioButton();
            this.rbMetricFrom = new System.Windows.Forms.RadioButton();
            this.rbAllFrom = new System.Windows.Forms.RadioButton();
            this.lvFrom = new System.Windows.Forms.ListView();
            this.headerName = new System.Windows.Forms.ColumnHeader();
            this.headerAbbr = new System.Windows.Forms.ColumnHeader();
            this.btnFindFrom = new System.Windows.Forms.Button();
            this.imlIcons = new System.Windows.Forms.ImageList(this.components);
            this.lblFromLabel = new System.Windows.Forms.Label();
            this.lblFromUM = new System.Windows.Forms.Label();
            this.gbTo = new System.Windows.Forms.GroupBox();
            this.lblToLabel = new System.Windows.Forms.Label();
            this.gbShowSystemTo = new System.Windows.Forms.GroupBox();
            this.rbEnglishTo = new System.Windows.Forms.RadioButton();
            this.rbMetricTo = new System.Windows.Forms.RadioButton();
            this.rbAllTo = new System.Windows.Forms.RadioButton();
            this.lvTo = new System.Windows.Forms.ListView();
            this.headerAbbreviation2 = new System.Windows.Forms.ColumnHeader();
            this.btnFindTo = new System.Windows.Forms.Button();
            this.lblToUM = new System.Windows.Forms.Label();
            this.txtResult = new System.Windows.Forms.TextBox();
            this.btnCopy = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtNumInput = new UMConverter.UI.NumericTextbox();
            headerToName = new System.Windows.Forms.ColumnHeader();
            headerResult = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.gbFrom.SuspendLayout();
            this.gbShowSistemFrom.SuspendLayout();
            this.gbTo.SuspendLayout();
            this.gbShowSystemTo.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerToName
            // 
            headerToName.Text = "Name";
            headerToName.Width = 112;
            // 
            // headerResult
            // 
            headerResult.Text = "Result";
            headerResult.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            headerResult.Width = 120;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gbFrom);
            this.panel1.Controls.Add(this.gbTo);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(692, 318);
            this.panel1.TabIndex = 26;
            // 
            // gbFrom
            // 
            this.gbFrom.Controls.Add(this.gbShowSistemFrom);
            this.gbFrom.Controls.Add(this.lvFrom);
            this.gbFrom.Controls.Add(this.btnFindFrom);
            this.gbFrom.Controls.Add(this.lblFromLabel);
            this.gbFrom.Controls.Add(this.txtNumInput);
            this.gbFrom.Controls.Add(this.lblFromUM);
            this.gbFrom.Location = new System.Drawing.Point(3, 7);
            this.gbFrom.Name = "gbFrom";
            this.gbFrom.Size = new System.Drawing.Size(325, 305);
            this.gbFrom.TabIndex = 0;
            this.gbFrom.TabStop = false;
            this.gbFrom.Text = "Input";
            // 
            // gbShowSistemFrom
            // 
            this.gbShowSistemFrom.Controls.Add(this.rbEnglishFrom);
            this.gbShowSistemFrom.Controls.Add(this.rbMetricFrom);
            this.gbShowSistemFrom.Controls.Add(this.rbAllFrom);
            this.gbShowSistemFrom.Location = new System.Drawing.Point(111, 12);
            this.gbShowSistemFrom.Name = "gbShowSistemFrom";
            this.gbShowSistemFrom.Size = new System.Drawing.Size(205, 35);
            this.gbShowSistemFrom.TabIndex = 3;
            this.gbShowSistemFrom.TabStop = false;
            this.gbShowSistemFrom.Text = "Show";
            // 
            // rbEnglishFrom
            // 
            this.rbEnglishFrom.AutoSize = true;
            this.rbEnglishFrom.Location = new System.Drawing.Point(141, 16);
            this.rbEnglishFrom.Name = "rbEnglishFrom";
            this.rbEnglishFrom.Size = new System.Drawing.Size(59, 17);
            this.rbEnglishFrom.TabIndex = 2;
            this.rbEnglishFrom.Text = "English";
            this.toolTip1.SetToolTip(this.rbEnglishFrom, "Click to display only English units");
            this.rbEnglishFrom.UseVisualStyleBackColor = true;
            this.rbEnglishFrom.CheckedChanged += new System.EventHandler(this.rbEnglishFrom_CheckedChanged);
            // 
            // rbMetricFrom
            // 
            this.rbMetricFrom.AutoSize = true;
            this.rbMetricFrom.Location = new System.Drawing.Point(82, 16);
            this.rbMetricFrom.Name = "rbMetricFrom";
            this.rbMetricFrom.Size = new System.Drawing.Size(54, 17);
            this.rbMetricFrom.TabIndex = 1;
            this.rbMetricFrom.Text = "Metric";
            this.toolTip1.SetToolTip(this.rbMetricFrom, "Click to display only Metric units");
            this.rbMetricFrom.UseVisualStyleBackColor = true;
            this.rbMetricFrom.CheckedChanged += new System.EventHandler(this.rbMetricFrom_CheckedChanged);
            // 
            // rbAllFrom
            // 
            this.rbAllFrom.AutoSize = true;
            this.rbAllFrom.Checked = true;
            this.rbAllFrom.Location = new System.Drawing.Point(36, 16);
            this.rbAllFrom.Name = "rbAllFrom";
            this.rbAllFrom.Size = new System.Drawing.Size(36, 17);
            this.rbAllFrom.TabIndex = 0;
            this.rbAllFrom.TabStop = true;
            this.rbAllFrom.Text = "All";
            this.rbAllFrom.UseVisualStyleBackColor = true;
            this.rbAllFrom.CheckedChanged += new System.EventHandler(this.rbAllFrom_CheckedChanged);
            // 
            // lvFrom
            // 
            this.lvFrom.BackColor = System.Drawing.SystemColors.Window;
            this.lvFrom.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.headerName,
            this.headerAbbr});
            this.lvFrom.FullRowSelect = true;
            this.lvFrom.GridLines = true;
            this.lvFrom.HideSelection = false;
            this.lvFrom.Location = new System.Drawing.Point(6, 51);
            this.lvFrom.MultiSelect = false;
            this.lvFrom.Name = "lvFrom";
            this.lvFrom.Size = new System.Drawing.Size(313, 206);
            this.lvFrom.TabIndex = 5;
            this.lvFrom.UseCompatibleStateImageBehavior = false;
            this.lvFrom.View = System.Windows.Forms.View.Details;
            this.lvFrom.SelectedIndexChanged += new System.EventHandler(this.lvFrom_SelectedIndexChanged);
            this.lvFrom.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvFrom_ColumnClick);
            // 
            // headerName
            // 
            this.headerName.Text = "Name";
            this.headerName.Width = 136;
            // 
            // headerAbbr
            // 
            this.headerAbbr.Text = "Abbreviation";
            this.headerAbbr.Width = 170;
            // 
            // btnFindFrom
            // 
            this.btnFindFrom.ImageIndex = 0;
            this.btnFindFrom.ImageList = this.imlIcons;
            this.btnFindFrom.Location = new System.Drawing.Point(74, 25);
            this.btnFindFrom.Name = "btnFindFrom";
            this.btnFindFrom.Size = new System.Drawing.Size(30, 23);
            this.btnFindFrom.TabIndex = 2;
            this.toolTip1.SetToolTip(this.btnFindFrom, "\"Find Unit of Measure ...\"");
            this.btnFindFrom.UseVisualStyleBackColor = true;
            this.btnFindFrom.Click += new System.EventHandler(this.btnFindFrom_Click);
            // 
            // imlIcons
            // 
            this.imlIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlIcons.ImageStream")));
            this.imlIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imlIcons.Images.SetKeyName(0, "find.ico");
            // 
            // lblFromLabel
            // 
            this.lblFromLabel.AutoSize = true;
            this.lblFromLabel.Location = new System.Drawing.Point(5, 36);
            this.lblFromLabel.Name = "lblFromLabel";
            this.lblFromLabel.Size = new System.Drawing.Size(33, 13);
            this.lblFromLabel.TabIndex = 4;
            this.lblFromLabel.Text = "From:";
            // 
            // lblFromUM
            // 
            this.lblFromUM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFromUM.Location = new System.Drawing.Point(216, 278);
            this.lblFromUM.Name = "lblFromUM";
            this.lblFromUM.Size = new System.Drawing.Size(58, 13);
            this.lblFromUM.TabIndex = 1;
            this.lblFromUM.Text = "UM2";
            this.lblFromUM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gbTo
            // 
            this.gbTo.Controls.Add(this.lblToLabel);
            this.gbTo.Controls.Add(this.gbShowSystemTo);
            this.gbTo.Controls.Add(this.lvTo);
            this.gbTo.Controls.Add(this.btnFindTo);
            this.gbTo.Controls.Add(this.lblToUM);
            this.gbTo.Controls.Add(this.txtResult);
            this.gbTo.Controls.Add(this.btnCopy);
            this.gbTo.Location = new System.Drawing.Point(346, 7);
            this.gbTo.Name = "gbTo";
            this.gbTo.Size = new System.Drawing.Size(325, 305);
            this.gbTo.TabIndex = 1;
            this.gbTo.TabStop = false;
            this.gbTo.Text = "Result";
            // 
            // lblToLabel
            // 
            this.lblToLabel.AutoSize = true;
            this.lblToLabel.Location = new System.Drawing.Point(4, 36);
            this.lblToLabel.Name = "lblToLabel";
            this.lblToLabel.Size = new System.Drawing.Size(23, 13);
            this.lblToLabel.TabIndex = 2;
            this.lblToLabel.Text = "To:";
            // 
            // gbShowSystemTo
            // 
            this.gbShowSystemTo.Controls.Add(this.rbEnglishTo);
            this.gbShowSystemTo.Controls.Add(this.rbMetricTo);
            this.gbShowSystemTo.Controls.Add(this.rbAllTo);
            this.gbShowSystemTo.Location = new System.Drawing.Point(113, 12);
            this.gbShowSystemTo.Name = "gbShowSystemTo";
            this.gbShowSystemTo.Size = new System.Drawing.Size(205, 35);
            this.gbShowSystemTo.TabIndex = 1;
            this.gbShowSystemTo.TabStop = false;
            this.gbShowSystemTo.Text = "Show";
            // 
            // rbEnglishTo
            // 
            this.rbEnglishTo.AutoSize = true;
            this.rbEnglishTo.Location = new System.Drawing.Point(141, 16);
            this.rbEnglishTo.Name = "rbEnglishTo";
            this.rbEnglishTo.Size = new System.Drawing.Size(59, 17);
            this.rbEnglishTo.TabIndex = 2;
            this.rbEnglishTo.Text = "English";
            this.toolTip1.SetToolTip(this.rbEnglishTo, "Click to display only English units");
            this.rbEnglishTo.UseVisualStyleBackColor = true;
            this.rbEnglishTo.CheckedChanged += new System.EventHandler(this.rbEnglishTo_CheckedChanged);
            // 
            // rbMetricTo
            // 
            this.rbMetricTo.AutoSize = true;
            this.rbMetricTo.Location = new System.Drawing.Point(82, 16);
            this.rbMetricTo.Name = "rbMetricTo";
            this.rbMetricTo.Size = new System.Drawing.Size(54, 17);
            this.rbMetricTo.TabIndex = 1;
            this.rbMetricTo.Text = "Metric";
            this.toolTip1.SetToolTip(this.rbMetricTo, "Click to display only Metric units");
            this.rbMetricTo.UseVisualStyleBackColor = true;
            this.rbMetricTo.CheckedChanged += new System.EventHandler(this.rbMetricTo_CheckedChanged);
            // 
            // rbAllTo
            // 
            this.rbAllTo.AutoSize = true;
            this.rbAllTo.Checked = true;
            this.rbAllTo.Location = new System.Drawing.Point(36, 16);
            this.rbAllTo.Name = "rbAllTo";
            this.rbAllTo.Size = new System.Drawing.Size(36, 17);
            this.rbAllTo.TabIndex = 0;
            this.rbAllTo.TabStop = true;
            this.rbAllTo.Text = "All";
            this.rbAllTo.UseVisualStyleBackColor = true;
            this.rbAllTo.CheckedChanged += new System.EventHandler(this.rbAllTo_CheckedChanged);
            // 
            // lvTo
            // 
            this.lvTo.BackColor = System.Drawing.SystemColors.Window;
            this.lvTo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            headerToName,
            this.headerAbbreviation2,
            headerResult});
            this.lvTo.FullRowSelect = true;
            this.lvTo.GridLines = true;
            this.lvTo.HideSelection = false;
            this.lvTo.Location = new System.Drawing.Point(6, 53);
            this.lvTo.MultiSelect = false;
            this.lvTo.Name = "lvTo";
            this.lvTo.Size = new System.Drawing.Size(313, 206);
            this.lvTo.TabIndex = 3;
            this.lvTo.UseCompatibleStateImageBehavior = false;
            this.lvTo.View = System.Windows.Forms.View.Details;
            this.lvTo.SelectedIndexChanged += new System.EventHandler(this.lvTo_SelectedIndexChanged);
            this.lvTo.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvTo_ColumnClick);
            // 
            // headerAbbreviation2
            // 
            this.headerAbbreviation2.Text = "Abbreviation";
            this.headerAbbreviation2.Width = 75;
            // 
            // btnFindTo
            // 
            this.btnFindTo.ImageIndex = 0;
            this.btnFindTo.ImageList = this.imlIcons;
            this.btnFindTo.Location = new System.Drawing.Point(74, 25);
            this.btnFindTo.Name = "btnFindTo";
            this.btnFindTo.Size = new System.Drawing.Size(30, 23);
            this.btnFindTo.TabIndex = 0;
            this.toolTip1.SetToolTip(this.btnFindTo, "\"Find Unit of Measure ...\"");
            this.btnFindTo.UseVisualStyleBackColor = true;
            this.btnFindTo.Click += new System.EventHandler(this.btnFindTo_Click);
            // 
            // lblToUM
            // 
            this.lblToUM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblToUM.Location = new System.Drawing.Point(225, 279);
            this.lblToUM.Name = "lblToUM";
            this.lblToUM.Size = new System.Drawing.Size(58, 13);
            this.lblToUM.TabIndex = 5;
            this.lblToUM.Text = "UM3";
            this.lblToUM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtResult
            // 
            this.txtResult.BackColor = System.Drawing.SystemColors.Control;
            this.txtResult.Location = new System.Drawing.Point(90, 276);
            this.txtResult.Name = "txtResult";
            this.txtResult.ReadOnly = true;
            this.txtResult.Size = new System.Drawing.Size(132, 20);
            this.txtResult.TabIndex = 4;
            this.txtResult.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnCopy
            // 
            this.btnCopy.Image = ((System.Drawing.Image)(resources.GetObject("btnCopy.Image")));
            this.btnCopy.Location = new System.Drawing.Point(287, 274);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(23, 23);
            this.btnCopy.TabIndex = 6;
            this.btnCopy.Text = "button5";
            this.toolTip1.SetToolTip(this.btnCopy, "Copy the result in the Clipboard");
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // txtNumInput
            // 
            this.txtNumInput.Location = new System.Drawing.Point(67, 274);
            this.txtNumInput.Name = "txtNumInput";
            this.txtNumInput.Size = new System.Drawing.Size(146, 20);
            this.txtNumInput.TabIndex = 0;
            this.txtNumInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNumInput.TextChanged += new System.EventHandler(this.txtNumInput_TextChanged);
            // 
            // ConverterControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ConverterControl";
            this.Size = new System.Drawing.Size(696, 326);
            this.panel1.ResumeLayout(false);
            this.gbFrom.ResumeLayout(false);
            this.gbFrom.PerformLayout();
            this.gbShowSistemFrom.ResumeLayout(false);
            this.gbShowSistemFrom.PerformLayout();
            this.gbTo.ResumeLayout(false);
            this.gbTo.PerformLayout();
            this.gbShowSystemTo.ResumeLayout(false);
            this.gbShowSystemTo.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

        #region Events
        // figlio notifica FromUM change a padre
        public event EventHandler FromUMSystemChanged;

        // figlio notifica ToUM change a padre
        public event EventHandler ToUMSystemChanged;

        // figlio notifica FindUMInvoked to padre
        public event GenericEventHandler<ConverterControl, UMCEngine.Unit, bool> FindUMInvoked;
        #endregion

        public virtual void Init(UMCEngine.UMCategory category, UMCEngine.IUMConverterEngine umEngine)
        {
            // Set before anything else so that no CheckedChanged raised during setup writes
            // Options or notifies the parent.
            _initializing = true;
            _categoryName = category.Name;
            _catUnits = category.Units;
            // Must be assigned before InitListViews: selecting the first source row fires
            // lvFrom_SelectedIndexChanged, which calls FillResults and may use the engine.
            _umEngine = umEngine;

            // inizializza le list
            InitListViews();

            // setta da quale UM System partire (All, Metric)
            SetFromUMSystemFilterControls();
            // Each of these two calls rebuilds its list only when Options names a system other
            // than the radio already checked; with the designer default "All" and Options set to
            // All, nothing is rebuilt.
            SetToUMSystemFilterControls();

            // set focus to numeric textbox
            txtNumInput.Focus();

            _initializing = false;
        }

        /// <summary>
        /// Read-only; it changes only when Init runs.
        /// </summary>
        public string CategoryName
        {
            get { return _categoryName; }
        }
        public void SetFromUMSystemFilterControls()
        {
            // Becomes true only when the radio matching Options was not already checked, so the
            // list is rebuilt just when the visible filter actually changes.
            bool bFillList = false;
            // The handlers are detached first so that setting Checked below does not write
            // Options, save them or raise FromUMSystemChanged; removal works because delegates on
            // the same method and instance compare equal.
            this.rbAllFrom.CheckedChanged -= new System.EventHandler(this.rbAllFrom_CheckedChanged);
            this.rbMetricFrom.CheckedChanged -= new System.EventHandler(this.rbMetricFrom_CheckedChanged);
            this.rbEnglishFrom.CheckedChanged -= new System.EventHandler(this.rbEnglishFrom_CheckedChanged);
            // Checking one radio unchecks its siblings in the same group box; an Options value
            // outside these three cases leaves the radios and the list untouched.
            switch (Options.FromUMSystemFilter)
            {
                case UMSystem.All:
                    bFillList = !this.rbAllFrom.Checked;
                    this.rbAllFrom.Checked = true;
                    break;
                case UMSystem.Metric:
                    bFillList = !this.rbMetricFrom.Checked;
                    this.rbMetricFrom.Checked = true;
                    break;
                case UMSystem.English:
                    bFillList = !this.rbEnglishFrom.Checked;
                    this.rbEnglishFrom.Checked = true;
                    break;
            }
            if (bFillList)
                // filtra la lista
                FilterFromList();

            // Reattached in the same order they were removed, restoring normal user-driven
            // behaviour.
            this.rbAllFrom.CheckedChanged += new System.EventHandler(this.rbAllFrom_CheckedChanged);
            this.rbMetricFrom.CheckedChanged += new System.EventHandler(this.rbMetricFrom_CheckedChanged);
            this.rbEnglishFrom.CheckedChanged += new System.EventHandler(this.rbEnglishFrom_CheckedChanged);
        }

        public void SetToUMSystemFilterControls()
        {
            bool bFillList = false;
            this.rbAllTo.CheckedChanged -= new System.EventHandler(this.rbAllTo_CheckedChanged);
            this.rbMetricTo.CheckedChanged -= new System.EventHandler(this.rbMetricTo_CheckedChanged);
            this.rbEnglishTo.CheckedChanged -= new System.EventHandler(this.rbEnglishTo_CheckedChanged);
            switch (Options.ToUMSystemFilter)
            {
                case UMSystem.All:
                    bFillList = !this.rbAllTo.Checked;
                    this.rbAllTo.Checked = true;
                    break;
                case UMSystem.Metric:
                    bFillList = !this.rbMetricTo.Checked;
                    this.rbMetricTo.Checked = true;
                    break;
                case UMSystem.English:
                    bFillList = !this.rbEnglishTo.Checked;
                    this.rbEnglishTo.Checked = true;
                    break;
            }
            if (bFillList)
            {
                // filtra la lista
                FilterToList();
                // FilterToList recreates rows with empty result cells, so the results are
                // recomputed unless the input is blank.
                if (txtNumInput.Text.Trim() != "")
                    FillResults(false);
            }
            this.rbAllTo.CheckedChanged += new System.EventHandler(this.rbAllTo_CheckedChanged);
            this.rbMetricTo.CheckedChanged += new System.EventHandler(this.rbMetricTo_CheckedChanged);
            this.rbEnglishTo.CheckedChanged += new System.EventHandler(this.rbEnglishTo_CheckedChanged);
        }

        /// <summary>
        /// The rows go straight into each list's Items: a ListViewItemCollection built on a list view
        /// is a separate collection under Mono.
        /// lvTo's third subitem is the result cell that FillResults writes.
        /// </summary>
        private void InitListViews()
        {
            // Each unit that passes a list's filter gets one row there, with the Unit kept in Tag
            // so that the selection and conversion code can read it back.
            for (int i = 0; i < _catUnits.Length; i++)
            {
                UMCEngine.Unit unit = _catUnits[i];
                if (Options.FromUMSystemFilter == UMSystem.All || Options.FromUMSystemFilter == unit.UMSystem)
                {
                    ListViewItem lvItem = new ListViewItem(unit.Name);
                    lvItem.SubItems.Add(unit.Abbreviation);
                    lvItem.SubItems.Add(unit.UMSystem.ToString());
                    lvItem.Tag = unit;
                    lvFrom.Items.Add(lvItem);
                }
                if (Options.ToUMSystemFilter == UMSystem.All || Options.ToUMSystemFilter == unit.UMSystem)
                {
                    ListViewItem lvItem = new ListViewItem(unit.Name);
                    lvItem.SubItems.Add(unit.Abbreviation);
                    lvItem.SubItems.Add(string.Empty);
                    lvItem.Tag = unit;
                    lvTo.Items.Add(lvItem);
                }
            }
            // Selecting the first row fires the SelectedIndexChanged handler, which sets the unit
            // label; an empty list blanks the label so no stale abbreviation remains.
            if (lvFrom.SelectedItems.Count == 0)
                if (lvFrom.Items.Count > 0)
                    lvFrom.Items[0].Selected = true;
                else
                    lblFromUM.Text = "";
            if (lvTo.SelectedItems.Count == 0)
                if (lvTo.Items.Count > 0)
                    lvTo.Items[0].Selected = true;
                else
                    lblToUM.Text = "";
        }

        private void FilterFromList()
        {
            // recupera il valore selezionato
            string selected = string.Empty;
            // Remembers the selected abbreviation so the same unit can be reselected after the
            // rebuild, if it is still allowed by the new filter.
            if (lvFrom.SelectedItems.Count > 0)
            {
                selected = (lvFrom.SelectedItems[0].Tag as Unit).Abbreviation;
            }
            // BeginUpdate/EndUpdate batch the clear and refill into one redraw.
            lvFrom.BeginUpdate();
            lvFrom.Items.Clear();


            for (int i = 0; i < _catUnits.Length; i++)
            {
                UMCEngine.Unit unit = _catUnits[i];
                if (Options.FromUMSystemFilter == UMSystem.All || Options.FromUMSystemFilter == unit.UMSystem)
                {
                    ListViewItem lvItem = new ListViewItem(unit.Name);
                    lvItem.SubItems.Add(unit.Abbreviation);
                    lvItem.SubItems.Add(unit.UMSystem.ToString());
                    lvItem.Tag = unit;
                    lvFrom.Items.Add(lvItem);
                    // recupera il valore foco
                    if (!selected.Equals(string.Empty) && unit.Abbreviation.Equals(selected))
                        lvItem.Selected = true;
                }
            }
            // Falls back to the first row when the previous unit was filtered out; for example,
            // switching from All to Metric while an English unit is selected selects the first
            // Metric row.
            if (lvFrom.SelectedItems.Count == 0)
                if (lvFrom.Items.Count > 0)
                    lvFrom.Items[0].Selected = true;
                else
                    lblFromUM.Text = "";

            lvFrom.EndUpdate();
        }
        private void FilterToList()
        {
            // recupera il valore selezionato
            string selected = string.Empty;
            // Same reselection scheme as FilterFromList, keyed on the unit abbreviation.
            if (lvTo.SelectedItems.Count > 0)
            {
                selected = (lvTo.SelectedItems[0].Tag as Unit).Abbreviation;
            }

            lvTo.BeginUpdate();
            lvTo.Items.Clear();


            for (int i = 0; i < _catUnits.Length; i++)
            {
                UMCEngine.Unit unit = _catUnits[i];
                if (Options.ToUMSystemFilter == UMSystem.All || Options.ToUMSystemFilter == unit.UMSystem)
                {
                    ListViewItem lvItem = new ListViewItem(unit.Name);
                    lvItem.SubItems.Add(unit.Abbreviation);
                    lvItem.SubItems.Add(string.Empty);
                    lvItem.Tag = unit;
                    lvTo.Items.Add(lvItem);
                    // recupera il valore foco
                    if (!selected.Equals(string.Empty) && unit.Abbreviation.Equals(selected))
                        lvItem.Selected = true;
                }
            }
            // If no row remains selected, the first row is chosen; an empty list blanks lblToUM.
            if (lvTo.SelectedItems.Count == 0)
                if (lvTo.Items.Count > 0)
                    lvTo.Items[0].Selected = true;
                else
                    lblToUM.Text = "";
            lvTo.EndUpdate();
        }

        /// <summary>
        /// Selects the row whose unit Name equals unit.Name, in lvTo when isOutput is true and
        /// otherwise in lvFrom. The unit must be non-null, and when no row matches, nothing
        /// changes.
        /// </summary>
        public virtual void SetUMSelection(Unit unit, bool isOutput)
        {
            ListView lv = lvFrom;
            if (isOutput)
                lv = lvTo;

            foreach (ListViewItem item in lv.Items)
            {
                UMCEngine.Unit itemUnit = item.Tag as UMCEngine.Unit;
                if (itemUnit != null)
                {
                    if (itemUnit.Name == unit.Name)
                    {
                        item.Selected = true;
                        // Scrolls the row into view and gives the list focus so the selection is
                        // visible; the loop stops at the first match.
                        item.EnsureVisible();
                        lv.Select();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The event also fires when a row is deselected, so the count check skips that case. A
        /// blank input clears the results instead of converting.
        /// </summary>
        private void lvFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvFrom.SelectedItems.Count > 0)
            {
                lblFromUM.Text = (lvFrom.SelectedItems[0].Tag as UMCEngine.Unit).Abbreviation;
                FillResults(txtNumInput.Text.Trim().Length > 0 ? false : true);
            }
        }

        /// <summary>
        /// Only copies the result cached in the row's third subitem; no conversion is run here.
        /// </summary>
        private void lvTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvTo.SelectedItems.Count > 0)
            {
                lblToUM.Text = (lvTo.SelectedItems[0].Tag as UMCEngine.Unit).Abbreviation;
                txtResult.Text = lvTo.SelectedItems[0].SubItems[2].Text;
            }
        }

        /// <summary>
        /// CheckedChanged fires on both the radio being unchecked and the one being checked;
        /// testing Checked makes only the newly checked radio act, once per switch.
        /// </summary>
        private void rbAllFrom_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing && this.rbAllFrom.Checked)
            {
                // Options is updated before the rebuild because FilterFromList reads the filter
                // from it, and before the event so subscribers see the new value.
                Options.FromUMSystemFilter = UMSystem.All;
                FilterFromList();
                Options.WriteUserOptions();
                OnFromUMSystemChanged();
            }
        }

        private void rbMetricFrom_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing && this.rbMetricFrom.Checked)
            {
                Options.FromUMSystemFilter = UMSystem.Metric;
                FilterFromList();
                Options.WriteUserOptions();
                OnFromUMSystemChanged();
            }
        }

        private void rbEnglishFrom_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing && this.rbEnglishFrom.Checked)
            {
                Options.FromUMSystemFilter = UMSystem.English;
                FilterFromList();
                Options.WriteUserOptions();
                OnFromUMSystemChanged();
            }
        }

        /// <summary>
        /// Like the source handlers, but the results are recomputed after the rebuild because new
        /// rows start with empty result cells.
        /// </summary>
        private void rbAllTo_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing && this.rbAllTo.Checked)
            {
                Options.ToUMSystemFilter = UMSystem.All;
                FilterToList();
                if (txtNumInput.Text.Trim() != "")
                    FillResults(false);
                Options.WriteUserOptions();
                OnToUMSystemChanged();
            }
        }

        private void rbMetricTo_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing && this.rbMetricTo.Checked)
            {
                Options.ToUMSystemFilter = UMSystem.Metric;
                FilterToList();
                if (txtNumInput.Text.Trim() != "")
                    FillResults(false);
                Options.WriteUserOptions();
                OnToUMSystemChanged();
            }
        }

        private void rbEnglishTo_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing && this.rbEnglishTo.Checked)
            {
                Options.ToUMSystemFilter = UMSystem.English;
                FilterToList();
                if (txtNumInput.Text.Trim() != "")
                    FillResults(false);
                Options.WriteUserOptions();
                OnToUMSystemChanged();
            }
        }

        /// <summary>
        /// Runs on every keystroke: non-blank text converts into every row, blank text clears them.
        /// </summary>
        private void txtNumInput_TextChanged(object sender, EventArgs e)
        {
            FillResults(txtNumInput.Text.Trim().Length > 0 ? false : true);
        }

        /// <summary>
        /// The dialog is limited to this category and the current source filter. Only OK with a
        /// non-null unit raises FindUMInvoked with findOutput false, and selecting that unit is
        /// left to the subscriber. The dialog is disposed explicitly because a form shown with
        /// ShowDialog is not disposed on close.
        /// </summary>
        private void btnFindFrom_Click(object sender, EventArgs e)
        {
            FindDialog findDialog = new FindDialog();
            findDialog.Init(_categoryName, Options.FromUMSystemFilter);
            if (findDialog.ShowDialog() == DialogResult.OK)
            {
                Unit unit = findDialog.SelectedUnit;
                if (unit != null)
                    // notifica evento
                    OnFindUMInvoked(unit, false);
            }
            findDialog.Dispose();
        }

        /// <summary>
        /// Same as btnFindFrom_Click, but using the result filter and raising FindUMInvoked with
        /// findOutput true.
        /// </summary>
        private void btnFindTo_Click(object sender, EventArgs e)
        {
            FindDialog findDialog = new FindDialog();
            findDialog.Init(_categoryName, Options.ToUMSystemFilter);
            if (findDialog.ShowDialog() == DialogResult.OK)
            {
                Unit unit = findDialog.SelectedUnit;
                if (unit != null)
                    // notifica evento
                    OnFindUMInvoked(unit, true);
            }
            findDialog.Dispose();
        }

        // default event handlers
        protected virtual void OnFromUMSystemChanged()
        {
            // With no subscribers the event is null, so the call is skipped.
            if (FromUMSystemChanged != null)
                FromUMSystemChanged(this, EventArgs.Empty);
        }

        protected virtual void OnToUMSystemChanged()
        {
            if (ToUMSystemChanged != null)
                ToUMSystemChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// findOutput tells the subscriber which list the found unit belongs to: true for lvTo,
        /// false for lvFrom.
        /// </summary>
        protected virtual void OnFindUMInvoked(Unit unit, bool findOutput)
        {
            if (FindUMInvoked != null)
                FindUMInvoked(this, unit, findOutput);
        }

        #region Filling converted results
        /// <summary>
        /// With clear true every result cell is blanked. Otherwise the input text is parsed with
        /// double.Parse and converted from lblFromUM's abbreviation to each row's unit; a parse or
        /// engine exception is written into that row's cell as its message, so one bad row does not
        /// stop the others.
        /// </summary>
        protected virtual void FillResults(bool clear)
        {
            lvTo.BeginUpdate();
            foreach (ListViewItem item in lvTo.Items)
            {
                if (clear)
                {
                    item.SubItems[2].Text = "";
                    continue;
                }
                else
                {
                    UMCEngine.Unit unit = item.Tag as UMCEngine.Unit;
                    if (unit != null)
                    {
                        try
                        {
                            double val = _umEngine.UMConvert(double.Parse(txtNumInput.Text), lblFromUM.Text, unit.Abbreviation);
                            // The format keeps group separators, at least one integer digit and up
                            // to twelve decimals with no trailing zeros; for example 1234.5 shows
                            // as "1,234.5" and 0.25 as "0.25" under a culture that uses comma
                            // grouping and a dot decimal separator.
                            item.SubItems[2].Text = string.Format("{0:#,0.############}", val);
                        }
                        catch(Exception ex)
                        {
                            item.SubItems[2].Text = ex.Message;
                        }
                    }
                }
            }
            lvTo.EndUpdate();

            // The read-only result box mirrors the selected row, or is emptied when no row is
            // selected.
            if (lvTo.SelectedItems.Count > 0)
                txtResult.Text = lvTo.SelectedItems[0].SubItems[2].Text;
            else
                txtResult.Text = "";
        }
        #endregion

        /// <summary>
        /// Clipboard.SetText throws on an empty string or when the clipboard cannot be opened; the
        /// empty catch turns those cases into a silent no-op.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            try
            {
                Clipboard.SetText(txtResult.Text);
            }
            catch
            {
            }
        }

        #region Column sorting
        /// <summary>
        /// Only the Name and Abbreviation columns react. Each click flips between ascending and
        /// descending, and the first click gives ascending because Sorting starts as None. With no
        /// item sorter set, the ListView orders rows by their first-column text whichever of the
        /// two columns was clicked.
        /// </summary>
        private void lvFrom_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            if (e.Column == 0 || e.Column == 1) // name and abbr
            {
                if (lvFrom.Sorting == SortOrder.Ascending)
                    lvFrom.Sorting = SortOrder.Descending;
                else
                    lvFrom.Sorting = SortOrder.Ascending;
            }
        }

        private void lvTo_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Same toggle as lvFrom_ColumnClick; clicks on the Result column are ignored.
            if (e.Column == 0 || e.Column == 1) // name and abbr
            {
                if (lvTo.Sorting == SortOrder.Ascending)
                    lvTo.Sorting = SortOrder.Descending;
                else
                    lvTo.Sorting = SortOrder.Ascending;
            }
        }
        #endregion
    }
}
