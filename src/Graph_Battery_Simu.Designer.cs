namespace Battery_Simulator
{
    partial class Graph_Battery_Simu
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.winChartViewer1 = new ChartDirector.WinChartViewer();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.pointerPB = new System.Windows.Forms.PictureBox();
            this.zoomInPB = new System.Windows.Forms.PictureBox();
            this.zoomOutPB = new System.Windows.Forms.PictureBox();
            this.pictureBox_play = new System.Windows.Forms.PictureBox();
            this.pictureBox_pause = new System.Windows.Forms.PictureBox();
            this.pictureBox_stop = new System.Windows.Forms.PictureBox();
            this.savePB = new System.Windows.Forms.PictureBox();
            this.label_start = new System.Windows.Forms.Label();
            this.label_pause = new System.Windows.Forms.Label();
            this.label_stop = new System.Windows.Forms.Label();
            this.button_save_data = new System.Windows.Forms.Button();
            this.groupBox_show = new System.Windows.Forms.GroupBox();
            this.checkBox_actual_voltage = new System.Windows.Forms.CheckBox();
            this.checkBox_actual_current = new System.Windows.Forms.CheckBox();
            this.checkBox_actual_power = new System.Windows.Forms.CheckBox();
            this.checkBox_soc = new System.Windows.Forms.CheckBox();
            this.checkBox_temperature = new System.Windows.Forms.CheckBox();
            this.checkBox_resistance = new System.Windows.Forms.CheckBox();
            this.groupBox_trigger_threshold = new System.Windows.Forms.GroupBox();
            this.checkBox_trigger_voltage = new System.Windows.Forms.CheckBox();
            this.textBox_trigger_voltage = new System.Windows.Forms.TextBox();
            this.checkBox_trigger_current = new System.Windows.Forms.CheckBox();
            this.textBox_trigger_current = new System.Windows.Forms.TextBox();
            this.checkBox_trigger_power = new System.Windows.Forms.CheckBox();
            this.textBox_trigger_power = new System.Windows.Forms.TextBox();
            this.checkBox_trigger_soc = new System.Windows.Forms.CheckBox();
            this.textBox_trigger_soc = new System.Windows.Forms.TextBox();
            this.checkBox_trigger_temperature = new System.Windows.Forms.CheckBox();
            this.textBox_trigger_temperature = new System.Windows.Forms.TextBox();
            this.checkBox_trigger_resistance = new System.Windows.Forms.CheckBox();
            this.textBox_trigger_resistance = new System.Windows.Forms.TextBox();
            this.groupBox_interval = new System.Windows.Forms.GroupBox();
            this.numericUpDown_hour = new System.Windows.Forms.NumericUpDown();
            this.label_interval_hour = new System.Windows.Forms.Label();
            this.numericUpDown_min = new System.Windows.Forms.NumericUpDown();
            this.label_interval_min = new System.Windows.Forms.Label();
            this.numericUpDown_sec = new System.Windows.Forms.NumericUpDown();
            this.label_interval_sec = new System.Windows.Forms.Label();
            this.numericUpDown_ms = new System.Windows.Forms.NumericUpDown();
            this.label_interval_ms = new System.Windows.Forms.Label();
            this.checkBox_minimum = new System.Windows.Forms.CheckBox();
            this.dataRateTimer = new System.Windows.Forms.Timer(this.components);
            this.timer_track_line = new System.Windows.Forms.Timer(this.components);
            this.tt_trigger_group_box = new System.Windows.Forms.ToolTip(this.components);
            this.saveFileDialog_log = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pointerPB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomInPB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomOutPB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_play)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_pause)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_stop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.savePB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_hour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_sec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ms)).BeginInit();
            this.groupBox_show.SuspendLayout();
            this.groupBox_trigger_threshold.SuspendLayout();
            this.groupBox_interval.SuspendLayout();
            this.SuspendLayout();
            // 
            // winChartViewer1
            // 
            this.winChartViewer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.winChartViewer1.HotSpotCursor = System.Windows.Forms.Cursors.Hand;
            this.winChartViewer1.Location = new System.Drawing.Point(10, 10);
            this.winChartViewer1.Size = new System.Drawing.Size(760, 480);
            this.winChartViewer1.Name = "winChartViewer1";
            this.winChartViewer1.MouseUsage = ChartDirector.WinChartMouseUsage.ScrollOnDrag;
            this.winChartViewer1.ScrollDirection = ChartDirector.WinChartDirection.Horizontal;
            this.winChartViewer1.ZoomDirection = ChartDirector.WinChartDirection.Horizontal;
            this.winChartViewer1.TabStop = false;
            this.winChartViewer1.MouseMovePlotArea += new System.Windows.Forms.MouseEventHandler(this.winChartViewer1_MouseMovePlotArea);
            this.winChartViewer1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.winChartViewer1_MouseUp);
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Location = new System.Drawing.Point(10, 495);
            this.hScrollBar1.Size = new System.Drawing.Size(760, 17);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Visible = false;
            // 
            // pointerPB
            // 
            this.pointerPB.Location = new System.Drawing.Point(10, 520);
            this.pointerPB.Size = new System.Drawing.Size(32, 32);
            this.pointerPB.Name = "pointerPB";
            this.pointerPB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pointerPB.TabStop = false;
            this.pointerPB.Visible = false;
            // 
            // zoomInPB
            // 
            this.zoomInPB.Location = new System.Drawing.Point(48, 520);
            this.zoomInPB.Size = new System.Drawing.Size(32, 32);
            this.zoomInPB.Name = "zoomInPB";
            this.zoomInPB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.zoomInPB.TabStop = false;
            this.zoomInPB.Visible = false;
            // 
            // zoomOutPB
            // 
            this.zoomOutPB.Location = new System.Drawing.Point(86, 520);
            this.zoomOutPB.Size = new System.Drawing.Size(32, 32);
            this.zoomOutPB.Name = "zoomOutPB";
            this.zoomOutPB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.zoomOutPB.TabStop = false;
            this.zoomOutPB.Visible = false;
            // 
            // pictureBox_play
            // 
            this.pictureBox_play.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_play.Image = global::Battery_Simulator.Properties.Resources.button_play_light_green_x48;
            this.pictureBox_play.Location = new System.Drawing.Point(300, 515);
            this.pictureBox_play.Size = new System.Drawing.Size(48, 48);
            this.pictureBox_play.Name = "pictureBox_play";
            this.pictureBox_play.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_play.TabStop = false;
            this.pictureBox_play.Click += new System.EventHandler(this.pictureBox_play_Click);
            this.pictureBox_play.MouseHover += new System.EventHandler(this.pictureBox_play_MouseHover);
            this.pictureBox_play.MouseLeave += new System.EventHandler(this.pictureBox_play_MouseLeave);
            // 
            // label_start
            // 
            this.label_start.Location = new System.Drawing.Point(294, 565);
            this.label_start.Size = new System.Drawing.Size(60, 16);
            this.label_start.Name = "label_start";
            this.label_start.Text = "Start";
            this.label_start.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox_pause
            // 
            this.pictureBox_pause.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_pause.Image = global::Battery_Simulator.Properties.Resources.button_pause_grey_x48;
            this.pictureBox_pause.Location = new System.Drawing.Point(370, 515);
            this.pictureBox_pause.Size = new System.Drawing.Size(48, 48);
            this.pictureBox_pause.Name = "pictureBox_pause";
            this.pictureBox_pause.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_pause.TabStop = false;
            this.pictureBox_pause.Click += new System.EventHandler(this.pictureBox_pause_Click);
            this.pictureBox_pause.MouseHover += new System.EventHandler(this.pictureBox_pause_MouseHover);
            this.pictureBox_pause.MouseLeave += new System.EventHandler(this.pictureBox_pause_MouseLeave);
            // 
            // label_pause
            // 
            this.label_pause.Location = new System.Drawing.Point(364, 565);
            this.label_pause.Size = new System.Drawing.Size(60, 16);
            this.label_pause.Name = "label_pause";
            this.label_pause.Text = "Pause";
            this.label_pause.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox_stop
            // 
            this.pictureBox_stop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox_stop.Image = global::Battery_Simulator.Properties.Resources.button_stop_solid_grey_x48;
            this.pictureBox_stop.Location = new System.Drawing.Point(440, 515);
            this.pictureBox_stop.Size = new System.Drawing.Size(48, 48);
            this.pictureBox_stop.Name = "pictureBox_stop";
            this.pictureBox_stop.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox_stop.TabStop = false;
            this.pictureBox_stop.Click += new System.EventHandler(this.pictureBox_stop_Click);
            this.pictureBox_stop.MouseHover += new System.EventHandler(this.pictureBox_stop_MouseHover);
            this.pictureBox_stop.MouseLeave += new System.EventHandler(this.pictureBox_stop_MouseLeave);
            // 
            // label_stop
            // 
            this.label_stop.Location = new System.Drawing.Point(434, 565);
            this.label_stop.Size = new System.Drawing.Size(60, 16);
            this.label_stop.Name = "label_stop";
            this.label_stop.Text = "Stop";
            this.label_stop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // savePB
            // 
            this.savePB.Cursor = System.Windows.Forms.Cursors.Hand;
            this.savePB.Image = global::Battery_Simulator.Properties.Resources.Save_Data_WIN;
            this.savePB.Location = new System.Drawing.Point(560, 525);
            this.savePB.Size = new System.Drawing.Size(32, 32);
            this.savePB.Name = "savePB";
            this.savePB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.savePB.TabStop = false;
            this.savePB.Click += new System.EventHandler(this.button_save_data_Click);
            // 
            // button_save_data
            // 
            this.button_save_data.Location = new System.Drawing.Point(600, 525);
            this.button_save_data.Size = new System.Drawing.Size(120, 32);
            this.button_save_data.Name = "button_save_data";
            this.button_save_data.Text = "Save data (CSV)";
            this.button_save_data.UseVisualStyleBackColor = true;
            this.button_save_data.Click += new System.EventHandler(this.button_save_data_Click);
            // 
            // groupBox_show
            // 
            this.groupBox_show.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_show.Controls.Add(this.checkBox_actual_voltage);
            this.groupBox_show.Controls.Add(this.checkBox_actual_current);
            this.groupBox_show.Controls.Add(this.checkBox_actual_power);
            this.groupBox_show.Controls.Add(this.checkBox_soc);
            this.groupBox_show.Controls.Add(this.checkBox_temperature);
            this.groupBox_show.Controls.Add(this.checkBox_resistance);
            this.groupBox_show.Location = new System.Drawing.Point(780, 10);
            this.groupBox_show.Size = new System.Drawing.Size(210, 170);
            this.groupBox_show.Name = "groupBox_show";
            this.groupBox_show.TabStop = false;
            this.groupBox_show.Text = "Show";
            // 
            // checkBox_actual_voltage
            // 
            this.checkBox_actual_voltage.AutoSize = true;
            this.checkBox_actual_voltage.Checked = true;
            this.checkBox_actual_voltage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_actual_voltage.ForeColor = System.Drawing.Color.FromArgb(unchecked((int)0xFF3333FF));
            this.checkBox_actual_voltage.Location = new System.Drawing.Point(10, 20);
            this.checkBox_actual_voltage.Size = new System.Drawing.Size(190, 20);
            this.checkBox_actual_voltage.Name = "checkBox_actual_voltage";
            this.checkBox_actual_voltage.Text = "Actual voltage (V)";
            this.checkBox_actual_voltage.UseVisualStyleBackColor = true;
            // 
            // checkBox_actual_current
            // 
            this.checkBox_actual_current.AutoSize = true;
            this.checkBox_actual_current.Checked = true;
            this.checkBox_actual_current.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_actual_current.ForeColor = System.Drawing.Color.FromArgb(unchecked((int)0xFFFF3333));
            this.checkBox_actual_current.Location = new System.Drawing.Point(10, 44);
            this.checkBox_actual_current.Size = new System.Drawing.Size(190, 20);
            this.checkBox_actual_current.Name = "checkBox_actual_current";
            this.checkBox_actual_current.Text = "Actual current (A)";
            this.checkBox_actual_current.UseVisualStyleBackColor = true;
            // 
            // checkBox_actual_power
            // 
            this.checkBox_actual_power.AutoSize = true;
            this.checkBox_actual_power.Checked = true;
            this.checkBox_actual_power.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_actual_power.ForeColor = System.Drawing.Color.FromArgb(unchecked((int)0xFF33AA33));
            this.checkBox_actual_power.Location = new System.Drawing.Point(10, 68);
            this.checkBox_actual_power.Size = new System.Drawing.Size(190, 20);
            this.checkBox_actual_power.Name = "checkBox_actual_power";
            this.checkBox_actual_power.Text = "Actual power (W)";
            this.checkBox_actual_power.UseVisualStyleBackColor = true;
            // 
            // checkBox_soc
            // 
            this.checkBox_soc.AutoSize = true;
            this.checkBox_soc.Checked = true;
            this.checkBox_soc.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_soc.ForeColor = System.Drawing.Color.FromArgb(unchecked((int)0xFFFF9900));
            this.checkBox_soc.Location = new System.Drawing.Point(10, 92);
            this.checkBox_soc.Size = new System.Drawing.Size(190, 20);
            this.checkBox_soc.Name = "checkBox_soc";
            this.checkBox_soc.Text = "SOC (%)";
            this.checkBox_soc.UseVisualStyleBackColor = true;
            this.checkBox_soc.CheckedChanged += new System.EventHandler(this.checkBox_soc_CheckedChanged);
            // 
            // checkBox_temperature
            // 
            this.checkBox_temperature.AutoSize = true;
            this.checkBox_temperature.Checked = true;
            this.checkBox_temperature.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_temperature.ForeColor = System.Drawing.Color.FromArgb(unchecked((int)0xFF9933CC));
            this.checkBox_temperature.Location = new System.Drawing.Point(10, 116);
            this.checkBox_temperature.Size = new System.Drawing.Size(190, 20);
            this.checkBox_temperature.Name = "checkBox_temperature";
            this.checkBox_temperature.Text = "Temperature";
            this.checkBox_temperature.UseVisualStyleBackColor = true;
            this.checkBox_temperature.CheckedChanged += new System.EventHandler(this.checkBox_temperature_CheckedChanged);
            // 
            // checkBox_resistance
            // 
            this.checkBox_resistance.AutoSize = true;
            this.checkBox_resistance.Checked = true;
            this.checkBox_resistance.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_resistance.ForeColor = System.Drawing.Color.FromArgb(unchecked((int)0xFF00AAAA));
            this.checkBox_resistance.Location = new System.Drawing.Point(10, 140);
            this.checkBox_resistance.Size = new System.Drawing.Size(190, 20);
            this.checkBox_resistance.Name = "checkBox_resistance";
            this.checkBox_resistance.Text = "Resistance (µΩ)";
            this.checkBox_resistance.UseVisualStyleBackColor = true;
            this.checkBox_resistance.CheckedChanged += new System.EventHandler(this.checkBox_resistance_CheckedChanged);
            // 
            // groupBox_trigger_threshold
            // 
            this.groupBox_trigger_threshold.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_trigger_threshold.Controls.Add(this.checkBox_trigger_voltage);
            this.groupBox_trigger_threshold.Controls.Add(this.textBox_trigger_voltage);
            this.groupBox_trigger_threshold.Controls.Add(this.checkBox_trigger_current);
            this.groupBox_trigger_threshold.Controls.Add(this.textBox_trigger_current);
            this.groupBox_trigger_threshold.Controls.Add(this.checkBox_trigger_power);
            this.groupBox_trigger_threshold.Controls.Add(this.textBox_trigger_power);
            this.groupBox_trigger_threshold.Controls.Add(this.checkBox_trigger_soc);
            this.groupBox_trigger_threshold.Controls.Add(this.textBox_trigger_soc);
            this.groupBox_trigger_threshold.Controls.Add(this.checkBox_trigger_temperature);
            this.groupBox_trigger_threshold.Controls.Add(this.textBox_trigger_temperature);
            this.groupBox_trigger_threshold.Controls.Add(this.checkBox_trigger_resistance);
            this.groupBox_trigger_threshold.Controls.Add(this.textBox_trigger_resistance);
            this.groupBox_trigger_threshold.Location = new System.Drawing.Point(780, 185);
            this.groupBox_trigger_threshold.Size = new System.Drawing.Size(210, 175);
            this.groupBox_trigger_threshold.Name = "groupBox_trigger_threshold";
            this.groupBox_trigger_threshold.TabStop = false;
            this.groupBox_trigger_threshold.Text = "Trigger threshold";
            this.groupBox_trigger_threshold.MouseHover += new System.EventHandler(this.groupBox_trigger_threshold_MouseHover);
            // 
            // checkBox_trigger_voltage
            // 
            this.checkBox_trigger_voltage.AutoSize = true;
            this.checkBox_trigger_voltage.Location = new System.Drawing.Point(10, 22);
            this.checkBox_trigger_voltage.Size = new System.Drawing.Size(120, 20);
            this.checkBox_trigger_voltage.Name = "checkBox_trigger_voltage";
            this.checkBox_trigger_voltage.Text = "Voltage (V)";
            this.checkBox_trigger_voltage.UseVisualStyleBackColor = true;
            this.checkBox_trigger_voltage.MouseHover += new System.EventHandler(this.checkBox_trigger_voltage_MouseHover);
            // 
            // textBox_trigger_voltage
            // 
            this.textBox_trigger_voltage.Enabled = false;
            this.textBox_trigger_voltage.Location = new System.Drawing.Point(135, 20);
            this.textBox_trigger_voltage.Size = new System.Drawing.Size(65, 20);
            this.textBox_trigger_voltage.Name = "textBox_trigger_voltage";
            this.textBox_trigger_voltage.Text = "0";
            this.textBox_trigger_voltage.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBox_trigger_voltage.MouseHover += new System.EventHandler(this.textBox_trigger_voltage_MouseHover);
            // 
            // checkBox_trigger_current
            // 
            this.checkBox_trigger_current.AutoSize = true;
            this.checkBox_trigger_current.Location = new System.Drawing.Point(10, 47);
            this.checkBox_trigger_current.Size = new System.Drawing.Size(120, 20);
            this.checkBox_trigger_current.Name = "checkBox_trigger_current";
            this.checkBox_trigger_current.Text = "Current (A)";
            this.checkBox_trigger_current.UseVisualStyleBackColor = true;
            this.checkBox_trigger_current.MouseHover += new System.EventHandler(this.checkBox_trigger_current_MouseHover);
            // 
            // textBox_trigger_current
            // 
            this.textBox_trigger_current.Enabled = false;
            this.textBox_trigger_current.Location = new System.Drawing.Point(135, 45);
            this.textBox_trigger_current.Size = new System.Drawing.Size(65, 20);
            this.textBox_trigger_current.Name = "textBox_trigger_current";
            this.textBox_trigger_current.Text = "0";
            this.textBox_trigger_current.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBox_trigger_current.MouseHover += new System.EventHandler(this.textBox_trigger_current_MouseHover);
            // 
            // checkBox_trigger_power
            // 
            this.checkBox_trigger_power.AutoSize = true;
            this.checkBox_trigger_power.Location = new System.Drawing.Point(10, 72);
            this.checkBox_trigger_power.Size = new System.Drawing.Size(120, 20);
            this.checkBox_trigger_power.Name = "checkBox_trigger_power";
            this.checkBox_trigger_power.Text = "Power (W)";
            this.checkBox_trigger_power.UseVisualStyleBackColor = true;
            this.checkBox_trigger_power.MouseHover += new System.EventHandler(this.checkBox_trigger_power_MouseHover);
            // 
            // textBox_trigger_power
            // 
            this.textBox_trigger_power.Enabled = false;
            this.textBox_trigger_power.Location = new System.Drawing.Point(135, 70);
            this.textBox_trigger_power.Size = new System.Drawing.Size(65, 20);
            this.textBox_trigger_power.Name = "textBox_trigger_power";
            this.textBox_trigger_power.Text = "0";
            this.textBox_trigger_power.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBox_trigger_power.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_trigger_power_KeyPress);
            this.textBox_trigger_power.Leave += new System.EventHandler(this.textBox_trigger_power_Leave);
            this.textBox_trigger_power.MouseHover += new System.EventHandler(this.textBox_trigger_power_MouseHover);
            // 
            // checkBox_trigger_soc
            // 
            this.checkBox_trigger_soc.AutoSize = true;
            this.checkBox_trigger_soc.Location = new System.Drawing.Point(10, 97);
            this.checkBox_trigger_soc.Size = new System.Drawing.Size(120, 20);
            this.checkBox_trigger_soc.Name = "checkBox_trigger_soc";
            this.checkBox_trigger_soc.Text = "SOC (%)";
            this.checkBox_trigger_soc.UseVisualStyleBackColor = true;
            this.checkBox_trigger_soc.CheckedChanged += new System.EventHandler(this.checkBox_trigger_soc_CheckedChanged);
            this.checkBox_trigger_soc.MouseHover += new System.EventHandler(this.checkBox_trigger_soc_MouseHover);
            // 
            // textBox_trigger_soc
            // 
            this.textBox_trigger_soc.Enabled = false;
            this.textBox_trigger_soc.Location = new System.Drawing.Point(135, 95);
            this.textBox_trigger_soc.Size = new System.Drawing.Size(65, 20);
            this.textBox_trigger_soc.Name = "textBox_trigger_soc";
            this.textBox_trigger_soc.Text = "0";
            this.textBox_trigger_soc.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBox_trigger_soc.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_trigger_soc_KeyDown);
            this.textBox_trigger_soc.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_trigger_soc_KeyPress);
            this.textBox_trigger_soc.Leave += new System.EventHandler(this.textBox_trigger_soc_Leave);
            this.textBox_trigger_soc.MouseHover += new System.EventHandler(this.textBox_trigger_soc_MouseHover);
            // 
            // checkBox_trigger_temperature
            // 
            this.checkBox_trigger_temperature.AutoSize = true;
            this.checkBox_trigger_temperature.Location = new System.Drawing.Point(10, 122);
            this.checkBox_trigger_temperature.Size = new System.Drawing.Size(120, 20);
            this.checkBox_trigger_temperature.Name = "checkBox_trigger_temperature";
            this.checkBox_trigger_temperature.Text = "Temperature";
            this.checkBox_trigger_temperature.UseVisualStyleBackColor = true;
            this.checkBox_trigger_temperature.CheckedChanged += new System.EventHandler(this.checkBox_trigger_temperature_CheckedChanged);
            this.checkBox_trigger_temperature.MouseHover += new System.EventHandler(this.checkBox_trigger_temperature_MouseHover);
            // 
            // textBox_trigger_temperature
            // 
            this.textBox_trigger_temperature.Enabled = false;
            this.textBox_trigger_temperature.Location = new System.Drawing.Point(135, 120);
            this.textBox_trigger_temperature.Size = new System.Drawing.Size(65, 20);
            this.textBox_trigger_temperature.Name = "textBox_trigger_temperature";
            this.textBox_trigger_temperature.Text = "0";
            this.textBox_trigger_temperature.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBox_trigger_temperature.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_trigger_temperature_KeyDown);
            this.textBox_trigger_temperature.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_trigger_temperature_KeyPress);
            this.textBox_trigger_temperature.Leave += new System.EventHandler(this.textBox_trigger_temperature_Leave);
            this.textBox_trigger_temperature.MouseHover += new System.EventHandler(this.textBox_trigger_temperature_MouseHover);
            // 
            // checkBox_trigger_resistance
            // 
            this.checkBox_trigger_resistance.AutoSize = true;
            this.checkBox_trigger_resistance.Location = new System.Drawing.Point(10, 147);
            this.checkBox_trigger_resistance.Size = new System.Drawing.Size(120, 20);
            this.checkBox_trigger_resistance.Name = "checkBox_trigger_resistance";
            this.checkBox_trigger_resistance.Text = "Resistance (µΩ)";
            this.checkBox_trigger_resistance.UseVisualStyleBackColor = true;
            this.checkBox_trigger_resistance.CheckedChanged += new System.EventHandler(this.checkBox_trigger_resistance_CheckedChanged);
            this.checkBox_trigger_resistance.MouseHover += new System.EventHandler(this.checkBox_trigger_resistance_MouseHover);
            // 
            // textBox_trigger_resistance
            // 
            this.textBox_trigger_resistance.Enabled = false;
            this.textBox_trigger_resistance.Location = new System.Drawing.Point(135, 145);
            this.textBox_trigger_resistance.Size = new System.Drawing.Size(65, 20);
            this.textBox_trigger_resistance.Name = "textBox_trigger_resistance";
            this.textBox_trigger_resistance.Text = "0";
            this.textBox_trigger_resistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.textBox_trigger_resistance.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_trigger_resistance_KeyDown);
            this.textBox_trigger_resistance.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_trigger_resistance_KeyPress);
            this.textBox_trigger_resistance.Leave += new System.EventHandler(this.textBox_trigger_resistance_Leave);
            this.textBox_trigger_resistance.MouseHover += new System.EventHandler(this.textBox_trigger_resistance_MouseHover);
            // 
            // groupBox_interval
            // 
            this.groupBox_interval.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_interval.Controls.Add(this.numericUpDown_hour);
            this.groupBox_interval.Controls.Add(this.label_interval_hour);
            this.groupBox_interval.Controls.Add(this.numericUpDown_min);
            this.groupBox_interval.Controls.Add(this.label_interval_min);
            this.groupBox_interval.Controls.Add(this.numericUpDown_sec);
            this.groupBox_interval.Controls.Add(this.label_interval_sec);
            this.groupBox_interval.Controls.Add(this.numericUpDown_ms);
            this.groupBox_interval.Controls.Add(this.label_interval_ms);
            this.groupBox_interval.Controls.Add(this.checkBox_minimum);
            this.groupBox_interval.Location = new System.Drawing.Point(780, 365);
            this.groupBox_interval.Size = new System.Drawing.Size(210, 105);
            this.groupBox_interval.Name = "groupBox_interval";
            this.groupBox_interval.TabStop = false;
            this.groupBox_interval.Text = "Interval";
            // 
            // numericUpDown_hour
            // 
            this.numericUpDown_hour.Location = new System.Drawing.Point(10, 20);
            this.numericUpDown_hour.Size = new System.Drawing.Size(45, 20);
            this.numericUpDown_hour.Name = "numericUpDown_hour";
            this.numericUpDown_hour.Maximum = new decimal(new int[] {99, 0, 0, 0});
            this.numericUpDown_hour.ValueChanged += new System.EventHandler(this.numericUpDown_hour_ValueChanged);
            this.numericUpDown_hour.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericUpDown_hour_KeyPress);
            // 
            // label_interval_hour
            // 
            this.label_interval_hour.Location = new System.Drawing.Point(10, 45);
            this.label_interval_hour.Size = new System.Drawing.Size(45, 16);
            this.label_interval_hour.Name = "label_interval_hour";
            this.label_interval_hour.Text = "h";
            this.label_interval_hour.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // numericUpDown_min
            // 
            this.numericUpDown_min.Location = new System.Drawing.Point(58, 20);
            this.numericUpDown_min.Size = new System.Drawing.Size(45, 20);
            this.numericUpDown_min.Name = "numericUpDown_min";
            this.numericUpDown_min.Maximum = new decimal(new int[] {59, 0, 0, 0});
            this.numericUpDown_min.ValueChanged += new System.EventHandler(this.numericUpDown_min_ValueChanged);
            this.numericUpDown_min.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericUpDown_hour_KeyPress);
            // 
            // label_interval_min
            // 
            this.label_interval_min.Location = new System.Drawing.Point(58, 45);
            this.label_interval_min.Size = new System.Drawing.Size(45, 16);
            this.label_interval_min.Name = "label_interval_min";
            this.label_interval_min.Text = "min";
            this.label_interval_min.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // numericUpDown_sec
            // 
            this.numericUpDown_sec.Location = new System.Drawing.Point(106, 20);
            this.numericUpDown_sec.Size = new System.Drawing.Size(45, 20);
            this.numericUpDown_sec.Name = "numericUpDown_sec";
            this.numericUpDown_sec.Maximum = new decimal(new int[] {59, 0, 0, 0});
            this.numericUpDown_sec.Value = new decimal(new int[] {1, 0, 0, 0});
            this.numericUpDown_sec.ValueChanged += new System.EventHandler(this.numericUpDown_sec_ValueChanged);
            this.numericUpDown_sec.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericUpDown_hour_KeyPress);
            // 
            // label_interval_sec
            // 
            this.label_interval_sec.Location = new System.Drawing.Point(106, 45);
            this.label_interval_sec.Size = new System.Drawing.Size(45, 16);
            this.label_interval_sec.Name = "label_interval_sec";
            this.label_interval_sec.Text = "s";
            this.label_interval_sec.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // numericUpDown_ms
            // 
            this.numericUpDown_ms.Location = new System.Drawing.Point(154, 20);
            this.numericUpDown_ms.Size = new System.Drawing.Size(45, 20);
            this.numericUpDown_ms.Name = "numericUpDown_ms";
            this.numericUpDown_ms.Maximum = new decimal(new int[] {999, 0, 0, 0});
            this.numericUpDown_ms.ValueChanged += new System.EventHandler(this.numericUpDown_ms_ValueChanged);
            this.numericUpDown_ms.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericUpDown_hour_KeyPress);
            // 
            // label_interval_ms
            // 
            this.label_interval_ms.Location = new System.Drawing.Point(154, 45);
            this.label_interval_ms.Size = new System.Drawing.Size(45, 16);
            this.label_interval_ms.Name = "label_interval_ms";
            this.label_interval_ms.Text = "ms";
            this.label_interval_ms.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // checkBox_minimum
            // 
            this.checkBox_minimum.AutoSize = true;
            this.checkBox_minimum.Location = new System.Drawing.Point(10, 72);
            this.checkBox_minimum.Size = new System.Drawing.Size(190, 20);
            this.checkBox_minimum.Name = "checkBox_minimum";
            this.checkBox_minimum.Text = "Minimum interval (100 ms)";
            this.checkBox_minimum.UseVisualStyleBackColor = true;
            this.checkBox_minimum.CheckedChanged += new System.EventHandler(this.checkBox_minimum_CheckedChanged);
            // 
            // dataRateTimer
            // 
            this.dataRateTimer.Interval = 1000;
            this.dataRateTimer.Tick += new System.EventHandler(this.dataRateTimer_Tick);
            // 
            // timer_track_line
            // 
            this.timer_track_line.Enabled = true;
            this.timer_track_line.Interval = 100;
            this.timer_track_line.Tick += new System.EventHandler(this.timer_track_line_Tick);
            // 
            // saveFileDialog_log
            // 
            this.saveFileDialog_log.DefaultExt = "csv";
            this.saveFileDialog_log.Filter = "CSV (*.csv)|*.csv|All files (*.*)|*.*";
            // 
            // Graph_Battery_Simu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1000, 590);
            this.Controls.Add(this.winChartViewer1);
            this.Controls.Add(this.hScrollBar1);
            this.Controls.Add(this.pointerPB);
            this.Controls.Add(this.zoomInPB);
            this.Controls.Add(this.zoomOutPB);
            this.Controls.Add(this.pictureBox_play);
            this.Controls.Add(this.label_start);
            this.Controls.Add(this.pictureBox_pause);
            this.Controls.Add(this.label_pause);
            this.Controls.Add(this.pictureBox_stop);
            this.Controls.Add(this.label_stop);
            this.Controls.Add(this.savePB);
            this.Controls.Add(this.button_save_data);
            this.Controls.Add(this.groupBox_show);
            this.Controls.Add(this.groupBox_trigger_threshold);
            this.Controls.Add(this.groupBox_interval);
            this.MinimumSize = new System.Drawing.Size(1016, 629);
            this.Name = "Graph_Battery_Simu";
            this.Text = "Battery Simulator - Graph";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Graph_Battery_Simu_FormClosing);
            this.SizeChanged += new System.EventHandler(this.Graph_Battery_Simu_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.winChartViewer1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pointerPB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomInPB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zoomOutPB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_play)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_pause)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_stop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.savePB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_hour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_sec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_ms)).EndInit();
            this.groupBox_show.ResumeLayout(false);
            this.groupBox_show.PerformLayout();
            this.groupBox_trigger_threshold.ResumeLayout(false);
            this.groupBox_trigger_threshold.PerformLayout();
            this.groupBox_interval.ResumeLayout(false);
            this.groupBox_interval.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private ChartDirector.WinChartViewer winChartViewer1;
        private System.Windows.Forms.HScrollBar hScrollBar1;
        private System.Windows.Forms.PictureBox pointerPB;
        private System.Windows.Forms.PictureBox zoomInPB;
        private System.Windows.Forms.PictureBox zoomOutPB;
        private System.Windows.Forms.PictureBox pictureBox_play;
        private System.Windows.Forms.PictureBox pictureBox_pause;
        private System.Windows.Forms.PictureBox pictureBox_stop;
        private System.Windows.Forms.PictureBox savePB;
        private System.Windows.Forms.Label label_start;
        private System.Windows.Forms.Label label_pause;
        private System.Windows.Forms.Label label_stop;
        private System.Windows.Forms.Button button_save_data;
        private System.Windows.Forms.GroupBox groupBox_show;
        private System.Windows.Forms.CheckBox checkBox_actual_voltage;
        private System.Windows.Forms.CheckBox checkBox_actual_current;
        private System.Windows.Forms.CheckBox checkBox_actual_power;
        private System.Windows.Forms.CheckBox checkBox_soc;
        private System.Windows.Forms.CheckBox checkBox_temperature;
        private System.Windows.Forms.CheckBox checkBox_resistance;
        private System.Windows.Forms.GroupBox groupBox_trigger_threshold;
        private System.Windows.Forms.CheckBox checkBox_trigger_voltage;
        private System.Windows.Forms.TextBox textBox_trigger_voltage;
        private System.Windows.Forms.CheckBox checkBox_trigger_current;
        private System.Windows.Forms.TextBox textBox_trigger_current;
        private System.Windows.Forms.CheckBox checkBox_trigger_power;
        private System.Windows.Forms.TextBox textBox_trigger_power;
        private System.Windows.Forms.CheckBox checkBox_trigger_soc;
        private System.Windows.Forms.TextBox textBox_trigger_soc;
        private System.Windows.Forms.CheckBox checkBox_trigger_temperature;
        private System.Windows.Forms.TextBox textBox_trigger_temperature;
        private System.Windows.Forms.CheckBox checkBox_trigger_resistance;
        private System.Windows.Forms.TextBox textBox_trigger_resistance;
        private System.Windows.Forms.GroupBox groupBox_interval;
        private System.Windows.Forms.NumericUpDown numericUpDown_hour;
        private System.Windows.Forms.Label label_interval_hour;
        private System.Windows.Forms.NumericUpDown numericUpDown_min;
        private System.Windows.Forms.Label label_interval_min;
        private System.Windows.Forms.NumericUpDown numericUpDown_sec;
        private System.Windows.Forms.Label label_interval_sec;
        private System.Windows.Forms.NumericUpDown numericUpDown_ms;
        private System.Windows.Forms.Label label_interval_ms;
        private System.Windows.Forms.CheckBox checkBox_minimum;
        private System.Windows.Forms.Timer dataRateTimer;
        private System.Windows.Forms.Timer timer_track_line;
        private System.Windows.Forms.ToolTip tt_trigger_group_box;
        private System.Windows.Forms.SaveFileDialog saveFileDialog_log;
    }
}
