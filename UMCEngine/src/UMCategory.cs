using System.Collections.Generic;

namespace UMCEngine
{
    /// <summary>
    /// Category that has a set of Units of Measure that measures the same thing or
    /// that are related (Lenght, Mass, Speed, etc)
    /// </summary>
    public class UMCategory
    {
        #region Global variables
        /// <summary>
        /// Abbreviations must be unique within a category, and the key comparison is case
        /// sensitive, so "m" and "M" are different units.
        /// </summary>
        private Dictionary<string, Unit> _hUnits = new Dictionary<string, Unit>();
            // Key is the unit abbreviation (m, cm, ft, yrd) and the value is the Unit object
        private Unit _baseUnit;
        private string _name = string.Empty;
        private string _description = string.Empty;
        #endregion Global variables

        #region Properties
        /// <summary>
        /// Name of this category (Lenght, Mass, Speed, etc)
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Description is never set by the XML loader, so it stays empty unless assigned by the
        /// caller.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// The base Unit as defined in this category. All other Unit will be calculated with 
        /// their conversion ratio to that unit.
        /// </summary>
        public Unit BaseUnit
        {
            // The loader never sets this, so it stays null for loaded categories; conversions do
            // not use it.
            get { return _baseUnit; }
            set { _baseUnit = value; }
        }

        /// <summary>
        /// All units defined in this category
        /// </summary>
        public Unit[] Units
        {
            get
            {
                int i = 0;
                // The array order follows dictionary enumeration, which is not guaranteed to match
                // file order.
                Unit[] units = new Unit[this._hUnits.Count];
                foreach (string sKey in this._hUnits.Keys)
                {
                    units[i] = this._hUnits[sKey];
                    i++;
                }
                return units;
            }
        }
        #endregion Properties

        public UMCategory()
        {

        }

        /// <summary>
        /// Add a Unit of Measure to this category
        /// </summary>
        /// <param name="unit">UnitOfMeasure to be added</param>
        public void AddUnit(Unit unit)
        {
                // Throws ArgumentException for a duplicate abbreviation and ArgumentNullException
                // for a null one.
                this._hUnits.Add(unit.Abbreviation, unit);
        }

        /// <summary>
        /// Get a Unit of Measure from this category by its abbreviation
        /// </summary>
        /// <param name="sUnitAbbreviation">The abbreviation of the Unit to be rertieved</param>
        /// <returns>The Unit Of Measure specified</returns>
        public Unit GetUnit(string sUnitAbbreviation)
        {
            // Throws KeyNotFoundException when the abbreviation is not in this category.
            return this._hUnits[sUnitAbbreviation];
        }
    }
}
