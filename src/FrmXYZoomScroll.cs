/*
 * Shows one data set as a ChartDirector scatter graph that the user can zoom and scroll. The data
 * can be an EN 50530 simulation day (U/I or E/T), recorded EN 50530 U/I/P values, a list of
 * arbitrary waveform steps, an XY, PV or FC table, or MPPT 4 arrays. Each constructor copies its
 * input into fields and sets one mode flag, then runs InitializeComponent. The Load handler uses
 * the first flag it finds set to build titles and derived arrays, then calls updateViewPort, which
 * fires ViewPortChanged and so runs drawChart and updateImageMap. drawChart builds a new XYChart
 * from the fields on every call, so the checkbox handlers and the timer only change fields and
 * call it again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Battery_Simulator
{
    public partial class FrmXYZoomScroll : Form
    {
        /// <summary>
        /// Number of points in an XY, PV or FC table, and also the divisor in the x scaling. For
        /// example, with a nominal value of 40, index 4095 maps to 4095 * 40 * 10 / 8 / 4096 ≈
        /// 49.99, so the x axis spans 0 to 1.25 times the nominal value.
        /// </summary>
        const int FG_TABLE_REG_TOTAL_SIZE = 4096;
        /// <summary>
        /// Exact number of samples the MPPT 4 constructor copies. Each of its three input arrays
        /// must hold at least this many elements, or the copy loop throws in the constructor, where
        /// nothing catches it.
        /// </summary>
        const int FG_MPPT4_DATA_SIZE = 100;

        // ### Data for drawing graph. ###
        double[] graph_dataX = null;
        /// <summary>
        /// Paired index by index with graph_dataX. graph_dataX is also the shared x series for the
        /// EN 50530 and MPPT 4 modes, where it holds 0..n-1 and graph_dataY stays null.
        /// </summary>
        double[] graph_dataY = null;
        /// <summary>
        /// Passed to GlobalVar for the header labels and for the nominal current or voltage that
        /// scales the table x axis.
        /// </summary>
        int device_index = 0;
        /// <summary>
        /// One-element arrays holding the single MPP marker in the current view of a PV table. Its
        /// values come from GlobalVar when the data is built.
        /// </summary>
        double[] graph_dataX_pv_mpp = null;
        double[] graph_dataY_pv_mpp = null;
        /// <summary>
        /// One-element arrays rebuilt on every draw when show_current is set. They place a larger
        /// marker at the GlobalVar position on each simulation series.
        /// </summary>
        double[] graph_din_en_50530_day_ui_x_now = null;
        double[] graph_din_en_50530_day_ui_umpp_now = null;
        double[] graph_din_en_50530_day_ui_impp_now = null;
        double[] graph_din_en_50530_day_ui_time_now = null;
        double[] graph_din_en_50530_day_et_x_now = null;
        double[] graph_din_en_50530_day_et_e_now = null;
        double[] graph_din_en_50530_day_et_t_now = null;
        double[] graph_din_en_50530_day_et_time_now = null;
        /// <summary>
        /// Set by the simulation constructors. It decides whether drawChart adds the
        /// current-position markers, whose position comes from GlobalVar.
        /// </summary>
        bool graph_din_en_50530_day_show_current = false;

        /// <summary>
        /// Power view of a PV table. The x values are copied from graph_dataX, and each y value is
        /// x * y of the same index (voltage times current).
        /// </summary>
        double[] graph_dataX_power = null;
        double[] graph_dataY_power = null;
        double[] graph_dataX_pv_mpp_power = null;
        double[] graph_dataY_pv_mpp_power = null;

        double[] graph_dataX_sequence_u = null;
        double[] graph_dataY_sequence_u = null;
        double[] graph_dataX_sequence_i = null;
        double[] graph_dataY_sequence_i = null;
        double[] graph_dataX_sequence_p = null;
        double[] graph_dataY_sequence_p = null;

        /// <summary>
        /// Replaced by the caller's array reference in the XY constructor, so the form reads the
        /// caller's array, not a copy. The table loops read all 4096 entries, so the array passed
        /// in must be at least that long.
        /// </summary>
        float[] xyTable_data_float = new float[FG_TABLE_REG_TOTAL_SIZE];
        /// <summary>
        /// Replaced by the caller's reference in the PV/FC constructor. The PV and FC loops read
        /// FG_TABLE_REG_TOTAL_SIZE entries from it.
        /// </summary>
        double[] pv_fc_Table_data_double = new double[FG_TABLE_REG_TOTAL_SIZE];
        /// <summary>
        /// Nominal current or voltage of the device, fetched per table type. It sets how far the x
        /// axis reaches.
        /// </summary>
        float device_nominal = 0.0f;
        /// <summary>
        /// For XY tables and the arbitrary sine data, true means voltage on y. In the PV/FC
        /// constructor the same flag picks FC (true) or PV (false).
        /// </summary>
        bool mode_ui = true;
        string title_X = "";
        string title_Y = "";
        string table_name = "";
        /// <summary>
        /// Table mode flags. At most one is set, by the XY or PV/FC constructor.
        /// graph_create_data_XY checks them in the order XY, PV, FC.
        /// </summary>
        bool graph_table_type_XY = false;
        bool graph_table_type_PV = false;
        bool graph_table_type_FC = false;

        /// <summary>
        /// Set only by the MPPT 4 constructor. The mppt4_data_* buffers are fixed at
        /// FG_MPPT4_DATA_SIZE and filled there.
        /// </summary>
        bool graph_mppt4 = false;
        double[] mppt4_data_u = new double[FG_MPPT4_DATA_SIZE];
        double[] mppt4_data_i = new double[FG_MPPT4_DATA_SIZE];
        double[] mppt4_data_p = new double[FG_MPPT4_DATA_SIZE];

        /// <summary>
        /// Copies of the MPPT 4 buffers built at Load. All three share graph_dataX (0..99) as x.
        /// </summary>
        double[] graph_dataU = null;
        double[] graph_dataI = null;
        double[] graph_dataP = null;

        // ### EN 50530 ###
        bool graph_en_50530 = false;
        /// <summary>
        /// Record count from the EN 50530 constructor. It sizes every graph_en_50530_* array and
        /// sets the x full range in drawChart.
        /// </summary>
        uint en_50530_data_size = 0;
        double[] graph_en_50530_dataU = null;
        double[] graph_en_50530_dataI = null;
        double[] graph_en_50530_dataP = null;
        double[] graph_en_50530_dataUmpp = null;
        double[] graph_en_50530_dataImpp = null;
        double[] graph_en_50530_dataPmpp = null;

        /// <summary>
        /// Visibility of the six EN 50530 series. They start true to match the checked boxes in the
        /// designer, and each checkbox handler copies its state here before redrawing.
        /// </summary>
        bool en_50530_show_Uist = true;
        bool en_50530_show_Iist = true;
        bool en_50530_show_Pist = true;
        bool en_50530_show_Umpp = true;
        bool en_50530_show_Impp = true;
        bool en_50530_show_Pmpp = true;

        // ### EN 50530 simulation ###
        bool graph_en_50530_simulation_ui = false;
        /// <summary>
        /// Sample count of the simulation U/I day. It sizes the arrays and sets the x full range.
        /// </summary>
        uint en_50530_simulation_ui_data_size = 0;
        double[] graph_en_50530_simulation_ui_u = null;
        double[] graph_en_50530_simulation_ui_i = null;
        double[] graph_en_50530_simulation_ui_time = null;

        /// <summary>
        /// These flags start true and nothing in this form changes them, so all three simulation UI
        /// series are drawn.
        /// </summary>
        bool en_50530_show_simulation_ui_u = true;
        bool en_50530_show_simulation_ui_i = true;
        bool en_50530_show_simulation_ui_time = true;

        /// <summary>
        /// Largest time value in the U/I day data, starting from 0. drawChart sets the time axis to
        /// 0 through 1.5 times this value.
        /// </summary>
        double graph_en_50530_simulation_day_ui_time_max = 0.0f;

        /// <summary>
        /// E/T counterpart of the simulation U/I fields: a flag, a sample count, and irradiance,
        /// temperature and time series indexed 0..n-1.
        /// </summary>
        bool graph_en_50530_simulation_et = false;
        uint en_50530_simulation_et_data_size = 0;
        double[] graph_en_50530_simulation_et_e = null;
        double[] graph_en_50530_simulation_et_t = null;
        double[] graph_en_50530_simulation_et_time = null;

        bool en_50530_show_simulation_et_e = true;
        bool en_50530_show_simulation_et_t = true;
        bool en_50530_show_simulation_et_time = true;

        /// <summary>
        /// Largest time value in the E/T day data, used the same way for the time axis scale.
        /// </summary>
        double graph_en_50530_simulation_day_et_time_max = 0.0f;

        // ### 20200212 ###
        FgArbitraryGraphPara arbitrary_graph_para = new FgArbitraryGraphPara();
        /// <summary>
        /// Set by the arbitrary-list constructor. drawChart and updateImageMap check it before
        /// every other mode flag.
        /// </summary>
        bool graph_table_type_arbitrary = false;

        // ### 20200326 Give arbitrary list ###
        List<FgArbitraryGraphPara> list_arbitrary_para = new List<FgArbitraryGraphPara>();
        /// <summary>
        /// Set when the table name contains "Sequence" (case-sensitive). The list is then drawn as
        /// flat U/I/P steps instead of sine sweeps.
        /// </summary>
        bool graph_simple_sequence = false;

        // ### 20200212 change PV graph show mode : power / current ###
        bool pv_draw_power = false;


        /// <summary>
        /// Parameterless form: no mode flag is set, so Load takes the XY branch with no table type.
        /// Only the 4096-point x/y arrays are allocated, with no values filled in.
        /// </summary>
        public FrmXYZoomScroll()
        {
            InitializeComponent();
        }


        // ### DIN EN 50530 Simulation U/I/ time ###
        public FrmXYZoomScroll(int index, FgSimulationDayUi[] array_fg_din_en_50530_simulation_day_ui, uint data_len, bool show_current)
        {
            // Copies the simulated U/I day records into parallel arrays, with x equal to the
            // sample index, and tracks the largest time value for the time axis. The input array
            // must hold at least data_len records.
            device_index = index;
            graph_en_50530_simulation_ui = true;
            en_50530_simulation_ui_data_size = data_len;
            graph_din_en_50530_day_show_current = show_current;
            System.Diagnostics.Debug.WriteLine("### Graph ### Draw DIN EN 50530 simulation day ui data, size = {0}", data_len);
            graph_dataX = new double[en_50530_simulation_ui_data_size];
            graph_en_50530_simulation_ui_u = new double[en_50530_simulation_ui_data_size];
            graph_en_50530_simulation_ui_i = new double[en_50530_simulation_ui_data_size];
            graph_en_50530_simulation_ui_time = new double[en_50530_simulation_ui_data_size];
            for (uint i = 0; i < en_50530_simulation_ui_data_size; i++)
            {
                graph_dataX[i] = i;
                graph_en_50530_simulation_ui_u[i] = array_fg_din_en_50530_simulation_day_ui[i].u;
                graph_en_50530_simulation_ui_i[i] = array_fg_din_en_50530_simulation_day_ui[i].i;
                graph_en_50530_simulation_ui_time[i] = array_fg_din_en_50530_simulation_day_ui[i].time;
                // Strictly-greater test: the maximum stays 0 if every time value is 0 or negative.
                if (graph_en_50530_simulation_ui_time[i] > graph_en_50530_simulation_day_ui_time_max)
                    graph_en_50530_simulation_day_ui_time_max = graph_en_50530_simulation_ui_time[i];
            }
            // InitializeComponent runs after the fields are set. The designer sets each checkbox's
            // Checked state before it attaches the handler, so no handler runs during
            // initialization.
            InitializeComponent();
        }

        // ### DIN EN 50530 Simulation E/T / time ###
        public FrmXYZoomScroll(int index, FgSimulationDayEt[] array_fg_din_en_50530_simulation_day_et, uint data_len, bool show_current)
        {
            // Same as the U/I constructor, but copies irradiance (e), temperature (t) and time
            // from the E/T records, again tracking the largest time.
            device_index = index;
            graph_en_50530_simulation_et = true;
            en_50530_simulation_et_data_size = data_len;
            graph_din_en_50530_day_show_current = show_current;
            System.Diagnostics.Debug.WriteLine("### Graph ### Draw DIN EN 50530 simulation day et data, size = {0}", data_len);
            graph_dataX = new double[en_50530_simulation_et_data_size];
            graph_en_50530_simulation_et_e = new double[en_50530_simulation_et_data_size];
            graph_en_50530_simulation_et_t = new double[en_50530_simulation_et_data_size];
            graph_en_50530_simulation_et_time = new double[en_50530_simulation_et_data_size];
            for (uint i = 0; i < en_50530_simulation_et_data_size; i++)
            {
                graph_dataX[i] = i;
                graph_en_50530_simulation_et_e[i] = array_fg_din_en_50530_simulation_day_et[i].e;
                graph_en_50530_simulation_et_t[i] = array_fg_din_en_50530_simulation_day_et[i].t;
                graph_en_50530_simulation_et_time[i] = array_fg_din_en_50530_simulation_day_et[i].time;
                if (graph_en_50530_simulation_et_time[i] > graph_en_50530_simulation_day_et_time_max)
                    graph_en_50530_simulation_day_et_time_max = graph_en_50530_simulation_et_time[i];
            }
            InitializeComponent();
        }

        // ### DIN EN 50530 U/I/P ###
        public FrmXYZoomScroll(int index, FGPvRecordData[] array_fg_pv_record_data, uint data_len)
        {
            // Copies the six EN 50530 values (U, I, P and their MPP counterparts) of each recorded
            // point into separate arrays, with x as the record index. The input must hold at least
            // data_len records.
            device_index = index;
            graph_en_50530 = true;
            en_50530_data_size = data_len;
            System.Diagnostics.Debug.WriteLine("### Graph ### Draw DIN EN 50530 U/I/P, data size = {0}", en_50530_data_size);
            graph_dataX = new double[en_50530_data_size];
            graph_en_50530_dataU = new double[en_50530_data_size];
            graph_en_50530_dataI = new double[en_50530_data_size];
            graph_en_50530_dataP = new double[en_50530_data_size];
            graph_en_50530_dataUmpp = new double[en_50530_data_size];
            graph_en_50530_dataImpp = new double[en_50530_data_size];
            graph_en_50530_dataPmpp = new double[en_50530_data_size];
            for (uint i = 0; i < en_50530_data_size; i++)
            {
                graph_dataX[i] = i;
                graph_en_50530_dataU[i] = array_fg_pv_record_data[i].U_ist;
                graph_en_50530_dataI[i] = array_fg_pv_record_data[i].I_ist;
                graph_en_50530_dataP[i] = array_fg_pv_record_data[i].P_ist;
                graph_en_50530_dataUmpp[i] = array_fg_pv_record_data[i].U_mpp;
                graph_en_50530_dataImpp[i] = array_fg_pv_record_data[i].I_mpp;
                graph_en_50530_dataPmpp[i] = array_fg_pv_record_data[i].P_mpp;
            }
            InitializeComponent();
        }

        /// <summary>
        /// Copies the entries into the form's own list, so adding or removing items in the caller's
        /// list afterwards does not change the graph. The waveform itself is computed at Load.
        /// </summary>
        public FrmXYZoomScroll(int index, bool graph_mode_ui, List<FgArbitraryGraphPara> list_arbitrary_para_input, string data_name)
        {
            device_index = index;
            mode_ui = graph_mode_ui;             //true: Voltage Output, false: Current Output
            graph_table_type_arbitrary = true;
            table_name = data_name;

            // ### 20200326 for sequence list graph ### 
            for (int i = 0; i < list_arbitrary_para_input.Count; i++)
                list_arbitrary_para.Add(list_arbitrary_para_input[i]);

            // Uses an ordinal, case-sensitive match, so a name containing "sequence" in lower case
            // takes the sine-sweep path.
            if (data_name.Contains("Sequence"))
                graph_simple_sequence = true;

            InitializeComponent();
        }

        /// <summary>
        /// Keeps a reference to the caller's XY table. mode_ui later decides whether the x axis is
        /// scaled by nominal current (true) or nominal voltage (false).
        /// </summary>
        public FrmXYZoomScroll(int index, bool xyTable_mode_ui, float[] xyTable_data_temp)
        {
            device_index = index;
            mode_ui = xyTable_mode_ui;
            xyTable_data_float = xyTable_data_temp;
            graph_table_type_XY = true;
            InitializeComponent();
        }

        /// <summary>
        /// One constructor serves two table kinds. mode_ui true marks an FC table (x scaled by
        /// nominal current) and false marks a PV table (x scaled by nominal voltage, with power and
        /// MPP views).
        /// </summary>
        public FrmXYZoomScroll(int index, bool pvTable_mode_ui, double[] pvTable_data_temp)
        {
            device_index = index;
            mode_ui = pvTable_mode_ui;
            pv_fc_Table_data_double = pvTable_data_temp;
            if (mode_ui)
            {
                graph_table_type_FC = true;
            }
            else
            {
                graph_table_type_PV = true;
            }
            InitializeComponent();
        }


        // ### 20200212 from MPPT 4 ###
        public FrmXYZoomScroll(int index, float[] data_u, float[] data_i, float[] data_p)
        {
            // Converts the first FG_MPPT4_DATA_SIZE float samples of each array to double into the
            // fixed buffers.
            device_index = index;
            graph_mppt4 = true;
            for (int i = 0; i < FG_MPPT4_DATA_SIZE; i++)
            {
                mppt4_data_u[i] = data_u[i];
                mppt4_data_i[i] = data_i[i];
                mppt4_data_p[i] = data_p[i];
            }
            InitializeComponent();
        }


        private void FrmXYZoomScroll_Load(object sender, EventArgs e)
        {
            // Header labels come from GlobalVar for this device before any chart is built.
            labDevice.Text = GlobalVar.get_header_device_info(device_index);
            labSpec.Text = GlobalVar.get_header_device_spec(device_index);

            // Load license code
            ChartDirector.Chart.setLicenseCode("YOUR-CHARTDIRECTOR-LICENSE-CODE");

            // Only one branch runs, in this priority order: simulation UI, simulation ET, EN
            // 50530, MPPT 4, then everything else. Each branch sets the window text and axis
            // titles before the first draw.
            if (graph_en_50530_simulation_ui)                          // ### EN 50530 simulation U/I / Time ###
            {
                this.Text = "DRASANEX Power Control - DIN EN 50530 Simulation UI";
                graph_create_data_en_50530_simulation_ui();
            }
            else if (graph_en_50530_simulation_et)                     // ### EN 50530 simulation E/T / Time ###
            {
                this.Text = "DRASANEX Power Control - DIN EN 50530 Simulation ET";
                graph_create_data_en_50530_simulation_et();
            }
            else if (graph_en_50530)                                   // ### EN 50530 Test mode ###
            {
                this.Text = "DRASANEX Power Control - DIN EN 50530";
                graph_create_data_en_50530_UIP();
                // The six EN 50530 series checkboxes are shown only in this mode.
                panel_en_50530.Visible = true;
            }
            // ### 20200212 from MPPT 4 - detail u/i/p ###
            else if (graph_mppt4)
            {
                this.Text = "DRASANEX Power Control - MPPT 4";
                graph_create_data_MPPT4_UIP();
            }
            else
            {
                // Covers the arbitrary list, XY, PV and FC tables, and the parameterless form.
                graph_create_data_XY();
            }
            // Requesting both a chart and an image-map update fires ViewPortChanged. That event
            // makes the first call to drawChart and updateImageMap, so the form shows nothing
            // until this line runs.
            winChartViewer1.updateViewPort(true, true);
        }

        
        // ### 20200326 for simple sequence graph - simple coding ###
        void set_sequence_uip_XY_data()
        {
            // Turns each step of the list into time samples of 1 ms, each holding that step's
            // constant value. For example, steps (time 3, u 10) and (time 2, u 20) give u =
            // 10,10,10,20,20 at x = 0..4. Any exception leaves the sequence arrays as they were
            // and is only written to debug output.
            try
            {
                double Y = 0;
                int total_data_len = 0;
                int count = 0;
                // The total length is the sum of every step time, truncated to int. Each series
                // below gets exactly this many samples.
                for (int i = 0; i < list_arbitrary_para.Count; i++)
                {
                    total_data_len += (int)list_arbitrary_para[i].time;
                }

                graph_dataX_sequence_u = new double[total_data_len];
                graph_dataY_sequence_u = new double[total_data_len];
                graph_dataX_sequence_i = new double[total_data_len];
                graph_dataY_sequence_i = new double[total_data_len];
                graph_dataX_sequence_p = new double[total_data_len];
                graph_dataY_sequence_p = new double[total_data_len];
                count = 0;

                // ### sequence u data ### 
                for (int k = 0; k < list_arbitrary_para.Count; k++)
                {
                    // count holds the offset where this step starts, so x runs on across steps
                    // instead of restarting at 0.
                    int step_len = (int)list_arbitrary_para[k].time;
                    for (int i = 0; i < step_len; i++)
                    {
                        Y = list_arbitrary_para[k].sequence_u;
                        graph_dataY_sequence_u[i + count] = Y;
                        graph_dataX_sequence_u[i + count] = i + count;
                    }
                    count += step_len;
                }

                // ### sequence i data ### 
                count = 0;
                for (int k = 0; k < list_arbitrary_para.Count; k++)
                {
                    int step_len = (int)list_arbitrary_para[k].time;
                    for (int i = 0; i < step_len; i++)
                    {
                        Y = list_arbitrary_para[k].sequence_i;
                        graph_dataY_sequence_i[i + count] = Y;
                        graph_dataX_sequence_i[i + count] = i + count;
                    }
                    count += step_len;
                }

                // ### sequence p data ### 
                count = 0;
                // The same expansion for power, again starting from offset 0.
                for (int k = 0; k < list_arbitrary_para.Count; k++)
                {
                    int step_len = (int)list_arbitrary_para[k].time;
                    for (int i = 0; i < step_len; i++)
                    {
                        Y = list_arbitrary_para[k].sequence_p;
                        graph_dataY_sequence_p[i + count] = Y;
                        graph_dataX_sequence_p[i + count] = i + count;
                    }
                    count += step_len;
                }
                title_X = GlobalVar.language_general_milli_second;

                // The designer checks checkBox_u by default, so the first title is voltage. The
                // title follows whichever U/I/P box is checked.
                if (checkBox_u.Checked)
                    title_Y = GlobalVar.language_general_voltage;
                else if (checkBox_i.Checked)
                    title_Y = GlobalVar.language_general_current;
                else
                    title_Y = GlobalVar.language_general_power;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Graph ### set_sequence_uip_XY_data() exception!");
            }
        }

        // ### Used in XY / PV / FC tables & Arbitrary Sin/User/Sequence ###
        void graph_create_data_XY()
        {
            // Fills graph_dataX/Y (and the power and MPP arrays for PV) and sets the titles for
            // the arbitrary, XY, PV and FC modes. Exceptions are only logged, which leaves any
            // arrays not yet built as null.
            try
            {
                if (graph_table_type_arbitrary)
                {
                    // ### 20200326 for simple sequence graph ### 
                    if (graph_simple_sequence)
                    {
                        // The U/I/P selectors are shown only for sequence lists. drawChart and
                        // updateImageMap read their checked state to pick the series.
                        checkBox_u.Visible = true;
                        checkBox_u.Enabled = true;
                        checkBox_i.Visible = true;
                        checkBox_i.Enabled = true;
                        checkBox_p.Visible = true;
                        checkBox_p.Enabled = true;
                        // ### 20200326 for sequence list graph ### 
                        set_sequence_uip_XY_data();
                    }
                    else
                    {
                        // Builds a sine sweep for each step. Frequency, amplitude and offset each
                        // ramp linearly from their start to their end value over the step's
                        // samples, with one sample per millisecond.
                        double amplitude = 0;
                        double offset = 0;
                        double frequency = 0;
                        double Y = 0;
                        double rad = 0;
                        double freq_plus = 0;

                        int total_data_len = 0;
                        int count = 0;
                        for (int j = 0; j < list_arbitrary_para.Count; j++)
                        {
                            total_data_len += (int)list_arbitrary_para[j].time;
                        }

                        graph_dataX = new double[total_data_len];
                        graph_dataY = new double[total_data_len];
                        count = 0;
                        for (int j = 0; j < list_arbitrary_para.Count; j++)
                        {
                            int step_len = (int)list_arbitrary_para[j].time;
                            for (int i = 0; i < step_len; i++)
                            {
                                // freq_plus is the instantaneous frequency at sample i+1.
                                // Averaging it with the start frequency gives the mean frequency
                                // since the step began, so frequency * t is the phase of a linear
                                // chirp. For example, start 10 Hz, end 30 Hz, step_len 1000, i =
                                // 999: freq_plus = 30, frequency = 20, rad = 2π * 20 * 1 s.
                                freq_plus = list_arbitrary_para[j].startFrequency + (list_arbitrary_para[j].endFrequency - list_arbitrary_para[j].startFrequency) * (i + 1) / ((double)(step_len));
                                frequency = (list_arbitrary_para[j].startFrequency + freq_plus) / 2.0;
                                // Dividing by 1000 turns the sample count (ms) into seconds. Time
                                // restarts at each step, so each step begins at its own phase.
                                rad = 2.0 * Math.PI * frequency * (i + 1) / 1000.0;
                                amplitude = list_arbitrary_para[j].startAmplitude + (list_arbitrary_para[j].endAmplitude - list_arbitrary_para[j].startAmplitude) * (i + 1) / ((double)(step_len));
                                offset = list_arbitrary_para[j].startOffset + (list_arbitrary_para[j].endOffset - list_arbitrary_para[j].startOffset) * (i + 1) / ((double)(step_len));
                                // Math.Sin takes radians, so phase is added as radians. Amplitude
                                // and offset reach their end values on the last sample of the
                                // step.
                                Y = Math.Sin(rad + list_arbitrary_para[j].phase);
                                graph_dataY[i + count] = amplitude * Y + offset;
                                graph_dataX[i + count] = i + count;
                            }
                            count += step_len;
                        }

                        title_X = GlobalVar.language_general_milli_second;

                        if (mode_ui) title_Y = GlobalVar.language_general_voltage;
                        else title_Y = GlobalVar.language_general_current;
                    }
                }
                else
                {
                    // Every table mode fills all 4096 points. The power arrays are allocated here
                    // but filled only for PV.
                    graph_dataX = new double[FG_TABLE_REG_TOTAL_SIZE];
                    graph_dataY = new double[FG_TABLE_REG_TOTAL_SIZE];
                    graph_dataX_power = new double[FG_TABLE_REG_TOTAL_SIZE];
                    graph_dataY_power = new double[FG_TABLE_REG_TOTAL_SIZE];

                    if (graph_table_type_XY)
                    {
                        if (mode_ui)
                        {
                            // Current on x (mode_ui true): index i maps to i/4096 of 1.25 times
                            // the nominal current.
                            device_nominal = GlobalVar.mDeviceInfo.getNominalCurrent(device_index);

                            for (int i = 0; i < FG_TABLE_REG_TOTAL_SIZE; i++)
                            {
                                graph_dataY[i] = xyTable_data_float[i];
                                graph_dataX[i] = i * device_nominal * 10.0f / 8.0f / FG_TABLE_REG_TOTAL_SIZE;
                            }
                        }
                        else
                        {
                            // Voltage on x: the same 1.25-times-nominal span, scaled by nominal
                            // voltage instead.
                            device_nominal = GlobalVar.mDeviceInfo.getNominalVoltage(device_index);

                            for (int i = 0; i < FG_TABLE_REG_TOTAL_SIZE; i++)
                            {
                                graph_dataY[i] = xyTable_data_float[i];
                                graph_dataX[i] = i * device_nominal * 10.0f / 8.0f / FG_TABLE_REG_TOTAL_SIZE;
                            }
                        }
                    }
                    else if (graph_table_type_PV)
                    {
                        // A PV table is an I(U) curve: x is voltage scaled from nominal voltage,
                        // and y is the table current.
                        device_nominal = GlobalVar.mDeviceInfo.getNominalVoltage(device_index);
                        for (int i = 0; i < FG_TABLE_REG_TOTAL_SIZE; i++)
                        {
                            graph_dataY[i] = pv_fc_Table_data_double[i];
                            graph_dataX[i] = i * device_nominal * 10.0f / 8.0f / FG_TABLE_REG_TOTAL_SIZE;
                            graph_dataX_power[i] = graph_dataX[i];
                            // Point power is voltage times current at the same index, and it forms
                            // the P(U) view shown when checkBox_pu is checked.
                            graph_dataY_power[i] = graph_dataX[i] * graph_dataY[i];
                        }

                        // ### MPP Point ### 
                        graph_dataX_pv_mpp_power = new double[1];
                        graph_dataY_pv_mpp_power = new double[1];
                        graph_dataX_pv_mpp_power[0] = GlobalVar.g_fg_pvTable_UMPP;
                        graph_dataY_pv_mpp_power[0] = GlobalVar.g_fg_pvTable_IMPP * GlobalVar.g_fg_pvTable_UMPP;

                        // Only PV tables show the power/current switch. checkBox_iu starts
                        // checked, so the current view is drawn first.
                        checkBox_pu.Visible = true;
                        checkBox_pu.Enabled = true;
                        checkBox_iu.Visible = true;
                        checkBox_iu.Enabled = true;


                        // ### MPP Point ### 
                        graph_dataX_pv_mpp = new double[1];
                        graph_dataY_pv_mpp = new double[1];
                        graph_dataX_pv_mpp[0] = GlobalVar.g_fg_pvTable_UMPP;
                        graph_dataY_pv_mpp[0] = GlobalVar.g_fg_pvTable_IMPP;
                    }
                    else if (graph_table_type_FC)
                    {
                        // An FC table puts current on x, scaled from nominal current, like the
                        // mode_ui XY case.
                        device_nominal = GlobalVar.mDeviceInfo.getNominalCurrent(device_index);
                        for (int i = 0; i < FG_TABLE_REG_TOTAL_SIZE; i++)
                        {
                            graph_dataY[i] = pv_fc_Table_data_double[i];
                            graph_dataX[i] = i * device_nominal * 10.0f / 8.0f / FG_TABLE_REG_TOTAL_SIZE;
                        }
                    }

                    // Titles follow mode_ui: true gives current on x and voltage on y, false the
                    // reverse. PV and FC then replace only the table name.
                    if (mode_ui)
                    {
                        title_X = GlobalVar.language_general_current;
                        title_Y = GlobalVar.language_general_voltage;
                        table_name = GlobalVar.language_fg_ui_table;
                    }
                    else
                    {
                        title_X = GlobalVar.language_general_voltage;
                        title_Y = GlobalVar.language_general_current;
                        table_name = GlobalVar.language_fg_iu_table;
                    }
                    if (graph_table_type_PV)
                    {
                        table_name = GlobalVar.language_fg_pv_table;
                    }
                    if (graph_table_type_FC)
                    {
                        table_name = GlobalVar.language_fg_fc_table;
                    }
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Graph ### graph_create_data_XY() exception!");
            }
        }

        // ### Used in MPPT 4 ###
        void graph_create_data_MPPT4_UIP()
        {
            graph_dataX = new double[FG_MPPT4_DATA_SIZE];
            graph_dataU = new double[FG_MPPT4_DATA_SIZE];
            graph_dataI = new double[FG_MPPT4_DATA_SIZE];
            graph_dataP = new double[FG_MPPT4_DATA_SIZE];
            for (int i = 0; i < FG_MPPT4_DATA_SIZE; i++)
            {
                graph_dataX[i] = i;
                graph_dataU[i] = mppt4_data_u[i];
                graph_dataI[i] = mppt4_data_i[i];
                graph_dataP[i] = mppt4_data_p[i];
            }
            title_X = GlobalVar.language_fg_index;
            title_Y = GlobalVar.language_general_voltage + " / "
                    + GlobalVar.language_general_current + " / "
                    + GlobalVar.language_general_power;
            table_name = "MPPT 4 UIP";
        }

        // ### Use in EN 50530 Test mode ###
        void graph_create_data_en_50530_UIP()
        {
            // Only the titles are set here, because the EN 50530 arrays were built in the
            // constructor.
            title_X = GlobalVar.language_fg_index;
            title_Y = GlobalVar.language_general_voltage + " / "
                    + GlobalVar.language_general_current + " / "
                    + GlobalVar.language_general_power;
            table_name = "EN 50530 UIP";
        }

        // ### Use in EN 50530 simulation ###
        void graph_create_data_en_50530_simulation_ui()
        {
            // The timer is enabled here, firing every 500 ms. Each tick redraws the chart, so the
            // current-position marker follows the global index.
            title_X = GlobalVar.language_fg_index;
            title_Y = "Umpp";
            timer_day_ui_et_now.Enabled = true;
            table_name = "EN 50530 Simulation UI";
        }

        // ### Use in EN 50530 simulation ###
        void graph_create_data_en_50530_simulation_et()
        {
            // E/T version: same timer-driven redraw, with irradiance as the left-axis title.
            title_X = GlobalVar.language_fg_index;
            title_Y = "E (W/m²)";
            timer_day_ui_et_now.Enabled = true;
            table_name = "EN 50530 Simulation ET";
        }


        // ### Execute when ViewPort changed ###
        private void winChartViewer1_ViewPortChanged(object sender, ChartDirector.WinViewPortEventArgs e)
        {
            // Update chart if necessary
            if (e.NeedUpdateChart)
                drawChart(winChartViewer1);

            // Update image map if necessary
            if (e.NeedUpdateImageMap)
                updateImageMap(winChartViewer1);
        }


        // ### Not Use ###
        void updateControls(ChartDirector.WinChartViewer viewer)
        {
        }

        // ### Draw Chart ###
        void drawChart(ChartDirector.WinChartViewer viewer)
        {

            // ### Initialize the XYChart object ###
            try
            {
                // A new 595x480 chart filled with the form's back color is built on every call.
                // Every layer and marker is created again from the current fields.
                ChartDirector.XYChart c = new ChartDirector.XYChart(595, 480, ChartDirector.Chart.CColor(BackColor));

                // The simulation modes use a narrower plot area to leave room on the right for the
                // second y axis and the extra time axis, which sits 60 pixels further out.
                int plot_width = 480;
                if (graph_en_50530_simulation_ui)
                    plot_width = 400;
                else if (graph_en_50530_simulation_et)
                    plot_width = 400;



                // ### Set the plotarea at (60, 30) and of size plot_width x 400 pixels ###
                c.setPlotArea(60, 30, plot_width, 400, 0xffffff, -1, 0xc0c0c0, 0xc0c0c0, -1);

                // ### Set clipping mode to clip the data lines to the plot area ###
                c.setClipping();

                // ### Add a legend box at the top of the plot area with horizontal layout. Use 8 pts Arial Bold font.
                ChartDirector.LegendBox legendBox = c.addLegend(450, 0, true, "Arial Bold", 8);
                // The legend is anchored by its top-right corner at (450, 0), above the plot area.
                legendBox.setAlignment(ChartDirector.Chart.TopRight);
                // ### Set the legend box background color to semi-transparent grey
                legendBox.setBackground(0x40dddddd);

                // --------------------------
                // ### Set x-axis properties ###
                // --------------------------
                c.xAxis().setTitle(title_X);
                // Simulation modes overwrite this title later with a colored version that matches
                // the series colors.
                c.yAxis().setTitle(title_Y);
                c.xAxis().setWidth(2);
                c.yAxis().setWidth(2);
                // ### Set tick density ###
                c.xAxis().setTickDensity(50, 25);
                // The tick densities are pixel spacings between major and minor ticks, so the tick
                // count changes with zoom level.
                c.yAxis().setTickDensity(50, 25);

                // This extra right-hand axis is added in every mode. Only the simulation branches
                // bind layers to it and give it a title and scale.
                ChartDirector.Axis time_axis = c.addAxis(ChartDirector.Chart.Right, 60);

                // ### For arbitrary data ###
                if (graph_table_type_arbitrary)
                {
                    // ### 20200326 for simple sequence graph ### 
                    if (graph_simple_sequence)
                    {
                        // Only one of the U/I/P series is drawn at a time, chosen by the checkbox
                        // that u_i_p_change just set.
                        if(checkBox_u.Checked)
                            c.addScatterLayer(graph_dataX_sequence_u, graph_dataY_sequence_u, table_name, ChartDirector.Chart.Cross2Shape(), 5, 0x3333ff);
                        else if(checkBox_i.Checked)
                            c.addScatterLayer(graph_dataX_sequence_i, graph_dataY_sequence_i, table_name, ChartDirector.Chart.Cross2Shape(), 5, 0x3333ff);
                        else
                            c.addScatterLayer(graph_dataX_sequence_p, graph_dataY_sequence_p, table_name, ChartDirector.Chart.Cross2Shape(), 5, 0x3333ff);
                    }
                    // ### Sin / User / Sequence ### 
                    else
                        c.addScatterLayer(graph_dataX, graph_dataY, table_name, ChartDirector.Chart.Cross2Shape(), 5, 0x3333ff);
                }
                else    // For XY graph.
                {
                    // ### DIN EN 50530 simulation U/I/time or E/T/time ###
                    if (graph_en_50530_simulation_ui)
                    {
                        ChartDirector.LineLayer layer_simulation_ui_u = null;
                        ChartDirector.LineLayer layer_simulation_ui_i = null;
                        ChartDirector.LineLayer layer_simulation_ui_time = null;

                        // The three scales are told apart by color: Umpp on the left axis (blue),
                        // Impp on yAxis2 (red), time on time_axis (green). Each axis title uses
                        // the color of its series.
                        c.yAxis().setTitle("Umpp", "Arial Bold", 10, 0x004da3);
                        c.yAxis2().setColors(ChartDirector.Chart.Transparent);
                        c.yAxis2().setLabelStyle("Arial", 10);
                        c.yAxis2().setTitle("Impp", "Arial Bold", 10, 0xc50000);
                        c.yAxis2().setTickDensity(50, 25);

                        time_axis.setColors(ChartDirector.Chart.Transparent);
                        time_axis.setLabelStyle("Arial", 10);
                        time_axis.setTitle("Time (ms)", "Arial Bold", 10, 0x00be42);
                        time_axis.setTickDensity(50, 25);

                        if (en_50530_show_simulation_ui_u)
                            layer_simulation_ui_u = c.addScatterLayer(graph_dataX, graph_en_50530_simulation_ui_u, "Umpp",
                            ChartDirector.Chart.Cross2Shape(), 5, 0x004da3);
                        if (en_50530_show_simulation_ui_i)
                            layer_simulation_ui_i = c.addScatterLayer(graph_dataX, graph_en_50530_simulation_ui_i, "Impp",
                            ChartDirector.Chart.Cross2Shape(), 5, 0xc50000);
                        if (en_50530_show_simulation_ui_time)
                            layer_simulation_ui_time = c.addScatterLayer(graph_dataX, graph_en_50530_simulation_ui_time, "Time",
                            ChartDirector.Chart.Cross2Shape(), 5, 0x00be42);

                        // ### Show current cursor on graph ###
                        if (graph_din_en_50530_day_show_current)
                        {
                            // The position marker is GlobalVar's day UI index minus 1, used both
                            // as x and as the index into each series. It is drawn with symbol
                            // shape 7 at size 10 in each series' color so it stands out from the
                            // small crosses.
                            graph_din_en_50530_day_ui_x_now = new double[1];
                            graph_din_en_50530_day_ui_umpp_now = new double[1];
                            graph_din_en_50530_day_ui_impp_now = new double[1];
                            graph_din_en_50530_day_ui_time_now = new double[1];

                            graph_din_en_50530_day_ui_x_now[0] = (GlobalVar.fg_din_en_50530_day_ui_index - 1);
                            graph_din_en_50530_day_ui_umpp_now[0] = graph_en_50530_simulation_ui_u[GlobalVar.fg_din_en_50530_day_ui_index - 1];
                            graph_din_en_50530_day_ui_impp_now[0] = graph_en_50530_simulation_ui_i[GlobalVar.fg_din_en_50530_day_ui_index - 1];
                            graph_din_en_50530_day_ui_time_now[0] = graph_en_50530_simulation_ui_time[GlobalVar.fg_din_en_50530_day_ui_index - 1];


                            ChartDirector.LineLayer layer_din_en_50530_day_ui_umpp_now = null;
                            ChartDirector.LineLayer layer_din_en_50530_day_ui_impp_now = null;
                            ChartDirector.LineLayer layer_din_en_50530_day_ui_time_now = null;
                            layer_din_en_50530_day_ui_umpp_now = c.addScatterLayer(graph_din_en_50530_day_ui_x_now, graph_din_en_50530_day_ui_umpp_now,
                                "", 7, 10, 0x004da3);
                            layer_din_en_50530_day_ui_impp_now = c.addScatterLayer(graph_din_en_50530_day_ui_x_now, graph_din_en_50530_day_ui_impp_now,
                                "", 7, 10, 0xc50000);
                            layer_din_en_50530_day_ui_time_now = c.addScatterLayer(graph_din_en_50530_day_ui_x_now, graph_din_en_50530_day_ui_time_now,
                                "", 7, 10, 0x00be42);
                            // Each marker must use the same axis as its series, or it is plotted
                            // against the wrong scale.
                            layer_din_en_50530_day_ui_impp_now.setUseYAxis2();
                            layer_din_en_50530_day_ui_time_now.setUseYAxis(time_axis);

                        }

                        // Moves the Impp and Time layers off the left axis onto their own axes.
                        layer_simulation_ui_i.setUseYAxis2();
                        layer_simulation_ui_time.setUseYAxis(time_axis);

                        // Set the axes to fixed scale
                        viewer.setFullRange("x", 0, en_50530_simulation_ui_data_size);

                        // Fixed time scale from 0 to 1.5 times the largest time, with a step of
                        // one tenth of that maximum. For example, a maximum of 200 ms gives 0..300
                        // with ticks every 20.
                        time_axis.setLinearScale(0, graph_en_50530_simulation_day_ui_time_max * 1.5, graph_en_50530_simulation_day_ui_time_max / 10);
                    }
                    else if (graph_en_50530_simulation_et)
                    {
                        ChartDirector.LineLayer layer_simulation_et_e = null;
                        ChartDirector.LineLayer layer_simulation_et_t = null;
                        ChartDirector.LineLayer layer_simulation_et_time = null;

                        // E/T layout: irradiance on the left axis, temperature on yAxis2 and time
                        // on time_axis, using the same colors as the U/I layout.
                        c.yAxis().setTitle("E (W/m²)", "Arial Bold", 10, 0x004da3);
                        c.yAxis2().setColors(ChartDirector.Chart.Transparent);
                        c.yAxis2().setLabelStyle("Arial", 10);
                        c.yAxis2().setTitle("T (°C)", "Arial Bold", 10, 0xc50000);
                        c.yAxis2().setTickDensity(50, 25);

                        time_axis.setColors(ChartDirector.Chart.Transparent);
                        time_axis.setLabelStyle("Arial", 10);
                        time_axis.setTitle("Time (ms)", "Arial Bold", 10, 0x00be42);
                        time_axis.setTickDensity(50, 25);

                        if (en_50530_show_simulation_et_e)
                            layer_simulation_et_e = c.addScatterLayer(graph_dataX, graph_en_50530_simulation_et_e, "E",
                            ChartDirector.Chart.Cross2Shape(), 5, 0x004da3);
                        if (en_50530_show_simulation_et_t)
                            layer_simulation_et_t = c.addScatterLayer(graph_dataX, graph_en_50530_simulation_et_t, "T",
                            ChartDirector.Chart.Cross2Shape(), 5, 0xc50000);
                        if (en_50530_show_simulation_et_time)
                            layer_simulation_et_time = c.addScatterLayer(graph_dataX, graph_en_50530_simulation_et_time, "Time",
                            ChartDirector.Chart.Cross2Shape(), 5, 0x00be42);

                        // ### Show current cursor on graph ###
                        if (graph_din_en_50530_day_show_current)
                        {
                            graph_din_en_50530_day_et_x_now = new double[1];
                            graph_din_en_50530_day_et_e_now = new double[1];
                            graph_din_en_50530_day_et_t_now = new double[1];
                            graph_din_en_50530_day_et_time_now = new double[1];

                            // The marker index comes from GlobalVar's day ET index minus 1, the
                            // same way as in the U/I branch.
                            graph_din_en_50530_day_et_x_now[0] = GlobalVar.fg_din_en_50530_day_et_index - 1;
                            graph_din_en_50530_day_et_e_now[0] = graph_en_50530_simulation_et_e[GlobalVar.fg_din_en_50530_day_et_index - 1];
                            graph_din_en_50530_day_et_t_now[0] = graph_en_50530_simulation_et_t[GlobalVar.fg_din_en_50530_day_et_index - 1];
                            graph_din_en_50530_day_et_time_now[0] = graph_en_50530_simulation_et_time[GlobalVar.fg_din_en_50530_day_et_index - 1];


                            ChartDirector.LineLayer layer_din_en_50530_day_et_e_now = null;
                            ChartDirector.LineLayer layer_din_en_50530_day_et_t_now = null;
                            ChartDirector.LineLayer layer_din_en_50530_day_et_time_now = null;
                            layer_din_en_50530_day_et_e_now = c.addScatterLayer(graph_din_en_50530_day_et_x_now, graph_din_en_50530_day_et_e_now,
                                "", 7, 10, 0x004da3);
                            layer_din_en_50530_day_et_t_now = c.addScatterLayer(graph_din_en_50530_day_et_x_now, graph_din_en_50530_day_et_t_now,
                                "", 7, 10, 0xc50000); ;
                            layer_din_en_50530_day_et_time_now = c.addScatterLayer(graph_din_en_50530_day_et_x_now, graph_din_en_50530_day_et_time_now,
                                "", 7, 10, 0x00be42);
                            // The temperature and time markers follow their series onto yAxis2 and
                            // time_axis.
                            layer_din_en_50530_day_et_t_now.setUseYAxis2();
                            layer_din_en_50530_day_et_time_now.setUseYAxis(time_axis);
                        }

                        layer_simulation_et_t.setUseYAxis2();
                        layer_simulation_et_time.setUseYAxis(time_axis);

                        // Set the axes to fixed scale
                        viewer.setFullRange("x", 0, en_50530_simulation_et_data_size);

                        // Same 1.5-times-maximum time scale, based on the E/T day's largest time.
                        time_axis.setLinearScale(0, graph_en_50530_simulation_day_et_time_max * 1.5, graph_en_50530_simulation_day_et_time_max / 10);
                    }
                    else if (graph_en_50530)
                    {
                        if (en_50530_show_Uist)
                            c.addScatterLayer(graph_dataX, graph_en_50530_dataU, "EN 50530 U",
                                ChartDirector.Chart.Cross2Shape(), 5, 0x3333ff);
                        if (en_50530_show_Iist)
                            c.addScatterLayer(graph_dataX, graph_en_50530_dataI, "EN 50530 I",
                                ChartDirector.Chart.Cross2Shape(), 5, 0xff3333);
                        if (en_50530_show_Pist)
                            c.addScatterLayer(graph_dataX, graph_en_50530_dataP, "EN 50530 P",
                                ChartDirector.Chart.Cross2Shape(), 5, 0x33ff33);
                        if (en_50530_show_Umpp)
                            c.addScatterLayer(graph_dataX, graph_en_50530_dataUmpp, "EN 50530 Umpp",
                                ChartDirector.Chart.Cross2Shape(), 5, 0x3333ff);
                        if (en_50530_show_Impp)
                            c.addScatterLayer(graph_dataX, graph_en_50530_dataImpp, "EN 50530 Impp",
                                ChartDirector.Chart.Cross2Shape(), 5, 0xff3333);
                        if (en_50530_show_Pmpp)
                            c.addScatterLayer(graph_dataX, graph_en_50530_dataPmpp, "EN 50530 Pmpp",
                                ChartDirector.Chart.Cross2Shape(), 5, 0x33ff33);

                        // Set the axes to fixed scale
                        viewer.setFullRange("x", 0, en_50530_data_size);
                    }
                    // ### 20200212 from MPPT 4 showing u / i / p in the same time ###
                    else if (graph_mppt4)
                    {
                        // All three MPPT 4 series are always drawn, and they share the left y
                        // axis.
                        c.addScatterLayer(graph_dataX, graph_dataU, "MPPT 4 U",
                            ChartDirector.Chart.Cross2Shape(), 5, 0x3333ff);
                        c.addScatterLayer(graph_dataX, graph_dataI, "MPPT 4 I",
                            ChartDirector.Chart.Cross2Shape(), 5, 0xff3333);
                        c.addScatterLayer(graph_dataX, graph_dataP, "MPPT 4 P",
                            ChartDirector.Chart.Cross2Shape(), 5, 0x33ff33);

                        // Set the axes to fixed scale
                        viewer.setFullRange("x", 0, FG_MPPT4_DATA_SIZE);
                    }
                    else
                    {
                        // The PV power/current switch picks which x/y pair is drawn. The MPP
                        // marker is added only for PV tables, using the matching power or current
                        // point.
                        if (pv_draw_power)  // PowerChart
                        {
                            if (graph_table_type_PV)
                                c.addScatterLayer(graph_dataX_pv_mpp_power, graph_dataY_pv_mpp_power, "MPP",
                                    7, 11, 0xff3333);
                            c.addScatterLayer(graph_dataX_power, graph_dataY_power, table_name,
                                ChartDirector.Chart.Cross2Shape(), 5, 0x3333ff);
                        }
                        else
                        {
                            if (graph_table_type_PV)
                                c.addScatterLayer(graph_dataX_pv_mpp, graph_dataY_pv_mpp, "MPP",
                                    7, 11, 0xff3333);
                            c.addScatterLayer(graph_dataX, graph_dataY, table_name,
                                ChartDirector.Chart.Cross2Shape(), 5, 0x3333ff);
                        }
                    }
                }

                // Both axes follow the viewer's viewport, so zoom and scroll become axis ranges.
                // Modes that set no full range take it from the data on the first sync.
                viewer.syncLinearAxisWithViewPort("x", c.xAxis());
                viewer.syncLinearAxisWithViewPort("y", c.yAxis());

                // A redraw that does not come from mouse movement (zoom, scroll, timer tick,
                // checkbox) paints the crosshair again if the mouse is over the plot. Without this
                // the new chart would replace it with a blank dynamic layer.
                if (!viewer.IsInMouseMoveEvent && viewer.IsMouseOnPlotArea)
                {
                    crossHair(c, viewer.PlotAreaMouseX, viewer.PlotAreaMouseY);
                }

                // Set the chart image to the WinChartViewer
                viewer.Chart = c;
            }
            catch
            {
                // An exception skips the assignment to viewer.Chart, so the previous chart stays
                // on screen and the error goes only to debug output.
                System.Diagnostics.Debug.WriteLine("### Graph ### drawChart() exception!");
            }
        }


        /// <summary>
        /// Builds the tooltip image map only while none exists. The tooltip text follows the same
        /// mode order as drawChart: arbitrary sequence by U/I/P checkbox, arbitrary sine by
        /// mode_ui, MPPT 4 or EN 50530 by index, otherwise the table orientation.
        /// </summary>
        void updateImageMap(ChartDirector.WinChartViewer viewer)
        {
            try
            {
                // Include tool tip for the chart
                if (viewer.ImageMap == null)
                {
                    // ### 20200212 change simple graph ### 
                    if (graph_table_type_arbitrary)
                    {
                        // ### 20200326 for simple sequence graph ### 
                        if (graph_simple_sequence)
                        {
                            if(checkBox_u.Checked)
                                viewer.ImageMap = viewer.Chart.getHTMLImageMap("clickable", "",
                                    "title='[{dataSetName}] ms = {x}, Voltage = {value}'");
                            else if(checkBox_i.Checked)
                                viewer.ImageMap = viewer.Chart.getHTMLImageMap("clickable", "",
                                    "title='[{dataSetName}] ms = {x}, Current = {value}'");
                            else
                                viewer.ImageMap = viewer.Chart.getHTMLImageMap("clickable", "",
                                    "title='[{dataSetName}] ms = {x}, Power = {value}'");
                        }
                        // ### SIN / USer / Sequence ###
                        else
                        {

                            if (mode_ui)
                                viewer.ImageMap = viewer.Chart.getHTMLImageMap("clickable", "",
                                    "title='[{dataSetName}] ms = {x}, Voltage = {value}'");
                            else
                                viewer.ImageMap = viewer.Chart.getHTMLImageMap("clickable", "",
                                    "title='[{dataSetName}] ms = {x}, Current = {value}'");
                        }
                    }
                    else
                    {// ### 20200212 from MPPT 4 ###
                        // These two modes plot values against a sample index, so the tooltip shows
                        // Index instead of a physical x quantity.
                        if (graph_mppt4 || graph_en_50530)
                        {
                            viewer.ImageMap = viewer.Chart.getHTMLImageMap("clickable", "",
                                "title='[{dataSetName}] Index = {x}, Value = {value}'");
                        }
                        else
                        {
                            // Modes not matched above (tables and both simulation modes) use
                            // mode_ui and pv_draw_power to label x and y.
                            if (mode_ui)
                                viewer.ImageMap = viewer.Chart.getHTMLImageMap("clickable", "",
                                    "title='[{dataSetName}] Current = {x}, Voltage = {value}'");
                            else
                            {
                                // ### 20200212 change PV graph show mode : power / current ###
                                if (pv_draw_power)
                                    viewer.ImageMap = viewer.Chart.getHTMLImageMap("clickable", "",
                                        "title='[{dataSetName}] Voltage = {x}, Power = {value}'");
                                else
                                    viewer.ImageMap = viewer.Chart.getHTMLImageMap("clickable", "",
                                        "title='[{dataSetName}] Voltage = {x}, Current = {value}'");
                            }
                        }
                    }
                }
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Graph ### updateImageMap() exception!");
            }
        }

        private void winChartViewer1_ClickHotSpot(object sender, ChartDirector.WinHotSpotEventArgs e)
        {
        }


        // ### View Mouse Usage Radio Button ### 
        private void pointerPB_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for the button being unchecked as well as the one being
            // checked. The Checked test lets only the newly selected button set the mouse mode.
            if (((RadioButton)sender).Checked)
                winChartViewer1.MouseUsage = ChartDirector.WinChartMouseUsage.ScrollOnDrag;
        }

        private void zoomInPB_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
                winChartViewer1.MouseUsage = ChartDirector.WinChartMouseUsage.ZoomIn;
        }


        private void zoomOutPB_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
                winChartViewer1.MouseUsage = ChartDirector.WinChartMouseUsage.ZoomOut;
        }


        // ### Save chart ### 
        private void savePB_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.SaveFileDialog fileDlg = new System.Windows.Forms.SaveFileDialog();
            fileDlg.Filter = "PNG (*.png)|*.png|JPG (*.jpg)|*.jpg|GIF (*.gif)|*.gif|BMP (*.bmp)|*.bmp|"
                + "SVG (*.svg)|*.svg|PDF (*.pdf)|*.pdf";
            fileDlg.FileName = "chartdirector_demo";
            if (fileDlg.ShowDialog() != DialogResult.OK)
                return;
            if (winChartViewer1.Chart != null)
                winChartViewer1.Chart.makeChart(fileDlg.FileName);
        }


        // ### Mouse move on plot area action ###
        private void winChartViewer1_MouseMovePlotArea(object sender, MouseEventArgs e)
        {
            // sender is the chart viewer, because only winChartViewer1 is wired to this handler.
            ChartDirector.WinChartViewer viewer = (ChartDirector.WinChartViewer)sender;

            // Draws on the dynamic layer of the chart already shown, so moving the mouse never
            // rebuilds the chart. updateDisplay then repaints the viewer.
            crossHair((ChartDirector.XYChart)viewer.Chart, viewer.PlotAreaMouseX, viewer.PlotAreaMouseY);
            viewer.updateDisplay();

            // Clears the crosshair's dynamic layer when the mouse leaves the plot area.
            viewer.removeDynamicLayer("MouseLeavePlotArea");

            // ### Update Image Map ###
            if (!viewer.IsMouseDragging)
                updateImageMap(viewer);
        }


        // ### Cross hair when mouse move ###
        void crossHair(ChartDirector.XYChart c, int mouseX, int mouseY)
        {
            // Draws dashed lines through the mouse point across the whole plot area. It adds two
            // value labels: the left y axis value beside the left edge and the x value below the
            // bottom edge, both in P4 format.
            try
            {
                ChartDirector.DrawArea d = c.initDynamicLayer();
                ChartDirector.PlotArea plotArea = c.getPlotArea();
                d.vline(plotArea.getTopY(), plotArea.getBottomY(), mouseX, d.dashLineColor(0x000000, 0x0101));
                d.hline(plotArea.getLeftX(), plotArea.getRightX(), mouseY, d.dashLineColor(0x000000, 0x0101));
                string ylabel = "<*block,bgColor=FFFFDD,margin=3,edgeColor=000000*>" + c.formatValue(
                    c.getYValue(mouseY, c.yAxis()), "{value|P4}") + "<*/*>";
                ChartDirector.TTFText t = d.text(ylabel, "Arial Bold", 8);
                t.draw(plotArea.getLeftX() - 5, mouseY, 0x000000, ChartDirector.Chart.Right);
                string xlabel = "<*block,bgColor=FFFFDD,margin=3,edgeColor=000000*>" + c.formatValue(
                    c.getXValue(mouseX), "{value|P4}") + "<*/*>";
                t = d.text(xlabel, "Arial Bold", 8);
                t.draw(mouseX, plotArea.getBottomY() + 5, 0x000000, ChartDirector.Chart.Top);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Graph ### crossHair() exception!");
            }
        }


        // ### Graph show power or current ###
        private void checkBox_pu_CheckedChanged(object sender, EventArgs e)
        {
            // Each box keeps the other set to its opposite. Changing the other box in code fires
            // that box's handler, which sets this box to the value it already has, so no further
            // event follows. As a result pu_iu_change runs twice per click.
            checkBox_iu.Checked = !checkBox_pu.Checked;
            pu_iu_change();
        }

        private void checkBox_iu_CheckedChanged(object sender, EventArgs e)
        {
            checkBox_pu.Checked = !checkBox_iu.Checked;
            pu_iu_change();
        }

        // ### Graph show power or current(IU Chart) ###
        void pu_iu_change()
        {
            // Switches the PV view between power and current. The title and the series that
            // drawChart picks both follow checkBox_pu.
            try
            {
                if (checkBox_pu.Checked)
                {
                    // ### Set PowerChart ###
                    pv_draw_power = true;
                    title_Y = GlobalVar.language_general_power;
                }
                else
                {
                    // ### Set IUChart ###
                    pv_draw_power = false;
                    title_Y = GlobalVar.language_general_current;
                }
                // Resets the horizontal view to full width and clears the y full range before
                // redrawing, so the y scale is fitted again to the newly chosen series.
                winChartViewer1.ViewPortLeft = 0;
                winChartViewer1.ViewPortWidth = 1;
                winChartViewer1.setFullRange("y", 0, 0);
                drawChart(winChartViewer1);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Graph ### pu_iu_change() exception!");
            }
        }


        // ### change U/I/P graph index ###
        private void checkBox_u_Click(object sender, EventArgs e)
        {
            // Click toggles Checked before this runs, so forcing the clicked box back to checked
            // keeps one box selected, like radio buttons. Setting Checked in code raises no Click,
            // so the three handlers never call each other.
            checkBox_u.Checked = true;
            checkBox_i.Checked = false;
            checkBox_p.Checked = false;
            u_i_p_change();
        }

        private void checkBox_i_Click(object sender, EventArgs e)
        {
            checkBox_u.Checked = false;
            checkBox_i.Checked = true;
            checkBox_p.Checked = false;
            u_i_p_change();
        }

        private void checkBox_p_Click(object sender, EventArgs e)
        {
            checkBox_u.Checked = false;
            checkBox_i.Checked = false;
            checkBox_p.Checked = true;
            u_i_p_change();
        }

        /// <summary>
        /// drawChart and updateImageMap choose the series and tooltip from the same checkbox state,
        /// so only the title needs to be set here before the view reset and redraw.
        /// </summary>
        void u_i_p_change()
        {
            try
            {
                if (checkBox_u.Checked)
                {
                    title_Y = GlobalVar.language_general_voltage;
                }
                else if (checkBox_i.Checked)
                {
                    title_Y = GlobalVar.language_general_current;
                }
                else
                {
                    title_Y = GlobalVar.language_general_power;
                }
                winChartViewer1.ViewPortLeft = 0;
                winChartViewer1.ViewPortWidth = 1;
                winChartViewer1.setFullRange("y", 0, 0);
                drawChart(winChartViewer1);
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Graph ### u_i_p_change() exception!");
            }
        }


        // ### Check Box status change ###
        private void checkBox_Uist_CheckedChanged(object sender, EventArgs e)
        {
            // Each EN 50530 checkbox copies its state into its show flag, then redraws directly
            // without changing zoom or scroll.
            en_50530_show_Uist = checkBox_Uist.Checked;
            drawChart(winChartViewer1);
        }

        private void checkBox_Iist_CheckedChanged(object sender, EventArgs e)
        {
            en_50530_show_Iist = checkBox_Iist.Checked;
            drawChart(winChartViewer1);
        }

        private void checkBox_Pist_CheckedChanged(object sender, EventArgs e)
        {
            en_50530_show_Pist = checkBox_Pist.Checked;
            drawChart(winChartViewer1);
        }

        private void checkBox_Umpp_CheckedChanged(object sender, EventArgs e)
        {
            en_50530_show_Umpp = checkBox_Umpp.Checked;
            drawChart(winChartViewer1);
        }

        private void checkBox_Impp_CheckedChanged(object sender, EventArgs e)
        {
            en_50530_show_Impp = checkBox_Impp.Checked;
            drawChart(winChartViewer1);
        }

        private void checkBox_Pmpp_CheckedChanged(object sender, EventArgs e)
        {
            en_50530_show_Pmpp = checkBox_Pmpp.Checked;
            drawChart(winChartViewer1);
        }

        private void timer_day_ui_et_now_Tick(object sender, EventArgs e)
        {
            // Runs only in the two simulation modes, where Load enables it. Each tick rebuilds the
            // chart so the current-position marker tracks the global index every 500 ms.
            drawChart(winChartViewer1);
        }

    }
}
