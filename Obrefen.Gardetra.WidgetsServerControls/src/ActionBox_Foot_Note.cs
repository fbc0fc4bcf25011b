/*
 * Renders a note as one table row and cell in the foot of an action box, and rendering stops with
 * an exception unless its parent is an ActionBox_Foot. When the page implements IRightsInfo, a
 * rights string checked through it can hide the note or mark it disabled, depending on
 * RightsBehavior, and the result combines with the flags stored in ViewState. The cell's id is the
 * ClientID, the same id the JavaScript_ methods pass to the client-side calls, and each of those
 * methods returns an empty string when the note is not Visible.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Note at the bottom of the ActionBox.
	/// </summary>

	[ 
		DefaultProperty("Text"), 
		ToolboxData("<{0}:ActionBox_Foot_Note runat=server></{0}:ActionBox_Foot_Note>") ,
		Designer(typeof(Obrefen.Gardetra.WidgetsServerControls.ActionBox_Foot_NoteDesigner))
	]
	[ ParseChildren(false) ]
	public class ActionBox_Foot_Note : WidgetWithSkin_Text, IWidgetEnableByJavaScript, IWidgetTextChangeByJavaScript, IWidgetRightsAware
	{
		public ActionBox_Foot_Note ()
		{
		}

		public			ActionBox_Foot_Note (string text)
		{
			this.Text = text;
		}

		#region( Properties )
		//.....................................................................
		/*
		 * <para>The rights string passed to the rightsGranted function on the Page.</para>
		 * <para>Rights determines if the control becomes disabled or is removed from the page.</para>
		 * <para>Rights only works if the Page implements the IRightsInfo interface.</para>
		 */
		[
			Bindable(true), 
			Category("Behavior"), 
			DefaultValue(""),
			Description("The rights string passed to the rightsGranted function on the Page.")
		]
		public string RightsString
		{
			get
			{
				// An unset key yields null, which is mapped to the empty string so callers can
				// test Length without a null check; an empty string turns the rights check off in
				// Visible and Enabled.
				string s = (string)ViewState["RightsString"];
				return s == null ? String.Empty : s;
			}

			set { ViewState["RightsString"] = value; }
		}

		//.....................................................................
		/*
		 * <para>The method for removing the control when the correct Rights are not granted.</para>
		 */
		[
			Bindable(true), 
			Category("Behavior"), 
			DefaultValue(RightsBehaviorType.Disable),
			Description("The method of disabling the control when rights are not granted. {Disable, Remove}")
		]
		public RightsBehaviorType RightsBehavior 
		{
			get 
			{
				object o = ViewState["RightsBehavior"];
				return (o == null) ? RightsBehaviorType.Disable : (RightsBehaviorType)o;
			}

			set { ViewState["RightsBehavior"] = value; }
		}

		/// <summary>Gets or sets if the control is rendered on the client. XHTML valid attribute: visible.</summary>
		/// <value>true if the control is visible on the page; otherwise, false. The default is false.</value>
		[
			Bindable(true), 
			Category("Behavior"), 
			DefaultValue(true),
			Description("Rendered on the Page {false, true}.")
		]
		public override bool Visible
		{
			get 
			{
				// c starts true, so rights never hide the note when the rights string is empty,
				// when RightsBehavior is Disable, or when the page is not IRightsInfo.
				bool c = true;
				if( RightsString != null && RightsString.Length > 0 && RightsBehavior == RightsBehaviorType.Remove)
				{
					IRightsInfo i = this.Page as IRightsInfo;
					if(i != null) c = i.rightsGranted(RightsString, this);
				}


				object o = ViewState["Visible"];
				// The result is the stored flag (true when unset) and c together: a stored true
				// with rights refused gives false, and a stored false gives false whatever the
				// rights say.
				if ( !((o == null) ? c : (bool)o) ) return false;
				return c;
			}

			set {
				ViewState["Visible"] = value;
				// Writing base.Visible as well keeps the framework's own visibility flag in step
				// with the ViewState copy that the getter reads.
				base.Visible = value;
			}
		}

		//.....................................................................
		/*
		 * <para>Enabled or disabled?.</para>
		 */
		[
			Bindable(true), 
			Category("Behavior"), 
			DefaultValue(true),
			Description("Enabled or Disabled. {true, false}")
		]
		public virtual bool Enabled
		{
			get 
			{
				bool b = true;
				// Only the Disable behavior asks the page here; with Remove the rights act through
				// Visible instead, and the note stays enabled.
				if( RightsString != null && RightsString.Length > 0 && RightsBehavior == RightsBehaviorType.Disable)
				{
					IRightsInfo i = this.Page as IRightsInfo;
					if(i != null) b = i.rightsGranted(RightsString, this);
				}

				object o = ViewState["Enabled"];
				// Same combination as Visible: the note is enabled only if the stored flag (true
				// when unset) and the rights result are both true.
				if ( !((o == null) ? b : (bool)o) ) return false;
				return b;
			}

			set {
				// Unlike Visible, nothing is forwarded to a base property, so the value lives only
				// in ViewState.
				ViewState["Enabled"] = value;
			}
		}

		//.....................................................................
		/*
		 * Used to style the note.
		 */
		[
			Bindable(true), 
			Category("Appearance"), 
			DefaultValue(NoteType.smallReg),
			Description("Type of note. {smallReg, smallBold, tinyReg, tinyBold}")
		]
		public virtual NoteType Type
		{
			get 
			{
				object o = ViewState["Type"];
				return (o == null) ? NoteType.smallReg : (NoteType)o;
			}

			set { ViewState["Type"] = value; }
		}
		#endregion( Properties )


		#region()
		//.....................................................................
		/*
		 * <para>Restrict the user from adding children to the Text control.</para>
		 */
		protected override System.Web.UI.ControlCollection CreateControlCollection ()
		{
			// EmptyControlCollection rejects any attempt to add a child control, so the note
			// cannot hold nested controls.
			return new EmptyControlCollection (this);
		}
		#endregion()

		#region( IWidgetEnableByJavaScript )
		public virtual		string		JavaScript_setEnabled ()
		{
			if(Visible)
				return "Label.Set('" + ClientID + "','enable');" ;
			else
				return String.Empty;
		}
		
		public virtual		string		JavaScript_setDisabled ()
		{
			if(Visible)
				return  "Label.Set('" + ClientID + "','disable');";
			else
				return String.Empty;
		}

		#endregion
		#region( IWidgetTextChangeByJavaScript )
		//.....................................................................
		/*
		 * <para>Sets the Text using JavaScript.</para>
		 */
		public virtual		string		JavaScript_setText (string s)
		{
			if(Visible)
			{
				// The text is translated first and then encoded for a JavaScript string literal,
				// so quotes or backslashes in the translation cannot end the single-quoted
				// argument early.
				string note = HttpUtility.JavaScriptStringEncode(TranslateText.getTranslation(this, s));
				return "BoundBox.NoteText('" + ClientID + "','" + note + "');";
			}
			else
				return String.Empty;
		}

		//.....................................................................
		/*
		 * <para>Sets the Text using JavaScript.</para>
		 */
		public virtual		string		JavaScript_setTextFromJavascriptVariable (string varName)
		{
			// varName is written unquoted, as an expression evaluated on the client rather than as
			// literal text, and it gets no translation or encoding.
			if(Visible)
				return "BoundBox.NoteText('" + ClientID + "'," + varName + ");";
			else
				return String.Empty;
		}
		#endregion( IWidgetTextChangeByJavaScript )

		#region( RenderXXX )
		/*
		 * <para>Render.</para>
		 */
		protected override void Render (HtmlTextWriter writer)
		{
			if( ! Visible ) return;

			#region( Assertions )
			CheckParentsAndChildren();
			#endregion( Assertions )

			RenderItem(writer);
		}
		
		//.....................................................................
		/*
		 * <para>Validates the Parent and Children.</para>
		 */
		private		void			CheckParentsAndChildren()
		{
			#region( Check Parent )
			// Any parent other than ActionBox_Foot stops the render with an ApplicationException
			// that names the parent's type and both ClientIDs.
			if ( ! (this.Parent is ActionBox_Foot) )
			{
				string s = "ActionBox_Foot_Note (" + ClientID + 
								") must have ActionBox_Foot parent. Currently has " +
								(Parent.GetType()) + " (" + Parent.ClientID + ").";
				throw new ApplicationException(s);
			}
			#endregion( Check Parent )
		}

		private		void			RenderTextClass(HtmlTextWriter writer)
		{
			// The leading space adds a second class after the Type name that is already written,
			// e.g. class="tinyBold StyledLabelDisabled".
			if(!Enabled)
				writer.Write(" StyledLabelDisabled");
		}
		
		private void RenderItem(HtmlTextWriter writer)
		{
			if(ActionBox.HtmlComments) writer.Write("\r\n\t\t\t<!-- Note -->");

			// With a tooltip, the cell gets mouse handlers, and RenderTooltip writes the arguments
			// of the over call between the two literal halves; without a tooltip, the cell carries
			// only its id and class.
			if(ToolTip.Length>0)
			{
				// Cannot be displayed initially 'none' due to JS error in IE when toggle state changes.
				writer.Write("\r\n\t\t\t<tr><td\tonmouseover=\"ToolTip.Act('over',");		
				RenderTooltip (writer);
				writer.Write( ")\"\r\n\t\t\t\t\tonmouseout=\"ToolTip.Act('out')\"\r\n\t\t\t\t\tid=\"" + ClientID + "\"");						
				writer.Write(" class=\"" + Type);
				RenderTextClass(writer);
				writer.Write("\"");
				writer.Write(">");
				RenderText(writer);
				writer.Write("\r\n\t\t\t</td></tr>\r\n");
			}
			else
			{
				writer.Write("\r\n\t\t\t<tr><td id=\"" + ClientID + "\"");
				writer.Write(" class=\"" + Type);
				RenderTextClass(writer);
				writer.Write("\"");
				writer.Write(">");
				RenderText(writer);
				writer.Write("</td></tr>\r\n");
			}
		}
		#endregion( RenderXXX )
	}
}
