/*
 * Keeps the state and settings of a battery simulation window: its designer controls, three native
 * simulation entry points, and fields holding the default battery, cutoff and logging parameters.
 * Loading a settings file runs in a fixed order: read the file, check that the dongle permits the
 * configured battery type, then refresh the display and the device settings. Saving writes an
 * INI-style text file with a battery section and a logging section, and records that file's path
 * in cmd.ini so it can be found again. The shared global config path links load, save and the
 * cmd.ini record, and is changed only after a file is chosen and, when loading, only after it
 * reads and passes the dongle check.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Security.Permissions;
using System.ComponentModel;
using System.Threading;

using Infralution.Localization;

namespace Battery_Simulator
{
    public partial class Battery_Simulator : System.Windows.Forms.Form
    {
        private Stopwatch battery_simu_stopWatch;
        /// <summary>
        /// Equals the number of entries in DotsArray. counter starts at 2, the last valid index of
        /// that array.
        /// </summary>
        private const ushort counter_max = 3;
        /// <summary>
        /// These strings match the names of the three TabPage fields below. Code that looks up
        /// pages by name needs them to stay equal to those control names.
        /// </summary>
        private const string tabPage_name_battery_simu = "tabPage_battery_simu";
        private const string tabPage_name_device = "tabPage_device";
        private const string tabPage_name_logging = "tabPage_logging";
        private INIHelper iniReader_device;
        private INIHelper iniReader_ini;
        private INIHelper iniReader_config;
        private Settings mSettings;

        #region Controls
        private System.Windows.Forms.PictureBox pictureBox_battery_simu_graph;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Label labSpec;
        private System.Windows.Forms.Label labDevice;
        private System.Windows.Forms.Panel panel_status;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label_MS_Mode;
        private System.Windows.Forms.Label label_OP_Mode;
        private System.Windows.Forms.Label label_Error;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label_Access;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label_Mode;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.PictureBox pictureBox_on_green;
        private System.Windows.Forms.PictureBox pictureBox_off_red;
        private System.Windows.Forms.Button button_OnOff;
        private System.Windows.Forms.Button button_remote;
        private System.Windows.Forms.Label label_battery_simu_state;
        private System.Windows.Forms.SaveFileDialog saveFileDialog_arbitrary;
        private System.Windows.Forms.OpenFileDialog openFileDialog_arbitrary;
        private System.Windows.Forms.Label label_battery_simu_graph;
        private System.Windows.Forms.Panel panel18;
        private System.Windows.Forms.Button button_battery_simu_load_config;
        private System.Windows.Forms.Button button_battery_simu_save_config;
        private System.Windows.Forms.CheckBox checkBox_battery_simu_load_config;
        private System.Windows.Forms.Panel panel_set_actual_psb;
        private System.Windows.Forms.Panel panel_power_psb;
        private System.Windows.Forms.Label label_W_actual_psb;
        private System.Windows.Forms.Label labActualPower_psb;
        private System.Windows.Forms.Panel panel_current_psb;
        private System.Windows.Forms.Label label_A_actual_psb;
        private System.Windows.Forms.Label labActualCurrent_psb;
        private System.Windows.Forms.Panel panel_voltage_psb;
        private System.Windows.Forms.Label label_V_actual_psb;
        private System.Windows.Forms.Label labActualVoltage_psb;
        private System.Windows.Forms.Label label_voltage_psb;
        private System.Windows.Forms.Label label_current_psb;
        private System.Windows.Forms.Label label_power_psb;
        private System.Windows.Forms.MenuStrip menuStrip_battery;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configurationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.Panel panel_header;
        private System.Windows.Forms.Label label_battery_simu_stop;
        private System.Windows.Forms.PictureBox pictureBox_battery_simu_stop;
        private System.Windows.Forms.Label label_battery_simu_start;
        private System.Windows.Forms.PictureBox pictureBox_battery_simu_start;
        private System.Windows.Forms.Button button_battery_simu_init;
        private System.Windows.Forms.Label label_battery_simu_type;
        private System.Windows.Forms.Label label_battery_simu_parallel;
        private System.Windows.Forms.Label label_battery_simu_series;
        private System.Windows.Forms.Label label_battery_simu_ambient_temp;
        private System.Windows.Forms.Label label_battery_simu_ambient_temp_unit;
        private System.Windows.Forms.TextBox textBox_battery_simu_ambient_temp;
        private System.Windows.Forms.Label label_battery_simu_initial_temp;
        private System.Windows.Forms.Label label_battery_simu_initial_temp_unit;
        private System.Windows.Forms.TextBox textBox_battery_simu_initial_temp;
        private System.Windows.Forms.Label label_battery_simu_time;
        private System.Windows.Forms.Label label_battery_simu_time_unit;
        private System.Windows.Forms.TextBox textBox_battery_simu_time;
        private System.Windows.Forms.TabControl tabControl_battery_simu;
        private System.Windows.Forms.TabPage tabPage_battery_simu;
        private System.Windows.Forms.TabPage tabPage_logging;
        private System.Windows.Forms.Label label_log_mili_sec;
        private System.Windows.Forms.NumericUpDown numericUpDown_ms;
        private System.Windows.Forms.Label label_log_sec;
        private System.Windows.Forms.NumericUpDown numericUpDown_sec;
        private System.Windows.Forms.Label label_log_minute;
        private System.Windows.Forms.NumericUpDown numericUpDown_min;
        private System.Windows.Forms.CheckBox checkBox_stop_log_on_error;
        private System.Windows.Forms.Label label_log_hour;
        private System.Windows.Forms.Label label_log_interval;
        private System.Windows.Forms.NumericUpDown numericUpDown_hour;
        private System.Windows.Forms.Button button_log_new;
        private System.Windows.Forms.Button button_view_log;
        private System.Windows.Forms.Label label_log_file_name;
        private System.Windows.Forms.Label label_log_file_name_title;
        private System.Windows.Forms.GroupBox groupBox_file_action;
        private System.Windows.Forms.CheckBox checkBox_log_overW;
        private System.Windows.Forms.CheckBox checkBox_log_attach;
        private System.Windows.Forms.Button button_start_log;
        private System.Windows.Forms.Timer timer_logging;
        private System.Windows.Forms.ProgressBar progressBar_battery_simu_current_soc;
        private System.Windows.Forms.Label label_battery_simu_internal_resistance_unit;
        private System.Windows.Forms.TextBox textBox_battery_simu_internal_resistance;
        private CultureManager _cultureManager;
        private System.Windows.Forms.Label label_battery_simu_current_soc_percent_number;
        private System.Windows.Forms.Label label_battery_simu_initial_soc;
        private System.Windows.Forms.Label label_battery_simu_cutoff_higher_unit;
        private System.Windows.Forms.TextBox textBox_battery_simu_cutoff_upper;
        private System.Windows.Forms.Label label_battery_simu_cutoff_lower_unit;
        private System.Windows.Forms.TextBox textBox_battery_simu_cutoff_lower;
        private System.Windows.Forms.GroupBox groupBox_start_stop;
        private System.Windows.Forms.Label label_log_interval_sep3;
        private System.Windows.Forms.Label label_log_interval_sep2;
        private System.Windows.Forms.Label label_log_interval_sep1;
        private System.Windows.Forms.Label label_battery_simu_capacity;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label_W_preset_psb;
        private System.Windows.Forms.Label label_W_sink_psb;
        private System.Windows.Forms.NumericUpDown numericUpDown_preset_power_psb_source;
        private System.Windows.Forms.NumericUpDown numericUpDown_preset_power_psb_sink;
        private System.Windows.Forms.Label label_set_power_source;
        private System.Windows.Forms.Label label_set_power_sink;
        private System.Windows.Forms.Label label_preset_power_psb;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label_set_current_source;
        private System.Windows.Forms.Label label_set_current_sink;
        private System.Windows.Forms.Label label_A_preset_psb;
        private System.Windows.Forms.Label label_A_sink_psb;
        private System.Windows.Forms.NumericUpDown numericUpDown_preset_current_psb_source;
        private System.Windows.Forms.NumericUpDown numericUpDown_preset_current_psb_sink;
        private System.Windows.Forms.Label label_preset_current_psb;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_V_preset_psb;
        private System.Windows.Forms.NumericUpDown numericUpDown_preset_voltage_psb;
        private System.Windows.Forms.Label label_preset_voltage_psb;
        private System.Windows.Forms.CheckBox checkBox_battery_simu_cutoff_upper;
        private System.Windows.Forms.CheckBox checkBox_battery_simu_cutoff_lower;
        private System.Windows.Forms.Label label_battery_simu_cutoff_current_unit;
        private System.Windows.Forms.TextBox textBox_battery_simu_cutoff_current;
        private System.Windows.Forms.CheckBox checkBox_battery_simu_cutoff_current;
        private System.Windows.Forms.GroupBox groupBox_cutoff;
        private System.Windows.Forms.GroupBox groupBox_simulation_parameter;
        private System.Windows.Forms.GroupBox groupBox_initial_charging_state;
        private System.Windows.Forms.GroupBox groupBox_battery_layout;
        private System.Windows.Forms.TabPage tabPage_device;
        private System.Windows.Forms.ComboBox comboBox_battery_simu_type;
        private System.Windows.Forms.CheckBox checkBox_battery_simu_internal_resistance;
        private System.Windows.Forms.Label label_battery_simu_dll_internal_resistance_unit;
        private System.Windows.Forms.Label label_battery_simu_dll_temperature_unit;
        private System.Windows.Forms.Label label_battery_simu_dll_internal_resistance_value;
        private System.Windows.Forms.Label label_battery_simu_dll_internal_resistance;
        private System.Windows.Forms.Label label_battery_simu_dll_temperature_value;
        private System.Windows.Forms.Label label_battery_simu_dll_temperature;
        private System.Windows.Forms.Label label_battery_simu_capacity_unit;
        private System.Windows.Forms.Label label_battery_simu_initial_soc_unit;
        private System.Windows.Forms.TextBox textBox_user_current;
        private System.Windows.Forms.CheckBox checkBox_user_current;
        private System.Windows.Forms.Button button_update;
        private System.Windows.Forms.Button button_settings;
        private System.Windows.Forms.Label label_logging;
        private System.Windows.Forms.TextBox textBox_battery_simu_initial_capacity;
        private System.Windows.Forms.TextBox textBox_battery_simu_initial_soc;
        private System.Windows.Forms.SaveFileDialog saveFileDialog_config;
        private System.Windows.Forms.OpenFileDialog openFileDialog_config;
        private System.Windows.Forms.TextBox textBox_battery_simu_parallels;
        private System.Windows.Forms.TextBox textBox_battery_simu_series;
        private System.Windows.Forms.Button button_refresh;
        #endregion Controls

        #region Native simulation library
        /// <summary>
        /// The return value is marshaled as a one-byte bool (I1) and not as the default four-byte
        /// Win32 BOOL, so the native function must return a single byte. data is passed by
        /// reference, so the native side can write into the caller's struct. results is passed as a
        /// pointer to its first element, so the caller must allocate the array at the size the
        /// native side writes.
        /// </summary>
        [DllImport("fendarex.dll", EntryPoint = "battery_simulation_calculate", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool battery_simulation_calculate(bool init, ref data_t data, [MarshalAs(UnmanagedType.LPArray)] double[] results);

        /// <summary>
        /// Takes no arguments and returns a one-byte bool under the cdecl convention, the same as
        /// the other entry points.
        /// </summary>
        [DllImport("fendarex.dll", EntryPoint = "battery_simulation_dongle", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool battery_simulation_dongle();

        /// <summary>
        /// Returns a plain 32-bit integer (I4), not a bool.
        /// </summary>
        [DllImport("fendarex.dll", EntryPoint = "battery_available_types", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        public static extern int battery_available_types();
        #endregion Native simulation library

        /// <summary>
        /// 255 is outside the cases 0, 1 and 2 handled by
        /// battery_simu_does_dongle_user_battery_type. Until this field is set, that check falls to
        /// its default branch and reports the battery type as unsupported.
        /// </summary>
        private int battery_simu_dongle_support_battery_type = 255;
        /// <summary>
        /// Any value other than 1 or 2 leaves the capacity bounds in
        /// battery_simu_check_config_input at zero. The capacity check then rejects it, so 255
        /// never passes validation.
        /// </summary>
        private int battery_simu_battery_type = 255;
        private int battery_simu_series_number = 1;
        private int battery_simu_parallel_number = 1;
        private bool battery_simu_capacity_enable = false;
        /// <summary>
        /// Worked check: 40000 lies inside both the type 1 range (20000 to 80000) and the type 2
        /// range (35000 to 140000), so this default passes for either type.
        /// </summary>
        private float battery_simu_capacity = 40000f;
        private float battery_simu_initial_temp = 23f;
        private float battery_simu_ambient_temp = 23f;
        private int battery_simu_time = 100;
        private bool battery_simu_internal_resistance_enable = false;
        /// <summary>
        /// 1000 is exactly the lowest value battery_simu_check_config_input accepts; a smaller
        /// value fails.
        /// </summary>
        private float battery_simu_internal_resistance = 1000f;
        private bool battery_simu_cutoff_current_enable = true;
        private bool battery_simu_cutoff_lower_enable = true;
        private bool battery_simu_cutoff_upper_enable = true;
        private float battery_simu_cutoff_current = 0f;
        /// <summary>
        /// Together with the 4.2 upper cutoff below, this equals the type 1 limits in
        /// battery_simu_check_config_input. These defaults pass for type 1 but fail the lower-limit
        /// check for type 2, which requires at least 10.5.
        /// </summary>
        private float battery_simu_cutoff_lower = 2.75f;
        private float battery_simu_cutoff_upper = 4.2f;
        private float battery_simu_charge_current_max = 80f;
        private float battery_simu_discharge_current_max = 200f;
        private bool battery_simu_init_ok = false;
        private bool battery_simu_license_ok = false;
        /// <summary>
        /// This is the state of charge written to the config file and range-checked to 0 through
        /// 100. The _from_dll fields below are kept apart from the values set by the user.
        /// </summary>
        private float battery_simu_soc = 100f;
        private float battery_simu_soc_from_dll = 100f;
        private float battery_simu_voltage_from_dll = 0f;
        private float battery_simu_temperature_from_dll = 0f;
        private float battery_simu_internal_resistance_from_dll = 0f;
        private bool battery_simu_user_current_enable = false;
        private float battery_simu_user_current = 0f;
        private bool battery_simu_charging = true;
        private int device_index = 0;
        private bool battery_simu_resistance_support = false;
        private bool battery_simu_master_slave_adv_support = false;
        private bool battery_simu_op_mode_previous = false;
        private ushort counter = 2;
        private string[] DotsArray = new string[] { ".", "..", "..." };
        private float battery_simu_nominal_voltage = 0f;
        private float battery_simu_nominal_current = 0f;
        private float battery_simu_nominal_power = 0f;
        private bool battery_simu_is_running = false;
        private bool battery_simu_is_running_previous = false;
        private float battery_simu_nominal_voltage_102 = 0f;
        private float battery_simu_nominal_current_102 = 0f;
        private float battery_simu_nominal_power_102 = 0f;
        /// <summary>
        /// battery_simu_check_config_input compares the cutoff current against this field. While it
        /// stays at its default of 0, a cutoff current of 0 passes, but any positive cutoff current
        /// is rejected.
        /// </summary>
        private float battery_simu_nominal_current_110 = 0f;
        private float battery_simu_nominal_power_110 = 0f;
        private bool battery_simu_psb_negative_support = true;
        private GlobalVar.BatterySimuFeatureType battery_simu_feature_type = GlobalVar.BatterySimuFeatureType.Battery_Simu;
        private string logging_file_name = "";
        /// <summary>
        /// The four parts below (0 h, 0 min, 0 s, 500 ms) describe the same 500 ms default. The
        /// config writer stores only the four parts, joined back into one millisecond total.
        /// </summary>
        private int logging_interval = 500;
        private bool logging_file_overwrite = true;
        private bool logging_stop_on_error = true;
        private int logging_interval_hour = 0;
        private int logging_interval_min = 0;
        private int logging_interval_sec = 0;
        private int logging_interval_ms = 500;
        private string ini_file_name = "";
        private bool device_already_open_by_other_interface = false;
        private bool timer1_first_tick = true;
        private bool battery_simu_op_mode = false;
        private bool battery_simu_remote_on = false;
        private bool battery_simu_remote_on_previous = false;
        private uint battery_simu_device_state = 0;
        private uint battery_simu_device_state_previous = 0;
        private GlobalVar.Up_Down_Event_Type battery_simu_numeric_event_type = GlobalVar.Up_Down_Event_Type.Click_Up;
        private int battery_simu_numeric_caret_position = 0;
        private decimal battery_simu_numeric_next_value = 0m;
        private bool battery_simu_numeric_value_change_busy = false;
        private bool battery_simu_ms_enable = false;
        private bool battery_simu_ms_enable_previous = false;
        private bool battery_simu_ms_mode = false;
        private bool battery_simu_ms_mode_previous = false;
        private bool german_decimal_local = true;
        private string wrong_dot_local = "";
        private string right_dot_local = "";
        /// <summary>
        /// Holds the result of the last startup read in battery_simu_config_load. The load button
        /// does not update it.
        /// </summary>
        private bool battery_simu_config_read_ok = false;
        private Configuration mConfiguration = null;
        private Graph_Battery_Simu my_Graph_Battery_Simu = null;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent runs first so every control field exists before anything else in the
        /// form uses it. index is stored as given and is not checked here.
        /// </summary>
        public Battery_Simulator(int index)
        {
            InitializeComponent();
            device_index = index;
        }

        #region Config file
        /// <summary>
        /// Returns quietly when the file at the global config path is missing, and shows a message
        /// when the read fails. When the dongle rejects the type, the UI and device settings are
        /// not refreshed. Any exception is only written to the debug output, so the caller never
        /// sees a failure.
        /// </summary>
        private void battery_simu_config_load()
        {
            try
            {
                if (!File.Exists(GlobalVar.FENDAREX_CONF_PATH))
                {
                    Debug.WriteLine("### Bat Simu ### config file does not exist!");
                    return;
                }

                // The result is stored in a field, not a local variable, so later code can tell
                // whether the startup read succeeded.
                battery_simu_config_read_ok = battery_simu_read_setting_from_config_file(GlobalVar.FENDAREX_CONF_PATH);
                if (!battery_simu_config_read_ok)
                {
                    MessageBox.Show(GlobalVar.language_fg_load_config_err);
                }
                else
                {
                    // The dongle check shows its own message when it fails, so this branch only
                    // returns.
                    if (!battery_simu_does_dongle_user_battery_type())
                    {
                        return;
                    }
                    // The display is refreshed before the device settings, and both run only after
                    // the read and the dongle check have passed.
                    battery_simu_refresh_ui_display();
                    battery_simu_refresh_device_setting();
                }
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### battery_simu_config_load() exception!");
            }
        }

        /// <summary>
        /// Decides whether the configured battery type is allowed by the dongle. A dongle value of
        /// 0 allows any type. A value of 1 or 2 allows only the same battery type: for example,
        /// dongle 2 with battery type 1 gives false. Any other value, including the initial 255,
        /// gives false. Every false result, even one caused by an exception, shows the "type not
        /// supported" message before returning.
        /// </summary>
        private bool battery_simu_does_dongle_user_battery_type()
        {
            bool supported = false;
            try
            {
                switch (battery_simu_dongle_support_battery_type)
                {
                    case 0:
                        supported = true;
                        break;
                    case 1:
                    case 2:
                        if (battery_simu_battery_type == battery_simu_dongle_support_battery_type)
                        {
                            supported = true;
                        }
                        break;
                    default:
                        Debug.WriteLine("### Bat Simu ### battery_simu_dongle_support_battery_type error!");
                        break;
                }
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### battery_simu_does_dongle_user_battery_type() exception!");
            }

            if (!supported)
            {
                MessageBox.Show(GlobalVar.language_bs_type_not_support_by_dongle);
            }
            return supported;
        }

        /// <summary>
        /// Ignored while the simulation runs, so the file cannot change under a running simulation.
        /// Any exception is shown to the user as a message and is also written to the debug output.
        /// </summary>
        private void button_save_config_Click(object sender, EventArgs e)
        {
            if (battery_simu_is_running)
            {
                Debug.WriteLine("### Bat Simu ### Ignore this while BS is running!");
                return;
            }

            try
            {
                // Chooses where the dialog starts. With no stored path it opens in the public
                // documents folder. With an existing file it preselects that folder and file name.
                // With a path whose file is gone it opens in that folder with an empty name.
                if ("" == GlobalVar.FENDAREX_CONF_PATH)
                {
                    saveFileDialog_config.InitialDirectory = GlobalVar.USER_PUBLIC_DOC;
                    saveFileDialog_config.FileName = "";
                }
                else if (File.Exists(GlobalVar.FENDAREX_CONF_PATH))
                {
                    saveFileDialog_config.InitialDirectory = Path.GetDirectoryName(GlobalVar.FENDAREX_CONF_PATH);
                    saveFileDialog_config.FileName = Path.GetFileName(GlobalVar.FENDAREX_CONF_PATH);
                }
                else
                {
                    saveFileDialog_config.InitialDirectory = Path.GetDirectoryName(GlobalVar.FENDAREX_CONF_PATH);
                    saveFileDialog_config.FileName = "";
                }

                if (saveFileDialog_config.ShowDialog() == DialogResult.OK)
                {
                    Stream stream;
                    // Opening the stream through the dialog creates or truncates the chosen file.
                    // The stream is closed at once because the content is written later through a
                    // separate StreamWriter.
                    if ((stream = saveFileDialog_config.OpenFile()) != null)
                    {
                        stream.Close();
                    }
                    else
                    {
                        Debug.WriteLine("### Bat Simu ### Creaet config file error!");
                    }
                    // File.Create leaves a zero-length file. Dispose releases its handle right
                    // away; otherwise the StreamWriter in
                    // battery_simu_write_setting_to_config_file could not open the same path.
                    File.Create(saveFileDialog_config.FileName).Dispose();
                    GlobalVar.FENDAREX_CONF_PATH = saveFileDialog_config.FileName;
                    // The new path is stored in cmd.ini before the content is written, so cmd.ini
                    // points to the new file even if writing the settings later fails.
                    battery_simu_write_config_path_to_cmd_ini();
                    // This must run after FENDAREX_CONF_PATH is set, because the writer opens that
                    // path and not the dialog's name.
                    battery_simu_write_setting_to_config_file();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("### Bat Simu ### button_save_config_Click() exception!");
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Stores the current global config path under key CONFIG_PATH in section SETUP of
        /// device_info\cmd.ini in the public documents folder. Any failure is only logged to the
        /// debug output, and the global path stays as set.
        /// </summary>
        private void battery_simu_write_config_path_to_cmd_ini()
        {
            try
            {
                INIHelper cmd_ini = new INIHelper(GlobalVar.USER_PUBLIC_DOC + "\\device_info\\cmd.ini");
                cmd_ini.Write("SETUP", "CONFIG_PATH", GlobalVar.FENDAREX_CONF_PATH);
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### battery_simu_write_config_path_to_cmd_ini() exception!");
            }
        }

        /// <summary>
        /// Rewrites the whole file at the global config path, because a StreamWriter opened on a
        /// path overwrites it. The output is a battery section, then a logging section, each ending
        /// with a blank line. Boolean settings are written as 1 or 0. Floats use ToString() with
        /// the current culture, so under a comma-decimal culture 2.75 is written as 2,75, and the
        /// reader must parse with the same rules. Exceptions are only logged, which can leave a
        /// partly written file.
        /// </summary>
        private void battery_simu_write_setting_to_config_file()
        {
            string flag = "";
            try
            {
                using (TextWriter writer = new StreamWriter(GlobalVar.FENDAREX_CONF_PATH))
                {
                    string line_section = "[" + GlobalVar.FG_INI_BATTERY_SIMU_SEC + "]";
                    string line_cell_type = GlobalVar.FG_INI_BATTERY_SIMU_KEY_CELL_TYPE + "=" + battery_simu_battery_type.ToString();
                    string line_series = GlobalVar.FG_INI_BATTERY_SIMU_KEY_SERIES + "=" + battery_simu_series_number.ToString();
                    string line_parallel = GlobalVar.FG_INI_BATTERY_SIMU_KEY_PARALLEL + "=" + battery_simu_parallel_number.ToString();
                    string line_soc = GlobalVar.FG_INI_BATTERY_SIMU_KEY_SOC + "=" + battery_simu_soc.ToString();
                    string line_capacity = GlobalVar.FG_INI_BATTERY_SIMU_KEY_CAPACITY + "=" + battery_simu_capacity.ToString();
                    // flag is reused for each boolean setting in turn. Each line string is built
                    // right after flag is set, so the order of these assignments matters.
                    flag = GlobalVar.temperature_unit_degree_c ? "1" : "0";
                    string line_temp_unit = GlobalVar.FG_INI_BATTERY_SIMU_KEY_TEMP_UNIT + "=" + flag;
                    string line_init_temp = GlobalVar.FG_INI_BATTERY_SIMU_KEY_INIT_TEMP + "=" + battery_simu_initial_temp.ToString();
                    string line_ambient_temp = GlobalVar.FG_INI_BATTERY_SIMU_KEY_AMBI_TEMP + "=" + battery_simu_ambient_temp.ToString();
                    string line_simu_time = GlobalVar.FG_INI_BATTERY_SIMU_KEY_SIMU_TIME + "=" + battery_simu_time.ToString();
                    flag = battery_simu_internal_resistance_enable ? "1" : "0";
                    string line_resistance_enable = GlobalVar.FG_INI_BATTERY_SIMU_KEY_INTERNAL_RESIS_EN + "=" + flag;
                    string line_resistance = GlobalVar.FG_INI_BATTERY_SIMU_KEY_INTERNAL_RESIS + "=" + battery_simu_internal_resistance.ToString();
                    flag = battery_simu_cutoff_current_enable ? "1" : "0";
                    string line_cutoff_current_enable = GlobalVar.FG_INI_BATTERY_SIMU_KEY_CUTOFF_CURRENT_EN + "=" + flag;
                    flag = battery_simu_cutoff_lower_enable ? "1" : "0";
                    string line_cutoff_lower_enable = GlobalVar.FG_INI_BATTERY_SIMU_KEY_CUTOFF_LOWER_EN + "=" + flag;
                    flag = battery_simu_cutoff_upper_enable ? "1" : "0";
                    string line_cutoff_upper_enable = GlobalVar.FG_INI_BATTERY_SIMU_KEY_CUTOFF_UPPER_EN + "=" + flag;
                    string line_cutoff_current = GlobalVar.FG_INI_BATTERY_SIMU_KEY_CUTOFF_CURRENT + "=" + battery_simu_cutoff_current.ToString();
                    string line_cutoff_lower = GlobalVar.FG_INI_BATTERY_SIMU_KEY_CUTOFF_LOWER + "=" + battery_simu_cutoff_lower.ToString();
                    string line_cutoff_upper = GlobalVar.FG_INI_BATTERY_SIMU_KEY_CUTOFF_UPPER + "=" + battery_simu_cutoff_upper.ToString();

                    writer.WriteLine(line_section);
                    writer.WriteLine(line_cell_type);
                    writer.WriteLine(line_series);
                    writer.WriteLine(line_parallel);
                    writer.WriteLine(line_soc);
                    writer.WriteLine(line_capacity);
                    writer.WriteLine(line_temp_unit);
                    writer.WriteLine(line_init_temp);
                    writer.WriteLine(line_ambient_temp);
                    writer.WriteLine(line_simu_time);
                    writer.WriteLine(line_resistance_enable);
                    writer.WriteLine(line_resistance);
                    writer.WriteLine(line_cutoff_current_enable);
                    writer.WriteLine(line_cutoff_lower_enable);
                    writer.WriteLine(line_cutoff_upper_enable);
                    writer.WriteLine(line_cutoff_current);
                    writer.WriteLine(line_cutoff_lower);
                    writer.WriteLine(line_cutoff_upper);
                    writer.WriteLine("");

                    string line_log_section = "[" + GlobalVar.LOG_INI_SEC + "]";
                    string line_log_path = GlobalVar.LOG_INI_KEY_PATH + "=" + logging_file_name;
                    // The four interval parts are joined into a single millisecond total by
                    // GlobalVar.calculate_time_in_ms. set_hour_min_sec_ms splits such a total back
                    // into the same four fields.
                    string line_log_interval = GlobalVar.LOG_INI_KEY_INTERVAL + "=" + GlobalVar.calculate_time_in_ms(logging_interval_hour, logging_interval_min, logging_interval_sec, logging_interval_ms).ToString();
                    flag = logging_stop_on_error ? "1" : "0";
                    string line_log_stop_on_error = GlobalVar.LOG_INI_KEY_STOP_LOG_ON_ERR + "=" + flag;
                    flag = logging_file_overwrite ? "1" : "0";
                    string line_log_overwrite = GlobalVar.LOG_INI_KEY_OVERWRITE + "=" + flag;

                    writer.WriteLine(line_log_section);
                    writer.WriteLine(line_log_path);
                    writer.WriteLine(line_log_interval);
                    writer.WriteLine(line_log_stop_on_error);
                    writer.WriteLine(line_log_overwrite);
                    writer.WriteLine("");
                    writer.Close();
                }
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### battery_simu_write_setting_to_config_file() exception!");
            }
        }

        /// <summary>
        /// Ignored while the simulation runs. The global path and cmd.ini change only after the
        /// chosen file reads correctly and its battery type passes the dongle check, so a rejected
        /// file leaves the earlier path in place.
        /// </summary>
        private void button_load_config_Click(object sender, EventArgs e)
        {
            if (battery_simu_is_running)
            {
                Debug.WriteLine("### Bat Simu ### Ignore this while BS is running!");
                return;
            }

            try
            {
                if ("" == GlobalVar.FENDAREX_CONF_PATH)
                {
                    openFileDialog_config.InitialDirectory = GlobalVar.USER_PUBLIC_DOC;
                    openFileDialog_config.FileName = "";
                }
                else if (File.Exists(GlobalVar.FENDAREX_CONF_PATH))
                {
                    openFileDialog_config.InitialDirectory = Path.GetDirectoryName(GlobalVar.FENDAREX_CONF_PATH);
                    openFileDialog_config.FileName = Path.GetFileName(GlobalVar.FENDAREX_CONF_PATH);
                }
                else
                {
                    openFileDialog_config.InitialDirectory = Path.GetDirectoryName(GlobalVar.FENDAREX_CONF_PATH);
                    openFileDialog_config.FileName = "";
                }
                // Runs after all three branches, so the dialog always opens with an empty file
                // name. Only the initial folder chosen above takes effect.
                openFileDialog_config.FileName = "";

                if (openFileDialog_config.ShowDialog() == DialogResult.OK)
                {
                    // The file is read from the dialog's name, not the global path, because the
                    // global path is switched to this file only after the checks below pass.
                    bool read_ok = battery_simu_read_setting_from_config_file(openFileDialog_config.FileName);
                    if (read_ok)
                    {
                        if (!battery_simu_does_dongle_user_battery_type())
                        {
                            return;
                        }
                        GlobalVar.FENDAREX_CONF_PATH = openFileDialog_config.FileName;
                        battery_simu_write_config_path_to_cmd_ini();
                        battery_simu_refresh_ui_display();
                        battery_simu_refresh_device_setting();
                    }
                    else
                    {
                        MessageBox.Show(GlobalVar.language_fg_load_config_err);
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### button_load_config_Click() exception!");
            }
        }

        /// <summary>
        /// Checks the current field values, not the text boxes, and returns false at the first
        /// failing rule. Each failure is only written to the debug output and shows no message, so
        /// callers must report the problem themselves. An exception also gives false.
        /// </summary>
        private bool battery_simu_check_config_input()
        {
            try
            {
                // Series and parallel counts must each be from 1 to 100 inclusive: 100 passes and
                // 101 fails. The simulation time below must be from 10 to 200.
                if (battery_simu_series_number > 100 || battery_simu_series_number < 1)
                {
                    Debug.WriteLine("### Bat Simu #### battery_simu_series_number out of range!");
                    return false;
                }
                if (battery_simu_parallel_number > 100 || battery_simu_parallel_number < 1)
                {
                    Debug.WriteLine("### Bat Simu #### battery_simu_parallel_number out of range!");
                    return false;
                }
                if (battery_simu_time > 200 || battery_simu_time < 10)
                {
                    Debug.WriteLine("### Bat Simu #### battery_simu_time out of range!");
                    return false;
                }
                // State of charge must be between 0 and 100, inclusive.
                if (battery_simu_soc > 100f || battery_simu_soc < 0f)
                {
                    Debug.WriteLine("### Bat Simu #### battery_simu_soc out of range!");
                    return false;
                }
                // The initial temperature's upper limit is GlobalVar.temperature_max_ui, while the
                // ambient temperature below uses GlobalVar.temperature_max. The two can differ,
                // and both share GlobalVar.temperature_min as their lower limit.
                if (battery_simu_initial_temp > GlobalVar.temperature_max_ui || battery_simu_initial_temp < GlobalVar.temperature_min)
                {
                    Debug.WriteLine("### Bat Simu #### battery_simu_initial_temp out of range!");
                    return false;
                }
                if (battery_simu_ambient_temp > GlobalVar.temperature_max || battery_simu_ambient_temp < GlobalVar.temperature_min)
                {
                    Debug.WriteLine("### Bat Simu #### battery_simu_ambient_temp out of range!");
                    return false;
                }
                // Only a lower limit is enforced here, and it applies whether or not the
                // internal-resistance enable flag is set.
                if (battery_simu_internal_resistance < 1000f)
                {
                    Debug.WriteLine("### Bat Simu #### battery_simu_internal_resistance < BATTERY_SIMU_LITHIUM_INTERNAL_R_MIN !");
                    return false;
                }

                float capacity_max = 0f;
                float capacity_min = 0f;
                float cutoff_lower_min = 0f;
                float cutoff_upper_max = 0f;
                // Sets the limits for each battery type. Type 1 allows capacity 20000 to 80000 and
                // cutoffs from 2.75 up to 4.2. Type 2 allows capacity 35000 to 140000 and cutoffs
                // from 10.5 up to 16. Any other type leaves all four limits at 0.
                switch (battery_simu_battery_type)
                {
                    case 1:
                        capacity_max = 80000f;
                        capacity_min = 20000f;
                        cutoff_lower_min = 2.75f;
                        cutoff_upper_max = 4.2f;
                        break;
                    case 2:
                        capacity_max = 140000f;
                        capacity_min = 35000f;
                        cutoff_lower_min = 10.5f;
                        cutoff_upper_max = 16f;
                        break;
                    default:
                        Debug.WriteLine("### Bat Simu ### battery_simu_check_config_input() type error!");
                        break;
                }

                if (battery_simu_capacity > capacity_max || battery_simu_capacity < capacity_min)
                {
                    Debug.WriteLine("### Bat Simu #### battery_simu_capacity out of range!");
                    return false;
                }
                // The type limits bound only the lower cutoff from below and the upper cutoff from
                // above. The next check orders the two values. For example, lower 3.0 and upper
                // 4.0 pass for type 1, while lower 4.2 and upper 4.2 fail the ">=" test.
                if (battery_simu_cutoff_lower < cutoff_lower_min)
                {
                    Debug.WriteLine("### Bat Simu #### battery_simu_cutoff_lower is out of range!");
                    return false;
                }
                if (battery_simu_cutoff_upper > cutoff_upper_max)
                {
                    Debug.WriteLine("### Bat Simu #### battery_simu_cutoff_upper is out of range!");
                    return false;
                }
                // The cutoff values are checked even when their enable flags are off, so a
                // disabled cutoff with an out-of-range value still fails validation.
                if (battery_simu_cutoff_lower >= battery_simu_cutoff_upper)
                {
                    Debug.WriteLine("### Bat Simu #### battery_simu_cutoff_lower >= battery_simu_cutoff_upper !");
                    return false;
                }
                // Only an upper limit is checked, taken from the nominal current field. With that
                // field at 0, only a cutoff current of 0 or below passes.
                if (battery_simu_cutoff_current > battery_simu_nominal_current_110)
                {
                    Debug.WriteLine("### Bat Simu #### battery_simu_cutoff_current is out of range!");
                    return false;
                }
                return true;
            }
            catch
            {
                Debug.WriteLine("### Bat Simu #### battery_simu_check_config_input() exception!");
                return false;
            }
        }
        #endregion Config file

        /// <summary>
        /// Splits one millisecond total into the hour, minute, second and millisecond logging
        /// fields, using the matching GlobalVar helpers. These are assigned in order, so an
        /// exception partway leaves the earlier fields updated and the later ones unchanged.
        /// </summary>
        private void set_hour_min_sec_ms(int total_ms)
        {
            try
            {
                logging_interval_hour = GlobalVar.calculate_hour_from_ms(total_ms);
                logging_interval_min = GlobalVar.calculate_minute_from_ms(total_ms);
                logging_interval_sec = GlobalVar.calculate_second_from_ms(total_ms);
                logging_interval_ms = GlobalVar.calculate_ms_from_ms(total_ms);
            }
            catch
            {
                Debug.WriteLine("### Bat Simu ### set_hour_min_sec_ms() exception!");
            }
        }
    }
}
