namespace Battery_Simulator
{
    partial class FrmXYZoomScroll
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes resources used by the form.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmXYZoomScroll));
            this.winChartViewer1 = new ChartDirector.WinChartViewer();
            this.pointerPB = new System.Windows.Forms.RadioButton();
            this.zoomInPB = new System.Windows.Forms.RadioButton();
            this.zoomOutPB = new System.Windows.Forms.RadioButton();
            this.panel12 = new System.Windows.Forms.Panel();
            this.labSpec = new System.Windows.Forms.Label();
            this.labDevice = new System.Windows.Forms.Label();
            this.checkBox_pu = new System.Windows.Forms.CheckBox();
            this.checkBox_iu = new System.Windows.Forms.CheckBox();
            this.checkBox_u = new System.Windows.Forms.CheckBox();
            this.checkBox_i = new System.Windows.Forms.CheckBox();
            this.checkBox_p = new System.Windows.Forms.CheckBox();
            this.panel_en_50530 = new System.Windows.Forms.Panel();
            this.checkBox_Pmpp = new System.Windows.Forms.CheckBox();
            this.checkBox_Impp = new System.Windows.Forms.CheckBox();
            this.checkBox_Umpp = new System.Windows.Forms.CheckBox();
            this.checkBox_Pist = new System.Windows.Forms.CheckBox();
            this.checkBox_Iist = new System.Windows.Forms.CheckBox();
            this.checkBox_Uist = new System.Windows.Forms.CheckBox();
            this.timer_day_ui_et_now = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).BeginInit();
            this.panel12.SuspendLayout();
            this.panel_en_50530.SuspendLayout();
            this.SuspendLayout();
            // 
            // winChartViewer1
            // 
            this.winChartViewer1.HotSpotCursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.winChartViewer1, "winChartViewer1");
            this.winChartViewer1.MouseUsage = ChartDirector.WinChartMouseUsage.ScrollOnDrag;
            this.winChartViewer1.MouseWheelZoomRatio = 1.1D;
            this.winChartViewer1.Name = "winChartViewer1";
            this.winChartViewer1.ScrollDirection = ChartDirector.WinChartDirection.HorizontalVertical;
            this.winChartViewer1.TabStop = false;
            this.winChartViewer1.ZoomDirection = ChartDirector.WinChartDirection.HorizontalVertical;
            this.winChartViewer1.ClickHotSpot += new ChartDirector.WinHotSpotEventHandler(this.winChartViewer1_ClickHotSpot);
            this.winChartViewer1.MouseMovePlotArea += new System.Windows.Forms.MouseEventHandler(this.winChartViewer1_MouseMovePlotArea);
            this.winChartViewer1.ViewPortChanged += new ChartDirector.WinViewPortEventHandler(this.winChartViewer1_ViewPortChanged);
            // 
            // pointerPB
            // 
            resources.ApplyResources(this.pointerPB, "pointerPB");
            this.pointerPB.Checked = true;
            this.pointerPB.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pointerPB.Name = "pointerPB";
            this.pointerPB.TabStop = true;
            this.pointerPB.CheckedChanged += new System.EventHandler(this.pointerPB_CheckedChanged);
            // 
            // zoomInPB
            // 
            resources.ApplyResources(this.zoomInPB, "zoomInPB");
            this.zoomInPB.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.zoomInPB.Name = "zoomInPB";
            this.zoomInPB.TabStop = true;
            this.zoomInPB.CheckedChanged += new System.EventHandler(this.zoomInPB_CheckedChanged);
            // 
            // zoomOutPB
            // 
            resources.ApplyResources(this.zoomOutPB, "zoomOutPB");
            this.zoomOutPB.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.zoomOutPB.Name = "zoomOutPB";
            this.zoomOutPB.TabStop = true;
            this.zoomOutPB.CheckedChanged += new System.EventHandler(this.zoomOutPB_CheckedChanged);
            // 
            // panel12
            // 
            this.panel12.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.panel12.Controls.Add(this.labSpec);
            this.panel12.Controls.Add(this.labDevice);
            resources.ApplyResources(this.panel12, "panel12");
            this.panel12.Name = "panel12";
            // 
            // labSpec
            // 
            resources.ApplyResources(this.labSpec, "labSpec");
            this.labSpec.BackColor = System.Drawing.Color.Transparent;
            this.labSpec.Name = "labSpec";
            // 
            // labDevice
            // 
            resources.ApplyResources(this.labDevice, "labDevice");
            this.labDevice.BackColor = System.Drawing.Color.Transparent;
            this.labDevice.Name = "labDevice";
            // 
            // checkBox_pu
            // 
            resources.ApplyResources(this.checkBox_pu, "checkBox_pu");
            this.checkBox_pu.Name = "checkBox_pu";
            this.checkBox_pu.UseVisualStyleBackColor = true;
            this.checkBox_pu.CheckedChanged += new System.EventHandler(this.checkBox_pu_CheckedChanged);
            // 
            // checkBox_iu
            // 
            resources.ApplyResources(this.checkBox_iu, "checkBox_iu");
            this.checkBox_iu.Checked = true;
            this.checkBox_iu.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_iu.Name = "checkBox_iu";
            this.checkBox_iu.UseVisualStyleBackColor = true;
            this.checkBox_iu.CheckedChanged += new System.EventHandler(this.checkBox_iu_CheckedChanged);
            // 
            // checkBox_u
            // 
            resources.ApplyResources(this.checkBox_u, "checkBox_u");
            this.checkBox_u.Checked = true;
            this.checkBox_u.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_u.Name = "checkBox_u";
            this.checkBox_u.UseVisualStyleBackColor = true;
            this.checkBox_u.Click += new System.EventHandler(this.checkBox_u_Click);
            // 
            // checkBox_i
            // 
            resources.ApplyResources(this.checkBox_i, "checkBox_i");
            this.checkBox_i.Name = "checkBox_i";
            this.checkBox_i.UseVisualStyleBackColor = true;
            this.checkBox_i.Click += new System.EventHandler(this.checkBox_i_Click);
            // 
            // checkBox_p
            // 
            resources.ApplyResources(this.checkBox_p, "checkBox_p");
            this.checkBox_p.Name = "checkBox_p";
            this.checkBox_p.UseVisualStyleBackColor = true;
            this.checkBox_p.Click += new System.EventHandler(this.checkBox_p_Click);
            // 
            // panel_en_50530
            // 
            this.panel_en_50530.Controls.Add(this.checkBox_Pmpp);
            this.panel_en_50530.Controls.Add(this.checkBox_Impp);
            this.panel_en_50530.Controls.Add(this.checkBox_Umpp);
            this.panel_en_50530.Controls.Add(this.checkBox_Pist);
            this.panel_en_50530.Controls.Add(this.checkBox_Iist);
            this.panel_en_50530.Controls.Add(this.checkBox_Uist);
            resources.ApplyResources(this.panel_en_50530, "panel_en_50530");
            this.panel_en_50530.Name = "panel_en_50530";
            // 
            // checkBox_Pmpp
            // 
            resources.ApplyResources(this.checkBox_Pmpp, "checkBox_Pmpp");
            this.checkBox_Pmpp.Checked = true;
            this.checkBox_Pmpp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Pmpp.Name = "checkBox_Pmpp";
            this.checkBox_Pmpp.UseVisualStyleBackColor = true;
            this.checkBox_Pmpp.CheckedChanged += new System.EventHandler(this.checkBox_Pmpp_CheckedChanged);
            // 
            // checkBox_Impp
            // 
            resources.ApplyResources(this.checkBox_Impp, "checkBox_Impp");
            this.checkBox_Impp.Checked = true;
            this.checkBox_Impp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Impp.Name = "checkBox_Impp";
            this.checkBox_Impp.UseVisualStyleBackColor = true;
            this.checkBox_Impp.CheckedChanged += new System.EventHandler(this.checkBox_Impp_CheckedChanged);
            // 
            // checkBox_Umpp
            // 
            resources.ApplyResources(this.checkBox_Umpp, "checkBox_Umpp");
            this.checkBox_Umpp.Checked = true;
            this.checkBox_Umpp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Umpp.Name = "checkBox_Umpp";
            this.checkBox_Umpp.UseVisualStyleBackColor = true;
            this.checkBox_Umpp.CheckedChanged += new System.EventHandler(this.checkBox_Umpp_CheckedChanged);
            // 
            // checkBox_Pist
            // 
            resources.ApplyResources(this.checkBox_Pist, "checkBox_Pist");
            this.checkBox_Pist.Checked = true;
            this.checkBox_Pist.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Pist.Name = "checkBox_Pist";
            this.checkBox_Pist.UseVisualStyleBackColor = true;
            this.checkBox_Pist.CheckedChanged += new System.EventHandler(this.checkBox_Pist_CheckedChanged);
            // 
            // checkBox_Iist
            // 
            resources.ApplyResources(this.checkBox_Iist, "checkBox_Iist");
            this.checkBox_Iist.Checked = true;
            this.checkBox_Iist.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Iist.Name = "checkBox_Iist";
            this.checkBox_Iist.UseVisualStyleBackColor = true;
            this.checkBox_Iist.CheckedChanged += new System.EventHandler(this.checkBox_Iist_CheckedChanged);
            // 
            // checkBox_Uist
            // 
            resources.ApplyResources(this.checkBox_Uist, "checkBox_Uist");
            this.checkBox_Uist.Checked = true;
            this.checkBox_Uist.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_Uist.Name = "checkBox_Uist";
            this.checkBox_Uist.UseVisualStyleBackColor = true;
            this.checkBox_Uist.CheckedChanged += new System.EventHandler(this.checkBox_Uist_CheckedChanged);
            // 
            // timer_day_ui_et_now
            // 
            this.timer_day_ui_et_now.Interval = 500;
            this.timer_day_ui_et_now.Tick += new System.EventHandler(this.timer_day_ui_et_now_Tick);
            // 
            // FrmXYZoomScroll
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel_en_50530);
            this.Controls.Add(this.checkBox_p);
            this.Controls.Add(this.checkBox_i);
            this.Controls.Add(this.checkBox_u);
            this.Controls.Add(this.checkBox_iu);
            this.Controls.Add(this.checkBox_pu);
            this.Controls.Add(this.panel12);
            this.Controls.Add(this.winChartViewer1);
            this.Controls.Add(this.zoomOutPB);
            this.Controls.Add(this.zoomInPB);
            this.Controls.Add(this.pointerPB);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FrmXYZoomScroll";
            this.Load += new System.EventHandler(this.FrmXYZoomScroll_Load);
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).EndInit();
            this.panel12.ResumeLayout(false);
            this.panel12.PerformLayout();
            this.panel_en_50530.ResumeLayout(false);
            this.panel_en_50530.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ChartDirector.WinChartViewer winChartViewer1;
        private System.Windows.Forms.RadioButton pointerPB;
        private System.Windows.Forms.RadioButton zoomInPB;
        private System.Windows.Forms.RadioButton zoomOutPB;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Label labSpec;
        private System.Windows.Forms.Label labDevice;
        private System.Windows.Forms.CheckBox checkBox_pu;
        private System.Windows.Forms.CheckBox checkBox_iu;
        private System.Windows.Forms.CheckBox checkBox_u;
        private System.Windows.Forms.CheckBox checkBox_i;
        private System.Windows.Forms.CheckBox checkBox_p;
        private System.Windows.Forms.Panel panel_en_50530;
        private System.Windows.Forms.CheckBox checkBox_Pmpp;
        private System.Windows.Forms.CheckBox checkBox_Impp;
        private System.Windows.Forms.CheckBox checkBox_Umpp;
        private System.Windows.Forms.CheckBox checkBox_Pist;
        private System.Windows.Forms.CheckBox checkBox_Iist;
        private System.Windows.Forms.CheckBox checkBox_Uist;
        private System.Windows.Forms.Timer timer_day_ui_et_now;
    }
}
