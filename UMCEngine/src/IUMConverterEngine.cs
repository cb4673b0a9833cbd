/*
 * Declares the dual COM interface through which clients convert a value between two units, list
 * unit categories and their units, and test whether an abbreviation is known.
 */
using System;
using System.Runtime.InteropServices;

namespace UMCEngine
{
    [Guid("383C7DB8-1ADA-4ddf-8F60-52D417E7FB17"), System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IUMConverterEngine
    {
        [DispId(1)]
        double UMConvert(double value, string fromUM, string toUM);
        [DispId(2)]
        UMCategory[] GetUMCategories();
        [DispId(3)]
        Unit[] GetUMsByUMCategory(string umCategory);
        [DispId(4)]
        bool UMExists(string umAbbreviation);
    }
}
