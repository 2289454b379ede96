/*
 * Dialog that lets the user choose a serial port or network address, a temperature unit and a UI
 * language, then probes one device with Modbus reads and stores what it reports in
 * GlobalVar.mDeviceInfo. Configuration_Load fills the controls from the SETUP section of cmd.ini,
 * and Configuration_FormClosing writes them back on every close, whether after a connect, the demo
 * button or a cancel. The connect button runs config_connect_usb or config_connect_lan, which send
 * the same ordered read sequence and close the form with Connect_OK on success. Paired check boxes
 * keep each other exclusive and mirror their state into GlobalVar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO.Ports;
using System.Globalization;
using Infralution.Localization;
using System.Resources;
using System.Reflection;
using System.Diagnostics;

namespace Battery_Simulator
{
    /// <summary>
    /// What a connect learns is stored in GlobalVar.mDeviceInfo and in GlobalVar flags, which
    /// outlive this form; the form itself keeps only the INI helper, the loaded language and
    /// master_init_ok.
    /// </summary>
    public class Configuration : Form
    {
        /// <summary>
        /// Reader and writer for cmd.ini, created at the start of Configuration_Load and used
        /// afterwards by configuration_refresh_comport and Configuration_FormClosing, so both
        /// depend on Load having run first.
        /// </summary>
        private INIHelper iniRW_bs;
        private TabPage tabPage_language;
        private PictureBox pictureBox4;
        private CheckBox checkBox_chinese;
        private PictureBox pictureBox3;
        private CheckBox checkBox_russia;
        private PictureBox pictureBox2;
        private CheckBox checkBox_english;
        private PictureBox pictureBox1;
        private CheckBox checkBox_german;
        private TabPage tabPage_general;
        private TextBox textBox_port;
        private TextBox textBox_ip_from_4;
        private TextBox textBox_ip_from_3;
        private TextBox textBox_ip_from_2;
        private TextBox textBox_ip_from_1;
        private Label label7;
        private Label label11;
        private Label label12;
        private Label label13;
        private ComboBox comboBox_comport;
        private Label label_select_device;
        private CheckBox chkNETEnable;
        private CheckBox chkUSBEnable;
        private TabControl tabControl1;
        private Button button_config_connect;
        /// <summary>
        /// Created in InitializeComponent with this form as its managed control; its
        /// UICultureChanged event is routed to _cultureManager_UICultureChanged.
        /// </summary>
        private CultureManager _cultureManager;
        private CheckBox checkBox_degree_f;
        private CheckBox checkBox_degree_c;
        private Label label1;
        private Button button_refresh;
        private Button button_demo;
        private ToolTip tt_config = new ToolTip();
        /// <summary>
        /// Set true only when a device reports itself as an initialised master; it then selects
        /// GET_MASTER_TOTAL_V_A_W instead of GET_NOMINAL_V_A_W and enables the slave count read.
        /// config_connect_usb clears it before probing, while config_connect_lan only ever sets it.
        /// </summary>
        private bool master_init_ok = false;
        /// <summary>
        /// Language index as it stood when the form loaded; FormClosing compares against it so the
        /// culture is switched and LANGUAGE written only after the user picked a different
        /// language.
        /// </summary>
        private int initial_language = 0;
        /// <summary>
        /// Starts as true; only the bool constructor replaces it.
        /// </summary>
        private bool config_first_call = true;
        /// <summary>
        /// Container that InitializeComponent fills, the CultureManager being created inside it,
        /// and that Dispose releases.
        /// </summary>
        private IContainer components = null;
        private enum TimeInputType
        {
            Low_Level_Timer,
            Disconnect_Count,
        }

        /// <summary>
        /// Leaves config_first_call at its default of true.
        /// </summary>
        public Configuration()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The flag is stored after the designer controls exist, so nothing inside
        /// InitializeComponent sees the passed value.
        /// </summary>
        public Configuration(bool first_call)
        {
            InitializeComponent();
            config_first_call = first_call;
        }

        /// <summary>
        /// Reads the saved settings into the controls, marks the current language and sets the
        /// default close result. The whole body shares one try, so any exception, for example an
        /// IP_ADDRESS value with fewer than four dot-separated parts throwing on sArray[3], skips
        /// every later step, including the language check box, initial_language and the title, and
        /// is only logged.
        /// </summary>
        private void Configuration_Load(object sender, EventArgs e)
        {
            try
            {
                // The helper is created even when the file does not exist yet, so FormClosing
                // still has a writer on the first close.
                iniRW_bs = new INIHelper(GlobalVar.USER_PUBLIC_DOC + "\\device_info\\cmd.ini");

                String filename = GlobalVar.USER_PUBLIC_DOC + "\\device_info\\cmd.ini";
                // Without the file the IP, port, unit and link controls keep their designer values
                // and the COM list is not refreshed, so the combo box keeps its two designer items
                // until the refresh button is pressed.
                if (System.IO.File.Exists(filename))
                {
                    String socketAddress = iniRW_bs.Read("SETUP", "IP_ADDRESS");

                    String[] sArray = socketAddress.Split('.');
                    textBox_ip_from_1.Text = sArray[0];
                    textBox_ip_from_2.Text = sArray[1];
                    textBox_ip_from_3.Text = sArray[2];
                    textBox_ip_from_4.Text = sArray[3];

                    textBox_port.Text = iniRW_bs.Read("SETUP", "PORT_NUMBER");

                    // Only the exact string "1" selects Celsius; any other value, including an
                    // empty one, means Fahrenheit. The unit is reset in GlobalVar before the check
                    // box is set, and setting the box also raises
                    // checkBox_degree_c_CheckedChanged, which writes the same value back and syncs
                    // the Fahrenheit box.
                    GlobalVar.temperature_unit_degree_c = iniRW_bs.Read("SETUP", "TEMP_UNIT_C").Equals("1");
                    GlobalVar.battery_simu_temperature_unit_reset();
                    checkBox_degree_c.Checked = GlobalVar.temperature_unit_degree_c;

                    // USB_ENABLE alone decides both link boxes; the saved NET_ENABLE value is not
                    // read, because the network link is always the opposite of USB. Assigning
                    // Checked raises the CheckedChanged handlers, which also update boolNETEnable.
                    GlobalVar.boolUSBEnable = iniRW_bs.Read("SETUP", "USB_ENABLE").Equals("1");
                    chkUSBEnable.Checked = GlobalVar.boolUSBEnable;
                    chkNETEnable.Checked = !GlobalVar.boolUSBEnable;                    
                    // Runs after the other fields so the saved COMPORT name is matched against the
                    // ports present now.
                    configuration_refresh_comport();
                }

                //language
                switch (GlobalVar.enumLanguage)
                {
                    // Setting Checked does not raise the Click handlers, so GlobalVar.enumLanguage
                    // is left unchanged while loading.
                    case (int)GlobalVar.LanguageType.English:
                        checkBox_english.Checked = true;
                        break;
                    case (int)GlobalVar.LanguageType.Chinese:
                        checkBox_chinese.Checked = true;
                        break;
                    case (int)GlobalVar.LanguageType.German:
                        checkBox_german.Checked = true;
                        break;
                    case (int)GlobalVar.LanguageType.Russian:
                        checkBox_russia.Checked = true;
                        break;
                    // An unknown index checks no box and forces the English culture, but
                    // initial_language still records that unknown value, so FormClosing rewrites
                    // LANGUAGE only if the user then clicks a language.
                    default:
                        CultureManager.ApplicationUICulture = new CultureInfo("En");
                        Debug.WriteLine("### Main ### Language setting error!");
                        break;
                }
                initial_language = GlobalVar.enumLanguage;

                // Title
                ResourceManager rm = new ResourceManager("Battery_Simulator.MessageStrings", Assembly.GetExecutingAssembly());
                this.Text = "DRASANEX Battery Simulator - " + rm.GetString("StringGeneralConfig");
                // Presets the close result to Cancel; only the connect and demo paths overwrite it
                // before calling Close, so closing the window any other way reports Cancel.
                GlobalVar.config_close_type = (int)GlobalVar.ConfigCloseType.Cancel;
            }
            catch
            {
                Debug.WriteLine("### Config ### Configuration_Load() exception!");
            }
        }

        /// <summary>
        /// Rebuilds the port list from the ports present now and selects the one saved in cmd.ini.
        /// Example: ports {"COM1","COM4"} with a saved "COM4" select index 1, while a saved "COM9"
        /// falls back to index 0. If a name appeared twice the later index would win, since the
        /// loop does not stop at a match. With no ports the list stays empty with nothing selected.
        /// GlobalVar.COMPortList is replaced too, and config_connect_usb indexes it with the
        /// combo's SelectedIndex, so both must keep the same order.
        /// </summary>
        private void configuration_refresh_comport()
        {
            try
            {
                Int32 iCOMPort = 0;
                String com_port = iniRW_bs.Read("SETUP", "COMPORT");

                GlobalVar.COMPortList = SerialPort.GetPortNames();

                comboBox_comport.Items.Clear();
                if (GlobalVar.COMPortList.Length == 0)
                {
                    Debug.WriteLine("### Config ### Find No Com Port!");
                }
                else
                {
                    for (int j = 0; j < GlobalVar.COMPortList.Length; j++)
                    {
                        comboBox_comport.Items.Add(GlobalVar.COMPortList[j]);
                        if (com_port == GlobalVar.COMPortList[j])
                            iCOMPort = j;
                    }

                    comboBox_comport.SelectedIndex = iCOMPort;
                }
            }
            catch
            {
                Debug.WriteLine("### Config ### configuration_refresh_comport() exception!");
            }
        }

        private void chkUSBSearchStartUp_Click(object sender, EventArgs e)
        {

        }

        private void chkNETSearchStartUp_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shared Validating handler for the four octet boxes. A number from 0 to 255 passes; a
        /// larger one is replaced with "255" and passes, e.g. "300" becomes "255". Empty text, a
        /// value too large for int, or a negative value falls through to e.Cancel, which by default
        /// keeps focus in the box until it holds a valid number.
        /// </summary>
        private void IPAddress_Validating(object sender, CancelEventArgs e)
        {
            TextBox tBox = sender as TextBox;
            if (tBox != null)
            {
                int value;
                if (int.TryParse(tBox.Text, out value))
                {
                    if (value >= 0 && value <= 255)
                        return;
                    else if (value > 255)
                    {
                        tBox.Text = "255";
                        return;
                    }
                }
            }

            e.Cancel = true;
        }


        /// <summary>
        /// Persists the dialog state on every close, including after Connect_OK and Demo, and
        /// applies a newly chosen language. Values are written from the controls and GlobalVar as
        /// they stand, with no range check here. The selected combo item's text becomes COMPORT,
        /// which configuration_refresh_comport later matches by name.
        /// </summary>
        private void Configuration_FormClosing(object sender, FormClosingEventArgs e)
        {
            string strValue = "";
            try
            {
                strValue = comboBox_comport.GetItemText(comboBox_comport.SelectedItem);
                iniRW_bs.Write("SETUP", "COMPORT", strValue);

                // Joined in the dotted form Configuration_Load splits again; an empty octet box
                // produces e.g. "192..0.2", which loads back as four parts with an empty second
                // box.
                strValue = textBox_ip_from_1.Text + "." + textBox_ip_from_2.Text + "." + textBox_ip_from_3.Text + "." + textBox_ip_from_4.Text;
                iniRW_bs.Write("SETUP", "IP_ADDRESS", strValue);

                iniRW_bs.Write("SETUP", "PORT_NUMBER", textBox_port.Text);

                if (GlobalVar.temperature_unit_degree_c) strValue = "1"; else strValue = "0";
                iniRW_bs.Write("SETUP", "TEMP_UNIT_C", strValue);

                // USB_ENABLE and NET_ENABLE are both derived from boolUSBEnable and so are always
                // written as opposites.
                if (GlobalVar.boolUSBEnable) strValue = "1"; else strValue = "0";
                iniRW_bs.Write("SETUP", "USB_ENABLE", strValue);

                if (!GlobalVar.boolUSBEnable) strValue = "1"; else strValue = "0";
                iniRW_bs.Write("SETUP", "NET_ENABLE", strValue);

                // Only a changed language is saved and applied, so the translation strings are not
                // reloaded when nothing changed.
                if (!(initial_language == GlobalVar.enumLanguage))
                {
                    // Stored as the integer index of the LanguageType value, not as a culture
                    // name.
                    strValue = GlobalVar.enumLanguage.ToString();
                    iniRW_bs.Write("SETUP", "LANGUAGE", strValue);

                    // Each language index maps to one culture name; an unknown index falls back to
                    // English.
                    switch (GlobalVar.enumLanguage)
                    {
                        case (int)GlobalVar.LanguageType.English:
                            CultureManager.ApplicationUICulture = new CultureInfo("En");
                            break;
                        case (int)GlobalVar.LanguageType.Chinese:
                            CultureManager.ApplicationUICulture = new CultureInfo("zh-Hans");
                            break;
                        case (int)GlobalVar.LanguageType.German:
                            CultureManager.ApplicationUICulture = new CultureInfo("De");
                            break;
                        case (int)GlobalVar.LanguageType.Russian:
                            CultureManager.ApplicationUICulture = new CultureInfo("Ru");
                            break;
                        default:
                            CultureManager.ApplicationUICulture = new CultureInfo("En");
                            Debug.WriteLine("### Config ### Configuration_FormClosing() language error!");
                            break;
                    }
                    // Called only after the new culture has been assigned, so the reloaded
                    // GlobalVar strings follow the language just chosen.
                    GlobalVar.read_translation_strings();
                }
                // Runs on every close, language change or not, once temperature_unit_degree_c
                // holds the check box state.
                GlobalVar.battery_simu_temperature_unit_reset();
            }
            catch
            {
                Debug.WriteLine("### Configuration ### Configuration_FormClosing() exception!");
            }
        }

        /// <summary>
        /// Swallows any key that is neither a digit nor a control character; control characters
        /// such as Backspace still pass so the text can be edited. Pasted text does not go through
        /// this filter.
        /// </summary>
        private void textBox_ip_from_1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        private void textBox_ip_to_1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        private void textBox_port_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        private void textBox_ip_from_1_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBox_ip_from_2_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBox_ip_from_3_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBox_ip_from_4_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBox_ip_to_1_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBox_ip_to_2_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBox_ip_to_3_TextChanged(object sender, EventArgs e)
        {

        }

        private void textBox_ip_to_4_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keeps the two link boxes exclusive. Checking the network box sets boolNETEnable, then
        /// unchecks USB, whose handler clears boolUSBEnable and sets this box to true again; that
        /// value is unchanged, so no further event fires and the exchange stops after one hop.
        /// </summary>
        private void chkNETEnable_CheckedChanged(object sender, EventArgs e)
        {
            if (chkNETEnable.Checked)
            {
                GlobalVar.boolNETEnable = true;
            }
            else
            {
                GlobalVar.boolNETEnable = false;
            }
            chkUSBEnable.Checked = !chkNETEnable.Checked;
        }

        /// <summary>
        /// Mirror of chkNETEnable_CheckedChanged: boolUSBEnable follows this box, and FormClosing
        /// saves only boolUSBEnable, deriving NET_ENABLE from it.
        /// </summary>
        private void chkUSBEnable_CheckedChanged(object sender, EventArgs e)
        {
            if (chkUSBEnable.Checked)
            {
                GlobalVar.boolUSBEnable = true;
            }
            else
            {
                GlobalVar.boolUSBEnable = false;
            }
            chkNETEnable.Checked = !chkUSBEnable.Checked;
        }

        /// <summary>
        /// Clears all four language boxes so each click handler can turn them into one exclusive
        /// choice.
        /// </summary>
        private void uncheck_all_language( )
        {
            checkBox_german.Checked = false;
            checkBox_english.Checked = false;
            checkBox_russia.Checked = false;
            checkBox_chinese.Checked = false;
        }

        /// <summary>
        /// Every language click handler follows this pattern: clear all boxes, re-check the clicked
        /// one and set GlobalVar.enumLanguage. Whatever the click toggled, the clicked box ends
        /// checked, so clicking the current language again leaves it selected. The new culture is
        /// applied only when the form closes.
        /// </summary>
        private void checkBox_german_Click(object sender, EventArgs e)
        {
            uncheck_all_language();
            checkBox_german.Checked = true;
            GlobalVar.enumLanguage = (int)GlobalVar.LanguageType.German;
        }

        private void checkBox_english_Click(object sender, EventArgs e)
        {
            uncheck_all_language();
            checkBox_english.Checked = true;
            GlobalVar.enumLanguage = (int)GlobalVar.LanguageType.English;
        }

        private void checkBox_russia_Click(object sender, EventArgs e)
        {
            uncheck_all_language();
            checkBox_russia.Checked = true;
            GlobalVar.enumLanguage = (int)GlobalVar.LanguageType.Russian;
        }

        private void checkBox_chinese_Click(object sender, EventArgs e)
        {
            uncheck_all_language();
            checkBox_chinese.Checked = true;
            GlobalVar.enumLanguage = (int)GlobalVar.LanguageType.Chinese;
        }

        /// <summary>
        /// Sets all three GlobalVar show flags to true.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            GlobalVar.show_feature_win = true;
            GlobalVar.show_fg_warning = true;
            GlobalVar.show_fg_warning_load = true;
        }

        private void textBox_disconnect_count_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        private void textBox_low_level_timer_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        private void textBox_disconnect_count_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                configuration_set_user_input(TimeInputType.Disconnect_Count);
            }
        }

        private void textBox_disconnect_count_Leave(object sender, EventArgs e)
        {
            configuration_set_user_input(TimeInputType.Disconnect_Count);
        }

        private void textBox_low_level_timer_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                configuration_set_user_input(TimeInputType.Low_Level_Timer);
            }
        }

        private void textBox_low_level_timer_Leave(object sender, EventArgs e)
        {
            configuration_set_user_input(TimeInputType.Low_Level_Timer);
        }

        private void configuration_set_user_input(TimeInputType type)
        {
        }

        private Boolean configuration_check_disconnect_count(int disconnect_count)
        {
            return true;
        }

        private Boolean configuration_check_timer_interval(int timer_interval)
        {
            return true;
        }

        private void label_disconnect_count_MouseHover(object sender, EventArgs e)
        {

        }

        private void textBox_disconnect_count_MouseHover(object sender, EventArgs e)
        {
        }

        private void label_low_level_timer_MouseHover(object sender, EventArgs e)
        {

        }

        private void textBox_low_level_timer_MouseHover(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Chooses the transport from chkUSBEnable alone; because the link boxes are kept
        /// exclusive, an unchecked USB box means network. Exceptions escaping either connect
        /// method, such as a non-numeric port in config_connect_lan, end here and are only logged.
        /// </summary>
        private void button_config_connect_Click(object sender, EventArgs e)
        {
            try
            {
                if (chkUSBEnable.Checked)
                    config_connect_usb();
                else
                    config_connect_lan();
            }
            catch
            {
                Debug.WriteLine("### Config ### button_config_connect_Click() exception!");
            }
        }


        /// <summary>
        /// Returns the first entry of GlobalVar.Support_Device_Name that occurs as a substring of
        /// the given text, or an empty string for null text, no match or an exception. Order
        /// matters: with entries {"AB","ABC"} the text "xABCx" returns "AB", because the earlier
        /// entry already matches.
        /// </summary>
        private String is_it_our_device(String this_device_info)
        {
            int i;

            if (this_device_info == null)
            {
                Debug.WriteLine("### Config ### this_device_info = null!");
                return "";
            }

            try
            {
                for (i = 0; i < GlobalVar.Support_Device_Name.Length; i++)
                {
                    if (this_device_info.Contains(GlobalVar.Support_Device_Name[i]))
                    {
                        Debug.WriteLine("### Config ### It's our device : " + this_device_info);
                        return GlobalVar.Support_Device_Name[i];
                    }
                }
            }
            catch
            {
                Debug.WriteLine("### Config ### is_it_our_device() exception!");
            }

            return "";
        }

        /// <summary>
        /// Looks up the display name for a class number. GlobalVar.ClassId and ClassInfo_Name are
        /// used as parallel arrays: the first ClassId entry that parses to an integer equal to
        /// class_num gives the name at the same index, and entries that do not parse are skipped.
        /// Example: ClassId {"x","938"} with class_num 938 returns ClassInfo_Name[1]. No match
        /// returns an empty string and logs an error, and the callers store that empty name as it
        /// is.
        /// </summary>
        private String get_device_name(int class_num)
        {
            String rtn_name = "";
            try
            {
                int iTmp = 0;
                for (int k = 0; k < GlobalVar.ClassId.Length; k++)
                {
                    if (int.TryParse(GlobalVar.ClassId[k], out iTmp))
                    {
                        if (iTmp == class_num)
                        {
                            rtn_name = GlobalVar.ClassInfo_Name[k];
                            break;
                        }
                    }
                }
                if (rtn_name == "")
                    Debug.WriteLine("### ERROR ### get_device_name() error!");
            }
            catch
            {
                Debug.WriteLine("### Config ### get_device_name() exception!");
            }
            return rtn_name;
        }

        /// <summary>
        /// Probes the device on the selected COM port and, on success, replaces
        /// GlobalVar.mDeviceInfo with one RS232 record and closes the form. Reads run in a fixed
        /// order: liveness probe, class id, firmware versions, text fields, optional display check,
        /// then master/slave, nominal, resistance, MAC and AnyBus reads, each gated by support
        /// checks on the class id, which may already carry the +900 display offset. Any exception
        /// outside the inner nominal try ends the attempt: the port is closed, a message names the
        /// port and false is returned.
        /// </summary>
        private Boolean config_connect_usb()
        {
            Byte[] command = null;
            Byte[] DataOutput = null;
            Byte[] RegisterArray = null;
            Single RegisterValue = 0.00f;
            RS232 rs232 = new RS232();

            try
            {
                int tmpDevClass = 0;

                if (GlobalVar.COMPortList.Length == 0)
                {
                    MessageBox.Show(GlobalVar.language_bs_no_comport_is_found);
                    return false;
                }

                // The port name is taken from GlobalVar.COMPortList at the combo's index, which
                // relies on both having been filled together by configuration_refresh_comport. A
                // port that will not open is closed again before returning false.
                if (!rs232.open(GlobalVar.COMPortList[comboBox_comport.SelectedIndex]))
                {
                    MessageBox.Show(GlobalVar.language_bs_can_not_open_comport + " " + GlobalVar.COMPortList[comboBox_comport.SelectedIndex]);
                    rs232.close();
                    return false;
                }
                Debug.WriteLine("Start to search : " + GlobalVar.COMPortList[comboBox_comport.SelectedIndex]);

                // Cleared before any read so that a master state from an earlier attempt cannot
                // select the master totals for this device.
                master_init_ok = false;

                // This first GET_DEVICE_CLASS only checks that something answers: a null or empty
                // reply tells the user and closes the port. The same command is sent again below
                // to get the actual class.
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DEVICE_CLASS);
                DataOutput = rs232.RS232sendMOBUSCommand(command);
                if (DataOutput == null || DataOutput.Length == 0)
                {
                    rs232.close();
                    MessageBox.Show(GlobalVar.language_bs_can_not_read_comport + " " + GlobalVar.COMPortList[comboBox_comport.SelectedIndex]);
                    return false;
                }

                String device_fw_ver_kh = "";
                String device_fw_ver_lt = "";
                String device_fw_ver_ke = "";
                String device_type = "";
                String device_serial_no = "";
                String device_name = "";                
                String device_class_name = "";
                String device_manufacturer = "";
                //device class id
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DEVICE_CLASS);
                DataOutput = rs232.RS232sendMOBUSCommand(command);
                // A reply whose byte at MB_RET_Error_code_index is above 0x10 is treated as a
                // Modbus error and class 0 is used; otherwise the class comes from reply byte 4.
                if (DataOutput == null || DataOutput[GlobalVar.MB_RET_Error_code_index] > 0x10)
                {
                    Debug.WriteLine("### Config ### USB GET_DEVICE_CLASS error! Set ID to 0!");
                    tmpDevClass = 0;
                }
                else
                {
                    tmpDevClass = (int)DataOutput[4];
                }

                // Outside test mode, a device whose class is not marked as supporting BATTERY_SIMU
                // is rejected with a message. In test mode this check is skipped, so any answering
                // class, including 0 from a failed read, goes on to the remaining reads.
                if (!GlobalVar.battery_simu_test_mode)
                {
                    if (!(GlobalVar.get_is_function_support((int)GlobalVar.enumFunctionId.BATTERY_SIMU, tmpDevClass)))
                    {
                        Debug.WriteLine("### Config ### USB: Not a PSB device!");
                        MessageBox.Show(GlobalVar.language_bs_not_psb_device);
                        rs232.close();
                        return false;
                    }
                }

                // Each firmware read accepts the reply only if byte 3 equals 0x56, then decodes
                // text starting at that byte, so an accepted string begins with the same byte as
                // the "V0.00" fallback. After a rejected reply it pauses with sleep_with_doevent
                // and retries once; a second rejection keeps "V0.00". A null reply throws on the
                // index and ends the attempt through the outer catch.
                bool ver_read_failed = false;
                //device fw ver kh
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_HMI);
                DataOutput = rs232.RS232sendMOBUSCommand(command);
                if (!(DataOutput[3] == 0x56))
                {
                    device_fw_ver_kh = "V0.00";
                    Debug.WriteLine("### Config ### USB Modbus HMI ver read error 1!");
                    ver_read_failed = true;
                }
                else
                {
                    // Five bytes from offset 3, bytes 3 to 7, form the version string, the same
                    // length as the "V0.00" fallback.
                    device_fw_ver_kh = System.Text.Encoding.UTF8.GetString(DataOutput, 3, 5);
                }

                if (ver_read_failed)
                {
                    Debug.WriteLine("### Config ### USB Modbus Read HMI ver again!");
                    GlobalVar.sleep_with_doevent(1000, 50);
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_HMI);
                    DataOutput = rs232.RS232sendMOBUSCommand(command);
                    if (!(DataOutput[3] == 0x56))
                    {
                        device_fw_ver_kh = "V0.00";
                        Debug.WriteLine("### Config ### USB Modbus HMI ver read error 2!");                        
                    }
                    else
                    {
                        device_fw_ver_kh = System.Text.Encoding.UTF8.GetString(DataOutput, 3, 5);
                    }
                }

                // Class 41 skips the KE read altogether, leaving device_fw_ver_ke empty rather
                // than "V0.00".
                if (41 != tmpDevClass) //PSIPV not support this item!
                {
                    ver_read_failed = false;
                    //device fw ver ke
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_KE);
                    DataOutput = rs232.RS232sendMOBUSCommand(command);
                    if (!(DataOutput[3] == 0x56))
                    {
                        device_fw_ver_ke = "V0.00";
                        Debug.WriteLine("### Config ### USB Modbus KE ver read error!");
                        ver_read_failed = true;
                    }
                    else
                    {
                        device_fw_ver_ke = System.Text.Encoding.UTF8.GetString(DataOutput, 3, 5);
                    }
                    
                    if (ver_read_failed)
                    {
                        Debug.WriteLine("### Config ### USB Modbus Read HMI ver again!");
                        GlobalVar.sleep_with_doevent(1000, 50);
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_KE);
                        DataOutput = rs232.RS232sendMOBUSCommand(command);
                        if (!(DataOutput[3] == 0x56))
                        {
                            device_fw_ver_ke = "V0.00";
                            Debug.WriteLine("### Config ### USB Modbus KE ver read error!");
                        }
                        else
                        {
                            device_fw_ver_ke = System.Text.Encoding.UTF8.GetString(DataOutput, 3, 5);
                        }
                    }
                }

                //device fw ver lt
                ver_read_failed = false;
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_LT);
                DataOutput = rs232.RS232sendMOBUSCommand(command);
                if (!(DataOutput[3] == 0x56))
                {
                    device_fw_ver_lt = "V0.00";
                    Debug.WriteLine("### Config ### USB Modbus LT ver read error!");
                    ver_read_failed = true;
                }
                else
                {                                        
                    // The length depends on byte 9: a zero there means a six-byte version in bytes
                    // 3 to 8, such as "V1.6.5", otherwise seven bytes, 3 to 9, are taken, so
                    // neither form picks up a trailing zero byte.
                    if(DataOutput[9] == 0)
                        device_fw_ver_lt = System.Text.Encoding.UTF8.GetString(DataOutput, 3, 6);
                    else
                        device_fw_ver_lt = System.Text.Encoding.UTF8.GetString(DataOutput, 3, 7);                        
                }

                if (ver_read_failed)
                {
                    Debug.WriteLine("### Config ### USB Modbus Read LT ver again!");
                    GlobalVar.sleep_with_doevent(1000, 50);
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_LT);
                    DataOutput = rs232.RS232sendMOBUSCommand(command);
                    if (!(DataOutput[3] == 0x56))
                    {
                        device_fw_ver_lt = "V0.00";
                        Debug.WriteLine("### Config ### USB Modbus LT ver read error!");
                    }
                    else
                    {
                        if (DataOutput[9] == 0)
                            device_fw_ver_lt = System.Text.Encoding.UTF8.GetString(DataOutput, 3, 6);
                        else
                            device_fw_ver_lt = System.Text.Encoding.UTF8.GetString(DataOutput, 3, 7);
                    }
                }

                int index;
                //device_name
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_USER_TEXT);
                DataOutput = rs232.RS232sendMOBUSCommand(command);
                index = 3;
                // Text replies start at offset 3 and end at the zero byte located by
                // find_zero_byte_index, giving a length of sIndex - 3; e.g. a zero at index 11
                // yields the eight bytes 3 to 10. An index below 3 makes GetString throw and ends
                // the attempt.
                int sIndex = GlobalVar.find_zero_byte_index(DataOutput);
                device_name = System.Text.Encoding.UTF8.GetString(DataOutput, index, sIndex - index);

                //serial number
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_SERIAL_NUM);
                // The same start offset is reused for the serial number, type and manufacturer,
                // each with its own zero-byte search on its own reply.
                DataOutput = rs232.RS232sendMOBUSCommand(command);
                sIndex = GlobalVar.find_zero_byte_index(DataOutput);
                device_serial_no = System.Text.Encoding.UTF8.GetString(DataOutput, index, sIndex - index);

                //device type
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DEVICE_TYPE);
                DataOutput = rs232.RS232sendMOBUSCommand(command);
                sIndex = GlobalVar.find_zero_byte_index(DataOutput);
                device_type = System.Text.Encoding.UTF8.GetString(DataOutput, index, sIndex - index);

                //device_manufacturer
                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MANUFACTURER);
                DataOutput = rs232.RS232sendMOBUSCommand(command);
                sIndex = GlobalVar.find_zero_byte_index(DataOutput);
                device_manufacturer = System.Text.Encoding.UTF8.GetString(DataOutput, index, sIndex - index);

                //PSB/PSI/ELR with TFT display
                if ((tmpDevClass == 28) || (tmpDevClass == 38) || (tmpDevClass == 43)) // Class ID + 900
                {
                    // Only classes 28, 38 and 43 are checked for a display variant: if
                    // hardware-version bytes 3 and 4 both read 0xA8, the class becomes class +
                    // 900, e.g. 38 becomes 938. get_device_name, the later support checks and the
                    // stored record all use the shifted number. A failed read leaves the class
                    // unchanged.
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_HW_VER_HMI);
                    DataOutput = rs232.RS232sendMOBUSCommand(command);
                    if (DataOutput == null || DataOutput[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Config ### USB Read GET_HW_VER_HMI error!");
                    }
                    else
                    {
                        if ((DataOutput[3] == 0xA8) && (DataOutput[4] == 0xA8))
                        {
                            Debug.WriteLine("### Config ### USB sees device is with TFT display! Class ID + 900!");
                            tmpDevClass += 900;
                        }
                    }
                }

                //get device name
                device_class_name = get_device_name(tmpDevClass);

                // The list is cleared right before adding, and the later setters address the new
                // record as DeviceCount() - 1.
                GlobalVar.mDeviceInfo.Clear();

                // SN is the value addDevice returns; only the master/slave flag below uses SN - 1
                // as its index, while the other setters use DeviceCount() - 1.
                Int32 SN = GlobalVar.mDeviceInfo.addDevice((int)GlobalVar.DeviceConnectType.RS232,
                                        tmpDevClass,
                                        device_manufacturer, device_type, device_serial_no,
                                        device_fw_ver_kh, device_fw_ver_ke, device_fw_ver_lt,
                                        device_name,                                        
                                        GlobalVar.COMPortList[comboBox_comport.SelectedIndex],
                                        device_class_name);

                // For classes that support BATTERY_SIMU_DUAL, reply byte 4 of GET_CONTROL holds
                // the control bits: bit 0 marks the unit as part of master/slave operation, and
                // bits 0 and 1 together lead on to the master checks. Example: 0x03 or 0x07 takes
                // both branches, 0x01 only sets the flag. A master is accepted only when
                // GET_MASTER_SLAVE returns 0xFF,0x00 and the init status then returns 0xFF,0xFF;
                // any other init status shows a service-notification message and leaves
                // master_init_ok false.
                if(GlobalVar.get_is_function_support((int)GlobalVar.enumFunctionId.BATTERY_SIMU_DUAL, tmpDevClass))
                {
                    //master-slave control bits
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CONTROL);
                    DataOutput = rs232.RS232sendMOBUSCommand(command);
                    if ((0x01 == (DataOutput[4] & 0x01)))
                    {
                        //device is DEV_MASTER or SLAVE in parellel operation! We only select master units.
                        GlobalVar.mDeviceInfo.setMaster_Slave_Enable(SN - 1, true);
                    }

                    //master slave mode, no servicemanual parm control bits, whether need to read master 0x6A and init status 0x74
                    if (0x03 == (DataOutput[4] & 0x03))
                    {
                        //read master 0x6A
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE);
                        DataOutput = rs232.RS232sendMOBUSCommand(command);
                        if ((DataOutput[3] == 0xFF) && (DataOutput[4] == 0x00))
                        {
                            //read master init status 0x74
                            command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_INIT_STATUS);
                            DataOutput = rs232.RS232sendMOBUSCommand(command);
                            if ((DataOutput[3] == 0xFF) && (DataOutput[4] == 0xFF))
                            {
                                master_init_ok = true;
                            }
                            else
                            {
                                MessageBox.Show(GlobalVar.language_search_master_init_ng, "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                            }
                        }
                    }

                }                

                //device nominal value
                try
                {
                    // An initialised master reports combined totals, otherwise the unit's own
                    // nominal values are read; both replies are parsed the same way.
                    if (master_init_ok)
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_TOTAL_V_A_W);
                    else
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_NOMINAL_V_A_W);
                    DataOutput = rs232.RS232sendMOBUSCommand(command);
                    // The 12 data bytes from offset 3 hold three 4-byte floats, voltage, current
                    // and power in that order, each sent most significant byte first.
                    RegisterArray = new byte[12];
                    for (int Count = 0; Count < 12; Count++)
                        RegisterArray[Count] = DataOutput[3 + Count];

                    byte[] VoltageArray, CurrentArray, PowerArray;
                    VoltageArray = new byte[4];
                    CurrentArray = new byte[4];
                    PowerArray = new byte[4];
                    for (int Count = 0; Count < 4; Count++)
                        VoltageArray[Count] = RegisterArray[Count];

                    for (int Count = 0; Count < 4; Count++)
                        CurrentArray[Count] = RegisterArray[4 + Count];

                    for (int Count = 0; Count < 4; Count++)
                        PowerArray[Count] = RegisterArray[8 + Count];

                    // Reversing puts the bytes into the little-endian order BitConverter uses on a
                    // little-endian machine. Example: reply bytes 42 A0 00 00 become 00 00 A0 42,
                    // which decode to 80.0.
                    Array.Reverse(VoltageArray);
                    RegisterValue = BitConverter.ToSingle(VoltageArray, 0);
                    GlobalVar.mDeviceInfo.setNominalVoltage(GlobalVar.mDeviceInfo.DeviceCount() - 1, RegisterValue);

                    Array.Reverse(CurrentArray);
                    RegisterValue = BitConverter.ToSingle(CurrentArray, 0);
                    GlobalVar.mDeviceInfo.setNominalCurrent(GlobalVar.mDeviceInfo.DeviceCount() - 1, RegisterValue);

                    Array.Reverse(PowerArray);
                    RegisterValue = BitConverter.ToSingle(PowerArray, 0);
                    GlobalVar.mDeviceInfo.setNominalPower(GlobalVar.mDeviceInfo.DeviceCount() - 1, RegisterValue);
                }
                catch
                {
                    // A short or null reply is caught here, so the connect still succeeds with
                    // these nominal values left unset.
                    Debug.WriteLine("### Config ### USB refresh_nominal_value() exception!");
                }

                //device nominal resistance and RS232 support slave count
                if (GlobalVar.get_is_function_support((int)GlobalVar.enumFunctionId.NOMINAL_RESISTANCE, tmpDevClass))
                {
                    // The slave count is read only for an initialised master, capped at 15 with a
                    // message, and then only logged.
                    int slave_count = 0;
                    if (master_init_ok)
                    {
                        //RS232 support slave count
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_COUNT);
                        DataOutput = rs232.RS232sendMOBUSCommand(command);
                        slave_count = (int)DataOutput[4];
                        if (slave_count > 15)
                        {
                            MessageBox.Show(GlobalVar.language_search_rs232_slave_count_ng);
                            slave_count = 15;
                        }
                        Debug.WriteLine("### Config ### RS232 slave count = {0}", slave_count);
                    }

                    //nominal resistance
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_NOMINAL_RESISTANCE_MAX_MIN);
                    DataOutput = rs232.RS232sendMOBUSCommand(command);

                    // This reuses the 12-byte RegisterArray allocated in the nominal-value
                    // block above, and only its first 8 bytes are overwritten: maximum resistance
                    // in reply bytes 3..6 and minimum in 7..10. If that block threw before the
                    // allocation, the array is still null here and the outer catch ends the
                    // connect.
                    for (int Count = 0; Count < 8; Count++)
                        RegisterArray[Count] = DataOutput[3 + Count];

                    byte[] NMaxArray, NMinArray;
                    NMaxArray = new byte[4];
                    NMinArray = new byte[4];
                    for (int Count = 0; Count < 4; Count++)
                        NMaxArray[Count] = RegisterArray[Count];

                    for (int Count = 0; Count < 4; Count++)
                        NMinArray[Count] = RegisterArray[4 + Count];

                    Array.Reverse(NMaxArray);
                    RegisterValue = BitConverter.ToSingle(NMaxArray, 0);
                    GlobalVar.mDeviceInfo.setNominalResistanceMax(GlobalVar.mDeviceInfo.DeviceCount() - 1, RegisterValue);

                    Array.Reverse(NMinArray);
                    RegisterValue = BitConverter.ToSingle(NMinArray, 0);
                    GlobalVar.mDeviceInfo.setNominalResistanceMin(GlobalVar.mDeviceInfo.DeviceCount() - 1, RegisterValue);
                }

                //device support MAC address read and type read
                if (23 != GlobalVar.mDeviceInfo.getClassID(GlobalVar.mDeviceInfo.DeviceCount() - 1))
                {
                    //mac address
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MAC);
                    // Skipped when the stored class is 23, checked after any +900 shift. The six
                    // MAC bytes from offset 3 become lowercase hex pairs joined by hyphens: each
                    // byte appends "xx-" and the last hyphen is removed, e.g. 00 1A 2B 3C 4D 5E
                    // gives "00-1a-2b-3c-4d-5e".
                    DataOutput = rs232.RS232sendMOBUSCommand(command);
                    byte[] mac = new byte[6];
                    for (int Count = 0; Count < 6; Count++)
                        mac[Count] = DataOutput[3 + Count];

                    StringBuilder sb = new StringBuilder(mac.Length * 2);
                    foreach (byte b in mac)
                    {
                        sb.AppendFormat("{0:x2}", b);
                        sb.AppendFormat("-");
                    }

                    String tmpMACValue = sb.ToString();
                    tmpMACValue = tmpMACValue.Remove(tmpMACValue.Length - 1);
                    GlobalVar.mDeviceInfo.setMAC(GlobalVar.mDeviceInfo.DeviceCount() - 1, tmpMACValue);
                }

                //AnyBus type not available on this device
                if (GlobalVar.get_is_function_support((int)GlobalVar.enumFunctionId.BATTERY_ANYBUS, tmpDevClass))
                {
                    int hex_anybus_type = 0;
                    // A null or error reply stores 255 as the AnyBus type; otherwise reply byte 4
                    // is stored.
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_TYPE);
                    DataOutput = rs232.RS232sendMOBUSCommand(command);
                    if (DataOutput == null || DataOutput[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Config ### USB Read error for AnyBus type!");
                        hex_anybus_type = 255;
                    }
                    else
                        hex_anybus_type = (int)DataOutput[4];

                    GlobalVar.mDeviceInfo.setAnyBusType(GlobalVar.mDeviceInfo.DeviceCount() - 1, hex_anybus_type);
                }

                // The port is closed before the form, and Close() raises FormClosing, which saves
                // the settings while config_close_type already says Connect_OK.
                rs232.close();
                GlobalVar.device_connect_ok = true;
                GlobalVar.config_close_type = (int)GlobalVar.ConfigCloseType.Connect_OK;
                Close();

                return true;
            }
            catch
            {
                Debug.WriteLine("### Config ### config_connect_usb() exception!");
                MessageBox.Show(GlobalVar.language_bs_can_not_open_comport + " " + GlobalVar.COMPortList[comboBox_comport.SelectedIndex]);
                rs232.close();
                return false;
            }
        }

        /// <summary>
        /// Network counterpart of config_connect_usb with the same liveness probe, class check,
        /// read order and byte offsets, but each firmware version is read once without retry, the
        /// MAC is read for every class, and setIndex is also called on the new record. The address
        /// and port are copied into GlobalVar before connecting, so they are kept even if the
        /// connection fails. master_init_ok is not cleared here, so a true value from an earlier
        /// attempt in this dialog still selects the master totals.
        /// </summary>
        private Boolean config_connect_lan()
        {
            String SocketAddress = textBox_ip_from_1.Text + "." +
                                    textBox_ip_from_2.Text + "." +
                                    textBox_ip_from_3.Text + "." +
                                    textBox_ip_from_4.Text;

            GlobalVar.SEARCH_START_IP = SocketAddress;
            // Empty text or non-numbers throw outside the try, so the exception reaches
            // button_config_connect_Click's catch with no message shown.
            GlobalVar.NetPort = Convert.ToInt32(textBox_port.Text);

            Byte[] command = null;
            Byte[] DataOutput = null;
            Byte[] DataOutputArray = null, mac, VoltageArray, CurrentArray, PowerArray, NMaxArray, NMinArray;
            Single RegisterValue = 0.00f;
            int tmpDevClass = 0;
            
            #region Socket

            string sIP = GlobalVar.SEARCH_START_IP;
            int iPort = GlobalVar.NetPort;
            //构造客户端
            SocketClient TcpClient = new SocketClient();
            #endregion

            try
            {
                // When Connect fails only a message is shown and nothing needs closing; every
                // failure path after a successful connect calls Disconnect.
                if (TcpClient.Connect(sIP, iPort))
                {
                    String device_fw_ver_kh = "";
                    String device_fw_ver_lt = "";
                    String device_fw_ver_ke = "";
                    String device_type = "";
                    String device_serial_no = "";
                    String device_name = "";
                    String device_class_name = "";
                    String device_manufacturer = "";
                    
                    //backup
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DEVICE_CLASS);
                    // Same liveness probe as on USB: a null or empty reply reports the address and
                    // disconnects, and the second GET_DEVICE_CLASS supplies the class.
                    DataOutput = TcpClient.sendMOBUSCommand(command);
                    if (DataOutput == null || DataOutput.Length == 0)
                    {
                        MessageBox.Show(GlobalVar.language_bs_can_not_read_socket + sIP);
                        TcpClient.Disconnect();
                        return false;
                    }
                    
                    //device class id
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DEVICE_CLASS);
                    DataOutput = TcpClient.sendMOBUSCommand(command);
                    if (DataOutput == null || DataOutput[GlobalVar.MB_RET_Error_code_index] > 0x10)
                    {
                        Debug.WriteLine("### Config ### LAN GET_DEVICE_CLASS error! Set ID to 0!");
                        tmpDevClass = 0;
                    }
                    else
                    {
                        tmpDevClass = (int)DataOutput[4];
                    }

                    if (!GlobalVar.battery_simu_test_mode)
                    {
                        if (!(GlobalVar.get_is_function_support((int)GlobalVar.enumFunctionId.BATTERY_SIMU, tmpDevClass)))
                        {
                            Debug.WriteLine("### Config ### NET: Not a PSB device!");
                            MessageBox.Show(GlobalVar.language_bs_not_psb_device);
                            TcpClient.Disconnect();
                            return false;
                        }
                    }
                    //device fw ver kh
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_HMI);
                    // Unlike the USB path, a rejected version reply is not retried; the "V0.00"
                    // fallback is kept at once.
                    DataOutput = TcpClient.sendMOBUSCommand(command);
                    if (!(DataOutput[3] == 0x56))
                    {
                        device_fw_ver_kh = "V0.00";
                        Debug.WriteLine("### Config ### LAN Modbus HMI ver read error!");
                    }
                    else
                    {
                        device_fw_ver_kh = System.Text.Encoding.UTF8.GetString(DataOutput, 3, 5);
                    }

                    if (41 != tmpDevClass) //PSIPV not support this item!
                    {
                        //device fw ver ke
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_KE);
                        DataOutput = TcpClient.sendMOBUSCommand(command);
                        if (!(DataOutput[3] == 0x56))
                        {
                            device_fw_ver_ke = "V0.00";
                            Debug.WriteLine("### Config ### LAN Modbus KE ver read error!");
                        }
                        else
                        {
                            device_fw_ver_ke = System.Text.Encoding.UTF8.GetString(DataOutput, 3, 5);
                        }
                    }

                    //device fw ver lt
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_FW_VER_LT);
                    DataOutput = TcpClient.sendMOBUSCommand(command);
                    if (!(DataOutput[3] == 0x56))
                    {
                        device_fw_ver_lt = "V0.00";
                        Debug.WriteLine("### Config ### LAN Modbus LT ver read error!");
                    }
                    else
                    {                        
                        if(DataOutput[9] == 0)
                            device_fw_ver_lt = System.Text.Encoding.UTF8.GetString(DataOutput, 3, 6);
                        else
                            device_fw_ver_lt = System.Text.Encoding.UTF8.GetString(DataOutput, 3, 7);                        
                    }

                    int index;
                    //device_name
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_USER_TEXT);
                    DataOutput = TcpClient.sendMOBUSCommand(command);
                    index = 3;
                    int sIndex = GlobalVar.find_zero_byte_index(DataOutput);
                    device_name = System.Text.Encoding.UTF8.GetString(DataOutput, index, sIndex - index);

                    //serial number
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_SERIAL_NUM);
                    DataOutput = TcpClient.sendMOBUSCommand(command);
                    sIndex = GlobalVar.find_zero_byte_index(DataOutput);
                    device_serial_no = System.Text.Encoding.UTF8.GetString(DataOutput, index, sIndex - index);

                    //device type
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_DEVICE_TYPE);
                    DataOutput = TcpClient.sendMOBUSCommand(command);
                    sIndex = GlobalVar.find_zero_byte_index(DataOutput);
                    device_type = System.Text.Encoding.UTF8.GetString(DataOutput, index, sIndex - index);

                    //device_manufacturer
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MANUFACTURER);
                    DataOutput = TcpClient.sendMOBUSCommand(command);
                    sIndex = GlobalVar.find_zero_byte_index(DataOutput);
                    device_manufacturer = System.Text.Encoding.UTF8.GetString(DataOutput, index, sIndex - index);

                    if ((tmpDevClass == 28) || (tmpDevClass == 38) || (tmpDevClass == 43)) // Class ID + 900
                    {
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_HW_VER_HMI);
                        DataOutput = TcpClient.sendMOBUSCommand(command);
                        if (DataOutput == null || DataOutput[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Config ### LAN Read GET_HW_VER_HMI error!");
                        }
                        else
                        {
                            if ((DataOutput[3] == 0xA8) && (DataOutput[4] == 0xA8))
                            {
                                Debug.WriteLine("### Config ### LAN sees device is with TFT display");
                                tmpDevClass += 900;
                            }
                        }   
                    }

                    //get device name
                    device_class_name = get_device_name(tmpDevClass);

                    GlobalVar.mDeviceInfo.Clear();

                    Int32 SN = GlobalVar.mDeviceInfo.addDevice((int)GlobalVar.DeviceConnectType.NET,
                                        tmpDevClass,
                                        device_manufacturer, device_type, device_serial_no, 
                                        device_fw_ver_kh, device_fw_ver_ke, device_fw_ver_lt,
                                        device_name, 
                                        sIP,
                                        device_class_name);
                    // The new record's index field is set to its own position in the list, e.g. 0
                    // when it is the only record.
                    GlobalVar.mDeviceInfo.setIndex(GlobalVar.mDeviceInfo.DeviceCount() - 1, GlobalVar.mDeviceInfo.DeviceCount() - 1);

                    if (GlobalVar.get_is_function_support((int)GlobalVar.enumFunctionId.BATTERY_SIMU_DUAL, tmpDevClass))
                    {
                        //master-slave control bits
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_CONTROL);
                        DataOutput = TcpClient.sendMOBUSCommand(command);
                        if ((0x01 == (DataOutput[4] & 0x01)))
                        {
                            //device is DEV_MASTER or SLAVE in parellel operation! We only select master units.
                            GlobalVar.mDeviceInfo.setMaster_Slave_Enable(SN - 1, true);
                        }

                        //master slave mode, whether need to read master 0x6A and init status 0x74
                        if (0x03 == (DataOutput[4] & 0x03))
                        {
                            //read master 0x6A
                            command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE);
                            DataOutput = TcpClient.sendMOBUSCommand(command);
                            if ((DataOutput[3] == 0xFF) && (DataOutput[4] == 0x00))
                            {
                                //read master init status 0x74
                                command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_INIT_STATUS);
                                DataOutput = TcpClient.sendMOBUSCommand(command);

                                if ((DataOutput[3] == 0xFF) && (DataOutput[4] == 0xFF))
                                {
                                    Debug.WriteLine("### Config ### Ethernet master initialization OK.");
                                    master_init_ok = true;
                                }
                                else
                                {
                                    MessageBox.Show(GlobalVar.language_search_lan_master_init_ng, "", MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
                                }
                            }
                        }
                    }

                    //device nominal value
                    try
                    {
                        if (master_init_ok)
                            command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_TOTAL_V_A_W);
                        else
                            command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_NOMINAL_V_A_W);
                        DataOutput = TcpClient.sendMOBUSCommand(command);
                        DataOutputArray = new byte[12];
                        for (int Count = 0; Count < 12; Count++)
                            DataOutputArray[Count] = DataOutput[3 + Count];

                        VoltageArray = new byte[4];
                        CurrentArray = new byte[4];
                        PowerArray = new byte[4];
                        for (int Count = 0; Count < 4; Count++)
                            VoltageArray[Count] = DataOutputArray[Count];

                        for (int Count = 0; Count < 4; Count++)
                            CurrentArray[Count] = DataOutputArray[4 + Count];

                        for (int Count = 0; Count < 4; Count++)
                            PowerArray[Count] = DataOutputArray[8 + Count];

                        Array.Reverse(VoltageArray);
                        RegisterValue = BitConverter.ToSingle(VoltageArray, 0);
                        GlobalVar.mDeviceInfo.setNominalVoltage(GlobalVar.mDeviceInfo.DeviceCount() - 1, RegisterValue);

                        Array.Reverse(CurrentArray);
                        RegisterValue = BitConverter.ToSingle(CurrentArray, 0);
                        GlobalVar.mDeviceInfo.setNominalCurrent(GlobalVar.mDeviceInfo.DeviceCount() - 1, RegisterValue);

                        Array.Reverse(PowerArray);
                        RegisterValue = BitConverter.ToSingle(PowerArray, 0);
                        GlobalVar.mDeviceInfo.setNominalPower(GlobalVar.mDeviceInfo.DeviceCount() - 1, RegisterValue);
                    }
                    catch
                    {
                        Debug.WriteLine("### Config ### LAN refresh_nominal_value() exception!");
                    }

                    //device nominal resistance and RS232 support slave count
                    if (GlobalVar.get_is_function_support((int)GlobalVar.enumFunctionId.NOMINAL_RESISTANCE, tmpDevClass))
                    {
                        int slave_count = 0;
                        if (master_init_ok)
                        {
                            //RS232 support slave count
                            command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MASTER_SLAVE_COUNT);
                            DataOutput = TcpClient.sendMOBUSCommand(command);
                            slave_count = (int)DataOutput[4];
                            if (slave_count > 15)
                            {
                                MessageBox.Show(GlobalVar.language_search_lan_slave_count_ng);
                                slave_count = 15;
                            }
                            Debug.WriteLine("### Config ### Ethernet slave count = {0}", slave_count);
                        }

                        //nominal resistance
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_NOMINAL_RESISTANCE_MAX_MIN);
                        DataOutput = TcpClient.sendMOBUSCommand(command);

                        // A fresh 8-byte buffer: maximum resistance in reply bytes 3 to 6, minimum
                        // in 7 to 10, each reversed and decoded as for the nominal values.
                        DataOutputArray = new byte[8];
                        for (int Count = 0; Count < 8; Count++)
                            DataOutputArray[Count] = DataOutput[3 + Count];

                        NMaxArray = new byte[4];
                        NMinArray = new byte[4];
                        for (int Count = 0; Count < 4; Count++)
                            NMaxArray[Count] = DataOutputArray[Count];

                        for (int Count = 0; Count < 4; Count++)
                            NMinArray[Count] = DataOutputArray[4 + Count];

                        Array.Reverse(NMaxArray);
                        RegisterValue = BitConverter.ToSingle(NMaxArray, 0);
                        GlobalVar.mDeviceInfo.setNominalResistanceMax(GlobalVar.mDeviceInfo.DeviceCount() - 1, RegisterValue);

                        Array.Reverse(NMinArray);
                        RegisterValue = BitConverter.ToSingle(NMinArray, 0);
                        GlobalVar.mDeviceInfo.setNominalResistanceMin(GlobalVar.mDeviceInfo.DeviceCount() - 1, RegisterValue);
                    }

                    //mac address
                    command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_MAC);
                    // Read for every class, in the same lowercase hyphen-joined format as the USB
                    // path.
                    DataOutput = TcpClient.sendMOBUSCommand(command);
                    mac = new byte[6];
                    for (int Count = 0; Count < 6; Count++)
                        mac[Count] = DataOutput[3 + Count];

                    StringBuilder sb = new StringBuilder(mac.Length * 2);
                    foreach (byte b in mac)
                    {
                        sb.AppendFormat("{0:x2}", b);
                        sb.AppendFormat("-");
                    }

                    String tmpMACValue = sb.ToString();
                    tmpMACValue = tmpMACValue.Remove(tmpMACValue.Length - 1);
                    GlobalVar.mDeviceInfo.setMAC(GlobalVar.mDeviceInfo.DeviceCount() - 1, tmpMACValue);

                    //AnyBus type not available on this device
                    if (GlobalVar.get_is_function_support((int)GlobalVar.enumFunctionId.BATTERY_ANYBUS, tmpDevClass))
                    {
                        int hex_anybus_type = 0;
                        command = GlobalVar.ArabicNumStrToHexValue(GlobalVar.GET_ANYBUS_TYPE);
                        DataOutput = TcpClient.sendMOBUSCommand(command);
                        if (DataOutput == null || DataOutput[GlobalVar.MB_RET_Error_code_index] > 0x10)
                        {
                            Debug.WriteLine("### Config ### LAN Read error for AnyBus type!");
                            hex_anybus_type = 255;
                        }
                        else
                        {
                            hex_anybus_type = (int)DataOutput[4];
                        }

                        GlobalVar.mDeviceInfo.setAnyBusType(GlobalVar.mDeviceInfo.DeviceCount() - 1, hex_anybus_type);
                    }

                    // Disconnects, flags the connection and closes with Connect_OK, so FormClosing
                    // saves the address and port that just worked.
                    TcpClient.Disconnect();
                    GlobalVar.device_connect_ok = true;
                    GlobalVar.config_close_type = (int)GlobalVar.ConfigCloseType.Connect_OK;
                    Close();
                    return true;
                }
                else
                {
                    MessageBox.Show(GlobalVar.language_bs_can_not_connect_socket + sIP);
                    return false;
                }
            }

            catch
            {
                Debug.WriteLine("### Config ### config_connect_lan() exception!");
                // Disconnect is called here as well because a reply that fails indexing or
                // decoding can throw while the connection is open.
                TcpClient.Disconnect();
                return false;
            }
        }

        /// <summary>
        /// KeyPress filter shared by all four octet boxes: only digits and control keys get
        /// through, so typed octet text parsed by IPAddress_Validating holds no sign or separator.
        /// </summary>
        private void textBox_ip_from_1_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
                e.Handled = true;
        }

        /// <summary>
        /// Moves focus to the next octet once this box holds MaxLength characters, e.g. after the
        /// third digit if MaxLength is 3; the fourth box hands focus to the port box. Moving focus
        /// this way also raises Validating on the box being left.
        /// </summary>
        private void textBox_ip_from_1_TextChanged_1(object sender, EventArgs e)
        {
            if (textBox_ip_from_1.Text.Length == textBox_ip_from_1.MaxLength)
            {
                textBox_ip_from_2.Focus();
            }
        }

        private void textBox_ip_from_2_TextChanged_1(object sender, EventArgs e)
        {
            if (textBox_ip_from_2.Text.Length == textBox_ip_from_2.MaxLength)
            {
                textBox_ip_from_3.Focus();
            }
        }

        private void textBox_ip_from_3_TextChanged_1(object sender, EventArgs e)
        {
            if (textBox_ip_from_3.Text.Length == textBox_ip_from_3.MaxLength)
            {
                textBox_ip_from_4.Focus();
            }
        }

        private void textBox_ip_from_4_TextChanged_1(object sender, EventArgs e)
        {
            if (textBox_ip_from_4.Text.Length == textBox_ip_from_4.MaxLength)
            {
                textBox_port.Focus();
            }
        }

        /// <summary>
        /// Called by the CultureManager when the UI culture changes; it only forwards to
        /// UpdateLanguage.
        /// </summary>
        private void _cultureManager_UICultureChanged(CultureInfo newCulture)
        {
            UpdateLanguage();
        }

        private void UpdateLanguage()
        {
            CultureInfo OUICulture = Infralution.Localization.CultureManager.ApplicationUICulture;
        }

        /// <summary>
        /// Same exclusive pairing as the link boxes: temperature_unit_degree_c follows this box and
        /// the Fahrenheit box is set to the opposite, whose handler writes the same value and stops
        /// because this box already has the matching state.
        /// </summary>
        private void checkBox_degree_c_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_degree_c.Checked)
                GlobalVar.temperature_unit_degree_c = true;
            else
                GlobalVar.temperature_unit_degree_c = false;

            checkBox_degree_f.Checked = !checkBox_degree_c.Checked;

        }

        /// <summary>
        /// Mirror of the Celsius handler; either box alone determines temperature_unit_degree_c,
        /// which FormClosing saves as TEMP_UNIT_C.
        /// </summary>
        private void checkBox_degree_f_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_degree_f.Checked)
                GlobalVar.temperature_unit_degree_c = false;
            else
                GlobalVar.temperature_unit_degree_c = true;
            checkBox_degree_c.Checked = !checkBox_degree_f.Checked;
        }

        /// <summary>
        /// Filters the port box like the octet boxes, then compares the port and octet texts with
        /// one fixed combination that switches on GlobalVar.battery_simu_test_mode, letting both
        /// connect paths skip the BATTERY_SIMU support check. KeyPress runs before the pressed
        /// character is added, so the comparison sees the port text from before this key, and a
        /// match needs one more key press after the combination is typed. Nothing in this form
        /// turns the mode off again.
        /// </summary>
        private void textBox_port_KeyPress_1(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar))
                    e.Handled = true;

                string ip_from_1 = textBox_ip_from_1.Text;
                string ip_from_2 = textBox_ip_from_2.Text;
                string ip_from_3 = textBox_ip_from_3.Text;
                string ip_from_4 = textBox_ip_from_4.Text;
                string port_number = textBox_port.Text;
                if (port_number == "99999" && ip_from_1 == "000" && ip_from_2 == "000" && ip_from_3 == "000" && ip_from_4 == "000")
                {
                    Debug.WriteLine("### Config ### Enable battery simulation test mode!");
                    GlobalVar.battery_simu_test_mode = true;
                    MessageBox.Show("Battery simulation test mode is enabled!");
                }
            }
            catch
            {
                Debug.WriteLine("### Config ### textBox_port_KeyPress_1() exception!");
            }
        }

        /// <summary>
        /// Enter is consumed and treated as confirming the port, so the same normalisation as
        /// leaving the box runs without the key reaching the text box.
        /// </summary>
        private void textBox_port_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                configuration_set_user_input(GlobalVar.BatterySimuUserInputType.Port_Number);
            }
        }

        private void textBox_port_Leave(object sender, EventArgs e)
        {
            configuration_set_user_input(GlobalVar.BatterySimuUserInputType.Port_Number);
        }

        /// <summary>
        /// Normalises the port text. Text that Convert.ToInt32 rejects, such as an empty box, a
        /// non-number or a value past int range, is replaced with 5025. A value above 65535 shows
        /// the range message and becomes "65535", e.g. "70000". Any other value is written back in
        /// plain form, e.g. "0080" becomes "80", and zero stays "0". config_connect_lan converts
        /// this text again when connecting.
        /// </summary>
        private void configuration_set_user_input(GlobalVar.BatterySimuUserInputType type)
        {
            int iTmp = 0;

            try
            {
                switch (type)
                {
                    case GlobalVar.BatterySimuUserInputType.Port_Number:
                        try
                        {
                            iTmp = System.Convert.ToInt32(textBox_port.Text);
                        }
                        catch
                        {
                            // The break inside the catch leaves the switch, skipping the range
                            // check and the write-back below.
                            textBox_port.Text = 5025.ToString();
                            break;
                        }

                        if (iTmp > 65535)
                        {
                            String Maximum = " " + GlobalVar.language_general_maximum + " = " + 65535.ToString();
                            String warnInfo = GlobalVar.language_general_error_value_out_of_range + " : " + Maximum;
                            MessageBox.Show(warnInfo);
                            iTmp = 65535;
                        }
                        textBox_port.Text = iTmp.ToString();

                        break;

                    default:
                        Debug.WriteLine("### Config ### configuration_set_user_input() type error!");
                        break;
                }
            }
            catch
            {
                Debug.WriteLine("### Config ### configuration_set_user_input() exception!");
            }
        }

        /// <summary>
        /// Rescans the ports, e.g. after a device is plugged in while the dialog is open, and
        /// reselects the saved COMPORT if it is present.
        /// </summary>
        private void button_refresh_Click(object sender, EventArgs e)
        {
            configuration_refresh_comport();
        }

        /// <summary>
        /// Offline mode: replaces the device list with a single DEMO record with class 58, fixed
        /// identity strings and fixed ratings (voltage 80, current 170, power 5000, resistance 0 to
        /// 12), then closes with the Demo result. device_connect_ok is not set, and FormClosing
        /// still saves the current settings.
        /// </summary>
        private void button_demo_Click(object sender, EventArgs e)
        {
            try
            {
                GlobalVar.mDeviceInfo.Clear();
                GlobalVar.mDeviceInfo.addDevice((int)GlobalVar.DeviceConnectType.DEMO, 58, "Demo", "PSB 9000", "12345678", "V2.01", "V2.25", "V1.6.5", "Demo mode", "Demo", "PSB 9000");
                GlobalVar.mDeviceInfo.setNominalVoltage(0, 80f);
                GlobalVar.mDeviceInfo.setNominalCurrent(0, 170f);
                GlobalVar.mDeviceInfo.setNominalPower(0, 5000f);
                GlobalVar.mDeviceInfo.setNominalResistanceMax(0, 12f);
                GlobalVar.mDeviceInfo.setNominalResistanceMin(0, 0f);
                GlobalVar.config_close_type = (int)GlobalVar.ConfigCloseType.Demo;
                Close();
            }
            catch
            {
                Debug.WriteLine("### Config ### button_demo_Click() exception!");
            }
        }

        /// <summary>
        /// Releases the components container, which holds the CultureManager, before the base form
        /// disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout of two tabs, general and language, with sizes and texts applied
        /// from the form's resources. The initial Checked states of the USB and Celsius boxes are
        /// assigned before their CheckedChanged handlers are attached, so construction raises
        /// neither handler. All four octet boxes share one KeyPress filter and one Validating
        /// handler, and each has its own focus-advancing TextChanged handler. Handler names wired
        /// here must stay in step with the methods above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Configuration));
            this.tabPage_language = new System.Windows.Forms.TabPage();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.checkBox_chinese = new System.Windows.Forms.CheckBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.checkBox_russia = new System.Windows.Forms.CheckBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.checkBox_english = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.checkBox_german = new System.Windows.Forms.CheckBox();
            this.tabPage_general = new System.Windows.Forms.TabPage();
            this.button_demo = new System.Windows.Forms.Button();
            this.button_refresh = new System.Windows.Forms.Button();
            this.checkBox_degree_f = new System.Windows.Forms.CheckBox();
            this.checkBox_degree_c = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button_config_connect = new System.Windows.Forms.Button();
            this.textBox_port = new System.Windows.Forms.TextBox();
            this.textBox_ip_from_4 = new System.Windows.Forms.TextBox();
            this.textBox_ip_from_3 = new System.Windows.Forms.TextBox();
            this.textBox_ip_from_2 = new System.Windows.Forms.TextBox();
            this.textBox_ip_from_1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.comboBox_comport = new System.Windows.Forms.ComboBox();
            this.label_select_device = new System.Windows.Forms.Label();
            this.chkNETEnable = new System.Windows.Forms.CheckBox();
            this.chkUSBEnable = new System.Windows.Forms.CheckBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this._cultureManager = new Infralution.Localization.CultureManager(this.components);
            this.tabPage_language.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPage_general.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPage_language
            // 
            this.tabPage_language.Controls.Add(this.pictureBox4);
            this.tabPage_language.Controls.Add(this.checkBox_chinese);
            this.tabPage_language.Controls.Add(this.pictureBox3);
            this.tabPage_language.Controls.Add(this.checkBox_russia);
            this.tabPage_language.Controls.Add(this.pictureBox2);
            this.tabPage_language.Controls.Add(this.checkBox_english);
            this.tabPage_language.Controls.Add(this.pictureBox1);
            this.tabPage_language.Controls.Add(this.checkBox_german);
            resources.ApplyResources(this.tabPage_language, "tabPage_language");
            this.tabPage_language.Name = "tabPage_language";
            this.tabPage_language.UseVisualStyleBackColor = true;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox4.Image = global::Battery_Simulator.Properties.Resources.Chinese;
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // checkBox_chinese
            // 
            resources.ApplyResources(this.checkBox_chinese, "checkBox_chinese");
            this.checkBox_chinese.Name = "checkBox_chinese";
            this.checkBox_chinese.UseVisualStyleBackColor = true;
            this.checkBox_chinese.Click += new System.EventHandler(this.checkBox_chinese_Click);
            // 
            // pictureBox3
            // 
            this.pictureBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox3.Image = global::Battery_Simulator.Properties.Resources.Russian2;
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // checkBox_russia
            // 
            resources.ApplyResources(this.checkBox_russia, "checkBox_russia");
            this.checkBox_russia.Name = "checkBox_russia";
            this.checkBox_russia.UseVisualStyleBackColor = true;
            this.checkBox_russia.Click += new System.EventHandler(this.checkBox_russia_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Image = global::Battery_Simulator.Properties.Resources.English;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // checkBox_english
            // 
            resources.ApplyResources(this.checkBox_english, "checkBox_english");
            this.checkBox_english.Name = "checkBox_english";
            this.checkBox_english.UseVisualStyleBackColor = true;
            this.checkBox_english.Click += new System.EventHandler(this.checkBox_english_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Image = global::Battery_Simulator.Properties.Resources.German;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // checkBox_german
            // 
            resources.ApplyResources(this.checkBox_german, "checkBox_german");
            this.checkBox_german.Name = "checkBox_german";
            this.checkBox_german.UseVisualStyleBackColor = true;
            this.checkBox_german.Click += new System.EventHandler(this.checkBox_german_Click);
            // 
            // tabPage_general
            // 
            this.tabPage_general.Controls.Add(this.button_demo);
            this.tabPage_general.Controls.Add(this.button_refresh);
            this.tabPage_general.Controls.Add(this.checkBox_degree_f);
            this.tabPage_general.Controls.Add(this.checkBox_degree_c);
            this.tabPage_general.Controls.Add(this.label1);
            this.tabPage_general.Controls.Add(this.button_config_connect);
            this.tabPage_general.Controls.Add(this.textBox_port);
            this.tabPage_general.Controls.Add(this.textBox_ip_from_4);
            this.tabPage_general.Controls.Add(this.textBox_ip_from_3);
            this.tabPage_general.Controls.Add(this.textBox_ip_from_2);
            this.tabPage_general.Controls.Add(this.textBox_ip_from_1);
            this.tabPage_general.Controls.Add(this.label7);
            this.tabPage_general.Controls.Add(this.label11);
            this.tabPage_general.Controls.Add(this.label12);
            this.tabPage_general.Controls.Add(this.label13);
            this.tabPage_general.Controls.Add(this.comboBox_comport);
            this.tabPage_general.Controls.Add(this.label_select_device);
            this.tabPage_general.Controls.Add(this.chkNETEnable);
            this.tabPage_general.Controls.Add(this.chkUSBEnable);
            resources.ApplyResources(this.tabPage_general, "tabPage_general");
            this.tabPage_general.Name = "tabPage_general";
            this.tabPage_general.UseVisualStyleBackColor = true;
            // 
            // button_demo
            // 
            resources.ApplyResources(this.button_demo, "button_demo");
            this.button_demo.ForeColor = System.Drawing.SystemColors.InfoText;
            this.button_demo.Name = "button_demo";
            this.button_demo.UseVisualStyleBackColor = true;
            this.button_demo.Click += new System.EventHandler(this.button_demo_Click);
            // 
            // button_refresh
            // 
            this.button_refresh.BackgroundImage = global::Battery_Simulator.Properties.Resources.Replay_icon;
            resources.ApplyResources(this.button_refresh, "button_refresh");
            this.button_refresh.ForeColor = System.Drawing.SystemColors.InfoText;
            this.button_refresh.Name = "button_refresh";
            this.button_refresh.UseVisualStyleBackColor = true;
            this.button_refresh.Click += new System.EventHandler(this.button_refresh_Click);
            // 
            // checkBox_degree_f
            // 
            resources.ApplyResources(this.checkBox_degree_f, "checkBox_degree_f");
            this.checkBox_degree_f.Name = "checkBox_degree_f";
            this.checkBox_degree_f.UseVisualStyleBackColor = true;
            this.checkBox_degree_f.CheckedChanged += new System.EventHandler(this.checkBox_degree_f_CheckedChanged);
            // 
            // checkBox_degree_c
            // 
            resources.ApplyResources(this.checkBox_degree_c, "checkBox_degree_c");
            this.checkBox_degree_c.Checked = true;
            this.checkBox_degree_c.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_degree_c.Name = "checkBox_degree_c";
            this.checkBox_degree_c.UseVisualStyleBackColor = true;
            this.checkBox_degree_c.CheckedChanged += new System.EventHandler(this.checkBox_degree_c_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // button_config_connect
            // 
            resources.ApplyResources(this.button_config_connect, "button_config_connect");
            this.button_config_connect.ForeColor = System.Drawing.SystemColors.InfoText;
            this.button_config_connect.Name = "button_config_connect";
            this.button_config_connect.UseVisualStyleBackColor = true;
            this.button_config_connect.Click += new System.EventHandler(this.button_config_connect_Click);
            // 
            // textBox_port
            // 
            resources.ApplyResources(this.textBox_port, "textBox_port");
            this.textBox_port.Name = "textBox_port";
            this.textBox_port.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_port_KeyDown);
            this.textBox_port.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_port_KeyPress_1);
            this.textBox_port.Leave += new System.EventHandler(this.textBox_port_Leave);
            // 
            // textBox_ip_from_4
            // 
            resources.ApplyResources(this.textBox_ip_from_4, "textBox_ip_from_4");
            this.textBox_ip_from_4.Name = "textBox_ip_from_4";
            this.textBox_ip_from_4.TextChanged += new System.EventHandler(this.textBox_ip_from_4_TextChanged_1);
            this.textBox_ip_from_4.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_ip_from_1_KeyPress_1);
            this.textBox_ip_from_4.Validating += new System.ComponentModel.CancelEventHandler(this.IPAddress_Validating);
            // 
            // textBox_ip_from_3
            // 
            resources.ApplyResources(this.textBox_ip_from_3, "textBox_ip_from_3");
            this.textBox_ip_from_3.Name = "textBox_ip_from_3";
            this.textBox_ip_from_3.TextChanged += new System.EventHandler(this.textBox_ip_from_3_TextChanged_1);
            this.textBox_ip_from_3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_ip_from_1_KeyPress_1);
            this.textBox_ip_from_3.Validating += new System.ComponentModel.CancelEventHandler(this.IPAddress_Validating);
            // 
            // textBox_ip_from_2
            // 
            resources.ApplyResources(this.textBox_ip_from_2, "textBox_ip_from_2");
            this.textBox_ip_from_2.Name = "textBox_ip_from_2";
            this.textBox_ip_from_2.TextChanged += new System.EventHandler(this.textBox_ip_from_2_TextChanged_1);
            this.textBox_ip_from_2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_ip_from_1_KeyPress_1);
            this.textBox_ip_from_2.Validating += new System.ComponentModel.CancelEventHandler(this.IPAddress_Validating);
            // 
            // textBox_ip_from_1
            // 
            resources.ApplyResources(this.textBox_ip_from_1, "textBox_ip_from_1");
            this.textBox_ip_from_1.Name = "textBox_ip_from_1";
            this.textBox_ip_from_1.TextChanged += new System.EventHandler(this.textBox_ip_from_1_TextChanged_1);
            this.textBox_ip_from_1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_ip_from_1_KeyPress_1);
            this.textBox_ip_from_1.Validating += new System.ComponentModel.CancelEventHandler(this.IPAddress_Validating);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // comboBox_comport
            // 
            this.comboBox_comport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_comport.FormattingEnabled = true;
            this.comboBox_comport.Items.AddRange(new object[] {
            resources.GetString("comboBox_comport.Items"),
            resources.GetString("comboBox_comport.Items1")});
            resources.ApplyResources(this.comboBox_comport, "comboBox_comport");
            this.comboBox_comport.Name = "comboBox_comport";
            // 
            // label_select_device
            // 
            resources.ApplyResources(this.label_select_device, "label_select_device");
            this.label_select_device.Name = "label_select_device";
            // 
            // chkNETEnable
            // 
            resources.ApplyResources(this.chkNETEnable, "chkNETEnable");
            this.chkNETEnable.Name = "chkNETEnable";
            this.chkNETEnable.UseVisualStyleBackColor = true;
            this.chkNETEnable.CheckedChanged += new System.EventHandler(this.chkNETEnable_CheckedChanged);
            // 
            // chkUSBEnable
            // 
            resources.ApplyResources(this.chkUSBEnable, "chkUSBEnable");
            this.chkUSBEnable.Checked = true;
            this.chkUSBEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUSBEnable.Name = "chkUSBEnable";
            this.chkUSBEnable.UseVisualStyleBackColor = true;
            this.chkUSBEnable.CheckedChanged += new System.EventHandler(this.chkUSBEnable_CheckedChanged);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage_general);
            this.tabControl1.Controls.Add(this.tabPage_language);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // _cultureManager
            // 
            this._cultureManager.ManagedControl = this;
            this._cultureManager.UICultureChanged += new Infralution.Localization.CultureManager.CultureChangedHandler(this._cultureManager_UICultureChanged);
            // 
            // Configuration
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Configuration_FormClosing);
            this.Load += new System.EventHandler(this.Configuration_Load);
            this.tabPage_language.ResumeLayout(false);
            this.tabPage_language.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPage_general.ResumeLayout(false);
            this.tabPage_general.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
