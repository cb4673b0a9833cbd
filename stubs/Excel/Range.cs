// Stand-in for Excel's Range: one cell of the Application stand-in, kept in memory.
using System;
using System.Text.RegularExpressions;

namespace Excel
{
    public enum XlReferenceStyle
    {
        xlA1 = 1
    }

    public class Range
    {
        private readonly Application _application;
        private readonly string _address;
        private object _value;

        internal Range(Application application, string address)
        {
            _application = application;
            _address = address;
        }

        /// <summary>
        /// Setting the value raises the Application's SheetChange.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                _application.OnSheetChange(this);
            }
        }

        public object Formula { get; set; }

        /// <summary>
        /// The absolute A1 address, such as "$B$2".
        /// </summary>
        public object get_AddressLocal(object RowAbsolute, object ColumnAbsolute, XlReferenceStyle ReferenceStyle,
            object External, object RelativeTo)
        {
            return _address;
        }

        internal static string Absolute(string address)
        {
            Match match = Regex.Match(address.Trim(), @"^\$?([A-Za-z]{1,3})\$?([1-9][0-9]*)$");
            if (!match.Success)
                throw new ArgumentException("Not a cell address: " + address);
            return "$" + match.Groups[1].Value.ToUpperInvariant() + "$" + match.Groups[2].Value;
        }
    }
}
