/*
 * Excel XLL module that publishes a worksheet function, UMConvert, in the "UM Converter" category
 * with three parameters. InitDescriptions overwrites the designer's description text and adds a
 * help topic. The work is done by the static UMConvert in the nested XLLContainer. In the
 * evaluation version it first checks that both unit abbreviations belong to an allowed category,
 * then delegates to a static engine. That engine is created in the module constructor, so the
 * function depends on a module instance having been constructed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using AddinExpress.MSO;

using UMCEngine;
using UMConverter.UI;

namespace UMConverter
{
	/// <summary>
	///   Add-in Express Add-in XLL Module
	/// </summary>
	[ ComVisible(true) ]
	public class UMCXLLModule : ADXXLLModule
	{
		internal static class XLLContainer
		{
			internal static UMCXLLModule Module
			{
				// The "as" cast yields null when the current instance is not this module type.
				get { return ADXXLLModule.CurrentInstance as UMCXLLModule; }
			}

			/// <summary>
			/// UMConvert method.
			/// </summary>
			/// <param name="value">Value to convert.</param>
			/// <param name="fromUM">Unit of measure to convert from.</param>
			/// <param name="toUM">Unit of measure to convert into.</param>
			/// <returns>The value converted.</returns>
			public static double UMConvert(double value, string fromUM, string toUM)
			{
				// Example: with fromUM "m" and toUM "km", both abbreviations must appear in some
				// evaluation category, though not necessarily the same one, or an
				// ApplicationException is thrown.
				if(Globals.IsEvalVersion)
				{
					bool bFromUMAvailable = false;
					bool bToUMAvailable = false;

					for (int i = 0; i < Globals.EVAL_VERSION_CATEGORIES.Length; i++)
					{
						UMCEngine.Unit[] units = _umcEngine.GetUMsByUMCategory(Globals.EVAL_VERSION_CATEGORIES[i]);
						
						for (int j=0;j<units.Length;j++)
						{
							// string.Equals is ordinal and case-sensitive, matching the parameter
							// descriptions.
							if (units[j].Abbreviation.Equals(fromUM))
								bFromUMAvailable = true;
							
							if (units[j].Abbreviation.Equals(toUM))
								bToUMAvailable = true;

							// This break leaves only the inner loop, so the remaining categories
							// are still scanned.
							if (bFromUMAvailable && bToUMAvailable)
								break;
						}
					}

					if (!bFromUMAvailable || !bToUMAvailable)
						throw new ApplicationException("Units not available in evaluation version");
				}
				return _umcEngine.UMConvert(value, fromUM, toUM);
			}
		}		
		private ADXExcelFunctionCategory adxCatUMConverter;
		private ADXExcelFunctionDescriptor fctUMConvert;
		private ADXExcelParameterDescriptor parValue;
		private ADXExcelParameterDescriptor parFromUM;
		private ADXExcelParameterDescriptor parToUM;
		/// <summary>
		/// The engine is static and shared by XLLContainer, and it is replaced whenever a module is
		/// constructed.
		/// </summary>
		private static UMCEngine.IUMConverterEngine _umcEngine;
		public UMCXLLModule()
		{
			this.InitializeComponent();
			this.InitDescriptions();

			_umcEngine = new UMConverterEngine();
		}

		public Excel._Application ExcelApp
		{
			get { return HostApplication as Excel._Application; }
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region COM Registration
		// This function is called when the assembly is registered for COM.
		[ComRegisterFunctionAttribute]
		public static void RegisterXLL(Type t)
		{
			AddinExpress.MSO.ADXXLLModule.RegisterXLLInternal(t);
		}

		// This function is called when the assembly is unregistered.
		[ComUnregisterFunctionAttribute]
		public static void UnregisterXLL(Type t)
		{
			AddinExpress.MSO.ADXXLLModule.UnregisterXLLInternal(t);
		}
		#endregion 

		#region Windows Created Code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.adxCatUMConverter = new AddinExpress.MSO.ADXExcelFunctionCategory(this.components);
			this.fctUMConvert = new AddinExpress.MSO.ADXExcelFunctionDescriptor(this.components);
			this.parValue = new AddinExpress.MSO.ADXExcelParameterDescriptor(this.components);
			this.parFromUM = new AddinExpress.MSO.ADXExcelParameterDescriptor(this.components);
			this.parToUM = new AddinExpress.MSO.ADXExcelParameterDescriptor(this.components);
			// 
			// adxCatUMConverter
			// 
			this.adxCatUMConverter.CategoryName = "UM Converter";
			this.adxCatUMConverter.FunctionDescriptors.Add(this.fctUMConvert);
			// 
			// fctUMConvert
			// 
			this.fctUMConvert.Description = "Converts a value from a unit of measure to another";
			this.fctUMConvert.FunctionName = "UMConvert";
			this.fctUMConvert.ParameterDescriptors.Add(this.parValue);
			this.fctUMConvert.ParameterDescriptors.Add(this.parFromUM);
			this.fctUMConvert.ParameterDescriptors.Add(this.parToUM);
			// 
			// parValue
			// 
			this.parValue.ParameterName = "value";
			// 
			// parFromUM
			// 
			this.parFromUM.ParameterName = "fromUM";
			// 
			// parToUM
			// 
			this.parToUM.ParameterName = "toUM";
			// 
			// UMCXLLModule
			// 
			this.AddinName = "UM Converter";

		}
		/// <summary>
		/// The container is created lazily, as in the COM module.
		/// </summary>
		public override IContainer GetContainer()
		{
			if (this.components == null) 
				this.components = new System.ComponentModel.Container(); 
			return this.components; 
		}
		#endregion

		#region private methods
		private void InitDescriptions()
		{
			this.fctUMConvert.Description = "Converts a value from one unit of measure(fromUM) to another unit of measure(toUM).\nReturns #Value error if the parameters values are invalid.";
			// The help topic is formed as the help file path, then "!", then a topic id.
			this.fctUMConvert.HelpTopicId = UMConverter.UI.Globals.HelpFilePath + "!1100";

			this.parValue.Description = "Value to convert.Only numeric types are valid.";
			this.parFromUM.Description = "Abbreviation of the unit of measure to convert from. It is case sensitive and must be in the same category with toUM parameter.";
			this.parToUM.Description = "Abbreviation of the unit of measure to convert to. It is case sensitive and must be in the same category with fromUM parameter.";
		}
		#endregion
	}
}
