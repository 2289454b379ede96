/*
 * Handles the battery simulator graph form's UI events: a chart context menu, a start/pause/stop
 * state machine, deferred redraws, display and trigger check boxes, and the trigger value text
 * boxes. A right-button release on the chart builds a fresh menu whose check marks mirror the
 * current display flags. graph_start_stop_pause_handler applies the pending graph_event to
 * graph_state, starts or stops dataRateTimer, and then refreshes the button images and the
 * threshold group. Resize and mouse-move handlers only raise flags, which timer_track_line_Tick
 * later consumes to redraw. Check box handlers update a flag, redraw or enable the matching text
 * box, and save that one setting to the ini file.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.IO.Ports;
using ChartDirector;

namespace Battery_Simulator
{
    public partial class Graph_Battery_Simu : Form
    {
        /// <summary>
        /// Acts only on a right-button release; other buttons do nothing. It builds a new
        /// ContextMenuStrip each time, so check marks always show the flags as they are at that
        /// moment. Each item is wired to its own click handler, and those handlers change the
        /// flags. Any exception while building or showing the menu is caught and written to debug
        /// output, so a failure never reaches the chart control.
        /// </summary>
        private void winChartViewer1_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // The menu is local and built from scratch on every right-click, so no item
                    // state carries over from an earlier menu.
                    ContextMenuStrip menu_strip = new ContextMenuStrip();
                    /* set init menu item */
                    ToolStripMenuItem item_auto_scale_y = new ToolStripMenuItem(GlobalVar.language_graph_auto_scale_y);
                    // The click handler does the toggling; this method only reflects
                    // graph_auto_scale_y as a check mark.
                    item_auto_scale_y.Click += new System.EventHandler(item_auto_scale_y_Click);
                    // An unchecked item is left at its default, so the mark appears only when
                    // auto-scale is on.
                    if (graph_auto_scale_y) item_auto_scale_y.Checked = true;
                    menu_strip.Items.Add(item_auto_scale_y);

                    // Clear plot is a plain command item with no check state.
                    ToolStripMenuItem item_clear_plot = new ToolStripMenuItem(GlobalVar.language_graph_clear_plot);
                    item_clear_plot.Click += new System.EventHandler(item_clear_plot_Click);
                    menu_strip.Items.Add(item_clear_plot);

                    // Background submenu with two choices; its click handlers are separate from
                    // the plot color handlers below.
                    ToolStripMenuItem item_change_back_color = new ToolStripMenuItem(GlobalVar.language_graph_select_back_color);
                    ToolStripMenuItem item_change_back_black = new ToolStripMenuItem() { Text = GlobalVar.language_graph_black };
                    ToolStripMenuItem item_change_back_white = new ToolStripMenuItem() { Text = GlobalVar.language_graph_white };
                    item_change_back_color.DropDownItems.Add(item_change_back_black);
                    item_change_back_color.DropDownItems.Add(item_change_back_white);
                    item_change_back_black.Click += new System.EventHandler(item_background_black_Click);
                    item_change_back_white.Click += new System.EventHandler(item_background_white_Click);
                    // Exactly one of the two background items is checked: white when
                    // graph_back_ground_white is true, black in every other case.
                    if (graph_back_ground_white) item_change_back_white.Checked = true; else item_change_back_black.Checked = true;
                    menu_strip.Items.Add(item_change_back_color);

                    // Plot color submenu covers six series: voltage, current, power, SOC,
                    // temperature and resistance, each with its own handler. No item is checked,
                    // because a color has no on/off state.
                    ToolStripMenuItem item_change_color = new ToolStripMenuItem(GlobalVar.language_graph_select_plot_color);
                    ToolStripMenuItem item_change_color_actual_V = new ToolStripMenuItem() { Text = GlobalVar.language_graph_actual_voltage };
                    ToolStripMenuItem item_change_color_actual_A = new ToolStripMenuItem() { Text = GlobalVar.language_graph_actual_current };
                    ToolStripMenuItem item_change_color_actual_W = new ToolStripMenuItem() { Text = GlobalVar.language_graph_actual_power };
                    ToolStripMenuItem item_change_color_soc = new ToolStripMenuItem() { Text = GlobalVar.language_graph_soc };
                    ToolStripMenuItem item_change_color_temperature = new ToolStripMenuItem() { Text = GlobalVar.language_general_temperature };
                    ToolStripMenuItem item_change_color_resistance = new ToolStripMenuItem() { Text = GlobalVar.language_general_resistance };
                    item_change_color.DropDownItems.Add(item_change_color_actual_V);
                    item_change_color.DropDownItems.Add(item_change_color_actual_A);
                    item_change_color.DropDownItems.Add(item_change_color_actual_W);
                    item_change_color.DropDownItems.Add(item_change_color_soc);
                    item_change_color.DropDownItems.Add(item_change_color_temperature);
                    item_change_color.DropDownItems.Add(item_change_color_resistance);
                    // Each series needs its own handler because a shared handler would not know
                    // which series to recolor.
                    item_change_color_actual_V.Click += new System.EventHandler(item_select_color_actual_V_Click);
                    item_change_color_actual_A.Click += new System.EventHandler(item_select_color_actual_A_Click);
                    item_change_color_actual_W.Click += new System.EventHandler(item_select_color_actual_W_Click);
                    item_change_color_soc.Click += new System.EventHandler(item_select_color_soc_Click);
                    item_change_color_temperature.Click += new System.EventHandler(item_select_color_temperature_Click);
                    item_change_color_resistance.Click += new System.EventHandler(item_select_color_resistance_Click);
                    menu_strip.Items.Add(item_change_color);

                    // Show current value submenu lists the same six series; each can be turned on
                    // or off on its own.
                    ToolStripMenuItem item_show_value = new ToolStripMenuItem(GlobalVar.language_graph_show_current_value);
                    ToolStripMenuItem item_show_value_actual_V = new ToolStripMenuItem() { Text = GlobalVar.language_graph_actual_voltage };
                    ToolStripMenuItem item_show_value_actual_A = new ToolStripMenuItem() { Text = GlobalVar.language_graph_actual_current };
                    ToolStripMenuItem item_show_value_actual_W = new ToolStripMenuItem() { Text = GlobalVar.language_graph_actual_power };
                    ToolStripMenuItem item_show_value_soc = new ToolStripMenuItem() { Text = GlobalVar.language_graph_soc };
                    ToolStripMenuItem item_show_value_temperature = new ToolStripMenuItem() { Text = GlobalVar.language_general_temperature };
                    ToolStripMenuItem item_show_value_resistance = new ToolStripMenuItem() { Text = GlobalVar.language_general_resistance };
                    item_show_value.DropDownItems.Add(item_show_value_actual_V);
                    item_show_value.DropDownItems.Add(item_show_value_actual_A);
                    item_show_value.DropDownItems.Add(item_show_value_actual_W);
                    item_show_value.DropDownItems.Add(item_show_value_soc);
                    item_show_value.DropDownItems.Add(item_show_value_temperature);
                    item_show_value.DropDownItems.Add(item_show_value_resistance);
                    item_show_value_actual_V.Click += new System.EventHandler(item_show_label_actual_V_Click);
                    item_show_value_actual_A.Click += new System.EventHandler(item_show_label_actual_A_Click);
                    item_show_value_actual_W.Click += new System.EventHandler(item_show_label_actual_W_Click);
                    item_show_value_soc.Click += new System.EventHandler(item_show_label_soc_Click);
                    item_show_value_temperature.Click += new System.EventHandler(item_show_label_temperature_Click);
                    item_show_value_resistance.Click += new System.EventHandler(item_show_label_resistance_Click);
                    // The six marks are set independently from the six graph_show_label_* flags,
                    // so any mix, including none or all, can show as checked.
                    if (graph_show_label_actual_V) item_show_value_actual_V.Checked = true;
                    if (graph_show_label_actual_A) item_show_value_actual_A.Checked = true;
                    if (graph_show_label_actual_W) item_show_value_actual_W.Checked = true;
                    if (graph_show_label_soc) item_show_value_soc.Checked = true;
                    if (graph_show_label_temperature) item_show_value_temperature.Checked = true;
                    if (graph_show_label_resistance) item_show_value_resistance.Checked = true;
                    menu_strip.Items.Add(item_show_value);

                    // Plot type submenu holds one sub-submenu per series, and each offers line,
                    // dot and curve fit with an icon. No item is checked, so the menu does not
                    // show the style currently in use.
                    ToolStripMenuItem item_select_plot_type = new ToolStripMenuItem(GlobalVar.language_graph_select_plot_type);
                    ToolStripMenuItem item_select_plot_type_voltage = new ToolStripMenuItem() { Text = GlobalVar.language_graph_actual_voltage };
                    ToolStripMenuItem item_select_plot_type_current = new ToolStripMenuItem() { Text = GlobalVar.language_graph_actual_current };
                    ToolStripMenuItem item_select_plot_type_power = new ToolStripMenuItem() { Text = GlobalVar.language_graph_actual_power };
                    ToolStripMenuItem item_select_plot_type_soc = new ToolStripMenuItem() { Text = GlobalVar.language_graph_soc };
                    ToolStripMenuItem item_select_plot_type_temperature = new ToolStripMenuItem() { Text = GlobalVar.language_general_temperature };
                    ToolStripMenuItem item_select_plot_type_resistance = new ToolStripMenuItem() { Text = GlobalVar.language_general_resistance };
                    item_select_plot_type.DropDownItems.Add(item_select_plot_type_voltage);
                    item_select_plot_type.DropDownItems.Add(item_select_plot_type_current);
                    item_select_plot_type.DropDownItems.Add(item_select_plot_type_power);
                    item_select_plot_type.DropDownItems.Add(item_select_plot_type_soc);
                    item_select_plot_type.DropDownItems.Add(item_select_plot_type_temperature);
                    item_select_plot_type.DropDownItems.Add(item_select_plot_type_resistance);
                    // Voltage styles. The same three-item pattern repeats below for current,
                    // power, SOC, temperature and resistance, each block with its own three
                    // handlers.
                    ToolStripMenuItem item_select_type_actual_V_line = new ToolStripMenuItem() { Text = GlobalVar.language_graph_line };
                    ToolStripMenuItem item_select_type_actual_V_dot = new ToolStripMenuItem() { Text = GlobalVar.language_graph_dot };
                    ToolStripMenuItem item_select_type_actual_V_curve_fit = new ToolStripMenuItem() { Text = GlobalVar.language_graph_curve_fit };
                    // The same icon resources are set on every series' line, dot and curve fit
                    // items.
                    item_select_type_actual_V_line.Image = Properties.Resources.Line_Data_WIN;
                    item_select_type_actual_V_dot.Image = Properties.Resources.Dots_Data_WIN;
                    item_select_type_actual_V_curve_fit.Image = Properties.Resources.Curved_Data_WIN;
                    item_select_plot_type_voltage.DropDownItems.Add(item_select_type_actual_V_line);
                    item_select_plot_type_voltage.DropDownItems.Add(item_select_type_actual_V_dot);
                    item_select_plot_type_voltage.DropDownItems.Add(item_select_type_actual_V_curve_fit);
                    item_select_type_actual_V_line.Click += new System.EventHandler(item_actual_V_line_Click);
                    item_select_type_actual_V_dot.Click += new System.EventHandler(item_actual_V_dot_Click);
                    item_select_type_actual_V_curve_fit.Click += new System.EventHandler(item_actual_V_curve_fit_Click);
                    // Current styles, built the same way as the voltage block.
                    ToolStripMenuItem item_select_type_actual_A_line = new ToolStripMenuItem() { Text = GlobalVar.language_graph_line };
                    ToolStripMenuItem item_select_type_actual_A_dot = new ToolStripMenuItem() { Text = GlobalVar.language_graph_dot };
                    ToolStripMenuItem item_select_type_actual_A_curve_fit = new ToolStripMenuItem() { Text = GlobalVar.language_graph_curve_fit };
                    item_select_type_actual_A_line.Image = Properties.Resources.Line_Data_WIN;
                    item_select_type_actual_A_dot.Image = Properties.Resources.Dots_Data_WIN;
                    item_select_type_actual_A_curve_fit.Image = Properties.Resources.Curved_Data_WIN;
                    item_select_plot_type_current.DropDownItems.Add(item_select_type_actual_A_line);
                    item_select_plot_type_current.DropDownItems.Add(item_select_type_actual_A_dot);
                    item_select_plot_type_current.DropDownItems.Add(item_select_type_actual_A_curve_fit);
                    item_select_type_actual_A_line.Click += new System.EventHandler(item_actual_A_line_Click);
                    item_select_type_actual_A_dot.Click += new System.EventHandler(item_actual_A_dot_Click);
                    item_select_type_actual_A_curve_fit.Click += new System.EventHandler(item_actual_A_curve_fit_Click);
                    // Power styles, built the same way as the voltage block.
                    ToolStripMenuItem item_select_type_actual_W_line = new ToolStripMenuItem() { Text = GlobalVar.language_graph_line };
                    ToolStripMenuItem item_select_type_actual_W_dot = new ToolStripMenuItem() { Text = GlobalVar.language_graph_dot };
                    ToolStripMenuItem item_select_type_actual_W_curve_fit = new ToolStripMenuItem() { Text = GlobalVar.language_graph_curve_fit };
                    item_select_type_actual_W_line.Image = Properties.Resources.Line_Data_WIN;
                    item_select_type_actual_W_dot.Image = Properties.Resources.Dots_Data_WIN;
                    item_select_type_actual_W_curve_fit.Image = Properties.Resources.Curved_Data_WIN;
                    item_select_plot_type_power.DropDownItems.Add(item_select_type_actual_W_line);
                    item_select_plot_type_power.DropDownItems.Add(item_select_type_actual_W_dot);
                    item_select_plot_type_power.DropDownItems.Add(item_select_type_actual_W_curve_fit);
                    item_select_type_actual_W_line.Click += new System.EventHandler(item_actual_W_line_Click);
                    item_select_type_actual_W_dot.Click += new System.EventHandler(item_actual_W_dot_Click);
                    item_select_type_actual_W_curve_fit.Click += new System.EventHandler(item_actual_W_curve_fit_Click);
                    // SOC styles, built the same way as the voltage block.
                    ToolStripMenuItem item_select_type_soc_line = new ToolStripMenuItem() { Text = GlobalVar.language_graph_line };
                    ToolStripMenuItem item_select_type_soc_dot = new ToolStripMenuItem() { Text = GlobalVar.language_graph_dot };
                    ToolStripMenuItem item_select_type_soc_curve_fit = new ToolStripMenuItem() { Text = GlobalVar.language_graph_curve_fit };
                    item_select_type_soc_line.Image = Properties.Resources.Line_Data_WIN;
                    item_select_type_soc_dot.Image = Properties.Resources.Dots_Data_WIN;
                    item_select_type_soc_curve_fit.Image = Properties.Resources.Curved_Data_WIN;
                    item_select_plot_type_soc.DropDownItems.Add(item_select_type_soc_line);
                    item_select_plot_type_soc.DropDownItems.Add(item_select_type_soc_dot);
                    item_select_plot_type_soc.DropDownItems.Add(item_select_type_soc_curve_fit);
                    item_select_type_soc_line.Click += new System.EventHandler(item_soc_line_Click);
                    item_select_type_soc_dot.Click += new System.EventHandler(item_soc_dot_Click);
                    item_select_type_soc_curve_fit.Click += new System.EventHandler(item_soc_curve_fit_Click);
                    // Temperature styles, built the same way as the voltage block.
                    ToolStripMenuItem item_select_type_temperature_line = new ToolStripMenuItem() { Text = GlobalVar.language_graph_line };
                    ToolStripMenuItem item_select_type_temperature_dot = new ToolStripMenuItem() { Text = GlobalVar.language_graph_dot };
                    ToolStripMenuItem item_select_type_temperature_curve_fit = new ToolStripMenuItem() { Text = GlobalVar.language_graph_curve_fit };
                    item_select_type_temperature_line.Image = Properties.Resources.Line_Data_WIN;
                    item_select_type_temperature_dot.Image = Properties.Resources.Dots_Data_WIN;
                    item_select_type_temperature_curve_fit.Image = Properties.Resources.Curved_Data_WIN;
                    item_select_plot_type_temperature.DropDownItems.Add(item_select_type_temperature_line);
                    item_select_plot_type_temperature.DropDownItems.Add(item_select_type_temperature_dot);
                    item_select_plot_type_temperature.DropDownItems.Add(item_select_type_temperature_curve_fit);
                    item_select_type_temperature_line.Click += new System.EventHandler(item_temperature_line_Click);
                    item_select_type_temperature_dot.Click += new System.EventHandler(item_temperature_dot_Click);
                    item_select_type_temperature_curve_fit.Click += new System.EventHandler(item_temperature_curve_fit_Click);
                    // Resistance styles, built the same way as the voltage block.
                    ToolStripMenuItem item_select_type_resistance_line = new ToolStripMenuItem() { Text = GlobalVar.language_graph_line };
                    ToolStripMenuItem item_select_type_resistance_dot = new ToolStripMenuItem() { Text = GlobalVar.language_graph_dot };
                    ToolStripMenuItem item_select_type_resistance_curve_fit = new ToolStripMenuItem() { Text = GlobalVar.language_graph_curve_fit };
                    item_select_type_resistance_line.Image = Properties.Resources.Line_Data_WIN;
                    item_select_type_resistance_dot.Image = Properties.Resources.Dots_Data_WIN;
                    item_select_type_resistance_curve_fit.Image = Properties.Resources.Curved_Data_WIN;
                    item_select_plot_type_resistance.DropDownItems.Add(item_select_type_resistance_line);
                    item_select_plot_type_resistance.DropDownItems.Add(item_select_type_resistance_dot);
                    item_select_plot_type_resistance.DropDownItems.Add(item_select_type_resistance_curve_fit);
                    item_select_type_resistance_line.Click += new System.EventHandler(item_resistance_line_Click);
                    item_select_type_resistance_dot.Click += new System.EventHandler(item_resistance_dot_Click);
                    item_select_type_resistance_curve_fit.Click += new System.EventHandler(item_resistance_curve_fit_Click);
                    menu_strip.Items.Add(item_select_plot_type);

                    // Control.MousePosition is in screen coordinates. PointToClient turns it into
                    // this form's client coordinates because Show(this, point) places the menu
                    // relative to the form, not to the chart viewer.
                    menu_strip.Show(this, this.PointToClient(Control.MousePosition));
                }
            }
            catch { Debug.WriteLine("### Graph Dynamic ### winChartViewer1_MouseUp() exception!"); }
        }
        /// <summary>
        /// Only sets a flag. The redraw and control relocation run on the next
        /// timer_track_line_Tick, so a burst of resize events leads to at most one redraw per tick.
        /// </summary>
        private void Graph_Battery_Simu_SizeChanged(object sender, EventArgs e)
        {
            event_SizeChanged = true;
        }
        /// <summary>
        /// Resets the scroll bar width and the vertical positions of the controls to their stored
        /// init_* values. Every X coordinate is kept as it is. It is called from the tick after a
        /// resize, following the redraw.
        /// </summary>
        private void graph_relocate_items_with_form_size()
        {
            hScrollBar1.Width = init_scroll_bar_width;
            hScrollBar1.Location = new Point(hScrollBar1.Location.X, init_scroll_bar_locationY);
            pointerPB.Location = new Point(pointerPB.Location.X, init_drag_button_locationY);
            zoomInPB.Location = new Point(zoomInPB.Location.X, init_drag_button_locationY);
            zoomOutPB.Location = new Point(zoomOutPB.Location.X, init_drag_button_locationY);
            pictureBox_play.Location = new Point(pictureBox_play.Location.X, init_play_button_locationY);
            pictureBox_pause.Location = new Point(pictureBox_pause.Location.X, init_play_button_locationY);
            pictureBox_stop.Location = new Point(pictureBox_stop.Location.X, init_play_button_locationY);
            label_start.Location = new Point(label_start.Location.X, init_start_label_locationY);
            label_pause.Location = new Point(label_pause.Location.X, init_start_label_locationY);
            label_stop.Location = new Point(label_stop.Location.X, init_start_label_locationY);
            savePB.Location = new Point(savePB.Location.X, init_save_button_locationY);
            button_save_data.Location = new Point(button_save_data.Location.X, init_save_button_locationY);
        }
        /// <summary>
        /// A two-level switch on graph_state and then graph_event; graph_event must be set before
        /// the call. STOPPED accepts only USER_START. RUNNING accepts pause, stop, device error and
        /// threshold trigger. PAUSED accepts start and stop. Any other pair only writes a debug
        /// line and leaves the state unchanged, but the button refresh below still runs. For
        /// example, RUNNING with USER_PAUSE goes to PAUSED, selects the paused button layout, and
        /// re-enables the threshold group.
        /// </summary>
        private void graph_start_stop_pause_handler()
        {
            switch (graph_state)
            {
                case GraphState.STOPPED:
                    switch (graph_event)
                    {
                        // Starting from STOPPED goes through graph_start_handler, which clears the
                        // old data because the stop handler set clear_data_before_running.
                        case GraphEvent.USER_START:
                            graph_start_handler();
                            break;
                        default:
                            Debug.WriteLine("### Graph ### Graph state STOPPED event error!");
                            break;
                    }
                    break;
                case GraphState.RUNNING:
                    switch (graph_event)
                    {
                        case GraphEvent.USER_PAUSE:
                            graph_pause_handler();
                            break;
                        case GraphEvent.USER_STOP:
                        // A device error falls through to the same stop as a user stop and shows
                        // no message.
                        case GraphEvent.DEVICE_ERROR:
                            graph_stop_handler();
                            break;
                        // A threshold trigger stops first and then shows the message. The dialog
                        // is modal, so the timer is already stopped while it is open, and the
                        // button refresh below runs only after the user closes it.
                        case GraphEvent.THRESHOLD_TRIGGER:
                            graph_stop_handler();
                            MessageBox.Show(GlobalVar.language_graph_stop_by_threshold + GlobalVar.trigger_type_and_value);
                            break;
                        default:
                            Debug.WriteLine("### Graph ### Graph state RUNNING event error!");
                            break;
                    }
                    break;
                case GraphState.PAUSED:
                    switch (graph_event)
                    {
                        // Resuming from PAUSED goes through graph_start_handler. Pause never sets
                        // clear_data_before_running, so the existing data is kept and the graph
                        // continues.
                        case GraphEvent.USER_START:
                            graph_start_handler();
                            break;
                        case GraphEvent.USER_STOP:
                            graph_stop_handler();
                            break;
                        default:
                            Debug.WriteLine("### Graph ### Graph state PAUSED event error!");
                            break;
                    }
                    break;
                default:
                    Debug.WriteLine("### Graph ### Graph state error!");
                    break;
            }

            // Paused needs its own layout because the pause handler leaves dataRateTimer running.
            // graph_set_button_textbox_enable decides by the timer, so it would show the running
            // layout while paused.
            if (GraphState.PAUSED == graph_state) graph_pause_set_button_textbox_enable();
            else graph_set_button_textbox_enable();

            // Threshold settings are locked only while RUNNING; they can be edited when stopped or
            // paused.
            if (GraphState.RUNNING == graph_state) groupBox_trigger_threshold.Enabled = false;
            else groupBox_trigger_threshold.Enabled = true;
        }
        /// <summary>
        /// Clears the graph data only when clear_data_before_running is set, and it resets the flag
        /// first so the clear happens once. That flag is set by the stop handler, so a resume after
        /// pause keeps the data. Calling Start on a timer that is already running, as when resuming
        /// from pause, leaves it running.
        /// </summary>
        private void graph_start_handler()
        {
            if (clear_data_before_running)
            {
                clear_data_before_running = false;
                reset_graph_data();
            }

            dataRateTimer.Start();
            graph_state = GraphState.RUNNING;
        }
        /// <summary>
        /// Stops the timer and sets the flag that clears data on the next start. Until then, the
        /// stopped data stays on screen and can still be saved.
        /// </summary>
        private void graph_stop_handler()
        {
            dataRateTimer.Stop();
            clear_data_before_running = true;
            graph_state = GraphState.STOPPED;
        }
        /// <summary>
        /// Changes only the state. dataRateTimer is not stopped here, which is why the paused
        /// button layout cannot rely on the timer's Enabled state.
        /// </summary>
        private void graph_pause_handler()
        {
            graph_state = GraphState.PAUSED;
        }
        /// <summary>
        /// Paused layout: play and stop are enabled, pause is greyed out, and saving is allowed.
        /// </summary>
        private void graph_pause_set_button_textbox_enable()
        {
            pictureBox_play.Enabled = true;
            pictureBox_play.Image = Properties.Resources.button_play_light_green_x48;
            pictureBox_pause.Enabled = false;
            pictureBox_pause.Image = Properties.Resources.button_pause_grey_x48;
            pictureBox_stop.Enabled = true;
            pictureBox_stop.Image = Properties.Resources.button_stop_light_red_x48;
            button_save_data.Enabled = true;
        }
        /// <summary>
        /// Chooses the layout from dataRateTimer.Enabled, not from graph_state. A running timer
        /// enables pause and stop and disables saving. A stopped timer leaves only play enabled,
        /// greys out stop with the solid grey image, and allows saving.
        /// </summary>
        private void graph_set_button_textbox_enable()
        {
            if (dataRateTimer.Enabled)
            {
                pictureBox_play.Enabled = false;
                pictureBox_play.Image = Properties.Resources.button_play_grey_x48;
                pictureBox_pause.Enabled = true;
                pictureBox_pause.Image = Properties.Resources.button_pause_light_black_x48;
                pictureBox_stop.Enabled = true;
                pictureBox_stop.Image = Properties.Resources.button_stop_light_red_x48;
                button_save_data.Enabled = false;
            }
            else
            {
                pictureBox_play.Enabled = true;
                pictureBox_play.Image = Properties.Resources.button_play_light_green_x48;
                pictureBox_pause.Enabled = false;
                pictureBox_pause.Image = Properties.Resources.button_pause_grey_x48;
                pictureBox_stop.Enabled = false;
                pictureBox_stop.Image = Properties.Resources.button_stop_solid_grey_x48;
                button_save_data.Enabled = true;
            }
        }

        /// <summary>
        /// Shows a tooltip that explains the trigger group, attached to the group box itself.
        /// </summary>
        private void groupBox_trigger_threshold_MouseHover(object sender, EventArgs e)
        {
            tt_trigger_group_box.Show(GlobalVar.language_graph_stop_drawing_when_trigger, groupBox_trigger_threshold);
        }

        private void checkBox_trigger_voltage_MouseHover(object sender, EventArgs e)
        {
        }

        private void checkBox_trigger_current_MouseHover(object sender, EventArgs e)
        {
        }

        private void checkBox_trigger_power_MouseHover(object sender, EventArgs e)
        {
        }

        private void textBox_trigger_voltage_MouseHover(object sender, EventArgs e)
        {
        }

        private void textBox_trigger_current_MouseHover(object sender, EventArgs e)
        {
        }

        private void textBox_trigger_power_MouseHover(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Tells the Close_Event receiver that this graph window is closing by setting graph_close
        /// in the arguments. Closing is not cancelled here.
        /// </summary>
        private void Graph_Battery_Simu_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseEventArgs close_args = new CloseEventArgs();
            close_args.graph_close = true;
            Close_Event(close_args);
        }

        /// <summary>
        /// Runs the work that the mouse-move and resize handlers only flagged. Each flag is cleared
        /// before its work runs, so any new event during that work sets it again for the next tick.
        /// </summary>
        private void timer_track_line_Tick(object sender, EventArgs e)
        {
            if (event_MouseMovePlotArea)
            {
                event_MouseMovePlotArea = false;
                // The stored sender is cast to WinChartViewer and its chart to XYChart. Any other
                // type would throw here, in the timer tick.
                WinChartViewer viewer = (WinChartViewer)sender_MouseMovePlotArea;
                // Draws the track line and labels at the plot-area mouse X position. updateDisplay
                // then shows the changed chart.
                trackLineLabel((XYChart)viewer.Chart, viewer.PlotAreaMouseX);
                viewer.updateDisplay();
            }
            if (event_SizeChanged)
            {
                event_SizeChanged = false;
                // The chart is redrawn at the new form size before the controls are moved back to
                // their stored positions.
                drawChart(winChartViewer1);
                graph_relocate_items_with_form_size();
            }
        }

        /// <summary>
        /// Stores the box state in show_soc, redraws the chart at once, and then saves only the
        /// SHOW_SOC setting. The temperature and resistance handlers below follow the same pattern
        /// with their own setting types.
        /// </summary>
        private void checkBox_soc_CheckedChanged(object sender, EventArgs e)
        {
            show_soc = checkBox_soc.Checked;
            drawChart(winChartViewer1);

            graph_write_user_setting_to_ini_file(GraphSettingType.SHOW_SOC);
        }

        private void checkBox_temperature_CheckedChanged(object sender, EventArgs e)
        {
            show_temperature = checkBox_temperature.Checked;
            drawChart(winChartViewer1);

            graph_write_user_setting_to_ini_file(GraphSettingType.SHOW_TEMPERATURE);
        }

        private void checkBox_resistance_CheckedChanged(object sender, EventArgs e)
        {
            show_resistance = checkBox_resistance.Checked;
            drawChart(winChartViewer1);

            graph_write_user_setting_to_ini_file(GraphSettingType.SHOW_RESISTANCE);
        }

        /// <summary>
        /// Enabling the SOC trigger also enables its value text box, so the threshold can only be
        /// edited while the trigger is on. Only the TRIGGER_EN_SOC setting is saved.
        /// </summary>
        private void checkBox_trigger_soc_CheckedChanged(object sender, EventArgs e)
        {
            trigger_soc_enable = checkBox_trigger_soc.Checked;
            textBox_trigger_soc.Enabled = trigger_soc_enable;

            graph_write_user_setting_to_ini_file(GraphSettingType.TRIGGER_EN_SOC);
        }

        /// <summary>
        /// Same as the SOC trigger handler, for temperature and its text box.
        /// </summary>
        private void checkBox_trigger_temperature_CheckedChanged(object sender, EventArgs e)
        {
            trigger_temperature_enable = checkBox_trigger_temperature.Checked;
            textBox_trigger_temperature.Enabled = trigger_temperature_enable;

            graph_write_user_setting_to_ini_file(GraphSettingType.TRIGGER_EN_TEMPERATURE);
        }

        /// <summary>
        /// Same as the SOC trigger handler, for resistance and its text box.
        /// </summary>
        private void checkBox_trigger_resistance_CheckedChanged(object sender, EventArgs e)
        {
            trigger_resistance_enable = checkBox_trigger_resistance.Checked;
            textBox_trigger_resistance.Enabled = trigger_resistance_enable;

            graph_write_user_setting_to_ini_file(GraphSettingType.TRIGGER_EN_RESISTANCE);
        }

        private void checkBox_trigger_soc_MouseHover(object sender, EventArgs e)
        {
        }

        private void checkBox_trigger_temperature_MouseHover(object sender, EventArgs e)
        {
        }

        private void checkBox_trigger_resistance_MouseHover(object sender, EventArgs e)
        {
        }

        private void textBox_trigger_soc_KeyDown(object sender, KeyEventArgs e)
        {
            // handle carriage return
            if (e.KeyCode == Keys.Return)
            {
                // disable carriage return
                e.Handled = true;
                // Handled alone does not stop the character event. SuppressKeyPress also keeps the
                // Enter from raising KeyPress and reaching the text box.
                e.SuppressKeyPress = true;

                // process user input
                textbox_set_trigger_value(GlobalVar.Trigger_Type.Soc);
            }
        }
        /// <summary>
        /// Filters each typed character. SOC accepts digits, '.', ',' and control keys such as
        /// Backspace, but not '-', so a negative value cannot be typed. Only the character set is
        /// checked: text such as "1.2,3" still gets through, and pasted text is not seen by
        /// KeyPress. The text goes to textbox_set_trigger_value exactly as entered.
        /// </summary>
        private void textBox_trigger_soc_KeyPress(object sender, KeyPressEventArgs e)
        {
            // only allow 0-9, '.', ',' and control keys
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && (e.KeyChar != '.') && (e.KeyChar != ','))
            {
                // Marking the key handled discards the character, so it never appears in the text
                // box.
                e.Handled = true;
            }
        }
        /// <summary>
        /// Leaving the box also commits the value, so a value typed without Enter still takes
        /// effect. After Enter and then a focus change, the same text is processed twice.
        /// </summary>
        private void textBox_trigger_soc_Leave(object sender, EventArgs e)
        {
            textbox_set_trigger_value(GlobalVar.Trigger_Type.Soc);
        }
        private void textBox_trigger_soc_MouseHover(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Enter commits the temperature threshold the same way as for SOC.
        /// </summary>
        private void textBox_trigger_temperature_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // disable carriage return
                e.Handled = true;
                e.SuppressKeyPress = true;

                // process user input
                textbox_set_trigger_value(GlobalVar.Trigger_Type.Temperature);
            }
        }
        /// <summary>
        /// Temperature also accepts '-', so values below zero can be typed. As with SOC, several
        /// '-' characters or a '-' in the middle are not rejected here.
        /// </summary>
        private void textBox_trigger_temperature_KeyPress(object sender, KeyPressEventArgs e)
        {
            // only allow 0-9, '.', ',', '-' and control keys
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && (e.KeyChar != '.') && (e.KeyChar != ',') && (e.KeyChar != '-'))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Commits the temperature value when focus leaves, matching the Enter path.
        /// </summary>
        private void textBox_trigger_temperature_Leave(object sender, EventArgs e)
        {
            textbox_set_trigger_value(GlobalVar.Trigger_Type.Temperature);
        }
        private void textBox_trigger_temperature_MouseHover(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Enter commits the resistance threshold the same way as for SOC.
        /// </summary>
        private void textBox_trigger_resistance_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // disable carriage return
                e.Handled = true;
                e.SuppressKeyPress = true;

                // process user input
                textbox_set_trigger_value(GlobalVar.Trigger_Type.Resistance);
            }
        }
        /// <summary>
        /// Same filter as SOC: no '-', so negative resistance cannot be typed.
        /// </summary>
        private void textBox_trigger_resistance_KeyPress(object sender, KeyPressEventArgs e)
        {
            // only allow 0-9, '.', ',' and control keys
            if (!Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && (e.KeyChar != '.') && (e.KeyChar != ','))
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Commits the resistance value when focus leaves, matching the Enter path.
        /// </summary>
        private void textBox_trigger_resistance_Leave(object sender, EventArgs e)
        {
            textbox_set_trigger_value(GlobalVar.Trigger_Type.Resistance);
        }
        private void textBox_trigger_resistance_MouseHover(object sender, EventArgs e)
        {
        }
    }
}
