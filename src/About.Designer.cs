namespace Battery_Simulator
{
    partial class About
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
            this.label_sw_name = new System.Windows.Forms.Label();
            this.label_version = new System.Windows.Forms.Label();
            this.label_addr1 = new System.Windows.Forms.Label();
            this.label_addr2 = new System.Windows.Forms.Label();
            this.label_addr3 = new System.Windows.Forms.Label();
            this.label_telephone = new System.Windows.Forms.Label();
            this.label_fax = new System.Windows.Forms.Label();
            this.linkLabel_web = new System.Windows.Forms.LinkLabel();
            this.label_website = new System.Windows.Forms.Label();
            this.label_email = new System.Windows.Forms.Label();
            this.linkLabel_email = new System.Windows.Forms.LinkLabel();
            this.label_fax_number = new System.Windows.Forms.Label();
            this.label_telephone_number = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_sw_name
            // 
            resources.ApplyResources(this.label_sw_name, "label_sw_name");
            this.label_sw_name.Name = "label_sw_name";
            // 
            // label_version
            // 
            resources.ApplyResources(this.label_version, "label_version");
            this.label_version.Name = "label_version";
            // 
            // label_addr1
            // 
            resources.ApplyResources(this.label_addr1, "label_addr1");
            this.label_addr1.Name = "label_addr1";
            // 
            // label_addr2
            // 
            resources.ApplyResources(this.label_addr2, "label_addr2");
            this.label_addr2.Name = "label_addr2";
            // 
            // label_addr3
            // 
            resources.ApplyResources(this.label_addr3, "label_addr3");
            this.label_addr3.Name = "label_addr3";
            // 
            // label_telephone
            // 
            resources.ApplyResources(this.label_telephone, "label_telephone");
            this.label_telephone.Name = "label_telephone";
            // 
            // label_fax
            // 
            resources.ApplyResources(this.label_fax, "label_fax");
            this.label_fax.Name = "label_fax";
            // 
            // linkLabel_web
            // 
            resources.ApplyResources(this.linkLabel_web, "linkLabel_web");
            this.linkLabel_web.Name = "linkLabel_web";
            this.linkLabel_web.TabStop = true;
            this.linkLabel_web.Click += new System.EventHandler(this.linkLabel_web_Click);
            // 
            // label_website
            // 
            resources.ApplyResources(this.label_website, "label_website");
            this.label_website.Name = "label_website";
            // 
            // label_email
            // 
            resources.ApplyResources(this.label_email, "label_email");
            this.label_email.Name = "label_email";
            // 
            // linkLabel_email
            // 
            resources.ApplyResources(this.linkLabel_email, "linkLabel_email");
            this.linkLabel_email.Name = "linkLabel_email";
            this.linkLabel_email.TabStop = true;
            this.linkLabel_email.Click += new System.EventHandler(this.linkLabel_email_Click);
            // 
            // label_fax_number
            // 
            resources.ApplyResources(this.label_fax_number, "label_fax_number");
            this.label_fax_number.Name = "label_fax_number";
            // 
            // label_telephone_number
            // 
            resources.ApplyResources(this.label_telephone_number, "label_telephone_number");
            this.label_telephone_number.Name = "label_telephone_number";
            // 
            // About
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_telephone_number);
            this.Controls.Add(this.label_fax_number);
            this.Controls.Add(this.linkLabel_email);
            this.Controls.Add(this.label_email);
            this.Controls.Add(this.label_website);
            this.Controls.Add(this.linkLabel_web);
            this.Controls.Add(this.label_fax);
            this.Controls.Add(this.label_telephone);
            this.Controls.Add(this.label_addr3);
            this.Controls.Add(this.label_addr2);
            this.Controls.Add(this.label_addr1);
            this.Controls.Add(this.label_version);
            this.Controls.Add(this.label_sw_name);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.Load += new System.EventHandler(this.About_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_sw_name;
        private System.Windows.Forms.Label label_version;
        private System.Windows.Forms.Label label_addr1;
        private System.Windows.Forms.Label label_addr2;
        private System.Windows.Forms.Label label_addr3;
        private System.Windows.Forms.Label label_telephone;
        private System.Windows.Forms.Label label_fax;
        private System.Windows.Forms.LinkLabel linkLabel_web;
        private System.Windows.Forms.Label label_website;
        private System.Windows.Forms.Label label_email;
        private System.Windows.Forms.LinkLabel linkLabel_email;
        private System.Windows.Forms.Label label_fax_number;
        private System.Windows.Forms.Label label_telephone_number;
    }
}
