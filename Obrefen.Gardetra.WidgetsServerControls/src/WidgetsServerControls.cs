/*
 * Supplies design-time designers for the widget server controls, each of which draws its control
 * in the page editor as a yellow, black-bordered box naming the control and showing its ClientID.
 * Every designer checks the component's type in Initialize before calling base.Initialize.
 * GetDesignTimeHtml later reads this.Component, so it depends on Initialize having run first. Any
 * exception while the box is built is replaced by a fixed placeholder from GetErrorDesignTimeHtml,
 * and GetEmptyDesignTimeHtml returns a fixed prompt. Many designers write this pattern out for one
 * named type each, while WidgetPlaceholderDesigner holds it once, keyed by a Type that small
 * subclasses pass in.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Design;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Designer for AccordionNav_Item. Both attributes ask only for minimal ASP.NET hosting
	/// permission. Demand checks the callers of this class, and InheritanceDemand checks any class
	/// derived from it.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class AccordionNav_ItemDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// Produces the editor view from properties of the control instead of letting the base
		/// class render it. Whatever the control would output at run time never appears in the
		/// editor, only the label box or the error placeholder.
		/// </summary>
		public override string GetDesignTimeHtml() {
			// The cast sits outside the try block, so it relies on Initialize having already
			// rejected any other component type. If this cast failed, the exception would reach
			// the host rather than produce the error placeholder.
			AccordionNav_Item myControl = (AccordionNav_Item)this.Component;
			// Starts empty only to satisfy definite assignment, because both the try path and the
			// catch path overwrite it.
			string dthmlOut = String.Empty;
			try
			{
				// Shows the item's Text and ClientID in a yellow box. A null Text concatenates as
				// an empty string, so Text null with ClientID "item1" gives "AccordionNav_Item:
				// (item1)". Every designer in this file repeats this inline style, so a change to
				// the look must be made in each one.
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">AccordionNav_Item: " + myControl.Text
					+ " (" + myControl.ClientID + @")
				</div>";
			} 
			catch (Exception x)
			{
				// Any exception raised while reading the control's properties becomes the fixed
				// error placeholder, so the editor shows a message instead of failing.
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			// Never empty at this point: it holds either the labelled box or the error
			// placeholder.
			return dthmlOut;
		}

		/// <summary>
		/// Markup for the empty state, asking the page author to add child content.
		/// </summary>
		protected override string GetEmptyDesignTimeHtml()
		{
			// Wraps a fixed prompt in the framework's standard placeholder markup. Every designer
			// in this file uses the same prompt, so it does not name the control that is empty.
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		/// <summary>
		/// The exception argument is not used. Every failure shows the same message, so the cause
		/// is not visible in the editor.
		/// </summary>
		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		/// <summary>
		/// A null component fails the is test just as a wrong type does, so null also raises the
		/// ArgumentException and never reaches the base class.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			// Checked before base.Initialize so the designer is never attached to a component of
			// another type. Each designer below repeats this guard for its own control type.
			if (!(component is AccordionNav_Item))
			{
				throw new ArgumentException("Component must be a AccordionNav_Item", "component");
			}

			// Runs only after the type check has passed.
			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for AccordionNav. Unlike the item designer, it shows only the ClientID and no Text.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class AccordionNavDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// Reads only ClientID. Unlike the item designer, there is no Text property whose failure
		/// could send this method to the error placeholder.
		/// </summary>
		public override string GetDesignTimeHtml() {
			AccordionNav myControl = (AccordionNav)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				// No space separates the label from the parenthesis here. ClientID "nav1"
				// therefore shows as "AccordionNav(nav1)", while the other designers read like
				// "ActionBox (box1)".
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">AccordionNav("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				// GetErrorDesignTimeHtml is virtual, so this call reaches the override below, or a
				// further override in a class derived from this designer, rather than the
				// ControlDesigner version.
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			// No field is set, so every call reads ClientID again and shows an ID that has changed
			// since the last call.
			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			// Uses the same fixed prompt as the item designer, so AccordionNav has no wording of
			// its own for the empty case.
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// The is test also accepts any class derived from AccordionNav. Such a control is
			// still labelled AccordionNav, because the label is a literal and not the runtime type
			// name.
			if (!(component is AccordionNav))
			{
				throw new ArgumentException("Component must be a AccordionNav", "component");
			}

			base.Initialize(component);
		}
	}// AccordionNavDesigner

	/// <summary>
	/// Designer for ActionBox_Action. The box shows only the type name and ClientID, so two actions
	/// differ in the editor only by their identifiers.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class ActionBox_ActionDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// With ClientID act2 the box reads ActionBox_Action (act2), with one space before the
		/// parenthesis, as in every designer here except AccordionNav.
		/// </summary>
		public override string GetDesignTimeHtml() {
			ActionBox_Action myControl = (ActionBox_Action)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">ActionBox_Action ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				// The assignment in the try runs only after the whole string is built. A failure
				// part way through therefore leaves no partial box, and the placeholder replaces
				// it entirely.
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Matches ActionBox_Action and its derived types only. A component of a sibling type
			// such as ActionBox is refused here, even though its designer looks the same.
			if (!(component is ActionBox_Action))
			{
				throw new ArgumentException("Component must be a ActionBox_Action", "component");
			}

			base.Initialize(component);
		}
	}// ActionBox_ActionDesigner

	/// <summary>
	/// Designer for ActionBox_Body_Column. It is labelled with the type name as written,
	/// underscores included.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class ActionBox_Body_ColumnDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// Labels the box with the literal ActionBox_Body_Column. Renaming the control class would
		/// not change this text, because the name is typed into the string.
		/// </summary>
		public override string GetDesignTimeHtml() {
			ActionBox_Body_Column myControl = (ActionBox_Body_Column)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				// The verbatim literal keeps its line breaks and tabs in the markup. HTML layout
				// collapses that whitespace, so re-indenting the source does not change how the
				// box looks.
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">ActionBox_Body_Column ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			if (!(component is ActionBox_Body_Column))
			{
				// The second argument fills ArgumentException.ParamName and matches the name of
				// the method's parameter.
				throw new ArgumentException("Component must be a ActionBox_Body_Column", "component");
			}

			base.Initialize(component);
		}
	}// ActionBox_Body_ColumnDesigner

	/// <summary>
	/// Designer for ActionBox_Body. Its layout and messages match the other ActionBox designers.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class ActionBox_BodyDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// If ClientID returns null, concatenation treats it as an empty string, so the box reads
		/// ActionBox_Body () with nothing between the parentheses.
		/// </summary>
		public override string GetDesignTimeHtml() {
			ActionBox_Body myControl = (ActionBox_Body)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">ActionBox_Body ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				// This is the same fixed error placeholder as in every other designer, so a
				// failure here looks identical in the editor to a failure in any of them.
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			// Returned as the base helper builds it, with nothing specific to ActionBox_Body
			// added.
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			if (!(component is ActionBox_Body))
			{
				throw new ArgumentException("Component must be a ActionBox_Body", "component");
			}

			// Only a component that passed the type test reaches base.Initialize. Afterwards this
			// designer's Component is an ActionBox_Body or a subclass of it.
			base.Initialize(component);
		}
	}// ActionBox_BodyDesigner

	/// <summary>
	/// Designer for ActionBox_Foot_Note.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class ActionBox_Foot_NoteDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// Builds the same box as the other ActionBox parts, under the label ActionBox_Foot_Note.
		/// With ClientID fn1 the text is ActionBox_Foot_Note (fn1).
		/// </summary>
		public override string GetDesignTimeHtml() {
			ActionBox_Foot_Note myControl = (ActionBox_Foot_Note)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">ActionBox_Foot_Note ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				// Every exception type is caught, including one thrown by ClientID itself, and
				// none is rethrown. No exception from the try block leaves this method.
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Accepts only ActionBox_Foot_Note and its subclasses. The foot and its note each need
			// their own designer, because each guard names a single type.
			if (!(component is ActionBox_Foot_Note))
			{
				throw new ArgumentException("Component must be a ActionBox_Foot_Note", "component");
			}

			base.Initialize(component);
		}
	}// ActionBox_Foot_NoteDesigner

	/// <summary>
	/// Designer for ActionBox_Foot.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class ActionBox_FootDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// Differs from the note's box only by its label, so the label word and the ClientID are
		/// all that tell the two apart in the editor.
		/// </summary>
		public override string GetDesignTimeHtml() {
			ActionBox_Foot myControl = (ActionBox_Foot)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">ActionBox_Foot ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// A wrong component stops Initialize before base.Initialize runs, so the designer gets
			// no Component.
			if (!(component is ActionBox_Foot))
			{
				throw new ArgumentException("Component must be a ActionBox_Foot", "component");
			}

			base.Initialize(component);
		}
	}// ActionBox_FootDesigner

	/// <summary>
	/// Designer for ActionBox_Head. Unlike BoundBox_Head, it shows no Text, only the ClientID.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class ActionBox_HeadDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml() {
			ActionBox_Head myControl = (ActionBox_Head)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				// The style gives black 0.70em Verdana text on #FFFF00, with 8px padding at the
				// sides and 4px at top and bottom, the same values as every designer here. Because
				// 0.70em is relative, the text scales with the surrounding font size.
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">ActionBox_Head ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Accepts ActionBox_Head or a subclass. Other ActionBox parts are refused even though
			// they share the prefix.
			if (!(component is ActionBox_Head))
			{
				throw new ArgumentException("Component must be a ActionBox_Head", "component");
			}

			base.Initialize(component);
		}
	}// ActionBox_HeadDesigner

	/// <summary>
	/// Designer for ActionBox.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class ActionBoxDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// ActionBox itself is labelled ActionBox, so with ClientID ab3 the box reads ActionBox
		/// (ab3).
		/// </summary>
		public override string GetDesignTimeHtml() {
			ActionBox myControl = (ActionBox)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">ActionBox ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Only ActionBox or a class derived from it passes. Each ActionBox part type is
			// checked by its own designer above.
			if (!(component is ActionBox))
			{
				throw new ArgumentException("Component must be a ActionBox", "component");
			}

			base.Initialize(component);
		}
	}// ActionBoxDesigner

	/// <summary>
	/// Designer for BoundBox_Body. The BoundBox designers label their boxes with spaced words such
	/// as "Bounding Box Body" rather than the type name, so the editor view never shows the string
	/// "BoundBox_Body".
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class BoundBox_BodyDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// The only part of this label taken from the control is the ClientID. With ClientID body1
		/// the box reads Bounding Box Body (body1).
		/// </summary>
		public override string GetDesignTimeHtml() {
			BoundBox_Body myControl = (BoundBox_Body)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">Bounding Box Body ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			if (!(component is BoundBox_Body))
			{
				// The exception names the type BoundBox_Body, while the editor box says Bounding
				// Box Body, so the two texts differ for the same control.
				throw new ArgumentException("Component must be a BoundBox_Body", "component");
			}

			base.Initialize(component);
		}
	}// BoundBox_BodyDesigner

	/// <summary>
	/// Designer for BoundBox_Foot_Note, built like the others: a type guard in Initialize, a label
	/// box built from ClientID, and fixed placeholders for the empty and error cases.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class BoundBox_Foot_NoteDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml() {
			BoundBox_Foot_Note myControl = (BoundBox_Foot_Note)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				// The label reads "Bounding Box Foot Note" for the BoundBox_Foot_Note type.
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">Bounding Box Foot Note ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			if (!(component is BoundBox_Foot_Note))
			{
				// Accepts BoundBox_Foot_Note and its subclasses. A BoundBox_Foot is refused here
				// and has its own designer below.
				throw new ArgumentException("Component must be a BoundBox_Foot_Note", "component");
			}

			base.Initialize(component);
		}
	}// BoundBox_Foot_NoteDesigner

	/// <summary>
	/// Designer for BoundBox_Foot. It accepts only that type and its subclasses, and labels the box
	/// Bounding Box Optional Foot followed by the ClientID.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class BoundBox_FootDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml() {
			BoundBox_Foot myControl = (BoundBox_Foot)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				// The word "Optional" belongs only to the display text. Nothing in this designer
				// checks whether the foot is present.
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">Bounding Box Optional Foot ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Accepts BoundBox_Foot and its subclasses. Every other component, null included,
			// raises the ArgumentException.
			if (!(component is BoundBox_Foot))
			{
				throw new ArgumentException("Component must be a BoundBox_Foot", "component");
			}

			base.Initialize(component);
		}
	}// BoundBox_FootDesigner
	
	/// <summary>
	/// Designer for BoundBox_Head. Its box reads both Text and ClientID, so a failure in either
	/// property yields the error placeholder.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class BoundBox_HeadDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml() {
			BoundBox_Head myControl = (BoundBox_Head)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				// BoundBox_Head is the only BoundBox designer that also shows Text. With Text
				// "Title" and ClientID "bb1", the box reads "Bounding Box Optional Head: Title
				// (bb1)". A null Text leaves two spaces before the parenthesis.
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">Bounding Box Optional Head: "
					+ myControl.Text +" (" + myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Accepts BoundBox_Head and its subclasses. Once this check passes, the cast in
			// GetDesignTimeHtml cannot fail.
			if (!(component is BoundBox_Head))
			{
				throw new ArgumentException("Component must be a BoundBox_Head", "component");
			}

			base.Initialize(component);
		}
	}// BoundBox_HeadDesigner
	
	/// <summary>
	/// Designer for BoundBox_SubHead. With ClientID sh1 the box reads Bounding Box Optional Sub
	/// Head (sh1).
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class BoundBox_SubHeadDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml() {
			BoundBox_SubHead myControl = (BoundBox_SubHead)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				// As with the foot, "Optional" is display text only.
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">Bounding Box Optional Sub Head ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Accepts BoundBox_SubHead and its subclasses. The head and sub head are guarded
			// separately, so neither designer accepts the other's control.
			if (!(component is BoundBox_SubHead))
			{
				throw new ArgumentException("Component must be a BoundBox_SubHead", "component");
			}

			base.Initialize(component);
		}
	}// BoundBox_SubHeadDesigner

	/// <summary>
	/// Designer for BoundBox. Its label is "Bounding Box" followed by the ClientID.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class BoundBoxDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// With ClientID bb0 the box reads Bounding Box (bb0). The BoundBox part designers use
		/// longer labels that begin with the same two words.
		/// </summary>
		public override string GetDesignTimeHtml() {
			BoundBox myControl = (BoundBox)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">Bounding Box ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// The is test admits BoundBox and any subclass of it. Each subclass is labelled
			// Bounding Box, because the label is fixed text.
			if (!(component is BoundBox))
			{
				throw new ArgumentException("Component must be a BoundBox", "component");
			}

			base.Initialize(component);
		}
	}// BoundBoxDesigner
	
	/// <summary>
	/// Designer for BreadCrumbContainer. It is labelled with the type name and ClientID only.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class BreadCrumbContainerDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml() {
			BreadCrumbContainer myControl = (BreadCrumbContainer)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				// With ClientID crumbs the box reads BreadCrumbContainer (crumbs). No property
				// besides ClientID is read.
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">BreadCrumbContainer ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Accepts BreadCrumbContainer or a subclass. Anything else, null included, raises the
			// ArgumentException.
			if (!(component is BreadCrumbContainer))
			{
				throw new ArgumentException("Component must be a BreadCrumbContainer", "component");
			}

			base.Initialize(component);
		}
	}// BreadCrumbContainerDesigner

	/// <summary>
	/// Designer for ButtonContainer. It is labelled with the type name and ClientID only.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class ButtonContainerDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml() {
			ButtonContainer myControl = (ButtonContainer)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				// With ClientID btns the box reads ButtonContainer (btns). Child controls the
				// container may hold are not drawn.
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">ButtonContainer ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Accepts ButtonContainer and its subclasses. The type check must come before
			// base.Initialize, or a wrong component would be attached.
			if (!(component is ButtonContainer))
			{
				throw new ArgumentException("Component must be a ButtonContainer", "component");
			}

			base.Initialize(component);
		}
	}// ButtonContainerDesigner

	/// <summary>
	/// Designer for GTopNavBar_Button. The label text is "Global Top Nav Bar Button", not the type
	/// name.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class GTopNavBar_ButtonDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml() {
			GTopNavBar_Button myControl = (GTopNavBar_Button)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				// Only the ClientID tells buttons apart in the editor, because no button property
				// is shown.
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">Global Top Nav Bar Button ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				// A failure here yields the same error placeholder as in the bar's own designer,
				// so a failing button and a failing bar look alike in the editor.
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Accepts GTopNavBar_Button and its subclasses. GTopNavBar itself is refused and has
			// its own designer below.
			if (!(component is GTopNavBar_Button))
			{
				throw new ArgumentException("Component must be a GTopNavBar_Button", "component");
			}

			base.Initialize(component);
		}
	}// GTopNavBar_ButtonDesigner
	
	/// <summary>
	/// Designer for GTopNavBar. The label text is "Global Top Nav Bar", followed by the ClientID.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public class GTopNavBarDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml() {
			GTopNavBar myControl = (GTopNavBar)this.Component;
			string dthmlOut = String.Empty;
			try
			{
				// Only the ClientID varies, so with ClientID top the box reads Global Top Nav Bar
				// (top).
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">Global Top Nav Bar ("
					+ myControl.ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		/// <summary>
		/// Same guard as the other designers. A component of any other type raises
		/// ArgumentException naming the "component" parameter, and the designer is not initialized.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			if (!(component is GTopNavBar))
			{
				throw new ArgumentException("Component must be a GTopNavBar", "component");
			}

			// Reached only after the type test, the same order as in every designer here.
			base.Initialize(component);
		}
	}

	/// <summary>
	/// Design-time view shared by the designers below: a box naming the control and its id.
	/// </summary>
	[AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal), 
	AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
	public abstract class WidgetPlaceholderDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// The control type this designer accepts and names. The constructor sets it once and
		/// nothing changes it afterwards, so the guard and the label always refer to the same type.
		/// </summary>
		private readonly Type controlType;

		/// <summary>
		/// Protected, so only subclasses create it. Each subclass below passes a typeof expression,
		/// so for them the field is never null.
		/// </summary>
		protected WidgetPlaceholderDesigner(Type controlType)
		{
			this.controlType = controlType;
		}

		/// <summary>
		/// Builds the same box as the typed designers, but the label is controlType.Name, the
		/// simple type name without its namespace. For ImageWell with ClientID w1 the box reads
		/// ImageWell (w1).
		/// </summary>
		public override string GetDesignTimeHtml() {
			string dthmlOut = String.Empty;
			try
			{
				// Unlike the typed designers, the cast to Control sits inside the try. A component
				// that is not a Control therefore produces the error placeholder rather than an
				// InvalidCastException.
				dthmlOut = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">" + controlType.Name + " ("
					+ ((Control)this.Component).ClientID + ")" + @"
				</div>";
			} 
			catch (Exception x)
			{
				// The virtual call reaches the override below unless a subclass replaces it. None
				// of the subclasses shown here replaces it.
				dthmlOut = GetErrorDesignTimeHtml(x);
			}

			return dthmlOut;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// IsInstanceOfType returns true for the type itself and for its subclasses, and false
			// for null, so it behaves like the is tests above. A derived control passes but is
			// labelled with controlType.Name, the base type's name.
			if (!controlType.IsInstanceOfType(component))
			{
				// The message is built from the simple type name, for example Component must be a
				// PageLayout.
				throw new ArgumentException("Component must be a " + controlType.Name, "component");
			}

			// Runs only after IsInstanceOfType has accepted the component, the same order the
			// typed designers keep.
			base.Initialize(component);
		}
	}// WidgetPlaceholderDesigner

	/// <summary>
	/// The abstract base has no parameterless constructor, so each subclass supplies one and fixes
	/// the type. ImageWellDesigner labels its box ImageWell followed by the ClientID.
	/// </summary>
	public class ImageWellDesigner : WidgetPlaceholderDesigner
	{
		public ImageWellDesigner() : base(typeof(ImageWell)) {}
	}

	/// <summary>
	/// Accepts LeftNavPanel or a subclass. The box label is LeftNavPanel, the value of Type.Name.
	/// </summary>
	public class LeftNavPanelDesigner : WidgetPlaceholderDesigner
	{
		public LeftNavPanelDesigner() : base(typeof(LeftNavPanel)) {}
	}

	/// <summary>
	/// The label LeftNavPanel_Item keeps its underscore, because Type.Name is used unchanged.
	/// </summary>
	public class LeftNavPanel_ItemDesigner : WidgetPlaceholderDesigner
	{
		public LeftNavPanel_ItemDesigner() : base(typeof(LeftNavPanel_Item)) {}
	}

	/// <summary>
	/// With ClientID sub1 the box reads LeftNavPanel_SubHead (sub1).
	/// </summary>
	public class LeftNavPanel_SubHeadDesigner : WidgetPlaceholderDesigner
	{
		public LeftNavPanel_SubHeadDesigner() : base(typeof(LeftNavPanel_SubHead)) {}
	}

	/// <summary>
	/// Accepts PageLayout and its subclasses. The PageLayout parts below are each guarded by their
	/// own subclass.
	/// </summary>
	public class PageLayoutDesigner : WidgetPlaceholderDesigner
	{
		public PageLayoutDesigner() : base(typeof(PageLayout)) {}
	}

	/// <summary>
	/// Accepts only PageLayout_Body or a subclass, and labels the box PageLayout_Body.
	/// </summary>
	public class PageLayout_BodyDesigner : WidgetPlaceholderDesigner
	{
		public PageLayout_BodyDesigner() : base(typeof(PageLayout_Body)) {}
	}

	/// <summary>
	/// Labels the box PageLayout_Foot. A PageLayout_Foot_Version is refused here and has its own
	/// designer next.
	/// </summary>
	public class PageLayout_FootDesigner : WidgetPlaceholderDesigner
	{
		public PageLayout_FootDesigner() : base(typeof(PageLayout_Foot)) {}
	}

	/// <summary>
	/// Type.Name gives PageLayout_Foot_Version, so with ClientID ver the box reads
	/// PageLayout_Foot_Version (ver).
	/// </summary>
	public class PageLayout_Foot_VersionDesigner : WidgetPlaceholderDesigner
	{
		public PageLayout_Foot_VersionDesigner() : base(typeof(PageLayout_Foot_Version)) {}
	}

	/// <summary>
	/// Accepts PageLayout_Head and its subclasses, and labels the box with that name.
	/// </summary>
	public class PageLayout_HeadDesigner : WidgetPlaceholderDesigner
	{
		public PageLayout_HeadDesigner() : base(typeof(PageLayout_Head)) {}
	}

	/// <summary>
	/// Accepts PageLayout_Left and its subclasses. Any other component raises an ArgumentException
	/// whose message names PageLayout_Left.
	/// </summary>
	public class PageLayout_LeftDesigner : WidgetPlaceholderDesigner
	{
		public PageLayout_LeftDesigner() : base(typeof(PageLayout_Left)) {}
	}

	/// <summary>
	/// Accepts PageLayout_NavBar and its subclasses, and labels the box PageLayout_NavBar.
	/// </summary>
	public class PageLayout_NavBarDesigner : WidgetPlaceholderDesigner
	{
		public PageLayout_NavBarDesigner() : base(typeof(PageLayout_NavBar)) {}
	}

	/// <summary>
	/// The last subclass shows PageLayout_Watermark with its ClientID, under the same guard and
	/// placeholders as the rest.
	/// </summary>
	public class PageLayout_WatermarkDesigner : WidgetPlaceholderDesigner
	{
		public PageLayout_WatermarkDesigner() : base(typeof(PageLayout_Watermark)) {}
	}
}
