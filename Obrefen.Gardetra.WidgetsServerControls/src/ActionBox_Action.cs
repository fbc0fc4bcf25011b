/*
 * Defines an ActionBox action as a StyledButton whose button type falls back to ExtendedSmall when
 * view state holds none. It refuses to render anywhere but inside an ActionBox_Body_Column, which
 * gives each rendered action its own table row.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// One action of an ActionBox column: a StyledButton that defaults to the small extended type
	/// (the ButtonExt_SmDef images the ActionBox preloads).
	/// </summary>
	[
		DefaultProperty("Text"),
		ToolboxData("<{0}:ActionBox_Action runat=server></{0}:ActionBox_Action>"),
		Designer(typeof(Obrefen.Gardetra.WidgetsServerControls.ActionBox_ActionDesigner))
	]
	[ ParseChildren(false) ]
	public class ActionBox_Action : StyledButton
	{
		public ActionBox_Action() : base() {}

		public ActionBox_Action(String text) : base(text) {}

		public ActionBox_Action(String text, String navigateUrl) : base(text, navigateUrl) {}

		[
		Category("Appearance"), 
		Description("Type of button. {Standard, StandardSmall, Extended, ExtendedSmall, Window, System, Icon, IconBoxed, Custom, Phantom}"), 
		DefaultValue(ButtonType.ExtendedSmall), 
		Bindable(true)
		]
		public override ButtonType Type
		{
			get
			{
				object o = ViewState["Type"];
				// An unset Type leaves no view state entry, so the getter returns ExtendedSmall,
				// matching DefaultValue. A value that is set explicitly is kept in view state
				// across postbacks.
				return (o == null) ? ButtonType.ExtendedSmall : (ButtonType) o;
			}
			set { ViewState["Type"] = value; }
		}

		protected override void Render (HtmlTextWriter writer)
		{
			if( ! Visible ) return;
			// The parent check runs only for visible actions, because the early return above skips
			// it: a hidden action renders nothing and throws nothing, whatever its parent.
			if ( ! (this.Parent is ActionBox_Body_Column) )
				throw new ApplicationException("ActionBox_Action (" + ClientID + ") must have ActionBox_Body_Column parent. Currently has " + (Parent.GetType()) + " (" + Parent.ClientID + ").");
			base.Render(writer);
		}
	}
}
