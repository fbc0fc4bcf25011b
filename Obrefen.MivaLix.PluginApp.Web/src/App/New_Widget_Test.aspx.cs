/*
 * Test page for a set of WebForms list, radio and button controls. On the first request Page_Load
 * fills the lists with fixed items and sets placeholder label texts. View state carries items and
 * selections across postbacks. The handlers wired in InitializeComponent then copy the chosen
 * value or a fixed message into a label. getSpinnerValButton_Click keeps only the text before the
 * first comma of the spinner box.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Resources;
using Obrefen.MivaLix.PluginApp.BrowseLogic;
using Obrefen.MivaLix.PluginApp.Common;
using Obrefen.MivaLix.PluginApp.ConfigurationLogic;
using Obrefen.MivaLix.PluginApp.PluginAppResources;


namespace Obrefen.MivaLix.PluginApp.Web.App
{
	/// <summary>
	/// Summary description for NewWidgetTest.
	/// </summary>
	public class NewWidgetTest : System.Web.UI.Page
	{
        /// <summary>
        /// Protected fields are bound by ASP.NET to the server controls in the markup with matching
        /// IDs; renaming one needs the same change to the ID there.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlButton Button7;                //beginning of the pins widget components
		/// <summary>
		/// A new page object is built for each request, so js_selectedName holds a value only on
		/// the first request or when aspListBox's selection changed; on any other postback it is
		/// empty again.
		/// </summary>
		public string js_numCopiesToPrint = String.Empty;
        public string js_selectedName = string.Empty;
        protected System.Web.UI.WebControls.TextBox mySpinnerTextBox;
        protected System.Web.UI.WebControls.ListBox aspListBox;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label selectedLabel;
        protected System.Web.UI.WebControls.Button getSpinnerValButton;
        protected System.Web.UI.WebControls.Label myTestCommandButtonLabel;
        protected System.Web.UI.WebControls.Button andyHiddenButton;
        protected System.Web.UI.WebControls.Label commandButtonTestLabel;
        protected System.Web.UI.WebControls.Button commandButton;
        protected System.Web.UI.HtmlControls.HtmlInputButton commandButtonHTML;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.ListBox postBackTestListbox;
        protected System.Web.UI.WebControls.Button backToDeviceButton;
        protected System.Web.UI.WebControls.Label postbackSelectedLabel;
        protected System.Web.UI.WebControls.Label radioButtonTestLabel;
        protected System.Web.UI.WebControls.Label radioButtonSelectionLabel;
        protected System.Web.UI.WebControls.RadioButtonList radioButtonList;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label selectedRadioListItem;
        protected System.Web.UI.WebControls.Label deviceRadioButtonTestLabel;
        protected System.Web.UI.WebControls.RadioButtonList Radiobuttonlist1;
        protected System.Web.UI.WebControls.Label deviceSelectedItemLabel;
        protected System.Web.UI.WebControls.ListBox radioStyleListBox;                   //end of the pins widget components
        
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Items are added only on the first request; on a postback view state restores them
            // and the selection, and adding them again would duplicate every entry.
            if (!IsPostBack)
            {
                js_selectedName = "Not initialized yet";
                selectedLabel.Text = "Not yet set";
                // A ListItem built from text alone uses that text as its value, so SelectedValue
                // on these lists returns the visible text, e.g. "Person C".
                aspListBox.Items.Add(new ListItem("Person A"));
                aspListBox.Items.Add(new ListItem("Person B"));
                aspListBox.Items.Add(new ListItem("Person C"));
                aspListBox.Items.Add(new ListItem("Person D"));
                aspListBox.Items.Add(new ListItem("Person E"));
                aspListBox.Items.Add(new ListItem("Person F"));
                aspListBox.Items.Add(new ListItem("Person G"));
                // Preselecting the first entry means SelectedIndexChanged fires only when the user
                // picks a different item.
                aspListBox.SelectedIndex = 0;
                postbackSelectedLabel.Text = "Not yet set";
                postBackTestListbox.Items.Add(new ListItem("Member A"));
                postBackTestListbox.Items.Add(new ListItem("Member B"));
                postBackTestListbox.Items.Add(new ListItem("Member C"));
                postBackTestListbox.Items.Add(new ListItem("TBD"));
                postBackTestListbox.Items.Add(new ListItem("Member D"));
                postBackTestListbox.Items.Add(new ListItem("Member E"));
                postBackTestListbox.Items.Add(new ListItem("Member F"));
                postBackTestListbox.SelectedIndex = 0;
                // No SelectedIndex is set for this list or radioStyleListBox, so nothing starts
                // checked and their SelectedValue is an empty string until the user chooses.
                radioButtonList.Items.Add(new ListItem("Larry"));
                radioButtonList.Items.Add(new ListItem("Curly"));
                radioButtonList.Items.Add(new ListItem("Moe"));
                radioStyleListBox.Items.Add(new ListItem("Eeny"));
                radioStyleListBox.Items.Add(new ListItem("Meany"));
                radioStyleListBox.Items.Add(new ListItem("Miny"));
                radioStyleListBox.Items.Add(new ListItem("Mo"));
            }

        }

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the event handlers, including Page_Load,
		/// are attached before the Load and postback events are raised.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.radioButtonList.SelectedIndexChanged += new System.EventHandler(this.radioButtonList_SelectedIndexChanged);
            this.aspListBox.SelectedIndexChanged += new System.EventHandler(this.aspListBox_SelectedIndexChanged);
            this.postBackTestListbox.SelectedIndexChanged += new System.EventHandler(this.postBackTestListbox_SelectedIndexChanged);
            this.andyHiddenButton.Click += new System.EventHandler(this.andyHiddenButton_Click);
            this.commandButton.Click += new System.EventHandler(this.commandButton_Click);
            this.Button7.ServerClick += new System.EventHandler(this.Button7_ServerClick);
            this.radioStyleListBox.SelectedIndexChanged += new System.EventHandler(this.radioStyleListBox_SelectedIndexChanged);
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

        private void Button7_ServerClick(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// For spinner text "3,2" IndexOf gives 1 and Substring(0, 1) gives "3"; with no comma
        /// IndexOf returns -1, Substring throws, and the catch falls back to "1"; a leading comma
        /// yields an empty label.
        /// </summary>
        private void getSpinnerValButton_Click(object sender, System.EventArgs e)
        {
            //the .NET control has value,index. We need to parse the earlier part out for our usage.
            string tempStr = string.Empty;
            try
            {
                tempStr = mySpinnerTextBox.Text;
                int i = tempStr.IndexOf(',');
                tempStr = tempStr.Substring(0, i);
            }
            catch
            {
                tempStr = "1";
            }
            Label1.Text = tempStr;
        }

        private void aspListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Change events run after Page_Load on a postback, so these values overwrite the state
            // restored from view state for this response only.
            js_selectedName = aspListBox.SelectedValue;
            selectedLabel.Text = aspListBox.SelectedValue;
            string tempStr = postBackTestListbox.SelectedValue;
            int x = postBackTestListbox.SelectedIndex;
        }

        private void andyHiddenButton_Click(object sender, System.EventArgs e)
        {
            myTestCommandButtonLabel.Text = "Look mom, it worked";
        }

        private void commandButton_Click(object sender, System.EventArgs e)
        {
            commandButtonTestLabel.Text = "Hooray for me!";
        }

        private void postBackTestListbox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Shows the newly chosen item's text, since the items' values equal their texts.
            postbackSelectedLabel.Text = postBackTestListbox.SelectedValue;
        }

        private void radioButtonList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            radioButtonSelectionLabel.Text = radioButtonList.SelectedValue;
        }

        private void radioStyleListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            selectedRadioListItem.Text = radioStyleListBox.SelectedValue;
        }

    }
}
