namespace Obrefen.MivaLix.PluginApp.Web
{
	using System;
	using System.Web.UI.WebControls;

	/// <summary>
	///		Navigation header of the admin pages: one link per admin page, the current one shown
	///		selected.
	/// </summary>
	public class Portal_Header : System.Web.UI.UserControl
	{
		protected HyperLink mainButton;
		protected HyperLink devicesButton;
		protected HyperLink destButton;
		protected HyperLink settingsButton;

		private const string SelectedCssClass = "portalHeaderSelected";

		public void DisplayMainButtonSelected()
		{
			mainButton.CssClass = SelectedCssClass;
		}

		public void DisplayDevicesButtonSelected()
		{
			devicesButton.CssClass = SelectedCssClass;
		}

		public void DisplayDestButtonSelected()
		{
			destButton.CssClass = SelectedCssClass;
		}

		public void DisplaySettingsButtonSelected()
		{
			settingsButton.CssClass = SelectedCssClass;
		}
	}
}
