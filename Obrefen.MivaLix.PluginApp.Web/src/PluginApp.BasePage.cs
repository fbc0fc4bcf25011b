using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Resources;
using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;
using Obrefen.MivaLix.PluginApp.PluginAppResources;

namespace Obrefen.MivaLix.PluginApp.Web
{
    /// <summary>
    /// Delegate for user pressing one of the buttons in PPS
    /// </summary>
    public delegate void ButtonPressEvent( string page );

    /// <summary>
    /// Defines callback methods for managing the header region and handling
    /// the Go, Back, and Options button clicks.
    /// </summary>
    public interface IHeaderButtons 
    {
        /// <summary>
        /// Called when the Go button in the header is clicked; implementers receive the standard
        /// event handler arguments.
        /// </summary>
        void GoButtonClick( Object sender, System.EventArgs e );
        /// <summary>
        /// Called when the Back button in the header is clicked.
        /// </summary>
        void BackButtonClick( Object sender, System.EventArgs e );
        /// <summary>
        /// Called when the Options button in the header is clicked.
        /// </summary>
        void OptionsButtonClick( Object sender, System.EventArgs e );
    }
 
}
