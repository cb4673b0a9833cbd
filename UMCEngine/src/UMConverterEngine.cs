using System;

namespace UMCEngine
{
    /// <summary>
    /// This class is responsible for the Unit of Measure conversions.
    /// It uses a UMLibrary object loaded from a xml file.
    /// </summary>
    public class UMConverterEngine : IUMConverterEngine
    {
        private const string UMLIB_FILENAME = "UMCEngine.UnitsOfMeasure.xml";
        private UMLibrary _umLib;

        private UMLibrary UMLibrary
        {
            get
            {
                // Loaded on first use and then reused; not guarded against concurrent first calls.
                if (this._umLib == null)
                {
                    this._umLib = new UMLibrary();
                    this._umLib.LoadFromEmbeddedResource(UMLIB_FILENAME);
                }
                return this._umLib;
            }
        }

        #region IUMConverterEngine Members

        /// <summary>
        /// Convert a value from fromUM unit to the toUM unit
        /// </summary>
        /// <param name="value">Value to be converted, it must be expressed in the fromUM unit</param>
        /// <param name="fromUM">UnitOfMeasure of the given value</param>
        /// <param name="toUM">UnitOfMeasure to which the value will be calculated</param>
        /// <returns>Value expressed in the toUM unit</returns>
        public double UMConvert(double value, string fromUM, string toUM)
        {
            // Returned only if no conversion happens, which cannot occur since every other path
            // assigns or throws.
            double dConvertedValue = double.MinValue;
            // Both lookups throw KeyNotFoundException for an unknown abbreviation before the
            // category check.
            UMCategory categoryOfFromUM = this.UMLibrary.GetCategoryOfUnit(fromUM);
            UMCategory categoryOfToUM = this.UMLibrary.GetCategoryOfUnit(toUM);

            if (categoryOfFromUM.Name != categoryOfToUM.Name)
            {
                throw new Exception("The units belong to different categories.");
            }
            else
            {
                try
                {
                    Unit convertFromUM = categoryOfFromUM.GetUnit(fromUM);
                    // Both units are read from the from-unit category, valid because the names
                    // were just shown equal.
                    Unit convertToUM = categoryOfFromUM.GetUnit(toUM);
                    // Goes through the base unit: base = v*mF + aF, result = (base - aT)/mT.
                    // Example: mF=1, aF=0 to mT=1.8, aT=32 gives (v-32)/1.8.
                    dConvertedValue = (convertFromUM.MultiplyCoef / convertToUM.MultiplyCoef) * value +
                        ((convertFromUM.AddCoef - convertToUM.AddCoef) / convertToUM.MultiplyCoef);
                }
                catch { throw; }
            }

            return dConvertedValue;
        }

        /// <summary>
        /// Get all the UMCategories loaded in the UMLibrary
        /// </summary>
        /// <returns>UMCategory including their Units</returns>
        public UMCategory[] GetUMCategories()
        {
            return this.UMLibrary.GetCategories();
        }

        /// <summary>
        /// Get all the Units in the UMLibrary for the specfied UMCategory
        /// </summary>
        /// <param name="sUMCategory">The UMCategory name</param>
        /// <returns>The Units for this UMCategory</returns>
        public Unit[] GetUMsByUMCategory(string sUMCategory)
        {
            // Throws KeyNotFoundException for an unknown category name.
            return this.UMLibrary.GetCategoryByName(sUMCategory).Units;
        }

        /// <summary>
        /// Verify if the UM abbreviation is valid
        /// </summary>
        /// <param name="umAbbreviation">UM abbreviation</param>
        /// <returns>True if the UM abbreviation exists in the UMLibrary.</returns>
        public bool UMExists(string umAbbreviation)
        {
            try { return this.UMLibrary.GetCategoryOfUnit(umAbbreviation) != null; }
            catch (System.Collections.Generic.KeyNotFoundException) { return false; }
        }
        #endregion
    }
}
