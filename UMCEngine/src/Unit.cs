/*
 * Holds one unit as read from the XML: its name, abbreviation, category, system, base-unit
 * reference and two coefficients. UMConverterEngine.UMConvert maps a value onto a common scale as
 * value * MultiplyCoef + AddCoef, then inverts the target unit's mapping. For example, converting
 * 2 from a unit with coefficients (1000, 0) to one with (1, 0) gives (1000 / 1) * 2 + 0 = 2000.
 */
namespace UMCEngine
{
    /// <summary>
    /// Act as a holder of Unit Of Measure data
    /// </summary>
    public class Unit
    {
        private string _name = string.Empty;
        private string _abbreviation = string.Empty;
        /// <summary>
        /// With the defaults 1.0 and 0, a unit built by the parameterless constructor converts
        /// values unchanged until these are set.
        /// </summary>
        private double _multiplyCoef = 1.0;
        private double _addCoef;
        private string _baseUMRef = string.Empty;
        private UMSystem _umSystem;
        private string _category = string.Empty;

        #region Constructors
        public Unit()
        {
            
        }
        public Unit(string name, string abbreviation, double multiplyCoef, double addCoef,
            string baseUMRef, UMSystem umSystem, string category )
        {
            this._name = name;
            this._abbreviation = abbreviation;
            this._multiplyCoef = multiplyCoef;
            this._addCoef = addCoef;
            this._baseUMRef = baseUMRef;
            this._umSystem = umSystem;
            this._category = category;
        }
        #endregion

        #region Properties 

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public string Abbreviation
        {
            get { return _abbreviation; }
            set { _abbreviation = value; }
        }
        public double MultiplyCoef
        {
            get { return _multiplyCoef; }
            set { _multiplyCoef = value; }
        }
        public double AddCoef
        {
            get { return _addCoef; }
            set { _addCoef = value; }
        }
        public string BaseUMRef
        {
            get { return _baseUMRef; }
            set { _baseUMRef = value; }
        }
        public UMSystem UMSystem
        {
            get { return _umSystem; }
            set { _umSystem = value; }
        }
        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }
        #endregion
    }
}
