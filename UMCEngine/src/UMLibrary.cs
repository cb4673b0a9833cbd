/*
 * Builds an in-memory unit catalogue from an XML document, read either from a file path or from a
 * resource embedded in this assembly. Load walks every library/units/unit element, builds a Unit
 * from its attributes and passes it to AddUnit. AddUnit files the unit under its category,
 * creating the category the first time its name appears, and records which category owns the
 * abbreviation. The lookup methods index these two dictionaries directly, so an unknown category
 * name or abbreviation raises KeyNotFoundException rather than returning null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.IO;
using System.Reflection;

namespace UMCEngine
{
    /// <summary>
    /// Container of UnitOfMeasure related data
    /// </summary>
    public class UMLibrary
    {
        #region Global variables

        private string _version = string.Empty;
        /// <summary>
        /// Keyed by category name; filled only by AddUnit while loading.
        /// </summary>
        private Dictionary<string, UMCategory> _hUMCategories = new Dictionary<string, UMCategory>();
        /// <summary>
        /// One document instance is shared by both load methods and is only read by Load.
        /// </summary>
        private XmlDocument _unitsDoc = new XmlDocument();
        /// <summary>
        /// Maps each unit abbreviation to its category name, giving the two-step lookup in
        /// GetCategoryOfUnit.
        /// </summary>
        private Dictionary<string, string> _hGetCategoryFromUM = new Dictionary<string, string>();

        #endregion

        #region Properties

        public string Version
        {
            get { return this._version; }
            set { this._version = value; }
        }
        #endregion Properties

        public UMLibrary()
        {
            // With no resolver, the document does not fetch external resources such as DTDs while
            // loading.
            this._unitsDoc.XmlResolver = null;
        }

        #region Public methods

        /// <summary>
        /// Load the UM library from the given xml file
        /// </summary>
        /// <param name="sUMPathFile">Path and file name of the xml file</param>
        public void LoadFromXMLFile(string sUMPathFile)
        {
            try
            {
                // A missing file loads nothing and raises no error, leaving the library empty.
                if (File.Exists(sUMPathFile))
                {
                    this._unitsDoc.Load(sUMPathFile);
                    this.Load(this._unitsDoc);
                }
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Load the UM library from the embedded resource file
        /// </summary>
        /// <param name="resourceName">The embedded resource name</param>
        public void LoadFromEmbeddedResource(string resourceName)
        {
            try
            {
                // The resource is looked up in the assembly containing this class, so the name
                // must match its manifest resource name exactly; the stream is disposed once the
                // document holds the content.
                using (Stream fileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                    this._unitsDoc.Load(fileStream);
                this.Load(this._unitsDoc);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Get all the UMCategories from this library
        /// </summary>
        /// <returns>All UMCategories</returns>
        public UMCategory[] GetCategories()
        {
            // Copies the categories in the dictionary's enumeration order; an empty library yields
            // an empty array.
            int i = 0;
            UMCategory[] categories = new UMCategory[this._hUMCategories.Count];
            foreach (string sKey in this._hUMCategories.Keys)
            {
                categories[i] = this._hUMCategories[sKey];
                i++;
            }
            return categories;
        }

        /// <summary>
        /// Get a UM Category by its name
        /// </summary>
        /// <param name="sCategoryName">Name of UMCategory to get</param>
        /// <returns>UMCategory object</returns>
        public UMCategory GetCategoryByName(string sCategoryName)
        {
            // An unknown name throws KeyNotFoundException, which GetUMsByUMCategory passes on to
            // its caller.
            return this._hUMCategories[sCategoryName];
        }

        /// <summary>
        /// Get the UMCategory of the specified unit abbreviation
        /// </summary>
        /// <param name="sUnitAbbreviation">UMCategory name that contains the abbreviated Unit</param>
        /// <returns>UMCategory object</returns>
        public UMCategory GetCategoryOfUnit(string sUnitAbbreviation)
        {
            // An unknown abbreviation throws KeyNotFoundException here; UMExists catches exactly
            // that to return false.
            string sUMCategoryName = this._hGetCategoryFromUM[sUnitAbbreviation];
            return this._hUMCategories[sUMCategoryName];
        }
        #endregion Public methods

        #region Private methods

        private void Load(XmlDocument xDoc)
        { 
            try
            {
                // Every attribute read in this method must be present, because GetNodeAttribute
                // reads Value straight from the attribute lookup.
                this._version = XMLHelper.GetNodeAttribute(xDoc.DocumentElement, "version");
                // The path is evaluated from the document node, so the root element must be named
                // library.
                XmlNodeList unitNodes = xDoc.SelectNodes("library/units/unit");
                Unit um;
                foreach (XmlNode unitNode in unitNodes)
                {
                    um = new Unit();
                    um.Name = XMLHelper.GetNodeAttribute(unitNode, "name");
                    um.Abbreviation = XMLHelper.GetNodeAttribute(unitNode, "abbreviation");
                    // Invariant culture makes a value such as "0.3048" parse the same way on any
                    // machine locale.
                    um.MultiplyCoef = Convert.ToDouble(XMLHelper.GetNodeAttribute(unitNode, "multiplyCoef"), CultureInfo.InvariantCulture);
                    um.AddCoef = Convert.ToDouble(XMLHelper.GetNodeAttribute(unitNode, "addCoef"), CultureInfo.InvariantCulture);
                    um.BaseUMRef = XMLHelper.GetNodeAttribute(unitNode, "baseUM");
                    // The integer is cast without a range check, so "2" becomes Metric and an
                    // unlisted number still becomes a UMSystem value.
                    um.UMSystem = (UMSystem)Convert.ToInt16(XMLHelper.GetNodeAttribute(unitNode, "system"));
                    um.Category = XMLHelper.GetNodeAttribute(unitNode, "category");

                    this.AddUnit(um);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void AddCategory(UMCategory umCategory)
        {
            //This UMCategory object goes to the hUMCategories hashtable
            this._hUMCategories.Add(umCategory.Name, umCategory);
        }

        private void AddUnit(Unit um)
        {
            // Units with an empty category are dropped and appear in neither dictionary, so they
            // cannot be looked up.
            if (um.Category != "")
            {
                UMCategory umCategory;
                if (_hUMCategories.ContainsKey(um.Category))
                {
                    umCategory = _hUMCategories[um.Category];
                    umCategory.AddUnit(um);
                }
                else
                {
                    // A category created here has only its name and units set; BaseUnit and
                    // Description keep their defaults.
                    umCategory = new UMCategory();
                    umCategory.Name = um.Category;
                    umCategory.AddUnit(um);
                    _hUMCategories.Add(um.Category, umCategory);
                }

                // A repeated abbreviation throws ArgumentException, either here or earlier in
                // UMCategory.AddUnit when both units share a category.
                _hGetCategoryFromUM.Add(um.Abbreviation, um.Category);
            }
        }

        #endregion Private methods
    }

}
