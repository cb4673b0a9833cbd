// Stands in for Excel, which can't run here: loads the add-in's modules the way Excel does, then
// reads commands that list and click their buttons and evaluate worksheet formulas.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using AddinExpress.MSO;
using UMConverter;

namespace ExcelHost
{
    public static class Program
    {
        private const string USAGE = "commands: ribbon | menu | click <caption> | =UMConvert(value,\"fromUM\",\"toUM\") | exit";

        [STAThread]
        public static void Main()
        {
            Excel.Application application = new Excel.Application();
            UMCCOMModule comModule = new UMCCOMModule();
            UMCXLLModule xllModule = new UMCXLLModule();
            comModule.Connect(application);
            xllModule.Connect(application);
            IEnumerable<IComponent> components = comModule.GetContainer().Components.Cast<IComponent>();

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "exit")
            {
                line = line.Trim();
                if (line == "ribbon")
                {
                    foreach (ADXRibbonTab tab in components.OfType<ADXRibbonTab>())
                        PrintRibbon(tab, "");
                }
                else if (line == "menu")
                {
                    foreach (ADXCommandBar commandBar in components.OfType<ADXCommandBar>())
                        foreach (ADXCommandBarControl control in commandBar.Controls)
                            PrintMenu(control, "");
                }
                else if (line.StartsWith("click "))
                {
                    Click(components, line.Substring(6).Trim());
                }
                else if (line.StartsWith("="))
                {
                    Console.WriteLine(Evaluate(xllModule, line));
                }
                else
                {
                    Console.WriteLine(USAGE);
                }
            }
        }

        private static void Print(string indent, string kind, string caption, bool visible)
        {
            Console.WriteLine((indent + kind + " " + caption).TrimEnd() + (visible ? "" : " (hidden)"));
        }

        private static void PrintRibbon(ADXRibbonControl control, string indent)
        {
            IEnumerable<ADXRibbonControl> children = control is ADXRibbonTab ? ((ADXRibbonTab)control).Controls
                : control is ADXRibbonGroup ? ((ADXRibbonGroup)control).Controls : Enumerable.Empty<ADXRibbonControl>();
            Print(indent, control.GetType().Name.Substring(9).ToLowerInvariant(), control.Caption, control.Visible);
            foreach (ADXRibbonControl child in children)
                PrintRibbon(child, indent + "  ");
        }

        private static void PrintMenu(ADXCommandBarControl control, string indent)
        {
            ADXCommandBarPopup popup = control as ADXCommandBarPopup;
            Print(indent, popup != null ? "popup" : "button", control.Caption, control.Visible);
            if (popup != null)
                foreach (ADXCommandBarControl child in popup.Controls)
                    PrintMenu(child, indent + "  ");
        }

        /// <summary>
        /// Clicks the first ribbon or menu button whose caption, with or without its "&", is given.
        /// </summary>
        private static void Click(IEnumerable<IComponent> components, string caption)
        {
            foreach (IComponent component in components)
            {
                ADXRibbonButton ribbonButton = component as ADXRibbonButton;
                ADXCommandBarButton menuButton = component as ADXCommandBarButton;
                string buttonCaption = ribbonButton != null ? ribbonButton.Caption : menuButton != null ? menuButton.Caption : null;
                if (buttonCaption == null || (buttonCaption != caption && buttonCaption.Replace("&", "") != caption))
                    continue;
                Console.WriteLine("clicked " + buttonCaption);
                if (ribbonButton != null)
                    ribbonButton.PerformClick();
                else
                    menuButton.PerformClick();
                return;
            }
            Console.WriteLine("no button " + caption);
        }

        /// <summary>
        /// Evaluates =NAME(arguments): arguments that read as numbers are numbers, others text. Shows
        /// #VALUE! when the function throws, as Excel does.
        /// </summary>
        private static string Evaluate(UMCXLLModule module, string formula)
        {
            Match call = Regex.Match(formula, @"^=\s*(\w+)\s*\((.*)\)$");
            if (!call.Success)
                return USAGE;
            List<object> arguments = new List<object>();
            foreach (Match argument in Regex.Matches(call.Groups[2].Value, "\\s*(?:\"([^\"]*)\"|([^,]*))\\s*(?:,|$)"))
            {
                if (argument.Length == 0)
                    continue;
                double number;
                // An unquoted argument that is not a number, such as A1 or a name, is passed on
                // here as plain text. Excel would instead read it as a cell reference or a defined
                // name, and an undefined name gives #NAME? there.
                if (!argument.Groups[1].Success && double.TryParse(argument.Groups[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    arguments.Add(number);
                else
                    arguments.Add(argument.Groups[1].Success ? argument.Groups[1].Value : argument.Groups[2].Value);
            }
            try
            {
                return Convert.ToString(module.CallWorksheetFunction(call.Groups[1].Value, arguments.ToArray()), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return "#VALUE!";
            }
        }
    }
}
