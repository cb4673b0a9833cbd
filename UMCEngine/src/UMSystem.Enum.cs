namespace UMCEngine
{
    public enum UMSystem
    { 
        /// <summary>
        /// Values match the integer "system" attribute in the units XML; All is no unit's system
        /// but the filter that shows every system.
        /// </summary>
        Undefined = 0, English = 1, Metric = 2, All = -1
    }
}
