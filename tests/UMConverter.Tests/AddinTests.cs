/*
 * Drives the add-in's two modules against an in-memory Excel.Application and checks what a user of
 * the evaluation edition sees: the ribbon and menu, the modal About box, the worksheet function,
 * and what uninstalling removes from the registry. Each module is connected to the application
 * before its container's components are searched, because the ribbon, the buttons and the function
 * descriptor are all read from that container. The uninstall test writes to the current user's
 * real registry and deletes what it leaves behind. Its AddIns assertion fails if any other add-in
 * key is already present under that path.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using Microsoft.Win32;
using UMConverter.CustomActions;
using UMConverter.UI;
using Xunit;

namespace UMConverter.Tests
{
    public class AddinTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own application.
        /// </summary>
        private readonly Excel.Application _app = new Excel.Application();

        [Fact]
        public void Load_InTheEvaluationEdition_MarksTheGroupAndShowsBuy()
        {
            UMCCOMModule module = new UMCCOMModule();
            module.Connect(_app);

            // Single() fails the test if the module adds a second tab, or a second item inside the
            // tab.
            ADXRibbonTab tab = module.GetContainer().Components.OfType<ADXRibbonTab>().Single();
            ADXRibbonGroup group = (ADXRibbonGroup)tab.Controls.Single();
            Assert.Equal("UM Converter add-in(Evaluation)", group.Caption);
            // The ribbon button and the menu button have different captions, "On-line" and
            // "Online", so each is looked up by its own caption.
            Assert.True(group.Controls.OfType<ADXRibbonButton>().Single(b => b.Caption == "&Buy On-line").Visible);
            Assert.True(module.GetContainer().Components.OfType<ADXCommandBarButton>().Single(b => b.Caption == "&Buy Online").Visible);
        }

        [Fact]
        public void AboutCommand_ShowsTheModalAboutBox()
        {
            UMCCOMModule module = new UMCCOMModule();
            module.Connect(_app);
            string name = null, version = null;
            bool modal = false;
            // A Windows Forms timer ticks only while this thread pumps messages. Here that happens
            // only inside the modal loop the About click runs. If the box were shown modelessly,
            // the click would return at once, the timer would be disposed without firing, and the
            // three values would keep their defaults.
            Timer timer = new Timer() { Interval = 100 };
            timer.Tick += delegate
            {
                HelpAbout about = Application.OpenForms.OfType<HelpAbout>().FirstOrDefault();
                // A tick that fires before the box opens finds nothing and waits for the next
                // tick.
                if (about == null)
                    return;
                name = ConverterControlTests.Find<Label>(about, "lblName").Text;
                version = ConverterControlTests.Find<Label>(about, "lblVersion").Text;
                modal = about.Modal;
                // Closing the box ends the modal loop, which lets PerformClick return.
                about.Close();
            };
            timer.Start();
            module.GetContainer().Components.OfType<ADXRibbonButton>().Single(b => b.Caption.StartsWith("&About")).PerformClick();
            timer.Dispose();

            Assert.True(modal);
            Assert.Equal(module.AddinName, name);
            Assert.Equal("Version " + typeof(UMCCOMModule).Assembly.GetName().Version, version);
        }

        [Fact]
        public void WorksheetFunction_ConvertsEvaluationUnitsOnly()
        {
            UMCXLLModule module = new UMCXLLModule();
            module.Connect(_app);

            // Units in the evaluation categories convert. For example, 100 C gives 212 F and 1 kg
            // gives about 2.2046 lb, each compared to 9 decimal places.
            Assert.Equal(212, (double)module.CallWorksheetFunction("UMConvert", 100.0, "C", "F"), 9);
            Assert.Equal(2.2046226218, (double)module.CallWorksheetFunction("UMConvert", 1.0, "kg", "lb"), 9);
            // A unit outside the evaluation categories raises ApplicationException. With metres
            // and pascals this happens even though the pair would also be a category mismatch, so
            // the evaluation check must come first.
            Assert.Throws<ApplicationException>(() => module.CallWorksheetFunction("UMConvert", 1.0, "bar", "Pa"));
            Assert.Throws<ApplicationException>(() => module.CallWorksheetFunction("UMConvert", 1.0, "m", "Pa"));
            // Assert.Throws requires the exact type, so a mismatch between two evaluation units
            // must raise a plain Exception, not an ApplicationException.
            Exception ex = Assert.Throws<Exception>(() => module.CallWorksheetFunction("UMConvert", 1.0, "m", "kg"));
            Assert.Equal("The units belong to different categories.", ex.Message);

            ADXExcelFunctionDescriptor function = module.GetContainer().Components.OfType<ADXExcelFunctionDescriptor>().Single();
            Assert.EndsWith("UMConverterHelp.chm!1100", function.HelpTopicId);
            Assert.Equal(new[] { "value", "fromUM", "toUM" }, function.ParameterDescriptors.Select(p => p.ParameterName));
        }

        [Fact]
        public void Uninstall_RemovesTheLoaderOpenValuesAndTheAddinKey()
        {
            // The same three values are seeded under the Options key of each listed Office
            // version, so the uninstall has to visit all four.
            string[] versions = { "9.0", "10.0", "11.0", "12.0" };
            foreach (string version in versions)
            {
                RegistryKey options = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\" + version + @"\Excel\Options");
                // OPEN points at the add-in's loader and is the only value expected to go. OPEN1
                // loads something else, and Loader is not an OPEN value, so both must stay.
                options.SetValue("OPEN", "/R \"C:\\Program Files\\UM Converter\\adxloader.UMConverter.dll\"");
                options.SetValue("OPEN1", "/R \"other.xla\"");
                options.SetValue("Loader", "adxloader.UMConverter.dll");
            }
            Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\Excel\AddIns\UMConverter.UMCCOMModule").SetValue("LoadBehavior", 3);
            Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Office\Excel\AddIns\Other.Addin");

            new RemoveOpenKey().Uninstall(new Hashtable());

            foreach (string version in versions)
            {
                RegistryKey options = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\" + version + @"\Excel\Options", true);
                // The names are sorted ordinally because GetValueNames returns them in no fixed
                // order.
                Assert.Equal(new[] { "Loader", "OPEN1" }, options.GetValueNames().OrderBy(n => n, StringComparer.Ordinal));
                // The leftover values are deleted so the next run starts from the same state. The
                // Options keys themselves are left in place.
                options.DeleteValue("Loader");
                options.DeleteValue("OPEN1");
            }
            RegistryKey addins = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\Excel\AddIns", true);
            // Key names are lowercased before comparing, so the check does not depend on the case
            // the registry returns.
            Assert.Equal(new[] { "other.addin" }, addins.GetSubKeyNames().Select(n => n.ToLowerInvariant()));
            addins.DeleteSubKey("Other.Addin");
        }
    }
}
