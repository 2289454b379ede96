/*
 * Shows a small waiting window that polls one device until it reports that master/slave
 * initialisation has finished. The designer-built timer starts enabled and fires every 500 ms.
 * Each tick sends a status query for the device index given to the constructor. A finished reply
 * shows the success message and closes the form; any other reply advances the dots animation and
 * re-arms the timer. If 21 ticks (about 10.5 s) pass without success, the form shows the failure
 * message and closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;

using System.Resources;

namespace Battery_Simulator
{
    public class Settings_Master_Init : System.Windows.Forms.Form
    {
        #region Parameter
        #endregion

        /// <summary>
        /// Wrap point for counter, so it cycles through the four DotsArray entries (indexes 0 to
        /// 3).
        /// </summary>
        private const ushort counter_max = 4; // 0,1,2,3
        private ushort counter = 0;
        private string[] DotsArray = new string[]{"...","....","....."
                                            ,"......"};
        private const ushort CycelCntMax = 2;
        private int timer_tick_count = 0;
        private int device_index;

        private System.Windows.Forms.Label label_search;
        private System.Windows.Forms.Label Dots;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components = null;

        public Settings_Master_Init(int index)
        {
            InitializeComponent();
            device_index = index;
        }
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // The timer stays stopped while the query runs and on the success path; it is re-armed
            // only at the end, when neither success nor timeout has closed the form.
            timer1.Enabled = false;

            byte[] ack = null;
            ack = GlobalVar.mDeviceInfo.sendMOBUSCommand(device_index, GlobalVar.GET_MASTER_SLAVE_INIT_STATUS);

            // A missing reply or an error code above 0x10 is only logged, and the tick falls
            // through to the animation and retry.
            if ((ack == null) || (ack[GlobalVar.MB_RET_Error_code_index] > 0x10))
            {
                Debug.WriteLine("### Settings Master Init ### Master init cmd with error reply!");
            }
            else if((ack[3] == 0xff) && (ack[4]==0xff))
            {
                MessageBox.Show(GlobalVar.language_settings_master_init_ok);
                Close();
                return;
            }

            // Example: with counter at 3, DotsArray[3] is shown and counter becomes 4, so the next
            // tick resets it to 0 first.
            if (counter == counter_max) counter = 0;
            Dots.Text = DotsArray[counter++];
            timer_tick_count++;
            // The count rises once per unsuccessful tick, so the 21st unsuccessful tick is the
            // first one above 20.
            if (timer_tick_count > 20)
            {
                timer1.Enabled = false;  
                MessageBox.Show(GlobalVar.language_settings_master_init_ng);
                Close();
            } 
            else timer1.Enabled = true;
        }

        private void Settings_Master_Init_Load(object sender, System.EventArgs e)
        {

        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings_Master_Init));
            this.label_search = new System.Windows.Forms.Label();
            this.Dots = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label_search
            // 
            resources.ApplyResources(this.label_search, "label_search");
            this.label_search.ForeColor = System.Drawing.Color.Black;
            this.label_search.Name = "label_search";
            // 
            // Dots
            // 
            resources.ApplyResources(this.Dots, "Dots");
            this.Dots.ForeColor = System.Drawing.Color.Black;
            this.Dots.Name = "Dots";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Settings_Master_Init
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.label_search);
            this.Controls.Add(this.Dots);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Settings_Master_Init";
            this.Load += new System.EventHandler(this.Settings_Master_Init_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
