/*
 * Renders one submenu entry as a table row, reading its settings from ViewState with fixed
 * defaults, and wires the cell to the client-side AjaxMenus.ItemAct handler using the parent
 * menu's ClientID. Render first skips invisible items, then checks the parent type and throws
 * ApplicationException on a mismatch, and only then writes markup, so a misplaced item fails at
 * render time.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Design;

namespace Obrefen.Gardetra.WidgetsServerControls 
{
	[
		DefaultProperty("Text"),
		ToolboxData("<{0}:GTopNavBar_AjaxSubMenuItem runat=server></{0}:GTopNavBar_AjaxSubMenuItem>"),
		ParseChildren(false)
	]
	
	public class GTopNavBar_AjaxSubMenuItem : WidgetWithSkin_Text
	{
		public GTopNavBar_AjaxSubMenuItem()
		{}
		
		public GTopNavBar_AjaxSubMenuItem(string text)
		{
			this.Text = text;
		}

		[
			Category("Appearance"),
			DescriptionAttribute("Weight of fonts {Bold, Regular} Default is Bold."),
			Bindable(true),
			DefaultValue(FontWeightType.Bold)
		]
		public virtual FontWeightType FontWeight 
		{
			get 
			{
				object o = ViewState["FontWeightType"];
				// With no stored value the weight is Bold, which matches the DefaultValue
				// attribute.
				return ( o == null ? FontWeightType.Bold : (FontWeightType)o );
			}
			set 
			{
				ViewState["FontWeightType"] = value;
			}
		}

		[
			Category("Behavior"),
			DescriptionAttribute("Value of the Item. Return the Text if this is not set."),
			Bindable(true),
			DefaultValue("")
		]
		public virtual String Value 
		{
			get 
			{
				String s = (String) ViewState["Value"];
				// Both a never-set Value and a Value set to null fall back to the current Text, so
				// an item labelled "Home" submits "Home".
				if (s == null) return Text;
				else return (s);
			}
			set 
			{
				ViewState["Value"] = value;
			}
		}

		[
			Category("Behavior"),
			DescriptionAttribute("Selected or Not. {true, false}. Ignored when disabled."),
			Bindable(true),
			DefaultValue(false)
		]
		public virtual bool Selected 
		{
			get {
				object o = ViewState["Selected"];
				// An absent key reads as false, so items start unselected.
				return ((o != null) && ((bool)o));
			}
			set {
				ViewState["Selected"] = value;
			}
		}

		[
			Category("Behavior"),
			DescriptionAttribute("Enabled or Disabled. {true, false}"),
			Bindable(true),
			DefaultValue(true)
		]
		public virtual bool Enabled
		{
			get {
				object o = ViewState["Enabled"];
				// An absent key reads as true, so items start enabled; SearchEnabled below follows
				// the same rule.
				return ((o == null) || ((bool)o));
			}
			set {
				ViewState["Enabled"] = value;
			}
		}
		
		[
			Category("Behavior"),
			DescriptionAttribute("Search Enabled or Not. {true, false}. Not Key Searchable when disabled."),
			Bindable(true),
			DefaultValue(true)
		]
		public virtual bool SearchEnabled
		{
			get {
				object o = ViewState["SearchEnabled"];
				return ((o == null) || ((bool)o));
			}
			set {
				ViewState["SearchEnabled"] = value;
			}
		}
		//control must have 0 child controls
		protected override ControlCollection CreateControlCollection() 
		{
			// EmptyControlCollection rejects added children, so nested markup or code that adds
			// controls fails instead of being rendered.
			return new EmptyControlCollection(this);
		}
		
		protected override void Render(HtmlTextWriter writer) 
		{
			if (Visible == false) return;
			CheckParentsAndChildren();
			RenderSubMenuItem(writer);
		}

		private void CheckParentsAndChildren()
		{
			// Instances of StyledButton_AjaxSubMenuItem must sit under StyledButton_AjaxSubMenu;
			// every other instance must sit under GTopNavBar_AjaxSubMenu.
			if (this is StyledButton_AjaxSubMenuItem) 
			{
				if (! (Parent is StyledButton_AjaxSubMenu)) 
				{
					throw new System.ApplicationException("StyledButton_AjaxSubMenuItem (" + ClientID + ") must have StyledButton_AjaxSubMenu as parent. Curentlly has " + Parent.GetType().ToString() + " (" + Parent.ClientID + ").");
				} 
			}
			else 
			{
				if (! (Parent is GTopNavBar_AjaxSubMenu)) 
				{
					throw new System.ApplicationException("GTopNavBar_AjaxSubMenuItem (" + ClientID + ") must have GTopNavBar_AjaxSubMenu as parent. Curentlly has " + Parent.GetType().ToString() + " (" + Parent.ClientID + ").");
				} 
			}
		}
		
		private void RenderSubMenuItem(HtmlTextWriter writer) 
		{
			writer.Write("\r\n\t\t\t<tr><td id=\"" + ClientID + "\" ");
			// A disabled cell only stops event bubbling and the context menu, and never calls
			// ItemAct, so it cannot be clicked or highlighted.
			if (!Enabled)
				writer.Write("\r\n\t\t\t\tonclick=\"KCancelEventBubble(event)\"\r\n\t\t\t\toncontextmenu=\"return false;\"");
			else 
			{
					// Backslashes and single quotes in Value are escaped because it sits in a single-quoted
					// JavaScript string, and the result is attribute-encoded. Here id is the cell's own id, ClientID.
					writer.Write("\r\n\t\t\t\tonclick=\"AjaxMenus.ItemAct('" + this.Parent.ClientID + "',id,'click','" + HttpUtility.HtmlAttributeEncode(Value.Replace("\\", "\\\\").Replace("'", "\\'")) + "')\"\r\n\t\t\t\tonmouseover=\"AjaxMenus.ItemAct('" + this.Parent.ClientID + "',id,'over')\"\r\n\t\t\t\toncontextmenu=\"return false;\"");
			}
		    
			// The class attribute opened here stays open until the closing quote is written below,
			// so each state appends one space-separated class; for example, Regular weight plus
			// Selected gives class="Menus_ItemReg Menus_ItemSelected".
			writer.Write(" nowrap");
			if (FontWeight == FontWeightType.Bold)
				writer.Write(" class=\"Menus_ItemBold");
			else
				writer.Write(" class=\"Menus_ItemReg");
			
			if (Selected)
				writer.Write(" Menus_ItemSelected");
			if (!Enabled)
				writer.Write(" Menus_ItemDisabled");
			if (!SearchEnabled)
				writer.Write(" Menus_ItemSearchDisabled");
			writer.Write("\">");
			// The label comes from the base class's RenderText, inside the cell whose id is
			// ClientID.
			RenderText(writer);
			writer.Write("</td></tr>");
		}
	}
}
