/*
 * Provides the design-surface previews for the library's server controls, with one designer class
 * per control type. The host attaches each designer through Initialize, which rejects any
 * component of another type, so the cast at the top of each GetDesignTimeHtml can rely on that
 * check. GetDesignTimeHtml builds a small bordered div that names the control and its ClientID and
 * stands in for the control's real markup. If building that string throws, the fixed text from
 * GetErrorDesignTimeHtml is shown instead. Previews for Subsection, TabNav_SubTab and TabNav_Tab
 * also show the control's Text, and the WidgetsHeader preview is red and shows its Skin.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.ComponentModel;

namespace Obrefen.Gardetra.WidgetsServerControls
{
	/// <summary>
	/// Designer for SliderDiscreet_Item. It shows a yellow labelled box in place of the item's
	/// rendered output.
	/// </summary>
	public class SliderDiscreet_ItemDesigner : System.Web.UI.Design.ControlDesigner
	{
		/// <summary>
		/// Returns the markup the design surface shows for the attached component. The result is a
		/// literal label plus the component's ClientID, wrapped in an inline-styled div, so it does
		/// not depend on the control's own rendering.
		/// </summary>
		public override string GetDesignTimeHtml()
		{
			// The cast sits before the try block, so only the string building below is covered by
			// the catch. It depends on Initialize having accepted only a SliderDiscreet_Item.
			SliderDiscreet_Item c = (SliderDiscreet_Item)this.Component;
			string designHTML = String.Empty;
			try
			{
				// The ClientID is concatenated between the label and a closing parenthesis. For
				// example, a ClientID of "Slider1_Item0" produces the text "SliderDiscreet_Item
				// (Slider1_Item0)" inside the div.
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">SliderDiscreet_Item (" + c.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				// Any exception raised while building the string is replaced by the fixed error
				// placeholder, so the design surface gets markup rather than the exception.
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		/// <summary>
		/// Returns the host's standard placeholder box with a prompt to add content.
		/// </summary>
		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		/// <summary>
		/// The exception argument is not used. Every failure produces the same message, whatever
		/// its cause.
		/// </summary>
		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// The is test is also false for a null component, so null is rejected with the same
			// ArgumentException.
			if (!(component is SliderDiscreet_Item))
			{
				throw new ArgumentException(
				  "Component must be a SliderDiscreet_Item", "component");
			}

			// Runs only after the type check passes, so the base designer never holds a component
			// of the wrong type.
			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for SliderDiscreet. It produces the same yellow box as the item designer, labelled
	/// "SliderDiscreet".
	/// </summary>
	public class SliderDiscreetDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			// The cast to SliderDiscreet is safe only because Initialize rejected any other type.
			SliderDiscreet c = (SliderDiscreet)this.Component;
			string designHTML = String.Empty;
			try
			{
				// With a ClientID of "Slider1", the box reads "SliderDiscreet (Slider1)".
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">SliderDiscreet (" + c.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				// The fixed error placeholder replaces the partial string if reading ClientID or
				// concatenating throws.
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Guards the cast in GetDesignTimeHtml and throws before base.Initialize when the
			// component is not a SliderDiscreet.
			if (!(component is SliderDiscreet))
			{
				throw new ArgumentException(
				  "Component must be a SliderDiscreet", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for StatusContainer_Item. It shows a yellow box labelled with the type name and the
	/// item's ClientID.
	/// </summary>
	public class StatusContainer_ItemDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			// The cast happens outside the try block, and its validity comes from the check in
			// Initialize.
			StatusContainer_Item c = (StatusContainer_Item)this.Component;
			string designHTML = String.Empty;
			try
			{
				// The label is fixed text followed by the ClientID in parentheses, for example
				// "StatusContainer_Item (Status1_Item2)".
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">StatusContainer_Item (" + c.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Accepts only StatusContainer_Item instances, and null fails this test as well. The
			// parameter name "component" is passed so the exception identifies the argument.
			if (!(component is StatusContainer_Item))
			{
				throw new ArgumentException(
				  "Component must be a StatusContainer_Item", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for StatusContainer. It uses the same box style and error and empty placeholders as
	/// its item designer.
	/// </summary>
	public class StatusContainerDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			StatusContainer c = (StatusContainer)this.Component;
			string designHTML = String.Empty;
			try
			{
				// Produces "StatusContainer (id)", where id is the control's ClientID at design
				// time.
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">StatusContainer (" + c.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				// Falls back to the generic error box and drops the exception details.
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// The type check must come before base.Initialize. Otherwise the base designer would
			// attach to a component that the later cast cannot handle.
			if (!(component is StatusContainer))
			{
				throw new ArgumentException(
				  "Component must be a StatusContainer", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for Subsection. Unlike most designers here, its preview also includes the control's
	/// Text.
	/// </summary>
	public class SubsectionDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			// Cast outside the try block, and valid only because of the check in Initialize.
			Subsection c = (Subsection)this.Component;
			string designHTML = String.Empty;
			try
			{
				// The label is "Subsection: " followed by Text, then ClientID in parentheses. Text
				// "Intro" with ClientID "Sub1" gives "Subsection: Intro (Sub1)". A null Text
				// concatenates as an empty string, giving "Subsection:  (Sub1)" with two spaces.
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">Subsection: " + c.Text + @" (" + c.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				// Returns the fixed error box if either Text or ClientID throws while being read.
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Throws for any component that is not a Subsection, including null.
			if (!(component is Subsection))
			{
				throw new ArgumentException(
				  "Component must be a Subsection", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for TabNav_Body. Its label has no space before the parenthesis.
	/// </summary>
	public class TabNav_BodyDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			// The local variable shares the type's name. Because ClientID is an instance member,
			// TabNav_Body.ClientID below binds to this local instance.
			TabNav_Body TabNav_Body = (TabNav_Body)this.Component;
			string designHTML = String.Empty;
			try
			{
				// For a ClientID of "Nav1_Body", the text reads "TabNav_Body(Nav1_Body)", with no
				// space before the opening parenthesis.
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">TabNav_Body(" + TabNav_Body.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// The component must be a TabNav_Body before the base designer is initialised.
			if (!(component is TabNav_Body))
			{
				throw new ArgumentException(
				  "Component must be a TabNav_Body", "component");
			}

			base.Initialize(component);
		}
	}
	/// <summary>
	/// Designer for TabNav_HeadContent. It shows a yellow box labelled with the type and ClientID,
	/// written without a space.
	/// </summary>
	public class TabNav_HeadContentDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			TabNav_HeadContent c = (TabNav_HeadContent)this.Component;
			string designHTML = String.Empty;
			try
			{
				// Yields "TabNav_HeadContent(id)". This matches the unspaced format of TabNav_Body
				// rather than the spaced format of the slider and status designers.
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">TabNav_HeadContent(" + c.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Rejects null and any other type with an ArgumentException naming the "component"
			// parameter.
			if (!(component is TabNav_HeadContent))
			{
				throw new ArgumentException(
					"Component must be a TabNav_HeadContent", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for TabNav_SubHeadContent. It follows the same unspaced label format as the other
	/// TabNav content designers.
	/// </summary>
	public class TabNav_SubHeadContentDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			TabNav_SubHeadContent c = (TabNav_SubHeadContent)this.Component;
			string designHTML = String.Empty;
			try
			{
				// With ClientID "Nav1_Sub", the text reads "TabNav_SubHeadContent(Nav1_Sub)".
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">TabNav_SubHeadContent(" + c.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// The type check keeps the cast at the start of GetDesignTimeHtml from failing.
			if (!(component is TabNav_SubHeadContent))
			{
				throw new ArgumentException(
				  "Component must be a TabNav_SubHeadContent", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for TabNav_SubTab. Like Subsection, its preview includes the tab's Text so that
	/// tabs can be told apart on the design surface.
	/// </summary>
	public class TabNav_SubTabDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			TabNav_SubTab c = (TabNav_SubTab)this.Component;
			string designHTML = String.Empty;
			try
			{
				// Gives "TabNav_SubTab: Text (ClientID)". A null Text leaves the space after the
				// colon followed directly by the parenthesised id.
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">TabNav_SubTab: " + c.Text + @" (" + c.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				// Any exception while reading Text or ClientID turns the whole preview into the
				// generic error box.
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Only TabNav_SubTab instances pass, and null does not.
			if (!(component is TabNav_SubTab))
			{
				throw new ArgumentException(
				  "Component must be a TabNav_SubTab", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for TabNav_Tab. It labels each tab with its Text and ClientID.
	/// </summary>
	public class TabNav_TabDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			TabNav_Tab c = (TabNav_Tab)this.Component;
			string designHTML = String.Empty;
			try
			{
				// Text "Home" with ClientID "Tab1" gives "TabNav_Tab: Home (Tab1)".
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">TabNav_Tab: " + c.Text + @" (" + c.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Must stay ahead of base.Initialize so that an unsuitable component is refused before
			// the designer attaches to it.
			if (!(component is TabNav_Tab))
			{
				throw new ArgumentException(
				  "Component must be a TabNav_Tab", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for the TabNav control itself. It uses the unspaced label format.
	/// </summary>
	public class TabNavDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			// The local variable is named after its type, and TabNav.ClientID below resolves to
			// this instance's property.
			TabNav TabNav = (TabNav)this.Component;
			string designHTML = String.Empty;
			try
			{
				// Produces "TabNav(id)" inside the yellow box.
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">TabNav(" + TabNav.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Refuses null and any type other than TabNav.
			if (!(component is TabNav))
			{
				throw new ArgumentException(
					"Component must be a TabNav", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for TabSet_Body. It uses the spaced label format.
	/// </summary>
	public class TabSet_BodyDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			TabSet_Body TabSet_Body = (TabSet_Body)this.Component;
			string designHTML = String.Empty;
			try
			{
				// With ClientID "Set1_Body", the text reads "TabSet_Body (Set1_Body)".
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">TabSet_Body (" + TabSet_Body.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// The component must be a TabSet_Body, or an ArgumentException is raised before any
			// base setup.
			if (!(component is TabSet_Body))
			{
				throw new ArgumentException(
				  "Component must be a TabSet_Body", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for TabSet_Tab. Unlike TabNav_Tab, it shows only the type name and ClientID and no
	/// Text.
	/// </summary>
	public class TabSet_TabDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			TabSet_Tab TabSet_Tab = (TabSet_Tab)this.Component;
			string designHTML = String.Empty;
			try
			{
				// Gives "TabSet_Tab (id)". The tab's own text is not read here.
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">TabSet_Tab (" + TabSet_Tab.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Throws unless the component is a TabSet_Tab.
			if (!(component is TabSet_Tab))
			{
				throw new ArgumentException(
				  "Component must be a TabSet_Tab", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for the TabSet control, with the same yellow box and placeholders as its parts.
	/// </summary>
	public class TabSetDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			TabSet TabSet = (TabSet)this.Component;
			string designHTML = String.Empty;
			try
			{
				// Produces "TabSet (id)" with a space before the parenthesis.
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">TabSet (" + TabSet.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Null and other types fail this test and raise the exception.
			if (!(component is TabSet))
			{
				throw new ArgumentException(
				  "Component must be a TabSet", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for TabSetOnClient_Tab. It shows only the type label and ClientID.
	/// </summary>
	public class TabSetOnClient_TabDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			TabSetOnClient_Tab TabSetOnClient_Tab = (TabSetOnClient_Tab)this.Component;
			string designHTML = String.Empty;
			try
			{
				// For ClientID "Client1_Tab0", the text reads "TabSetOnClient_Tab (Client1_Tab0)".
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">TabSetOnClient_Tab (" + TabSetOnClient_Tab.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Accepts only TabSetOnClient_Tab, which the cast in GetDesignTimeHtml relies on.
			if (!(component is TabSetOnClient_Tab))
			{
				throw new ArgumentException(
				  "Component must be a TabSetOnClient_Tab", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for TabSetOnClient, following the same pattern as TabSetDesigner.
	/// </summary>
	public class TabSetOnClientDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			TabSetOnClient TabSetOnClient = (TabSetOnClient)this.Component;
			string designHTML = String.Empty;
			try
			{
				// Produces "TabSetOnClient (id)".
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">TabSetOnClient (" + TabSetOnClient.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Rejects any component that is not a TabSetOnClient before the base designer is
			// initialised.
			if (!(component is TabSetOnClient))
			{
				throw new ArgumentException(
				  "Component must be a TabSetOnClient", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for TopNavPanel_Item. It shows a yellow box with the type name and ClientID.
	/// </summary>
	public class TopNavPanel_ItemDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			TopNavPanel_Item TopNavPanel_Item = (TopNavPanel_Item)this.Component;
			string designHTML = String.Empty;
			try
			{
				// With ClientID "Top1_Item1", the text reads "TopNavPanel_Item (Top1_Item1)".
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">TopNavPanel_Item (" + TopNavPanel_Item.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// The component must be a TopNavPanel_Item, and null is refused too.
			if (!(component is TopNavPanel_Item))
			{
				throw new ArgumentException(
				  "Component must be a TopNavPanel_Item", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for TopNavPanel. It uses the spaced label format.
	/// </summary>
	public class TopNavPanelDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			TopNavPanel TopNavPanel = (TopNavPanel)this.Component;
			string designHTML = String.Empty;
			try
			{
				// Produces "TopNavPanel (id)".
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: Black;
					border: 1px solid black;
					background-color: #FFFF00;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">TopNavPanel (" + TopNavPanel.ClientID + @")
				</div>";
			}
			catch (Exception ex)
			{
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Throws for anything other than a TopNavPanel, which keeps the earlier cast valid.
			if (!(component is TopNavPanel))
			{
				throw new ArgumentException(
				  "Component must be a TopNavPanel", "component");
			}

			base.Initialize(component);
		}
	}

	/// <summary>
	/// Designer for WidgetsHeader. Unlike every other designer here, it draws a red box with white
	/// text, shows the Skin property instead of the ClientID, and tells the page author where the
	/// tag belongs.
	/// </summary>
	public class WidgetsHeaderDesigner : System.Web.UI.Design.ControlDesigner
	{
		public override string GetDesignTimeHtml()
		{
			// The local variable shares its type's name, and WidgetsHeader.Skin below reads this
			// instance's Skin.
			WidgetsHeader WidgetsHeader = (WidgetsHeader)this.Component;
			string designHTML = String.Empty;
			try
			{
				// The text is "Style = " followed by Skin and a fixed note about placement. Skin
				// "Blue" gives "Style = Blue (Place tag in header, not here)". If Skin is null,
				// nothing appears between "Style = " and the note.
				designHTML = @"
				<div style=""
					font-family: Verdana, Arial, Helvetica, sans-serif;
					font-size: 0.70em;
					color: White;
					border: 1px solid black;
					background-color: #FF0000;
					padding-left: 8px;
					padding-right: 8px;
					padding-top: 4px;
					padding-bottom: 4px;"">Style = " + WidgetsHeader.Skin + @" (Place tag in header, not here)
				</div>";
			}
			catch (Exception ex)
			{
				// Reading Skin or building the string falls back to the same generic error box
				// used by the other designers.
				designHTML = this.GetErrorDesignTimeHtml(ex);
			}

			return designHTML;
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			return this.CreatePlaceHolderDesignTimeHtml("Add contents below.");
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			return this.CreatePlaceHolderDesignTimeHtml("There was an error rendering the control.");
		}

		public override void Initialize(IComponent component)
		{
			// Only a WidgetsHeader passes, and null and other types raise the ArgumentException.
			if (!(component is WidgetsHeader))
			{
				throw new ArgumentException(
				  "Component must be a WidgetsHeader", "component");
			}

			base.Initialize(component);
		}
	}
}
