/*
 * Asks a yes/no question through a fixed dialog whose texts come from the form's resources. Each
 * button sets DialogResult and closes the form, so a caller using ShowDialog gets that value back.
 * Closing the window any other way leaves the WinForms default of Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Resources;

namespace Battery_Simulator
{
    public class Settings_Save : System.Windows.Forms.Form
    {
        #region Parameter
        #endregion

        private System.Windows.Forms.Button button_no;
        private System.Windows.Forms.Button button_yes;
        private System.Windows.Forms.Label label_question;
        private System.ComponentModel.IContainer components = null;

        public Settings_Save()
        {
            InitializeComponent();
        }

        private void Settings_Save_Load(object sender, System.EventArgs e)
        {

        }


        private void button_yes_Click(object sender, System.EventArgs e)
        {
            // Yes maps to OK rather than DialogResult.Yes, so a caller must compare the result
            // with OK.
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void button_no_Click(object sender, System.EventArgs e)
        {
            // Unlike the Yes button, this sets DialogResult.No, so the two buttons return values
            // from different pairs.
            this.DialogResult = DialogResult.No;
            Close();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Settings_Save));
            this.button_no = new System.Windows.Forms.Button();
            this.button_yes = new System.Windows.Forms.Button();
            this.label_question = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button_no
            // 
            resources.ApplyResources(this.button_no, "button_no");
            this.button_no.Name = "button_no";
            this.button_no.UseVisualStyleBackColor = true;
            this.button_no.Click += new System.EventHandler(this.button_no_Click);
            // 
            // button_yes
            // 
            resources.ApplyResources(this.button_yes, "button_yes");
            this.button_yes.Name = "button_yes";
            this.button_yes.UseVisualStyleBackColor = true;
            this.button_yes.Click += new System.EventHandler(this.button_yes_Click);
            // 
            // label_question
            // 
            resources.ApplyResources(this.label_question, "label_question");
            this.label_question.Name = "label_question";
            // 
            // Settings_Save
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_question);
            this.Controls.Add(this.button_no);
            this.Controls.Add(this.button_yes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Settings_Save";
            this.Load += new System.EventHandler(this.Settings_Save_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
