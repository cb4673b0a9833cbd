namespace UMCEngine
{
    public enum UMSystem
    { 
        /// <summary>
        /// Values match the integer "system" attribute in the units XML.
        /// </summary>
        Undefined = 0, English = 1, Metric = 2
    }
}
