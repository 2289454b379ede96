namespace Battery_Simulator
{
    partial class SearchWinForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchWinForm));
            this.label_search = new System.Windows.Forms.Label();
            this.label_name = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.labDevice = new System.Windows.Forms.Label();
            this.Dots = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_search
            // 
            resources.ApplyResources(this.label_search, "label_search");
            this.label_search.ForeColor = System.Drawing.SystemColors.Window;
            this.label_search.Name = "label_search";
            // 
            // label_name
            // 
            resources.ApplyResources(this.label_name, "label_name");
            this.label_name.ForeColor = System.Drawing.SystemColors.Window;
            this.label_name.Name = "label_name";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // labDevice
            // 
            resources.ApplyResources(this.labDevice, "labDevice");
            this.labDevice.ForeColor = System.Drawing.SystemColors.Window;
            this.labDevice.Name = "labDevice";
            // 
            // Dots
            // 
            resources.ApplyResources(this.Dots, "Dots");
            this.Dots.ForeColor = System.Drawing.SystemColors.Window;
            this.Dots.Name = "Dots";
            // 
            // SearchWinForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.HotTrack;
            this.Controls.Add(this.label_search);
            this.Controls.Add(this.label_name);
            this.Controls.Add(this.labDevice);
            this.Controls.Add(this.Dots);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "SearchWinForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SearchWinForm_FormClosing);
            this.Load += new System.EventHandler(this.SearchWinForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label_search;
        private System.Windows.Forms.Label label_name;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label labDevice;
        private System.Windows.Forms.Label Dots;
    }
}
