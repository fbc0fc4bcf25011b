/*
 * Renders the second and third levels of a LeftNavPanel tree as table rows, and builds the
 * LeftNavPanel client script calls that select, enable, hide or retitle them. A
 * LeftNavPanel_SubItem sits under a LeftNavPanel_Item. With any LeftNavPanel_SubSubItem child it
 * renders as a toggle row followed by a hidden _B row holding the children; otherwise it renders
 * as a clickable leaf. LeftNavPanel_SubSubItem reuses all of this one level deeper and overrides
 * only four things: the panel lookup, the id triple passed to LeftNavPanel.Set, the parent check
 * and the child collection. Selection is kept on the panel, as its SelectedItemId.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// An entry under a LeftNavPanel_Item (LeftNavPanel_Item > LeftNavPanel_Body > LeftNavPanel).
	/// Any LeftNavPanel_SubSubItem child makes it an expandable row, as an item with sub-items.
	/// </summary>
	[DefaultProperty("Text")]
	[ParseChildren(false)]
	[ToolboxData("<{0}:LeftNavPanel_SubItem runat=server></{0}:LeftNavPanel_SubItem>")]
	public class LeftNavPanel_SubItem : WidgetWithSkin_TextButtonSelectable, IWidgetSelectByJavaScript, IWidgetEnableByJavaScript, IWidgetTextChangeByJavaScript, IWidgetHideByJavaScript
	{
		public LeftNavPanel_SubItem(){}

		public LeftNavPanel_SubItem(string text)
		{
			this.Text = text;
		}

		public LeftNavPanel_SubItem(string text, string navigateUrl)
		{
			this.Text = text;
			this.Action = ButtonAction.URL;
			this.NavigateUrl = navigateUrl;
		}

		/// <summary>
		/// Receives Selected values assigned while Parent or Parent.Parent is still null, since the
		/// panel cannot be reached yet.
		/// </summary>
		public bool Internal_SelectedInHtml = false;

		/// <summary>
		/// The panel three levels up; the item and the body sit in between.
		/// </summary>
		protected virtual LeftNavPanel Internal_Panel
		{
			get { return (LeftNavPanel) Parent.Parent.Parent; }
		}

		/// <summary>
		/// The three ids LeftNavPanel.Set takes after the cookie id: item, sub-item, sub-sub-item.
		/// </summary>
		protected virtual string Internal_SetIds
		{
			// Example: sub-item s under item i yields 'i','s',null.
			get { return "'" + Parent.ClientID + "','" + ClientID + "',null"; }
		}

		[Category("Behavior")]
		[Description("Selected or Not. {true, false}.")]
		[Bindable(true)]
		[DefaultValue(false)]
		public override bool Selected
		{
			// True only while the panel's SelectedItemId equals this ClientID, so selecting
			// another row deselects this one without touching it.
			get {return Internal_Panel.SelectedItemId == this.ClientID;}
			// On a placed row, setting false does nothing; only true writes to the panel.
			set
			{
				// Kept aside until the row sits in its panel, as LeftNavPanel_Item does.
				if(Parent == null || Parent.Parent == null)
					Internal_SelectedInHtml = value;
				else
				{ if(value)    Internal_Panel.SelectedItemId = this.ClientID; }
			}
		}

		[Category("Behavior")]
		[Description("Hidden or Shown on Page. {false, true}.")]
		[Bindable(true)]
		[DefaultValue(false)]
		public virtual bool Hidden
		{ get { object o=ViewState["Hidden"]; return o!=null && (bool) o;} set { ViewState["Hidden"]=value; } }

		/// <summary>
		/// Example: for panel p, cookie id C, sub-item s under item i, selected id 'x' and act
		/// "clicked", this gives LeftNavPanel.Set('p',C,'i','s',null,'x','clicked',R); where R is
		/// the scrollable-parent argument.
		/// </summary>
		private string SetCall(string cookieId, string selectedItemId, string act)
		{
			return "LeftNavPanel.Set('" + Internal_Panel.ClientID + "'," + cookieId + "," + Internal_SetIds + "," + selectedItemId + ",'" + act + "'," + DynamicResizing.ArgumentIdOfScrollableParent(this) + ");";
		}

		// The cookie id is that of the parent row, which opens and closes this one.
		public virtual string JavaScript_setClicked()
		{
			// Each JavaScript_ builder returns an empty string for an invisible row, which adds
			// nothing when results are concatenated.
			if(this.Visible == false) return "";
			return SetCall(Internal_Panel.Internal_CookieID(Parent.ClientID), "'" + Internal_Panel.Internal_SelectedItemID + "'", "clicked");
		}

		public virtual string JavaScript_setSelected()
		{
			if(this.Visible == false) return "";
			return SetCall(Internal_Panel.Internal_CookieID(Parent.ClientID), "'" + Internal_Panel.Internal_SelectedItemID + "'", "selected");
		}

		public virtual string JavaScript_setEnabled()
		{
			if(this.Visible == false) return "";
			// Enable, hide and show pass null for both the cookie id and the selected id; disable
			// still passes the parent's cookie id.
			return SetCall("null", "null", "enable");
		}

		public virtual string JavaScript_setDisabled()
		{
			if(this.Visible == false) return "";
			return SetCall(Internal_Panel.Internal_CookieID(Parent.ClientID), "null", "disable");
		}

		public virtual string JavaScript_setHide()
		{
			if(this.Visible == false) return "";
			return SetCall("null", "null", "hide");
		}

		public virtual string JavaScript_setShow()
		{
			if(this.Visible == false) return "";
			return SetCall("null", "null", "show");
		}

		public virtual string JavaScript_setText(string s)
		{
			if(this.Visible == false) return "";
			// The text is translated and then JavaScript-string encoded, so quotes in it stay
			// inside the literal.
			return "LeftNavPanel.Text('" + this.ClientID + "','" + HttpUtility.JavaScriptStringEncode(TranslateText.getTranslation(this,s)) + "');";
		}

		public virtual string JavaScript_setTextFromJavascriptVariable(string varName)
		{
			if(this.Visible == false) return "";
			// varName is written as a script expression, not inside quotes.
			return "LeftNavPanel.Text('" + this.ClientID + "'," + varName + ");";
		}

		protected override void Render (HtmlTextWriter writer)
		{
			if (!this.Visible) return;
			// The child check also decides the row layout, so it runs before any output.
			bool hasSubItems = CheckParentsAndChildren();

			writer.Write("\r\n\t\t\t\t\t<tr onclick=\"");
			if (hasSubItems)
			{
				// A row with sub-sub-items opens and closes them (its "_T" image and "_B" row).
				writer.Write("LeftNavPanel.Act(");
				writer.Write(Internal_Panel.Internal_CookieID(ClientID));
				writer.Write(",'");
				writer.Write(ClientID);
				writer.Write("','toggle',");
				writer.Write(DynamicResizing.ArgumentIdOfScrollableParent(this));
				writer.Write(")");
			}
			else RenderActionWithClickSelect(writer, this.JavaScript_setClicked());
			writer.Write("\"\r\n\t\t\t\t\t\tonkeypress=\"Clicking.Key(event,id)\"\r\n\t\t\t\t\t\toncontextmenu=\"LeftNavPanel.Act(null,'");
			writer.Write(ClientID);
			writer.Write("','context');return false;\"\r\n\t\t\t\t\t\tid=\"");
			writer.Write(ClientID);
			writer.Write("\" class=\"LocalNavMinorNode\">\r\n\t\t\t\t\t\t<td width=\"12px\"><img alt=\"\"");
			if (hasSubItems)
			{
				writer.Write(" id=\"");
				writer.Write(ClientID);
				writer.Write("_T\" src=\"");
				writer.Write(Internal_ImagePath);
				writer.Write("BoundNavBox_TrClosed.gif\"");
			}
			else
			{
				writer.Write(" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\"");
			}
			writer.Write(" width=\"12px\" height=\"18px\"/></td>\r\n\t\t\t\t\t\t<td id=\"");
			writer.Write(ClientID);
			writer.Write("_TXT\" class=\"LeftNavEnabled\" nowrap><a href=\"#gardetra\"");
			RenderTooltipTitle(writer);
			writer.Write(" onmouseover=\"return true;\">");
			RenderText(writer);
			writer.Write("</a></td>\r\n\t\t\t\t\t</tr>");

			// The _B row starts hidden, and its children render in a nested table behind a 12px
			// spacer cell.
			if (hasSubItems)
			{
				writer.Write("\r\n\t\t\t\t\t<tr id=\"");
				writer.Write(ClientID);
				writer.Write("_B\" style=\"display:none;\">\r\n\t\t\t\t\t\t<td width=\"12px\"><img alt=\"\" src=\"");
				writer.Write(Internal_CommonImagePath);
				writer.Write("spacer.gif\" width=\"12px\" height=\"18px\"/></td>\r\n\t\t\t\t\t\t<td>\r\n\t\t\t\t\t\t\t<table border=\"0\" cellpadding=\"0\" cellspacing=\"0\">");
				RenderChildren(writer);
				writer.Write("\r\n\t\t\t\t\t\t\t</table>\r\n\t\t\t\t\t\t</td>\r\n\t\t\t\t\t</tr>");
			}
		}

		/// <summary>
		/// Returns whether there is a sub-sub-item child.
		/// </summary>
		protected virtual bool CheckParentsAndChildren()
		{
			bool hasSubItems = false;
			// In design mode the checks are skipped and the row is drawn as a leaf.
			if(InDesignMode) return false;
			if(!(Parent is LeftNavPanel_Item)) throw new System.ApplicationException("LeftNavPanel_SubItem (" + this.ClientID + ") must have LeftNavPanel_Item parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
			int n = this.Controls.Count;
			for(int i = 0; i < n; i++)
			{
				// A child with a null ClientID neither fails the check nor counts as a
				// sub-sub-item.
				if(this.Controls[i].ClientID == null) continue;
				if(!(Controls[i] is LeftNavPanel_SubSubItem) && !(Controls[i] is LiteralControl))
					throw new System.ApplicationException("LeftNavPanel_SubItem (" + this.ClientID + ") must have LeftNavPanel_SubSubItem child. Currently has " + Controls[i].GetType() + " (" + Controls[i].ClientID + ").");
				if(Controls[i] is LeftNavPanel_SubSubItem) hasSubItems = true;
			}
			return hasSubItems;
		}
	}

	/// <summary>
	/// The third level of a LeftNavPanel: an entry under a LeftNavPanel_SubItem. It has no
	/// children; its sub-item is the row that opens and closes it.
	/// </summary>
	[DefaultProperty("Text")]
	[ParseChildren(false)]
	[ToolboxData("<{0}:LeftNavPanel_SubSubItem runat=server></{0}:LeftNavPanel_SubSubItem>")]
	public class LeftNavPanel_SubSubItem : LeftNavPanel_SubItem
	{
		public LeftNavPanel_SubSubItem(){}

		public LeftNavPanel_SubSubItem(string text) : base(text) {}

		public LeftNavPanel_SubSubItem(string text, string navigateUrl) : base(text, navigateUrl) {}

		protected override LeftNavPanel Internal_Panel
		{
			// Four levels up: the sub-item, item and body sit between this entry and the panel.
			get { return (LeftNavPanel) Parent.Parent.Parent.Parent; }
		}

		protected override string Internal_SetIds
		{
			// Example: entry t under sub-item s of item i yields 'i','s','t'.
			get { return "'" + Parent.Parent.ClientID + "','" + Parent.ClientID + "','" + ClientID + "'"; }
		}

		protected override ControlCollection CreateControlCollection()
		{
			// An EmptyControlCollection refuses added children, so this entry never has rows
			// beneath it.
			return new EmptyControlCollection(this);
		}

		protected override bool CheckParentsAndChildren()
		{
			if(InDesignMode) return false;
			// A SubSubItem is itself a LeftNavPanel_SubItem by inheritance, so it is rejected by
			// name. Returning false keeps every third-level entry a leaf.
			if(!(Parent is LeftNavPanel_SubItem) || Parent is LeftNavPanel_SubSubItem) throw new System.ApplicationException("LeftNavPanel_SubSubItem (" + this.ClientID + ") must have LeftNavPanel_SubItem parent. Currently has " + Parent.GetType() + " (" + Parent.ClientID + ").");
			return false;
		}
	}
}
