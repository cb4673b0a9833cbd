/*
 * Excel COM add-in module, built on Add-in Express, that adds a Tools > UM Converter command bar
 * popup and a ribbon group, each with Converter, Help, About and Buy buttons. Handlers from both
 * sets route to the same four private Open methods, so behaviour changes belong there. On
 * AddinInitialize the evaluation flag decides whether the Buy buttons are visible. Each Open
 * method swallows its exceptions so that failures never propagate into Excel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using UMConverter.UI;

namespace UMConverter
{
	/// <summary>
	///   Add-in Express COM Add-in Module
	/// </summary>
	[ GuidAttribute("50098043-4384-46EF-967D-6A60475FAD1F"), ProgId("UMConverter.UMCCOMModule") ]
	

	public class UMCCOMModule : AddinExpress.MSO.ADXAddinModule
	{
		/// <summary>
		/// This NativeWindow wraps the host's main window and owns the modeless converter dialog.
		/// It is kept in a field so the next open can release the previous handle first.
		/// </summary>
		private System.Windows.Forms.NativeWindow nw;
		private AddinExpress.MSO.ADXCommandBar cmdBar;
		private AddinExpress.MSO.ADXCommandBarPopup adxpopupTools;
		private AddinExpress.MSO.ADXCommandBarPopup adxpopupUMConverter;
		private AddinExpress.MSO.ADXCommandBarButton adxbtnConverter;
		private AddinExpress.MSO.ADXCommandBarButton adxbtnHelp;
		private AddinExpress.MSO.ADXCommandBarButton adxbtnAbout;
		private AddinExpress.MSO.ADXOlFolderPage adxOlFolderPage1;
		private AddinExpress.MSO.ADXRibbonTab rtbUMConverter;
		private AddinExpress.MSO.ADXRibbonGroup adxRibGrp;
		private AddinExpress.MSO.ADXRibbonButton adxRibBtnConverter;
		private System.Windows.Forms.ImageList imlIcons;
		private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator1;
		private AddinExpress.MSO.ADXRibbonButton adxRibBtnHelp;
		private AddinExpress.MSO.ADXRibbonButton adxRibBtnAbout;
		private System.Windows.Forms.ImageList imlSmallIcons;
		private AddinExpress.MSO.ADXRibbonButton adxRibBtnBuy;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnBuy;

		public UMCCOMModule()
		{
			// Visual styles are enabled before the components are built, so forms the add-in shows
			// use themed controls.
			System.Windows.Forms.Application.EnableVisualStyles ();
			this.InitializeComponent();
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region COM Registration
		// This function is called when the assembly is registered for COM.
		[ComRegisterFunctionAttribute]
		public static void AddinRegister( Type t )
		{
			AddinExpress.MSO.ADXAddinModule.ADXRegister(t);
		}

		// This function is called when the assembly is unregistered.
		[ComUnregisterFunctionAttribute]
		public static void AddinUnregister( Type t )
		{
			AddinExpress.MSO.ADXAddinModule.ADXUnregister(t); 
		}

		#endregion 

		#region  Add-in Express automatic code

		// Required by Add-in Express - do not modify
		// the methods within this region

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UMCCOMModule));
			this.cmdBar = new AddinExpress.MSO.ADXCommandBar(this.components);
			this.adxpopupTools = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
			this.adxpopupUMConverter = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
			this.adxbtnConverter = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.imlSmallIcons = new System.Windows.Forms.ImageList(this.components);
			this.adxbtnHelp = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxbtnAbout = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxBtnBuy = new AddinExpress.MSO.ADXCommandBarButton(this.components);
			this.adxOlFolderPage1 = new AddinExpress.MSO.ADXOlFolderPage(this.components);
			this.rtbUMConverter = new AddinExpress.MSO.ADXRibbonTab(this.components);
			this.adxRibGrp = new AddinExpress.MSO.ADXRibbonGroup(this.components);
			this.adxRibBtnConverter = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.imlIcons = new System.Windows.Forms.ImageList(this.components);
			this.adxRibbonSeparator1 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
			this.adxRibBtnHelp = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRibBtnAbout = new AddinExpress.MSO.ADXRibbonButton(this.components);
			this.adxRibBtnBuy = new AddinExpress.MSO.ADXRibbonButton(this.components);
			// 
			// cmdBar
			// 
			this.cmdBar.CommandBarName = "UMConverter";
			this.cmdBar.CommandBarTag = "614fbcc8-a025-4886-9b37-6c2b20e0b9e1";
			this.cmdBar.Controls.Add(this.adxpopupTools);
			this.cmdBar.Description = "UM Converter command bar";
			this.cmdBar.Position = AddinExpress.MSO.ADXMsoBarPosition.adxMsoBarPopup;
			this.cmdBar.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
			this.cmdBar.UpdateCounter = 9;
			// 
			// adxpopupTools
			// 
			this.adxpopupTools.BeginGroup = true;
			this.adxpopupTools.Caption = "Tools";
			this.adxpopupTools.Controls.Add(this.adxpopupUMConverter);
			this.adxpopupTools.ControlTag = "6fb42a6f-9809-4220-9ed7-a6156f04a866";
			this.adxpopupTools.Id = 30007;
			this.adxpopupTools.UpdateCounter = 4;
			// 
			// adxpopupUMConverter
			// 
			this.adxpopupUMConverter.Caption = "&UM Converter";
			this.adxpopupUMConverter.Controls.Add(this.adxbtnConverter);
			this.adxpopupUMConverter.Controls.Add(this.adxbtnHelp);
			this.adxpopupUMConverter.Controls.Add(this.adxbtnAbout);
			this.adxpopupUMConverter.Controls.Add(this.adxBtnBuy);
			this.adxpopupUMConverter.ControlTag = "95265723-323f-4012-835a-dba2c453de1a";
			this.adxpopupUMConverter.DescriptionText = "UM Converter";
			this.adxpopupUMConverter.UpdateCounter = 3;
			// 
			// adxbtnConverter
			// 
			this.adxbtnConverter.Caption = "&Converter";
			this.adxbtnConverter.ControlTag = "2fe4e1a5-1f1b-4d06-b73b-66a7074767db";
			this.adxbtnConverter.DescriptionText = "Converter";
			this.adxbtnConverter.Image = 0;
			this.adxbtnConverter.ImageList = this.imlSmallIcons;
			this.adxbtnConverter.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.adxbtnConverter.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
			this.adxbtnConverter.UpdateCounter = 22;
			this.adxbtnConverter.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxbtnConverter_Click);
			// 
			// imlSmallIcons
			// 
			this.imlSmallIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlSmallIcons.ImageStream")));
			this.imlSmallIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.imlSmallIcons.Images.SetKeyName(0, "unit-conv16x16.ico");
			this.imlSmallIcons.Images.SetKeyName(1, "help.ico");
			this.imlSmallIcons.Images.SetKeyName(2, "shopping-basket-fuchsia-16x16.ico");
			// 
			// adxbtnHelp
			// 
			this.adxbtnHelp.BeginGroup = true;
			this.adxbtnHelp.Caption = "&Help";
			this.adxbtnHelp.ControlTag = "7ab0b80a-1b27-4349-9558-4fb51036aeb4";
			this.adxbtnHelp.DescriptionText = "Help";
			this.adxbtnHelp.Image = 1;
			this.adxbtnHelp.ImageList = this.imlSmallIcons;
			this.adxbtnHelp.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.adxbtnHelp.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
			this.adxbtnHelp.UpdateCounter = 23;
			this.adxbtnHelp.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxbtnHelp_Click);
			// 
			// adxbtnAbout
			// 
			this.adxbtnAbout.Caption = "&About UM Converter";
			this.adxbtnAbout.ControlTag = "4cf99485-b241-488d-ad3a-12f488764d2e";
			this.adxbtnAbout.DescriptionText = "&About UM Converter";
			this.adxbtnAbout.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.adxbtnAbout.UpdateCounter = 10;
			this.adxbtnAbout.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxbtnAbout_Click);
			// 
			// adxBtnBuy
			// 
			this.adxBtnBuy.Caption = "&Buy Online";
			this.adxBtnBuy.ControlTag = "a1071ed9-93fd-4651-817f-94949297a0ea";
			this.adxBtnBuy.DescriptionText = "Buy Online the full version from www.DalraNex.com";
			this.adxBtnBuy.Image = 2;
			this.adxBtnBuy.ImageList = this.imlSmallIcons;
			this.adxBtnBuy.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.adxBtnBuy.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
			this.adxBtnBuy.TooltipText = "Buy on-line the full version from www.DalraNex.com";
			this.adxBtnBuy.UpdateCounter = 12;
			this.adxBtnBuy.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxBtnBuy_Click);
			// 
			// adxOlFolderPage1
			// 
			this.adxOlFolderPage1.PageControl = null;
			// 
			// rtbUMConverter
			// 
			this.rtbUMConverter.Caption = "DalraNex";
			this.rtbUMConverter.Controls.Add(this.adxRibGrp);
			this.rtbUMConverter.Id = "adxRibbonTab_5132c1c9b2174a8895429a6833a0b3eb";
			this.rtbUMConverter.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
			this.rtbUMConverter.Shared = true;
			// 
			// adxRibGrp
			// 
			this.adxRibGrp.Caption = "UM Converter add-in";
			this.adxRibGrp.Controls.Add(this.adxRibBtnConverter);
			this.adxRibGrp.Controls.Add(this.adxRibbonSeparator1);
			this.adxRibGrp.Controls.Add(this.adxRibBtnHelp);
			this.adxRibGrp.Controls.Add(this.adxRibBtnAbout);
			this.adxRibGrp.Controls.Add(this.adxRibBtnBuy);
			this.adxRibGrp.Id = "adxRibbonGroup_571d0f25f6d04763a2f0b169153b74b0";
			this.adxRibGrp.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRibGrp.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
			this.adxRibGrp.ScreenTip = "UM Converter add-in";
			this.adxRibGrp.SuperTip = "UM Converter add-in";
			// 
			// adxRibBtnConverter
			// 
			this.adxRibBtnConverter.Caption = "&Converter";
			this.adxRibBtnConverter.Description = "Opens the UM Converter dialog";
			this.adxRibBtnConverter.Id = "adxRibbonButton_4efddbc3f51f4a92a8cf98c16efd6a8d";
			this.adxRibBtnConverter.Image = 0;
			this.adxRibBtnConverter.ImageList = this.imlIcons;
			this.adxRibBtnConverter.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRibBtnConverter.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
			this.adxRibBtnConverter.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
			this.adxRibBtnConverter.SuperTip = "Opens the UM Converter dialog";
			this.adxRibBtnConverter.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibBtnConverter_OnClick);
			// 
			// imlIcons
			// 
			this.imlIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlIcons.ImageStream")));
			this.imlIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.imlIcons.Images.SetKeyName(0, "unit-convertor32x32.ico");
			this.imlIcons.Images.SetKeyName(1, "help.ico");
			this.imlIcons.Images.SetKeyName(2, "shopping-basket-transparent.ico");
			// 
			// adxRibbonSeparator1
			// 
			this.adxRibbonSeparator1.Id = "adxRibbonSeparator_a2d4268118bf419dbf40cdde07a81a6f";
			this.adxRibbonSeparator1.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
			// 
			// adxRibBtnHelp
			// 
			this.adxRibBtnHelp.Caption = "&Help";
			this.adxRibBtnHelp.Id = "adxRibbonButton_0fcb970b75a844ae866bd3915b0d5300";
			this.adxRibBtnHelp.Image = 1;
			this.adxRibBtnHelp.ImageList = this.imlIcons;
			this.adxRibBtnHelp.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRibBtnHelp.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
			this.adxRibBtnHelp.SuperTip = "Opens UM Converter help file";
			this.adxRibBtnHelp.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibBtnHelp_OnClick);
			// 
			// adxRibBtnAbout
			// 
			this.adxRibBtnAbout.Caption = "&About UM Converter ...";
			this.adxRibBtnAbout.Id = "adxRibbonButton_e6ac2ee5c69248bda067f51d5e8b1728";
			this.adxRibBtnAbout.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRibBtnAbout.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
			this.adxRibBtnAbout.SuperTip = "About UM Converter add-in";
			this.adxRibBtnAbout.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibBtnAbout_OnClick);
			// 
			// adxRibBtnBuy
			// 
			this.adxRibBtnBuy.Caption = "&Buy On-line";
			this.adxRibBtnBuy.Description = "Buy on-line the full version";
			this.adxRibBtnBuy.Id = "adxRibbonButton_4a1a09aa576b49a99c4d2b24fe43e6e3";
			this.adxRibBtnBuy.Image = 2;
			this.adxRibBtnBuy.ImageList = this.imlIcons;
			this.adxRibBtnBuy.ImageTransparentColor = System.Drawing.Color.Transparent;
			this.adxRibBtnBuy.Ribbons = AddinExpress.MSO.ADXRibbons.msrExcelWorkbook;
			this.adxRibBtnBuy.SuperTip = "Buy on-line the full version from www.DalraNex.com";
			this.adxRibBtnBuy.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibBtnBuy_OnClick);
			// 
			// UMCCOMModule
			// 
			this.AddinName = "UM Converter";
			this.Description = "Unit of Measure converter";
			this.FolderPages.Add(this.adxOlFolderPage1);
			this.Namespace = "DalraNex";
			this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
			this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.UMCCOMModule_AddinInitialize);

		}
		/// <summary>
		/// The container is created lazily when it is null, so callers always get a non-null one.
		/// </summary>
		public override IContainer GetContainer()
		{
			if (this.components == null) 
				this.components = new System.ComponentModel.Container(); 
			return this.components; 
		}

		public override void UninstallControls()
		{
			base.UninstallControls();
		}

		#endregion
		private void UMCCOMModule_AddinInitialize(object sender, System.EventArgs e)
		{
			// In the evaluation version the suffix is added with no space, giving "UM Converter
			// add-in(Evaluation)". Both the ribbon and command bar Buy buttons are shown in that
			// case and hidden otherwise.
			if(Globals.IsEvalVersion)
			{
				this.adxRibGrp.Caption += "(Evaluation)";
				this.adxRibBtnBuy.Visible = true;
				this.adxBtnBuy.Visible = true;
			}
			else
			{
				this.adxRibBtnBuy.Visible = false;
				this.adxBtnBuy.Visible = false;
			}
		}

		private void adxbtnConverter_Click(object sender)
		{
			this.OpenConverter();
		}

		private void adxbtnHelp_Click(object sender)
		{					
			this.OpenHelp();
		}

		private void adxbtnAbout_Click(object sender)
		{
			this.OpenAbout();
		}

		private void adxBtnBuy_Click(object sender)
		{
			this.OpenPurchaseOnDalraNex();
		}

		private void adxRibBtnConverter_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
		{
			this.OpenConverter();
		}

		private void adxRibBtnHelp_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
		{
			this.OpenHelp();
		}

		private void adxRibBtnAbout_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
		{
				this.OpenAbout();
		}

		private void adxRibBtnBuy_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
		{
			this.OpenPurchaseOnDalraNex();
		}

		#region private methods
		/// <summary>
		/// The dialog is initialised with the host application and shown modeless. A fresh
		/// NativeWindow around the current process's main window serves as its owner, and the
		/// previously held handle is released first so only one is assigned at a time.
		/// </summary>
		private void OpenConverter()
		{
			try
			{
				UMConverterDialog dlg = new UMConverterDialog();
				dlg.Init(this.HostApplication);
				if (this.nw != null)
					this.nw.ReleaseHandle();
				this.nw = new System.Windows.Forms.NativeWindow();
				IntPtr h = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
				this.nw.AssignHandle(h);
				dlg.Show(this.nw);
			}
			catch{}
		}
		
		private void OpenHelp()
		{
			try
			{
				// Starts the HTML Help viewer with the help file path as its argument.
				System.Diagnostics.Process.Start("hh.exe ", UMConverter.UI.Globals.HelpFilePath);
			}
			catch{}
		}

		private void OpenAbout()
		{
			try
			{
				// The form is shown modally and disposed explicitly afterwards, because a form
				// shown with ShowDialog is not disposed when it closes.
				HelpAbout form = new HelpAbout();
				form.ShowDialog();
				form.Dispose();
			}
			catch{}
		}

		private void OpenPurchaseOnDalraNex()
		{
			try
			{
				// Starting a web address uses the shell, which opens it in the default browser.
				System.Diagnostics.Process.Start("http://www.dalranex.com/Purchase.aspx");
			}
			catch{}
		}
		#endregion
	}
}
