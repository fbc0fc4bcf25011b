	using System.ComponentModel;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls {
	/// <summary>
	/// Summary description for StyledButton_AjaxMenu.
	/// </summary>
	[
	DefaultProperty("ID"),
	ToolboxData("<{0}:StyledButton_AjaxMenu runat=server></{0}:StyledButton_AjaxMenu>"),
	ParseChildren(false)
	]
	public class StyledButton_AjaxMenu :  GTopNavBar_AjaxMenu {

		#region Constructors
		/// <summary>
		///  Constructs an instance of StyledButton_AjaxMenu class. </summary>
		/// 
		/// <returns> None </returns>
		/// 
		/// <remarks> None </remarks> 
		public StyledButton_AjaxMenu() : base() {
			  
		}
		#endregion Constructors
	}

	/// <summary>
	///   Summary description for StyledButton_AjaxMenuItem. </summary>
	[DefaultProperty("Text"),
	ToolboxData("<{0}:StyledButton_AjaxMenuItem runat=server></{0}:StyledButton_AjaxMenuItem>"),
	ParseChildren(false)
	]
	public class StyledButton_AjaxMenuItem : GTopNavBar_AjaxMenuItem {

		#region Constructors
		/// <summary>
		///  Constructs an instance of StyledButton_AjaxMenuItem class. </summary>
		/// 
		/// <returns> None </returns>
		/// 
		/// <remarks> None </remarks> 
		public StyledButton_AjaxMenuItem() : base() {
			  
		}
		/// <summary>
		///  Constructs an instance of StyledButton_AjaxMenuItem class. </summary>
		/// <param name="text"> text </param> 
		/// 
		/// <returns> None </returns>
		///  
		/// <remarks> None </remarks> 
		public StyledButton_AjaxMenuItem( string text ) : base ( text ) {
		}

		#endregion Constructors

	}


	/// <summary>
	/// Summary description for StyledButton_AjaxSeperator.
	/// </summary>
	[
	ToolboxData("<{0}:StyledButton_AjaxSeperator runat=server></{0}:StyledButton_AjaxSeperator>"),
	DefaultProperty("ID"),
	ParseChildren(false)
	]
	public class StyledButton_AjaxSeperator :  GTopNavBar_AjaxSeperator {

		#region Constructors
		/// <summary>
		///  Constructs an instance of StyledButton_AjaxSeperator class. </summary>
		/// 
		/// <returns> None </returns>
		/// 
		/// <remarks> None </remarks> 
		public StyledButton_AjaxSeperator() : base() {
			  
		}
		#endregion Constructors
	}


	/// <summary>
	///   Summary description for StyledButton_AjaxSubMenu. </summary>
	[
	DefaultProperty("ID"),
	ToolboxData("<{0}:StyledButton_AjaxSubMenu runat=server></{0}:StyledButton_AjaxSubMenu>"),
	ParseChildren(false)
	]
	public class StyledButton_AjaxSubMenu : GTopNavBar_AjaxSubMenu {
		#region Constructors
		/// <summary>
		///  Constructs an instance of StyledButton_AjaxSubMenu class. </summary>
		/// 
		/// <returns> None </returns>
		/// 
		/// <remarks> None </remarks> 
		public StyledButton_AjaxSubMenu() : base() {
			  
		}
		#endregion Constructors
	}

	/// <summary>
	///   Summary description for StyledButton_AjaxSubMenuItem. </summary>
	[DefaultProperty("Text"),
	ToolboxData("<{0}:StyledButton_AjaxSubMenuItem runat=server></{0}:StyledButton_AjaxSubMenuItem>"),
	ParseChildren(false)
	]
	public class StyledButton_AjaxSubMenuItem : GTopNavBar_AjaxSubMenuItem {

		#region Constructors
		/// <summary>
		///  Constructs an instance of StyledButton_AjaxSubMenuItem class. </summary>
		/// 
		/// <returns> None </returns>
		/// 
		/// <remarks> None </remarks> 
		public StyledButton_AjaxSubMenuItem() : base() {
			  
		}
		/// <summary>
		///  Constructs an instance of StyledButton_AjaxSubMenuItem class. </summary>
		/// <param name="text"> text </param> 
		/// 
		/// <returns> None </returns>
		///  
		/// <remarks> None </remarks> 
		public StyledButton_AjaxSubMenuItem( string text ) : base ( text ) {
		}

		#endregion Constructors

	}


	/// <summary>
	/// Summary description for StyledButton_Menu.
	/// </summary>
	[
	DefaultProperty("ID"),
	ToolboxData("<{0}:StyledButton_Menu runat=server></{0}:StyledButton_Menu>"),
	ParseChildren(false)
	]
	public class StyledButton_Menu :  GTopNavBar_Menu {

		#region Constructors
		/// <summary>
		///  Constructs an instance of StyledButton_Menu class. </summary>
		/// 
		/// <returns> None </returns>
		/// 
		/// <remarks> None </remarks> 
		public StyledButton_Menu() : base() {
		}
		#endregion Constructors
	}

	/// <summary>
	///   Summary description for StyledButton_MenuItem. </summary>
	[
	ToolboxData("<{0}:StyledButton_MenuItem runat=server></{0}:StyledButton_MenuItem>"),
	ParseChildren(false),
	DefaultProperty("Text")
	]
	public class StyledButton_MenuItem : GTopNavBar_MenuItem {

		#region Constructors
		/// <summary>
		///  Constructs an instance of StyledButton_MenuItem class. </summary>
		/// 
		/// <returns> None </returns>
		/// 
		/// <remarks> None </remarks> 
		public StyledButton_MenuItem() : base() {
			  
		}
		/// <summary>
		///  Constructs an instance of StyledButton_MenuItem class. </summary>
		/// <param name="text"> text </param> 
		/// 
		/// <returns> None </returns>
		///  
		/// <remarks> None </remarks> 
		public StyledButton_MenuItem( string text ) : base ( text ) {
		}

		/// <summary>
		///  Constructs an instance of StyledButton_MenuItem class. </summary>
		/// <param name="text"> text </param> 
		/// <param name="navigateUrl"> navigateUrl </param> 
		/// 
		/// <returns> None </returns>
		///  
		/// <remarks> None </remarks> 
		public StyledButton_MenuItem( string text, string navigateUrl ) : base ( text, navigateUrl ) {
		}

		/// <summary>
		///  Constructs an instance of StyledButton_MenuItem class. </summary>
		/// <param name="text"> text </param> 
		/// <param name="navigateUrl"> navigateUrl </param> 
		/// <param name="target"> target </param> 
		/// 
		/// <returns> None </returns>
		///  
		/// <remarks> None </remarks> 
		public StyledButton_MenuItem( string text, string navigateUrl, string target ) : base ( text, navigateUrl, target ) {
		}

		#endregion Constructors

	}

	/// <summary>
	/// Summary description for StyledButton_Seperator.
	/// </summary>
	[
	ToolboxData("<{0}:StyledButton_Seperator runat=server></{0}:StyledButton_Seperator>"),
	DefaultProperty("ID"),
	ParseChildren(false)
	]
	public class StyledButton_Seperator :  GTopNavBar_Seperator {

		#region Constructors
		/// <summary>
		///  Constructs an instance of StyledButton_Seperator class. </summary>
		/// 
		/// <returns> None </returns>
		/// 
		/// <remarks> None </remarks> 
		public StyledButton_Seperator() : base() {
			  
		}
		#endregion Constructors
	}


	/// <summary>
	///   Summary description for StyledButton_SubMenu. </summary>
	[
	DefaultProperty("ID"),
	ToolboxData("<{0}:StyledButton_SubMenu runat=server></{0}:StyledButton_SubMenu>"),
	ParseChildren(false)
	]
	public class StyledButton_SubMenu : GTopNavBar_SubMenu {

		#region Constructors
		/// <summary>
		///  Constructs an instance of StyledButton_SubMenu class. </summary>
		/// 
		/// <returns> None </returns>
		/// 
		/// <remarks> None </remarks> 
		public StyledButton_SubMenu() : base() {
			  
		}
		#endregion Constructors
	}

	/// <summary>
	///   Summary description for StyledButton_SubMenuItem. </summary>
	[
	ToolboxData("<{0}:StyledButton_SubMenuItem runat=server></{0}:StyledButton_SubMenuItem>"),
	ParseChildren(false),
	DefaultProperty("Text")
	]
	public class StyledButton_SubMenuItem : GTopNavBar_SubMenuItem {

		#region Constructors
		/// <summary>
		///  Constructs an instance of StyledButton_SubMenuItem class. </summary>
		/// 
		/// <returns> None </returns>
		/// 
		/// <remarks> None </remarks> 
		public StyledButton_SubMenuItem() : base() {
			  
		}
		/// <summary>
		///  Constructs an instance of StyledButton_SubMenuItem class. </summary>
		/// <param name="text"> text </param> 
		/// 
		/// <returns> None </returns>
		///  
		/// <remarks> None </remarks> 
		public StyledButton_SubMenuItem( string text ) : base ( text ) {
		}

		/// <summary>
		///  Constructs an instance of StyledButton_SubMenuItem class. </summary>
		/// <param name="text"> text </param> 
		/// <param name="navigateUrl"> navigateUrl </param> 
		/// 
		/// <returns> None </returns>
		///  
		/// <remarks> None </remarks> 
		public StyledButton_SubMenuItem( string text, string navigateUrl ) : base ( text, navigateUrl ) {
		}

		/// <summary>
		///  Constructs an instance of StyledButton_SubMenuItem class. </summary>
		/// <param name="text"> text </param> 
		/// <param name="navigateUrl"> navigateUrl </param> 
		/// <param name="target"> target </param> 
		/// 
		/// <returns> None </returns>
		///  
		/// <remarks> None </remarks> 
		public StyledButton_SubMenuItem( string text, string navigateUrl, string target ) : base ( text, navigateUrl, target ) {
		}

		#endregion Constructors

	}
}
