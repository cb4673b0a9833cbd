using System.Collections.Generic;
using System.IO;
using System.Reflection;

using UMCEngine;

namespace UMConverter.UI
{
    /// <summary>
    /// Globals contains all non-instance-specific data and functions.
    /// </summary>
    public static class Globals
    {
        #region Static Properties

        /// <summary>
        /// Gets and sets all prepopulated Universal Measurement Categories (an array of UMCategory instances)
        /// </summary>
        public static UMCategory[] AllCategories
        {
            get { return Globals._allCategories; }
            set { Globals._allCategories = value; }
        }
        /// <summary>
        /// Stays null until something assigns it, so readers must not assume categories are loaded.
        /// </summary>
        private static UMCategory[] _allCategories = null;

        /// <summary>
        /// Gets and sets a Sorted list of all the Units in all the prepopulated Universal Measurement Categories
        /// </summary>
        public static SortedList<string, Unit> AllCategoriesUnitsList
        {
            get { return Globals._allCategoriesUnitsList; }
            set { Globals._allCategoriesUnitsList = value; }
        }        
        /// <summary>
        /// Also null until assigned; keys are strings, and SortedList rejects duplicate keys.
        /// </summary>
        private static SortedList<string, Unit> _allCategoriesUnitsList = null;

        /// <summary>
        /// Returns Help File Path
        /// </summary>
        public static string HelpFilePath
        {
            get 
            {
                // CodeBase is a file URI, so GetDirectoryName yields something like
                // "file:\C:\App"; removing the first six characters leaves "C:\App", where the
                // help file is expected.
                return Path.Combine((Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase)).Remove(0, 6), "UMConverterHelp.chm");
            }
        }

        /// <summary>
        /// Always true here, so the category limits below always apply.
        /// </summary>
        public static bool IsEvalVersion
        {
            get
            {
                return true;
            }
        } 

        /// <summary>
        /// Defines which categories are open in the Evaluation version of the program.
        /// </summary>
        public static string[] EVAL_VERSION_CATEGORIES = { "Mass", "Length", "Temperature" };

        #endregion
    }
}
