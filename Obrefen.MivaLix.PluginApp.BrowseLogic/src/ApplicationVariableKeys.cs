namespace Obrefen.MivaLix.PluginApp.BrowseLogic
{
    /// <summary>
    /// Keys used to access the application variables table.
    /// </summary>
    public class ApplicationVariableKeys
    {
        /// <summary>
        /// Its value in ApplicationVariables is an OcrFormat, which ScanApplication casts.
        /// </summary>
        public const string OcrFormatKey = "OcrFormat";
    }
}
