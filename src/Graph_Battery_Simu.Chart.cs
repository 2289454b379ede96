/*
 * Records live samples from one device during a battery simulation and plots them with
 * ChartDirector. On each data-rate timer tick, graph_datarate_timer_call_back runs only while the
 * state is RUNNING. It reads actual voltage, current and power plus the simulation's SOC,
 * temperature and internal resistance, appends them to seven parallel lists through
 * graph_add_sample, redraws with drawChart and checks the triggers. A disconnect or a reached
 * trigger sets graph_event and hands over to graph_start_stop_pause_handler. drawChart keeps what
 * it drew in graph_series_drawn and graph_x_drawn for trackLineLabel. Settings live one key per
 * GraphSettingType in an ini section, and writes are skipped while graph_reading_user_setting is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using ChartDirector;

namespace Battery_Simulator
{
    public partial class Graph_Battery_Simu : Form
    {
        #region Variable Declaration

        // Shortest sampling interval in ms, also used when all interval fields are 0.
        private const int CHART_UPDATE_INTERVAL_MIN = 100;

        // User settings of this window (context menu choices, shown series, triggers, interval).
        private static string GRAPH_INI_FILE
        {
            get
            {
                // Built on every access, so the path follows the current value of
                // GlobalVar.USER_PUBLIC_DOC; the file sits in its device_info folder.
                return GlobalVar.USER_PUBLIC_DOC + "\\device_info\\graph_battery_simu.ini";
            }
        }

        /// <summary>
        /// Every key is written and read under this one section, and the key names are
        /// GraphSettingType member names.
        /// </summary>
        private const string GRAPH_INI_SEC = "Graph_Battery_Simu";

        /// <summary>
        /// Raised by Close_Event only after both timers have been stopped.
        /// </summary>
        public event CloseEventHandler CloseEvent;

        /// <summary>
        /// Passed to every mDeviceInfo call. battery_type is compared with GlobalVar.BATTERY_TYPE
        /// to choose the resistance axis range under fixed scale.
        /// </summary>
        private int device_index = 0;
        private int battery_type = 0;

        /// <summary>
        /// Read once in the constructor and left at 0 if that read throws. They are the fixed-scale
        /// upper bounds for V, A and W, and the nominal passed to get_string_with_right_digit_point
        /// when those values are formatted.
        /// </summary>
        private float graph_nominal_voltage = 0;
        private float graph_nominal_current = 0;
        private float graph_nominal_power = 0;

        // Recorded samples, one entry per data-rate tick.
        private List<float> list_actual_V = new List<float>();
        private List<float> list_actual_A = new List<float>();
        private List<float> list_actual_W = new List<float>();
        private List<float> list_soc = new List<float>();
        private List<float> list_temperature = new List<float>();
        private List<float> list_resistance = new List<float>();
        /// <summary>
        /// timeStamps[i] is the time of sample i in every other list. drawChart turns it into
        /// seconds since timeStamps[0], and trackLineLabel prints it under the track line.
        /// </summary>
        private List<DateTime> timeStamps = new List<DateTime>();

        // Shown series
        private bool show_soc = true;
        /// <summary>
        /// Voltage, current and power have no such flag: drawChart always adds those three series.
        /// </summary>
        private bool show_temperature = true;
        private bool show_resistance = true;

        // Trigger thresholds
        private bool trigger_soc_enable = false;
        private bool trigger_temperature_enable = false;
        private bool trigger_resistance_enable = false;
        /// <summary>
        /// Thresholds are compared in the units the lists hold: SOC in percent, temperature in the
        /// unit chosen for display, resistance in μΩ.
        /// </summary>
        private float trigger_voltage_value = 0;
        private float trigger_current_value = 0;
        private float trigger_power_value = 0;
        private float trigger_soc_value = 0;
        private float trigger_temperature_value = 0;
        private float trigger_resistance_value = 0;

        // Sampling interval
        private bool minimum_interval_enable = false;
        /// <summary>
        /// Defaults to 1 s. With minimum_interval_enable set, the timer uses
        /// CHART_UPDATE_INTERVAL_MIN instead; otherwise it uses get_user_setup_interval(), raised
        /// to at least 1 ms.
        /// </summary>
        private int chart_update_interval_hour = 0;
        private int chart_update_interval_min = 0;
        private int chart_update_interval_sec = 1;
        private int chart_update_interval_ms = 0;

        /// <summary>
        /// graph_event is set just before graph_start_stop_pause_handler is called and tells it why
        /// (DEVICE_ERROR or THRESHOLD_TRIGGER here). Samples are only taken while graph_state is
        /// RUNNING.
        /// </summary>
        private GraphEvent graph_event = GraphEvent.USER_STOP;
        private GraphState graph_state = GraphState.STOPPED;
        private bool clear_data_before_running = true;

        // Context menu choices. Colours are 0xRRGGBB; plot types 0 line, 1 dot, 2 curve fit.
        private bool graph_auto_scale_y = true;
        /// <summary>
        /// On reading, this one flag sets both graph_color_background and graph_color_time_stamp:
        /// white on black text, or black on white text.
        /// </summary>
        private bool graph_back_ground_white = true;
        /// <summary>
        /// ChartDirector takes these ints directly. graph_ini_color turns the series colours into
        /// System.Drawing.Color for the check box texts.
        /// </summary>
        private int graph_color_background = 0xffffff;
        private int graph_color_time_stamp = 0x000000;
        private int graph_color_actual_voltage = 0x3333ff;
        private int graph_color_actual_current = 0xff3333;
        private int graph_color_actual_power = 0x33aa33;
        private int graph_color_soc = 0xff9900;
        private int graph_color_temperature = 0x9933cc;
        private int graph_color_resistance = 0x00aaaa;
        /// <summary>
        /// When set, drawChart appends the newest value of the series to its axis title.
        /// </summary>
        private bool graph_show_label_actual_V = false;
        private bool graph_show_label_actual_A = false;
        private bool graph_show_label_actual_W = false;
        private bool graph_show_label_soc = false;
        private bool graph_show_label_temperature = false;
        private bool graph_show_label_resistance = false;
        private int graph_plot_type_actual_V = 0;
        private int graph_plot_type_actual_A = 0;
        private int graph_plot_type_actual_W = 0;
        private int graph_plot_type_soc = 0;
        private int graph_plot_type_temperature = 0;
        private int graph_plot_type_resistance = 0;
        /// <summary>
        /// Stored and read back as raw text with no default fallback, unlike every other setting.
        /// </summary>
        private string graph_data_path = "";

        // Settings are not written back while they are being read in.
        private bool graph_reading_user_setting = false;

        private string wrong_dot_local = ",";
        private string right_dot_local = ".";

        // Mouse move and resize are handled on the next timer_track_line tick.
        private bool event_MouseMovePlotArea = false;
        /// <summary>
        /// Several moves between two timer ticks leave a single pending flag, and only the newest
        /// sender is kept.
        /// </summary>
        private object sender_MouseMovePlotArea = null;
        private bool event_SizeChanged = false;

        // Positions kept from the designer layout.
        private int init_scroll_bar_width = 0;
        /// <summary>
        /// Captured in the constructor right after InitializeComponent, before anything else can
        /// move these controls.
        /// </summary>
        private int init_scroll_bar_locationY = 0;
        private int init_drag_button_locationY = 0;
        private int init_play_button_locationY = 0;
        private int init_start_label_locationY = 0;
        private int init_save_button_locationY = 0;

        // What the last drawChart drew, for the track line.
        private List<GraphSeries> graph_series_drawn = new List<GraphSeries>();
        /// <summary>
        /// X values in seconds from the last drawChart. trackLineLabel searches these, not
        /// timeStamps, for the nearest sample and then uses the same index into timeStamps and each
        /// series' data.
        /// </summary>
        private double[] graph_x_drawn = new double[0];

        /// <summary>
        /// One drawn series. data is copied from its list at draw time, so samples added later do
        /// not change a chart already shown. drawChart fills axis in, and trackLineLabel uses it
        /// for getYCoor.
        /// </summary>
        private class GraphSeries
        {
            public string title;
            public string unit;
            public int color;
            public int plot_type;
            public double[] data;
            /// <summary>
            /// output_type and nominal decide how get_string_with_right_digit_point formats this
            /// series' values in titles and track labels.
            /// </summary>
            public GlobalVar.Output_Type output_type;
            public float nominal;
            public Axis axis;
        }

        #endregion

        /// <summary>
        /// The order matters. The controls must exist (InitializeComponent) before their positions
        /// are captured and before the settings read sets them. The nominal values are read before
        /// the settings so the trigger text boxes are formatted with them.
        /// </summary>
        public Graph_Battery_Simu(int device_index, int battery_type)
        {
            this.device_index = device_index;
            this.battery_type = battery_type;

            InitializeComponent();

            // If a getter throws, the values after it stay 0. Under fixed scale such an axis then
            // has no range (upper 0 is not above lower 0) and is left to auto scale.
            try
            {
                graph_nominal_voltage = GlobalVar.mDeviceInfo.getNominalVoltage(device_index);
                graph_nominal_current = GlobalVar.mDeviceInfo.getNominalCurrent(device_index);
                graph_nominal_power = GlobalVar.mDeviceInfo.getNominalPower(device_index);
            }
            catch
            {
                Debug.WriteLine("### Graph ### read nominal values exception!");
            }

            // Decimal mark of the number format in use, as the main window does it.
            if (GlobalVar.is_it_german_decimal())
            {
                wrong_dot_local = ".";
                right_dot_local = ",";
            }
            else
            {
                wrong_dot_local = ",";
                right_dot_local = ".";
            }

            init_scroll_bar_width = hScrollBar1.Width;
            init_scroll_bar_locationY = hScrollBar1.Location.Y;
            init_drag_button_locationY = pointerPB.Location.Y;
            init_play_button_locationY = pictureBox_play.Location.Y;
            init_start_label_locationY = label_start.Location.Y;
            init_save_button_locationY = button_save_data.Location.Y;

            // The language texts are set first so the settings read only changes check states,
            // colours and values. The state is set to STOPPED before set_button_enable_and_image
            // reflects it on the buttons.
            graph_set_language();
            graph_read_user_setting_from_ini_file();
            graph_state = GraphState.STOPPED;
            set_button_enable_and_image();
        }

        private void graph_set_language()
        {
            // Title, V, A and W keep their designer text when the language string is empty. SOC,
            // temperature and resistance are always set, so an empty string there leaves only the
            // unit, e.g. " (%)".
            if (GlobalVar.language_general_graph != "") this.Text = GlobalVar.language_general_graph;
            if (GlobalVar.language_graph_actual_voltage != "") checkBox_actual_voltage.Text = GlobalVar.language_graph_actual_voltage + " (V)";
            if (GlobalVar.language_graph_actual_current != "") checkBox_actual_current.Text = GlobalVar.language_graph_actual_current + " (A)";
            if (GlobalVar.language_graph_actual_power != "") checkBox_actual_power.Text = GlobalVar.language_graph_actual_power + " (W)";
            checkBox_soc.Text = GlobalVar.language_graph_soc + " (%)";
            checkBox_temperature.Text = GlobalVar.language_graph_temperature + " (" + GlobalVar.temperature_unit_string + ")";
            checkBox_resistance.Text = GlobalVar.language_graph_resistance + " (μΩ)";
        }

        protected virtual void Close_Event(CloseEventArgs e)
        {
            // Both timers stop before subscribers run, so no sample or track-line tick fires after
            // the close is reported.
            dataRateTimer.Stop();
            timer_track_line.Stop();
            // Copied to a local first, so a subscriber removed between the null check and the call
            // cannot cause a null call.
            CloseEventHandler handler = CloseEvent;
            if (handler != null) handler(this, e);
        }

        private void winChartViewer1_MouseMovePlotArea(object sender, MouseEventArgs e)
        {
            // Only flagged here; timer_track_line_Tick draws the track line.
            sender_MouseMovePlotArea = sender;
            event_MouseMovePlotArea = true;
        }

        private void dataRateTimer_Tick(object sender, EventArgs e)
        {
            graph_datarate_timer_call_back();
        }

        /// <summary>
        /// Takes one sample: the device's actual U/I/P and the simulation's SOC, temperature and
        /// internal resistance with the time, redraws, and stops recording on a trigger.
        /// </summary>
        private void graph_datarate_timer_call_back()
        {
            // The timer keeps running while paused; no samples are taken then.
            if (GraphState.RUNNING != graph_state) return;

            // Every read comes before graph_add_sample, so a throwing getter aborts the whole
            // sample and the seven lists stay the same length.
            try
            {
                // On a disconnect no sample is added, and the handler receives DEVICE_ERROR.
                if (GlobalVar.mDeviceInfo.getDisconnect(device_index))
                {
                    graph_event = GraphEvent.DEVICE_ERROR;
                    graph_start_stop_pause_handler();
                    return;
                }

                float actual_V = GlobalVar.mDeviceInfo.getActualVoltage(device_index);
                float actual_A = GlobalVar.mDeviceInfo.getActualCurrent(device_index);
                float actual_W = GlobalVar.mDeviceInfo.getActualPower(device_index);
                // SOC from the .dll is a fraction
                float soc = GlobalVar.mDeviceInfo.getBatterySimuSocFromDll(device_index) * 100;
                // .dll in Degree-C
                float temperature = GlobalVar.mDeviceInfo.getBatterySimuTemperatureFromDll(device_index);
                // The temperature is stored in the display unit, so trigger_temperature_value, the
                // axis and the labels all read in that unit.
                if (!GlobalVar.temperature_unit_degree_c)
                    temperature = GlobalVar.battery_simu_temperature_unit_convert_c_to_f(temperature);
                // Taken as the .dll gives it, with no conversion; it is plotted and labelled in
                // μΩ.
                float resistance = GlobalVar.mDeviceInfo.getBatterySimuInternalResistanceFromDll(device_index);

                // One DateTime.Now per sample, taken after all six reads.
                graph_add_sample(actual_V, actual_A, actual_W, soc, temperature, resistance, DateTime.Now);
                // The whole chart is rebuilt for every sample.
                drawChart(winChartViewer1);

                // Checked after the sample is stored and drawn, so the sample that reaches the
                // trigger is part of the recording.
                if (graph_check_trigger_reached())
                {
                    graph_event = GraphEvent.THRESHOLD_TRIGGER;
                    graph_start_stop_pause_handler();
                }
            }
            catch
            {
                Debug.WriteLine("### Graph ### graph_datarate_timer_call_back() exception!");
            }
        }

        private void graph_add_sample(float actual_V, float actual_A, float actual_W, float soc, float temperature, float resistance, DateTime time)
        {
            // This is the only place samples are appended, which keeps the same index meaning the
            // same sample in all seven lists.
            list_actual_V.Add(actual_V);
            list_actual_A.Add(actual_A);
            list_actual_W.Add(actual_W);
            list_soc.Add(soc);
            list_temperature.Add(temperature);
            list_resistance.Add(resistance);
            timeStamps.Add(time);
        }

        /// <summary>
        /// A trigger is reached when the newest sample reaches its threshold, coming from either
        /// side of it since the previous sample. Sets GlobalVar.trigger_type_and_value for the
        /// stop message.
        /// </summary>
        private bool graph_check_trigger_reached()
        {
            // Tested in the order SOC, temperature, resistance. The first one reached wins, and
            // only its text is set. SOC is formatted with Output_Type.Temperature and nominal 0,
            // the same as its text box.
            if (trigger_soc_enable && graph_crossed(list_soc, trigger_soc_value))
                return graph_set_trigger_text(GlobalVar.language_graph_soc, GlobalVar.Output_Type.Temperature, 0, trigger_soc_value, "%");
            if (trigger_temperature_enable && graph_crossed(list_temperature, trigger_temperature_value))
                return graph_set_trigger_text(GlobalVar.language_graph_temperature, GlobalVar.Output_Type.Temperature, 0, trigger_temperature_value, GlobalVar.temperature_unit_string);
            if (trigger_resistance_enable && graph_crossed(list_resistance, trigger_resistance_value))
                return graph_set_trigger_text(GlobalVar.language_graph_resistance, GlobalVar.Output_Type.Resistance_Battery, 0, trigger_resistance_value, "μΩ");
            // When nothing is reached, GlobalVar.trigger_type_and_value is left as it was.
            return false;
        }

        /// <summary>
        /// With threshold 50: before 51, now 49 gives true; before 49, now 50 gives true through
        /// equality; before 50, now 51 gives false. A sample sitting on the threshold stays true on
        /// every tick. With one sample, only exact equality counts.
        /// </summary>
        private static bool graph_crossed(List<float> list, float threshold)
        {
            int n = list.Count;
            if (n == 0) return false;
            float now = list[n - 1];
            if (now == threshold) return true;
            if (n < 2) return false;
            float before = list[n - 2];
            return (before < threshold && now > threshold) || (before > threshold && now < threshold);
        }

        private bool graph_set_trigger_text(string name, GlobalVar.Output_Type type, float nominal, float value, string unit)
        {
            // The text starts with a space and reads " name = value unit".
            GlobalVar.trigger_type_and_value = " " + name + " = " + GlobalVar.get_string_with_right_digit_point(type, nominal, value) + " " + unit;
            // Always true, so callers can return it directly.
            return true;
        }

        /// <summary>
        /// Clears the recorded samples.
        /// </summary>
        private void reset_graph_data()
        {
            // All seven lists are cleared together. graph_series_drawn and graph_x_drawn still
            // hold the last draw until the next drawChart, which trackLineLabel's count check
            // covers.
            list_actual_V.Clear();
            list_actual_A.Clear();
            list_actual_W.Clear();
            list_soc.Clear();
            list_temperature.Clear();
            list_resistance.Clear();
            timeStamps.Clear();
        }

        /// <summary>
        /// Draws the shown series against the time since the first sample (s), each with its own
        /// y axis in its colour, with the chosen plot type and background.
        /// </summary>
        private void drawChart(WinChartViewer viewer)
        {
            try
            {
                // The floor of 200 x 150 keeps the plot-area sizes below from going negative when
                // the viewer is very small.
                int width = Math.Max(200, viewer.Width);
                int height = Math.Max(150, viewer.Height);
                XYChart c = new XYChart(width, height, graph_color_background);

                // ### Series to draw ###
                List<GraphSeries> series = new List<GraphSeries>();
                // V, A and W are always the first three series, so with every optional series
                // shown there are six.
                series.Add(graph_series(GlobalVar.language_graph_actual_voltage, "V", graph_color_actual_voltage, list_actual_V,
                    GlobalVar.Output_Type.Voltage, graph_nominal_voltage, graph_plot_type_actual_V, graph_show_label_actual_V));
                series.Add(graph_series(GlobalVar.language_graph_actual_current, "A", graph_color_actual_current, list_actual_A,
                    GlobalVar.Output_Type.Current, graph_nominal_current, graph_plot_type_actual_A, graph_show_label_actual_A));
                series.Add(graph_series(GlobalVar.language_graph_actual_power, "W", graph_color_actual_power, list_actual_W,
                    GlobalVar.Output_Type.Power, graph_nominal_power, graph_plot_type_actual_W, graph_show_label_actual_W));
                if (show_soc)
                {
                    series.Add(graph_series(GlobalVar.language_graph_soc, "%", graph_color_soc, list_soc,
                        GlobalVar.Output_Type.Temperature, 0, graph_plot_type_soc, graph_show_label_soc));
                }
                if (show_temperature)
                {
                    series.Add(graph_series(GlobalVar.language_graph_temperature, GlobalVar.temperature_unit_string, graph_color_temperature, list_temperature,
                        GlobalVar.Output_Type.Temperature, 0, graph_plot_type_temperature, graph_show_label_temperature));
                }
                if (show_resistance)
                {
                    series.Add(graph_series(GlobalVar.language_graph_resistance, "μΩ", graph_color_resistance, list_resistance,
                        GlobalVar.Output_Type.Resistance_Battery, 0, graph_plot_type_resistance, graph_show_label_resistance));
                }

                // ### Plot area: one y axis per series, left and right by turn, 60 px apart ###
                int axis_space = 60;
                // Six series: plot_left = 10 + 3*60 = 190 and plot_right = width - 10 - 180. Five
                // series: three left axes (k = 0, 2, 4) give 190 on the left, and two right axes
                // give width - 10 - 120.
                int plot_left = 10 + (series.Count + 1) / 2 * axis_space;
                int plot_right = width - 10 - series.Count / 2 * axis_space;
                // The top 30 px and bottom 60 px are left free for the x title and the track-line
                // time. Width and height are held at 50 px or more.
                c.setPlotArea(plot_left, 30, Math.Max(50, plot_right - plot_left), Math.Max(50, height - 90),
                    graph_color_background, -1, graph_color_time_stamp, -1, -1);

                // Falls back to "Time" when the language string is null or empty.
                string time = GlobalVar.language_general_time;
                if (time == null || time == "")
                {
                    time = "Time";
                }
                c.xAxis().setTitle(time + " (s)", "Arial Bold", 9, graph_color_time_stamp);

                int n = timeStamps.Count;
                double[] x = new double[n];
                // Seconds relative to the first sample: a sample 1.5 s after the first gets x =
                // 1.5, and the first always gets 0.
                for (int i = 0; i < n; i++)
                {
                    x[i] = (timeStamps[i] - timeStamps[0]).TotalSeconds;
                }

                for (int k = 0; k < series.Count; k++)
                {
                    GraphSeries s = series[k];
                    // Even k goes left, odd k goes right, with offset (k/2)*60: k = 0 and 1 sit at
                    // the plot edge, k = 2 and 3 at 60 px, k = 4 and 5 at 120 px. This matches the
                    // margins reserved above.
                    Axis axis = c.addAxis((k % 2 == 0) ? Chart.Left : Chart.Right, (k / 2) * axis_space);
                    s.axis = axis;
                    axis.setTitle(s.title, "Arial Bold", 8, s.color);
                    // With auto scale on, ChartDirector scales each axis from its data.
                    if (!graph_auto_scale_y)
                    {
                        graph_set_fixed_scale(s, axis);
                    }

                    // Curve fit is drawn as a line.
                    LineLayer layer;
                    if (s.plot_type == (int)GraphPlotType.DOT)
                    {
                        layer = c.addScatterLayer(x, s.data, s.title, Chart.CircleShape, 4, s.color);
                    }
                    else
                    {
                        layer = c.addLineLayer(x, s.data, s.title, s.color);
                    }
                    // Binds the layer to its own axis; otherwise it would be scaled on the chart's
                    // default y axis.
                    layer.setUseYAxis(axis);
                }

                viewer.Chart = c;
                // Stored only after the chart is in place. An exception earlier in the try leaves
                // both the old chart and the old track-line data together.
                graph_series_drawn = series;
                graph_x_drawn = x;

                // The track line stays while the mouse is on the plot area.
                if (viewer.IsMouseOnPlotArea)
                {
                    // Redrawing replaces the chart and with it the track line, so it is drawn
                    // again at the current mouse position.
                    trackLineLabel(c, viewer.PlotAreaMouseX);
                }
            }
            catch
            {
                Debug.WriteLine("### Graph ### drawChart() exception!");
            }
        }

        private GraphSeries graph_series(string name, string unit, int color, List<float> list, GlobalVar.Output_Type type, float nominal, int plot_type, bool show_label)
        {
            // Until the language strings are read, the unit stands for the name.
            if (name == null || name == "")
            {
                name = unit;
            }

            GraphSeries s = new GraphSeries();
            s.title = name + " (" + unit + ")";
            s.unit = unit;
            s.color = color;
            s.plot_type = plot_type;
            s.output_type = type;
            s.nominal = nominal;
            // The copy to double[] is what ChartDirector takes, and it makes the series a snapshot
            // of the list at this moment.
            s.data = new double[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                s.data[i] = list[i];
            }

            // Show current value: the newest value stands in the axis title.
            if (show_label && list.Count > 0)
            {
                // With the label on, the title becomes e.g. "name (V) = value V", formatted with
                // the series' output type and nominal.
                s.title += " = " + GlobalVar.get_string_with_right_digit_point(type, nominal, list[list.Count - 1]) + " " + unit;
            }
            return s;
        }

        /// <summary>
        /// Without auto scale each axis shows the whole range of its quantity.
        /// </summary>
        private void graph_set_fixed_scale(GraphSeries s, Axis axis)
        {
            double lower = 0;
            double upper = 0;
            // data_min starts at 0, so only negative samples lower it.
            double data_min = 0;
            foreach (double v in s.data)
            {
                if (v < data_min)
                {
                    data_min = v;
                }
            }
            // The unit string selects the range. Any unit not listed, in practice the temperature
            // unit, falls to the default branch and uses GlobalVar.temperature_min and
            // temperature_max.
            switch (s.unit)
            {
                case "V": upper = graph_nominal_voltage; break;
                case "A": upper = graph_nominal_current; break;
                case "W": upper = graph_nominal_power; break;
                case "%": upper = 100; break;
                case "μΩ":
                    // A battery_type matching neither model leaves upper at 0, so the resistance
                    // axis keeps auto scale.
                    if (battery_type == (int)GlobalVar.BATTERY_TYPE.OESS_80V_100Ah) upper = 2000;
                    else if (battery_type == (int)GlobalVar.BATTERY_TYPE.EnergyStack_80V_200Ah) upper = 6000;
                    break;
                default:
                    lower = GlobalVar.temperature_min;
                    upper = GlobalVar.temperature_max;
                    break;
            }
            // Sink values are negative: the scale then reaches as far below 0 as above.
            if (data_min < 0 && lower == 0) lower = -upper;
            // When upper is not above lower (nominal 0, unknown battery type), no scale is set and
            // the axis auto scales.
            if (upper > lower) axis.setLinearScale(lower, upper, 0);
        }

        /// <summary>
        /// Draws a vertical line at the sample nearest to the mouse, with the sample's time under
        /// the plot area and the value of each drawn series beside its point.
        /// </summary>
        private void trackLineLabel(XYChart c, int mouseX)
        {
            try
            {
                // Drawn on the chart's dynamic layer, so the line and labels sit over the chart
                // image without rebuilding it.
                DrawArea d = c.initDynamicLayer();
                PlotArea plotArea = c.getPlotArea();
                double[] x = graph_x_drawn;
                // Nothing is drawn yet, or the lists were cleared after the last draw; indexing
                // timeStamps would then run past its end.
                if (x.Length == 0 || timeStamps.Count < x.Length) return;

                // Nearest sample to the mouse
                double xValue = c.getXValue(mouseX);
                int nearest = 0;
                for (int i = 1; i < x.Length; i++)
                {
                    if (Math.Abs(x[i] - xValue) < Math.Abs(x[nearest] - xValue)) nearest = i;
                }

                int xCoor = c.getXCoor(x[nearest]);
                d.vline(plotArea.getTopY(), plotArea.getBottomY(), xCoor, graph_color_time_stamp);
                // The time of that sample, to the millisecond, is centred 5 px below the plot area
                // in the time-stamp colour.
                d.text(timeStamps[nearest].ToString("HH:mm:ss.fff"), "Arial Bold", 8).draw(xCoor, plotArea.getBottomY() + 5, graph_color_time_stamp, Chart.Top);

                foreach (GraphSeries s in graph_series_drawn)
                {
                    // Skips a series with fewer values than the nearest index.
                    if (nearest >= s.data.Length) continue;
                    string label = GlobalVar.get_string_with_right_digit_point(s.output_type, s.nominal, (float)s.data[nearest]) + " " + s.unit;
                    // Each label sits 5 px right of the line at the value's height on its own
                    // axis, in the series' colour.
                    d.text(label, "Arial Bold", 8).draw(xCoor + 5, c.getYCoor(s.data[nearest], s.axis), s.color, Chart.Left);
                }
            }
            catch
            {
                Debug.WriteLine("### Graph ### trackLineLabel() exception!");
            }
        }

        #region User setting (ini file)

        /// <summary>
        /// Writes one setting; the key is the setting's name.
        /// </summary>
        private void graph_write_user_setting_to_ini_file(GraphSettingType type)
        {
            // While the settings are being read, setting the controls fires their handlers.
            // Writing then would store values from a partly loaded state.
            if (graph_reading_user_setting) return;

            try
            {
                string value;
                // The key is type.ToString(), so renaming a GraphSettingType member orphans the
                // stored value, and the read then falls back to the default.
                switch (type)
                {
                    case GraphSettingType.SHOW_SOC: value = graph_ini_bool(show_soc); break;
                    case GraphSettingType.SHOW_TEMPERATURE: value = graph_ini_bool(show_temperature); break;
                    case GraphSettingType.SHOW_RESISTANCE: value = graph_ini_bool(show_resistance); break;

                    case GraphSettingType.TRIGGER_EN_SOC: value = graph_ini_bool(trigger_soc_enable); break;
                    case GraphSettingType.TRIGGER_EN_TEMPERATURE: value = graph_ini_bool(trigger_temperature_enable); break;
                    case GraphSettingType.TRIGGER_EN_RESISTANCE: value = graph_ini_bool(trigger_resistance_enable); break;

                    // Floats are written in the invariant culture and read back the same way, so
                    // the file is independent of the decimal mark in use.
                    case GraphSettingType.TRIGGER_VALUE_V: value = graph_ini_float(trigger_voltage_value); break;
                    case GraphSettingType.TRIGGER_VALUE_A: value = graph_ini_float(trigger_current_value); break;
                    case GraphSettingType.TRIGGER_VALUE_W: value = graph_ini_float(trigger_power_value); break;
                    case GraphSettingType.TRIGGER_VALUE_SOC: value = graph_ini_float(trigger_soc_value); break;
                    case GraphSettingType.TRIGGER_VALUE_TEMPERATURE: value = graph_ini_float(trigger_temperature_value); break;
                    case GraphSettingType.TRIGGER_VALUE_RESISTANCE: value = graph_ini_float(trigger_resistance_value); break;

                    case GraphSettingType.INTERVAL_MIN_EN: value = graph_ini_bool(minimum_interval_enable); break;
                    case GraphSettingType.INTERVAL_HOUR: value = chart_update_interval_hour.ToString(); break;
                    case GraphSettingType.INTERVAL_MINUTE: value = chart_update_interval_min.ToString(); break;
                    case GraphSettingType.INTERVAL_SEC: value = chart_update_interval_sec.ToString(); break;
                    case GraphSettingType.INTERVAL_MS: value = chart_update_interval_ms.ToString(); break;

                    case GraphSettingType.AUTO_SCALE_EN: value = graph_ini_bool(graph_auto_scale_y); break;
                    // Only the white/black choice is stored; both colours are derived from it on
                    // reading.
                    case GraphSettingType.BACK_COLOR: value = graph_ini_bool(graph_back_ground_white); break;

                    // Stored as a decimal int, e.g. 0x3333ff is written as "3355647".
                    case GraphSettingType.PLOT_COLOR_ACTUAL_V: value = graph_color_actual_voltage.ToString(); break;
                    case GraphSettingType.PLOT_COLOR_ACTUAL_A: value = graph_color_actual_current.ToString(); break;
                    case GraphSettingType.PLOT_COLOR_ACTUAL_W: value = graph_color_actual_power.ToString(); break;
                    case GraphSettingType.PLOT_COLOR_SOC: value = graph_color_soc.ToString(); break;
                    case GraphSettingType.PLOT_COLOR_TEMPERATURE: value = graph_color_temperature.ToString(); break;
                    case GraphSettingType.PLOT_COLOR_RESISTANCE: value = graph_color_resistance.ToString(); break;

                    case GraphSettingType.SHOW_LABEL_ACTUAL_V: value = graph_ini_bool(graph_show_label_actual_V); break;
                    case GraphSettingType.SHOW_LABEL_ACTUAL_A: value = graph_ini_bool(graph_show_label_actual_A); break;
                    case GraphSettingType.SHOW_LABEL_ACTUAL_W: value = graph_ini_bool(graph_show_label_actual_W); break;
                    case GraphSettingType.SHOW_LABEL_SOC: value = graph_ini_bool(graph_show_label_soc); break;
                    case GraphSettingType.SHOW_LABEL_TEMPERATURE: value = graph_ini_bool(graph_show_label_temperature); break;
                    case GraphSettingType.SHOW_LABEL_RESISTANCE: value = graph_ini_bool(graph_show_label_resistance); break;

                    case GraphSettingType.PLOT_TYPE_ACTUAL_V: value = graph_plot_type_actual_V.ToString(); break;
                    case GraphSettingType.PLOT_TYPE_ACTUAL_A: value = graph_plot_type_actual_A.ToString(); break;
                    case GraphSettingType.PLOT_TYPE_ACTUAL_W: value = graph_plot_type_actual_W.ToString(); break;
                    case GraphSettingType.PLOT_TYPE_SOC: value = graph_plot_type_soc.ToString(); break;
                    case GraphSettingType.PLOT_TYPE_TEMPERATURE: value = graph_plot_type_temperature.ToString(); break;
                    case GraphSettingType.PLOT_TYPE_RESISTANCE: value = graph_plot_type_resistance.ToString(); break;

                    case GraphSettingType.DATA_PATH: value = graph_data_path; break;
                    default:
                        // Types without a case here are logged and nothing is written.
                        Debug.WriteLine("### Graph ### graph_write_user_setting_to_ini_file() type not kept: " + type.ToString());
                        return;
                }

                // A new INIHelper for each write, and one key per call.
                INIHelper ini = new INIHelper(GRAPH_INI_FILE);
                ini.Write(GRAPH_INI_SEC, type.ToString(), value);
            }
            catch
            {
                Debug.WriteLine("### Graph ### graph_write_user_setting_to_ini_file() exception!");
            }
        }

        private static string graph_ini_bool(bool b)
        {
            return b ? "1" : "0";
        }

        private static string graph_ini_float(float f)
        {
            return f.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the kept settings (a missing key keeps the default) and sets the controls.
        /// </summary>
        private void graph_read_user_setting_from_ini_file()
        {
            // Set first and cleared in finally even after an exception, so writes are never
            // blocked for the rest of the window's life.
            graph_reading_user_setting = true;
            try
            {
                INIHelper ini = new INIHelper(GRAPH_INI_FILE);

                // Each read falls back to the field's current value, which on this first read is
                // its initializer.
                show_soc = graph_read_bool(ini, GraphSettingType.SHOW_SOC, show_soc);
                show_temperature = graph_read_bool(ini, GraphSettingType.SHOW_TEMPERATURE, show_temperature);
                show_resistance = graph_read_bool(ini, GraphSettingType.SHOW_RESISTANCE, show_resistance);

                trigger_soc_enable = graph_read_bool(ini, GraphSettingType.TRIGGER_EN_SOC, trigger_soc_enable);
                trigger_temperature_enable = graph_read_bool(ini, GraphSettingType.TRIGGER_EN_TEMPERATURE, trigger_temperature_enable);
                trigger_resistance_enable = graph_read_bool(ini, GraphSettingType.TRIGGER_EN_RESISTANCE, trigger_resistance_enable);

                trigger_voltage_value = graph_read_float(ini, GraphSettingType.TRIGGER_VALUE_V, trigger_voltage_value);
                trigger_current_value = graph_read_float(ini, GraphSettingType.TRIGGER_VALUE_A, trigger_current_value);
                trigger_power_value = graph_read_float(ini, GraphSettingType.TRIGGER_VALUE_W, trigger_power_value);
                trigger_soc_value = graph_read_float(ini, GraphSettingType.TRIGGER_VALUE_SOC, trigger_soc_value);
                trigger_temperature_value = graph_read_float(ini, GraphSettingType.TRIGGER_VALUE_TEMPERATURE, trigger_temperature_value);
                trigger_resistance_value = graph_read_float(ini, GraphSettingType.TRIGGER_VALUE_RESISTANCE, trigger_resistance_value);

                minimum_interval_enable = graph_read_bool(ini, GraphSettingType.INTERVAL_MIN_EN, minimum_interval_enable);
                chart_update_interval_hour = graph_read_int(ini, GraphSettingType.INTERVAL_HOUR, chart_update_interval_hour);
                chart_update_interval_min = graph_read_int(ini, GraphSettingType.INTERVAL_MINUTE, chart_update_interval_min);
                chart_update_interval_sec = graph_read_int(ini, GraphSettingType.INTERVAL_SEC, chart_update_interval_sec);
                chart_update_interval_ms = graph_read_int(ini, GraphSettingType.INTERVAL_MS, chart_update_interval_ms);

                graph_auto_scale_y = graph_read_bool(ini, GraphSettingType.AUTO_SCALE_EN, graph_auto_scale_y);
                graph_back_ground_white = graph_read_bool(ini, GraphSettingType.BACK_COLOR, graph_back_ground_white);
                // The background and time-stamp colours are derived here, not stored.
                graph_color_background = graph_back_ground_white ? 0xffffff : 0x000000;
                graph_color_time_stamp = graph_back_ground_white ? 0x000000 : 0xffffff;

                graph_color_actual_voltage = graph_read_int(ini, GraphSettingType.PLOT_COLOR_ACTUAL_V, graph_color_actual_voltage);
                graph_color_actual_current = graph_read_int(ini, GraphSettingType.PLOT_COLOR_ACTUAL_A, graph_color_actual_current);
                graph_color_actual_power = graph_read_int(ini, GraphSettingType.PLOT_COLOR_ACTUAL_W, graph_color_actual_power);
                graph_color_soc = graph_read_int(ini, GraphSettingType.PLOT_COLOR_SOC, graph_color_soc);
                graph_color_temperature = graph_read_int(ini, GraphSettingType.PLOT_COLOR_TEMPERATURE, graph_color_temperature);
                graph_color_resistance = graph_read_int(ini, GraphSettingType.PLOT_COLOR_RESISTANCE, graph_color_resistance);

                graph_show_label_actual_V = graph_read_bool(ini, GraphSettingType.SHOW_LABEL_ACTUAL_V, graph_show_label_actual_V);
                graph_show_label_actual_A = graph_read_bool(ini, GraphSettingType.SHOW_LABEL_ACTUAL_A, graph_show_label_actual_A);
                graph_show_label_actual_W = graph_read_bool(ini, GraphSettingType.SHOW_LABEL_ACTUAL_W, graph_show_label_actual_W);
                graph_show_label_soc = graph_read_bool(ini, GraphSettingType.SHOW_LABEL_SOC, graph_show_label_soc);
                graph_show_label_temperature = graph_read_bool(ini, GraphSettingType.SHOW_LABEL_TEMPERATURE, graph_show_label_temperature);
                graph_show_label_resistance = graph_read_bool(ini, GraphSettingType.SHOW_LABEL_RESISTANCE, graph_show_label_resistance);

                graph_plot_type_actual_V = graph_read_plot_type(ini, GraphSettingType.PLOT_TYPE_ACTUAL_V, graph_plot_type_actual_V);
                graph_plot_type_actual_A = graph_read_plot_type(ini, GraphSettingType.PLOT_TYPE_ACTUAL_A, graph_plot_type_actual_A);
                graph_plot_type_actual_W = graph_read_plot_type(ini, GraphSettingType.PLOT_TYPE_ACTUAL_W, graph_plot_type_actual_W);
                graph_plot_type_soc = graph_read_plot_type(ini, GraphSettingType.PLOT_TYPE_SOC, graph_plot_type_soc);
                graph_plot_type_temperature = graph_read_plot_type(ini, GraphSettingType.PLOT_TYPE_TEMPERATURE, graph_plot_type_temperature);
                graph_plot_type_resistance = graph_read_plot_type(ini, GraphSettingType.PLOT_TYPE_RESISTANCE, graph_plot_type_resistance);

                // Raw text with no fallback, matching how it is written.
                graph_data_path = ini.Read(GRAPH_INI_SEC, GraphSettingType.DATA_PATH.ToString());

                // ### Controls ###
                checkBox_soc.Checked = show_soc;
                checkBox_temperature.Checked = show_temperature;
                checkBox_resistance.Checked = show_resistance;

                // The check box texts take their series' colour so they serve as a legend.
                checkBox_actual_voltage.ForeColor = graph_ini_color(graph_color_actual_voltage);
                checkBox_actual_current.ForeColor = graph_ini_color(graph_color_actual_current);
                checkBox_actual_power.ForeColor = graph_ini_color(graph_color_actual_power);
                checkBox_soc.ForeColor = graph_ini_color(graph_color_soc);
                checkBox_temperature.ForeColor = graph_ini_color(graph_color_temperature);
                checkBox_resistance.ForeColor = graph_ini_color(graph_color_resistance);

                checkBox_trigger_soc.Checked = trigger_soc_enable;
                checkBox_trigger_temperature.Checked = trigger_temperature_enable;
                checkBox_trigger_resistance.Checked = trigger_resistance_enable;
                // A trigger's text box is editable only while that trigger is enabled.
                textBox_trigger_soc.Enabled = trigger_soc_enable;
                textBox_trigger_temperature.Enabled = trigger_temperature_enable;
                textBox_trigger_resistance.Enabled = trigger_resistance_enable;

                // Formatted with the nominal values read in the constructor, so this read must
                // come after them.
                textBox_trigger_voltage.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Voltage, graph_nominal_voltage, trigger_voltage_value);
                textBox_trigger_current.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Current, graph_nominal_current, trigger_current_value);
                textBox_trigger_power.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Power, graph_nominal_power, trigger_power_value);
                textBox_trigger_soc.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, trigger_soc_value);
                textBox_trigger_temperature.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, trigger_temperature_value);
                textBox_trigger_resistance.Text = GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Resistance_Battery, 0, trigger_resistance_value);

                // The fields are kept first: each ValueChanged handler reads them all.
                int hour = chart_update_interval_hour, min = chart_update_interval_min, sec = chart_update_interval_sec, ms = chart_update_interval_ms;
                // NumericUpDown.Value throws outside Minimum..Maximum, so each stored value is
                // clamped first; a stored value above Maximum becomes Maximum.
                numericUpDown_hour.Value = Math.Max(numericUpDown_hour.Minimum, Math.Min(numericUpDown_hour.Maximum, hour));
                numericUpDown_min.Value = Math.Max(numericUpDown_min.Minimum, Math.Min(numericUpDown_min.Maximum, min));
                numericUpDown_sec.Value = Math.Max(numericUpDown_sec.Minimum, Math.Min(numericUpDown_sec.Maximum, sec));
                numericUpDown_ms.Value = Math.Max(numericUpDown_ms.Minimum, Math.Min(numericUpDown_ms.Maximum, ms));
                // The fields are taken back from the controls so they hold the clamped values,
                // whatever the handlers did meanwhile.
                chart_update_interval_hour = (int)numericUpDown_hour.Value;
                chart_update_interval_min = (int)numericUpDown_min.Value;
                chart_update_interval_sec = (int)numericUpDown_sec.Value;
                chart_update_interval_ms = (int)numericUpDown_ms.Value;
                check_interval_minimum();

                checkBox_minimum.Checked = minimum_interval_enable;
                // The four time fields are editable only while the minimum interval is off.
                enable_minimum_time(!minimum_interval_enable);
                // Timer.Interval must be at least 1, hence the Math.Max on the user interval.
                if (minimum_interval_enable) dataRateTimer.Interval = CHART_UPDATE_INTERVAL_MIN;
                else dataRateTimer.Interval = Math.Max(1, get_user_setup_interval());
            }
            catch
            {
                // An exception leaves the settings after it at their defaults and the controls
                // partly set.
                Debug.WriteLine("### Graph ### graph_read_user_setting_from_ini_file() exception!");
            }
            finally
            {
                graph_reading_user_setting = false;
            }
        }

        private static bool graph_read_bool(INIHelper ini, GraphSettingType type, bool default_value)
        {
            string s = ini.Read(GRAPH_INI_SEC, type.ToString());
            // "1" or "true" gives true and "0" or "false" gives false, case-insensitive; any other
            // text keeps the default.
            if (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase)) return true;
            if (s == "0" || s.Equals("false", StringComparison.OrdinalIgnoreCase)) return false;
            return default_value;
        }

        private static int graph_read_int(INIHelper ini, GraphSettingType type, int default_value)
        {
            int v;
            // Invariant culture with a leading sign allowed; text that does not parse keeps the
            // default.
            if (int.TryParse(ini.Read(GRAPH_INI_SEC, type.ToString()), NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) return v;
            return default_value;
        }

        private static float graph_read_float(INIHelper ini, GraphSettingType type, float default_value)
        {
            float v;
            // Invariant culture: "12.5" parses, while "12,5" fails and keeps the default.
            if (float.TryParse(ini.Read(GRAPH_INI_SEC, type.ToString()), NumberStyles.Float, CultureInfo.InvariantCulture, out v)) return v;
            return default_value;
        }

        private static int graph_read_plot_type(INIHelper ini, GraphSettingType type, int default_value)
        {
            int v = graph_read_int(ini, type, default_value);
            // A stored number outside LINE..CURVE_FIT falls back to the default instead of
            // reaching drawChart.
            if (v < (int)GraphPlotType.LINE || v > (int)GraphPlotType.CURVE_FIT) return default_value;
            return v;
        }

        private static System.Drawing.Color graph_ini_color(int rgb)
        {
            // Fully opaque, with bits above the lowest 24 ignored: 0x3333ff gives R 0x33, G 0x33,
            // B 0xff.
            return System.Drawing.Color.FromArgb(255, (rgb >> 16) & 0xff, (rgb >> 8) & 0xff, rgb & 0xff);
        }

        #endregion
    }
}
