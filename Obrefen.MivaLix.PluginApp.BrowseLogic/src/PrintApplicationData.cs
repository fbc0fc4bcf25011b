/*
 * Print variant of the browse application data that adds nothing to its base class.
 */
namespace Obrefen.MivaLix.PluginApp.BrowseLogic
{
    public class PrintApplicationData : BrowseApplicationData
    {
        public PrintApplicationData()
        {
        }
    }
}
