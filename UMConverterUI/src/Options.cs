/*
 * Holds the converter UI's user settings in static fields: the displayed categories and two
 * unit-system filters. It saves them to a per-user, per-assembly isolated storage file.
 * ReadUserOptions loads that file, if one exists, into the properties, and WriteUserOptions
 * replaces it with the current values. The file has three lines: category names joined by "##",
 * then the from filter, then the to filter, both as enum names. Both methods must keep that order,
 * and both swallow errors, so a bad file can leave settings partly loaded.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Collections.Generic;
using UMCEngine;
 
namespace UMConverter.UI
{
    public class Options
    {
        private const string USER_OPTIONS_FILE = "UMConverterUserOptions_11.dat";
        private const string CATEG_DELIMITER = "##";

        /// <summary>
        /// Default categories, kept when no saved file is read.
        /// </summary>
        private static List<String> _displayedCategoriesList = new List<string>(new String[] {"Length", "Mass", "Temperature",
                                "Time", "Amount of substance", "Area", "Volume", "Linear speed", "Density", "Pressure", "Enthalpy",
                                "Entropy", "Mass flow", "Volume flow", "Entropic flow", "Enthalpic flow", "Thermal conductivity",
                                "Dynamic viscosity", "Electric current", "Luminous intensity"});
        
        private static UMSystem _toUMSystemFilter = UMSystem.All;

        private static UMSystem _fromUMSystemFilter = UMSystem.All;
        
        public static void ReadUserOptions()
        {
            IsolatedStorageFile userStoreFile = IsolatedStorageFile.GetUserStoreForAssembly();

            try 
            {
                // GetFileNames with the exact file name returns the matches; an empty array means
                // nothing is saved, so the defaults stay.
                if(userStoreFile.GetFileNames(USER_OPTIONS_FILE).GetLength(0) != 0)
                {
                    IsolatedStorageFileStream userOptionsStream = 
                            new IsolatedStorageFileStream(USER_OPTIONS_FILE, FileMode.Open, userStoreFile);

                    StreamReader streamReader = null; 

                    try
                    {
                        streamReader = new StreamReader(userOptionsStream);

                        String toRead = streamReader.ReadLine();
                        // RemoveEmptyEntries drops the empty piece after the trailing delimiter,
                        // so "Length##Mass##" gives ["Length", "Mass"].
                        String[] splitedToRead = toRead.Split(new string[] {CATEG_DELIMITER}, StringSplitOptions.RemoveEmptyEntries);
                        // Clears and refills the list the property currently returns, so code
                        // holding a reference to that list sees the loaded categories.
                        Options.DisplayedCategoriesList.Clear();
                        Options.DisplayedCategoriesList.AddRange(splitedToRead);
                        
                        toRead = streamReader.ReadLine();
                        // Parsing ignores case; a name that is not a UMSystem member throws into
                        // the empty catch, leaving the filters as they were while the categories
                        // are already replaced.
                        Options.FromUMSystemFilter = (UMSystem)Enum.Parse
                            (typeof(UMSystem), toRead, true);
                        
                        toRead = streamReader.ReadLine();                        
                        Options.ToUMSystemFilter = (UMSystem)Enum.Parse
                            (typeof(UMSystem), toRead, true);
                    }
                    catch(Exception) {}
                    finally
                    {
                        streamReader.Close();
                    }
                }
            }
            catch(Exception) {}
        }

        public static void WriteUserOptions()
        {
            IsolatedStorageFile userStoreFile = IsolatedStorageFile.GetUserStoreForAssembly();

            try 
            {
                if(userStoreFile.GetFileNames(USER_OPTIONS_FILE).GetLength(0) != 0)
                {
                    // The file is deleted first because opening it with FileMode.CreateNew at the
                    // next step throws if it still exists.
                    userStoreFile.DeleteFile(USER_OPTIONS_FILE);
                }
            }
            catch { }
                
            StreamWriter streamWriter = null; 

            try
            {
                IsolatedStorageFileStream userOptionsStream =
                        new IsolatedStorageFileStream(USER_OPTIONS_FILE, FileMode.CreateNew, userStoreFile);

                streamWriter = new StreamWriter(userOptionsStream);

                String toWrite = String.Empty;

                foreach(String categ in Options.DisplayedCategoriesList)
                {
                    // Each name, including the last, gets the delimiter appended, so the line ends
                    // with "##", which reading discards.
                    toWrite += categ + CATEG_DELIMITER;
                }
                
                streamWriter.WriteLine(toWrite);

                streamWriter.WriteLine(Options.FromUMSystemFilter.ToString());
                streamWriter.WriteLine(Options.ToUMSystemFilter.ToString());
            }
            catch(Exception) {}
            finally
            {
                // The writer stays null if creating the stream or writer threw, so Close is only
                // called on one that was made.
                if (streamWriter != null)
                    streamWriter.Close();
            }
        }

        public static List<String> DisplayedCategoriesList
        {
            get
            {
                return _displayedCategoriesList; 
            }
            set
            {
                // Replaces the reference itself, unlike reading, which refills the existing list.
                _displayedCategoriesList = value;
            }
        }
        
        public static UMSystem FromUMSystemFilter
        {
            get
            {
                return _fromUMSystemFilter;
            }
            set
            {
                _fromUMSystemFilter = value;
            }
        }

        public static UMSystem ToUMSystemFilter
        {
            get
            {
                return _toUMSystemFilter;
            }
            set
            {
                _toUMSystemFilter = value;
            }
        }
    }

    /// <summary>
    /// Callback signature with three caller-chosen types for the sender, the unit and the find
    /// output.
    /// </summary>
    public delegate void GenericEventHandler<U, V, Z>(U sender, V unit, Z findOutput);
}
