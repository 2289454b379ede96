/*
 * Fills the About dialog's captions from localized resource strings when it loads, also storing
 * four of them in shared GlobalVar fields, and opens the link text through the shell when the web
 * or email link label is clicked.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Diagnostics;
namespace Battery_Simulator
{
    public partial class About : Form
    {
        public About()
        {
            InitializeComponent();
        }

        private void About_Load(object sender, EventArgs e)
        {
            // GetString looks keys up for the current UI culture and returns null for a missing
            // key, which the concatenations below render as empty text.
            ResourceManager rm = new ResourceManager("Battery_Simulator.MessageStrings", typeof(About).Assembly);
            this.Text = "DRASANEX Battery Simulator - " + rm.GetString("StringGeneralAbout");

            GlobalVar.language_general_email = rm.GetString("StringGeneralEmail");
            GlobalVar.language_general_fax = rm.GetString("StringGeneralFax");
            GlobalVar.language_general_telephone = rm.GetString("StringGeneralTelephone");
            GlobalVar.language_general_website = rm.GetString("StringGeneralWebsite");

            this.label_telephone.Text = GlobalVar.language_general_telephone +":";
            this.label_fax.Text = GlobalVar.language_general_fax +":";
            this.label_email.Text = GlobalVar.language_general_email +":";
            this.label_website.Text = GlobalVar.language_general_website +":";


            // language_general_version is read here but not assigned in this method.
            this.label_version.Text = GlobalVar.language_general_version +": " + "2.02";


        }

        private void linkLabel_web_Click(object sender, EventArgs e)
        {
            this.linkLabel_web.LinkVisited = true;
            // The label text is used as the target, so it must be an address the shell can open.
            Process.Start(this.linkLabel_web.Text);
        }

        private void linkLabel_email_Click(object sender, EventArgs e)
        {
            this.linkLabel_email.LinkVisited = true;
            // The mailto: prefix makes the shell hand the label text to the default mail client.
            Process.Start("mailto:"+this.linkLabel_email.Text);
        }

        
    }
}
