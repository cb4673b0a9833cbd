/*
 * Checks the conversion engine and its unit library without any UI: conversions and their errors,
 * the category and unit lookups, loading a library from an XML file, and the XML helper methods.
 * xUnit creates a new test instance, and so a fresh UMConverterEngine, for each test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using UMCEngine;
using Xunit;

namespace UMConverter.Tests
{
    public class EngineTests
    {
        private readonly UMConverterEngine _engine = new UMConverterEngine();

        [Fact]
        public void UMConvert_ScalesAndOffsets_AndRejectsMismatchedOrUnknownUnits()
        {
            // Length needs only scaling: 1 ft is 0.3048 m. Temperature also needs an offset: 100 C
            // is 212 F, and -40 is the point where the two scales meet, so it converts to itself.
            Assert.Equal(0.3048, _engine.UMConvert(1, "ft", "m"), 10);
            Assert.Equal(212, _engine.UMConvert(100, "C", "F"), 9);
            Assert.Equal(-40, _engine.UMConvert(-40, "F", "C"), 9);
            // Two known units from different categories raise a plain Exception with this message,
            // while an unknown abbreviation raises KeyNotFoundException.
            Exception ex = Assert.Throws<Exception>(() => _engine.UMConvert(1, "m", "kg"));
            Assert.Equal("The units belong to different categories.", ex.Message);
            Assert.Throws<KeyNotFoundException>(() => _engine.UMConvert(1, "m", "parsec"));
        }

        [Fact]
        public void GetUMCategories_GivesTheTwentyDisplayedCategories()
        {
            string[] expected = { "Length", "Mass", "Temperature", "Time", "Amount of substance", "Area", "Volume",
                "Linear speed", "Density", "Pressure", "Enthalpy", "Entropy", "Mass flow", "Volume flow", "Entropic flow",
                "Enthalpic flow", "Thermal conductivity", "Dynamic viscosity", "Electric current", "Luminous intensity" };
            UMCategory[] categories = _engine.GetUMCategories();
            // Both lists are sorted before comparing, so only the set of twenty names counts, not
            // their order.
            Assert.Equal(expected.OrderBy(n => n), categories.Select(c => c.Name).OrderBy(n => n));
            // Every category has at least one unit with a multiplier of 1 and an offset of 0.
            Assert.All(categories, c => Assert.Contains(c.Units, u => u.MultiplyCoef == 1 && u.AddCoef == 0));
        }

        [Fact]
        public void GetUMsByUMCategory_GivesOnlyThatCategory()
        {
            Unit[] units = _engine.GetUMsByUMCategory("Temperature");
            // Temperature has exactly C, F, K and R. An unknown category throws instead of
            // returning an empty array.
            Assert.Equal(new[] { "C", "F", "K", "R" }, units.Select(u => u.Abbreviation).OrderBy(a => a));
            Assert.Throws<KeyNotFoundException>(() => _engine.GetUMsByUMCategory("Colour"));
        }

        [Fact]
        public void UMExists_IsCaseSensitive()
        {
            Assert.True(_engine.UMExists("ft"));
            Assert.False(_engine.UMExists("FT"));
        }

        [Fact]
        public void UMLibrary_LoadsAFile_AndNeedsAVersion()
        {
            string path = Path.GetTempFileName();
            // The attribute system="1" is read as English for ft, as asserted below.
            File.WriteAllText(path, "<library version=\"7\"><units>" +
                "<unit name=\"Meter\" abbreviation=\"m\" multiplyCoef=\"1\" addCoef=\"0\" baseUM=\"m\" system=\"2\" category=\"Length\" />" +
                "<unit name=\"Foot\" abbreviation=\"ft\" multiplyCoef=\"0.3048\" addCoef=\"0\" baseUM=\"m\" system=\"1\" category=\"Length\" />" +
                "</units></library>");
            UMLibrary library = new UMLibrary();
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Loading under de-DE, where the comma is the decimal separator, checks that "0.3048"
            // is still read as 0.3048.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                library.LoadFromXMLFile(path);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // The version attribute is kept as text.
            Assert.Equal("7", library.Version);
            // Assert.Same checks that the unit's category is the very object found by name.
            Assert.Same(library.GetCategoryByName("Length"), library.GetCategoryOfUnit("ft"));
            Assert.Equal(UMSystem.English, library.GetCategoryOfUnit("ft").GetUnit("ft").UMSystem);
            Assert.Equal(0.3048, library.GetCategoryOfUnit("ft").GetUnit("ft").MultiplyCoef);

            File.WriteAllText(path, "<library><units /></library>");
            // A library element with no version attribute fails with NullReferenceException.
            Assert.Throws<NullReferenceException>(() => new UMLibrary().LoadFromXMLFile(path));
            File.Delete(path);
        }

        [Fact]
        public void XMLHelper_CreatesAndReadsNodesAndAttributes()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<library />");
            XmlNode units = XMLHelper.CreateChildNode(doc.DocumentElement, "units");
            // Inner text containing "<" is stored as text and read back unchanged.
            XmlNode note = XMLHelper.CreateChildNode(doc.DocumentElement, "note", "a < b");
            XMLHelper.CreateNodeAttribute(units, "count", "2");

            Assert.Same(units, XMLHelper.GetChildNodeByName(doc.DocumentElement, "units"));
            Assert.Equal("2", XMLHelper.GetNodeAttribute(units, "count"));
            Assert.Equal("a < b", XMLHelper.GetChildInnerText(doc.DocumentElement, "note"));
            // A missing child gives null, not an exception.
            Assert.Null(XMLHelper.GetChildInnerText(doc.DocumentElement, "missing"));
            // CreateChildNode appends, so the note added second becomes the last child.
            Assert.Same(note, doc.DocumentElement.LastChild);
        }
    }
}
