/*
 * Holds process-wide state as public static fields of the partial class GlobalVar: connection and
 * mode flags, timer intervals, temperature-unit settings, device command frames kept as
 * hexadecimal text, INI section and key names, log and graph header lines, per-group sequence row
 * lists, firmware-update and license state, and user-interface text fields. Every field is mutable
 * and has no lock or accessor, so any code that reaches GlobalVar can read or overwrite it, and
 * every later reader sees the change. The initializers in this file run once, in the order they
 * are written, and no later than the first access to a static field of GlobalVar. That order
 * matters where one field is built from another (boot_loader_file from USER_PUBLIC_DOC) or from a
 * call made at that moment (COMPortList). Many fields start at false, zero, an empty string, null
 * or an empty list, and they hold real values only after something assigns them.
 */
using System;
using System.Collections.Generic;

namespace Battery_Simulator
{
    partial class GlobalVar
    {
        /// <summary>
        /// Starts false, so any check made before a successful connect treats the device as absent.
        /// Like every flag here it is one value for the whole process, not one per window or per
        /// device.
        /// </summary>
        public static bool device_connect_ok = false;
        /// <summary>
        /// Starts false and is shared process-wide, so turning it on in one place changes what
        /// every other reader of battery_simu_test_mode sees on its next read; there is no per-form
        /// copy.
        /// </summary>
        public static bool battery_simu_test_mode = false;

        //battery simulator default setting interval_ms
        public static int timer_battery_simu_interval = 100;

        //temperature unit
        public static bool temperature_unit_degree_c = true;
        /// <summary>
        /// Starts in the Celsius state, matching temperature_unit_degree_c (true) above, but the
        /// two are separate fields and nothing here keeps them in step. A unit switch therefore has
        /// to write both, or the flag and the label disagree. The degree sign is not an ASCII
        /// character, so wherever this text is written to a file, the file's encoding must be able
        /// to hold it.
        /// </summary>
        public static string temperature_unit_string = "°C";
        /// <summary>
        /// Initialized from BATTERY_SIMU_TEMP_MAX_UI_C, a name ending in _C that matches the
        /// Celsius start state. It is separate from temperature_max below, so the two may hold
        /// different numbers, and changing one leaves the other unchanged. After a switch to
        /// Fahrenheit this value is not converted; it keeps its number until something reassigns
        /// it.
        /// </summary>
        public static float temperature_max_ui = BATTERY_SIMU_TEMP_MAX_UI_C; //for temperature UI
        /// <summary>
        /// Unlike its neighbours, this bound is a bare literal, 50, read in the Celsius start unit.
        /// If the starting unit or the Celsius-named limits change, this number does not follow
        /// them and then stands for a different temperature.
        /// </summary>
        public static float temperature_max = 50;
        /// <summary>
        /// temperature_min and temperature_default (next line) come from Celsius-named members, as
        /// temperature_max_ui does. As floats they accept fractional degrees. Nothing here checks
        /// that min &lt;= default &lt;= temperature_max, so a change to any of the three must keep
        /// that order by hand.
        /// </summary>
        public static float temperature_min = BATTERY_SIMU_TEMP_MIN_C;
        public static float temperature_default = BATTERY_SIMU_TEMP_DEFAULT_C;

        //0: normal 1:save but not exit  2: not save and not exit
        public static int config_close_type = 0;

        //static percentage
        public static int[] multi_50530_sas_static_percentage_array = { 5, 10, 20, 25, 30, 50, 75, 100 };

        //SAS refresh interval
        public static int timer_SAS_interval = 500;

        /// <summary>
        /// Filled by SerialPort.GetPortNames once, when the static initializers run, and not
        /// refreshed by anything in this class. A port plugged in or removed later is missing or
        /// stale here until the array is reassigned. GetPortNames promises no sort order, and the
        /// array can be empty on a machine without serial ports, so code that reads element 0 has
        /// to check Length first. An exception thrown by that call during initialization would
        /// surface as a TypeInitializationException on the first use of GlobalVar.
        /// </summary>
        public static string[] COMPortList = System.IO.Ports.SerialPort.GetPortNames();

        /// <summary>
        /// From here on, command frames are stored as text: two-digit hexadecimal bytes separated
        /// by single spaces, in mixed upper and lower case. The text carries no length or type
        /// marker, so sending a frame means splitting it on spaces and parsing each pair as a byte.
        /// Comparing two frames as raw strings fails when only the letter case differs:
        /// GET_DEVICE_TYPE ends "15 d4" while index 0 of MOBUS_COMMAND_ARRAY ends "15 D4", though
        /// the bytes are the same.
        /// </summary>
        public static string SET_DEVICE_CLASS_20 = "00 06 00 00 00 14 88 14";
        /// <summary>
        /// Same length as SET_DEVICE_CLASS_20 (eight bytes), but the two differ in each of their
        /// last three bytes, not in just one. Treat every frame here as a fixed whole: a new
        /// variant is added as a new complete string, not made by patching bytes of an existing
        /// one.
        /// </summary>
        public static string SET_DEVICE_CLASS_33 = "00 06 00 00 00 21 48 03";

        /// <summary>
        /// REMOTE_ON and REMOTE_OFF share their first four bytes but differ in the fifth and the
        /// last two, so one cannot be turned into the other by changing a single byte. The same
        /// holds for each ON/OFF or ENABLE/DISABLE pair below (DC output, DHCP, Modbus, SCPI),
        /// where the fifth and sixth bytes are "ff 00" in one frame and "00 00" in the other.
        /// </summary>
        public static string REMOTE_ON = "00 05 01 92 ff 00 2d fa";
        /// <summary>
        /// Identical to index 16 of MOBUS_COMMAND_ARRAY, and REMOTE_ON to index 15. The array holds
        /// its own string references, so assigning a new string to either field leaves those array
        /// entries as they were.
        /// </summary>
        public static string REMOTE_OFF = "00 05 01 92 00 00 6c 0a";

        /// <summary>
        /// Its fifth and sixth bytes are "1f 35", unlike the "ff 00"/"00 00" of the switch pairs.
        /// The same two bytes appear in UPDATE_CMD_HMI, UPDATE_CMD_KE and UPDATE_CMD_LT, and none
        /// of these four frames has an opposite frame declared here.
        /// </summary>
        public static string ENABLE_CONFIG = "00 05 01 93 1f 35 f5 ed";

        /// <summary>
        /// The same bytes as index 39 of MOBUS_COMMAND_ARRAY, differing only in letter case ("9c
        /// 3b" here, "9C 3B" there). DC_OUTPUT_OFF likewise matches index 40 in upper case.
        /// </summary>
        public static string DC_OUTPUT_ON = "00 05 01 95 ff 00 9c 3b";
        /// <summary>
        /// GET_OUTPUT further down shares the third and fourth bytes "01 95" with both DC_OUTPUT
        /// frames, so a search for related frames can go by those two bytes.
        /// </summary>
        public static string DC_OUTPUT_OFF = "00 05 01 95 00 00 dd cb";

        /// <summary>
        /// At twelve bytes, this frame is longer than the eight-byte frames around it. Code that
        /// assumes every frame here is eight bytes long fails on this one. GET_CONTROL further down
        /// shares its third and fourth bytes, "01 90".
        /// </summary>
        public static string CONTROL = "00 10 01 90 00 02 00 10 00 80 95 A7";

        public static string RESTART_DEVICE = "00 05 01 9a ff 00 AC 38";
        /// <summary>
        /// The same bytes as index 41 of MOBUS_COMMAND_ARRAY, which writes the middle bytes in
        /// upper case ("9B FF") where this field uses lower case ("9b ff").
        /// </summary>
        public static string ACK_ALARM = "00 05 01 9b ff 00 FD F8";

        /// <summary>
        /// SAVE_DATASET and SAVE_DS_ONE on the next line differ only in the fourth byte ("9d"
        /// against "9E") and the seventh ("1D" against "ED"). A slip in either position turns one
        /// into a near-copy of the other, so each has to be replaced as a whole string.
        /// </summary>
        public static string SAVE_DATASET = "00 05 01 9d ff 00 1D F9";

        public static string SAVE_DS_ONE = "00 05 01 9E FF 00 ED F9";

        /// <summary>
        /// These three frames differ in the fourth byte ("a3", "a4", "a5") and in the last two.
        /// Their names end in HMI, KE and LT, like the Update_HMI, Update_KE and Update_LT members
        /// of Update_Type further down.
        /// </summary>
        public static string UPDATE_CMD_HMI = "00 05 01 a3 1f 35 f5 e2";
        public static string UPDATE_CMD_KE = "00 05 01 a4 1f 35 44 23";
        public static string UPDATE_CMD_LT = "00 05 01 a5 1f 35 15 E3";

        /// <summary>
        /// GET_DHCP further down shares the third and fourth bytes "27 18" with this pair and is
        /// also index 42 of MOBUS_COMMAND_ARRAY. See REMOTE_ON for how an ON frame and its OFF
        /// frame differ.
        /// </summary>
        public static string SET_DHCP_ON = "00 05 27 18 ff 00 07 58";
        public static string SET_DHCP_OFF = "00 05 27 18 00 00 46 a8";

        /// <summary>
        /// Identical, letter case included, to index 50 of MOBUS_COMMAND_ARRAY; SET_MODBUS_DISABLE
        /// is identical to index 51.
        /// </summary>
        public static string SET_MODBUS_ENABLE = "00 05 27 1A FF 00 A6 98";
        public static string SET_MODBUS_DISABLE = "00 05 27 1A 00 00 E7 68";

        /// <summary>
        /// The SCPI pair follows the Modbus pair both here and in MOBUS_COMMAND_ARRAY, where the
        /// four frames fill indices 50 to 53 in the order they are declared on these lines.
        /// </summary>
        public static string SET_SCPI_ENABLE = "00 05 27 1B FF 00 F7 58";
        public static string SET_SCPI_DISABLE = "00 05 27 1B 00 00 B6 A8";

        /// <summary>
        /// UPDATE_CMD_START, UPDATE_CMD_READ_STATE and UPDATE_CMD_SEND_DATA all have "f0" as their
        /// third byte, and no other frame in this class has "f0" there. A search for that byte in
        /// that position finds exactly these three.
        /// </summary>
        public static string UPDATE_CMD_START = "00 06 f0 01 00 01 2b 1b";
        public static string UPDATE_CMD_READ_STATE = "00 03 f0 00 00 01 b6 db";
        /// <summary>
        /// Its last four bytes are all "00", while the other eight-byte frames end in two bytes
        /// that vary from frame to frame. Look at how those four zeros are handled before reusing
        /// this text as it stands.
        /// </summary>
        public static string UPDATE_CMD_SEND_DATA = "00 10 f0 02 00 00 00 00";
        /// <summary>
        /// The only command string in this class that does not begin with "00", and the only one
        /// that is four bytes long. Code that checks a frame's first byte or its length treats it
        /// differently from every other frame here.
        /// </summary>
        public static string UPDATE_STOP = "53 74 6f 70";

        /// <summary>
        /// The read frames begin here. Each is eight bytes, and the second byte is either "03" or
        /// "01". Indices 0 to 9 of MOBUS_COMMAND_ARRAY repeat several of them (type, class,
        /// manufacturer, article number, firmware, nominal values), sometimes with different letter
        /// case.
        /// </summary>
        public static string GET_DEVICE_CLASS = "00 03 00 00 00 01 85 db";
        /// <summary>
        /// The same bytes as index 0 of MOBUS_COMMAND_ARRAY; only the last pair differs in case
        /// ("15 d4" against "15 D4").
        /// </summary>
        public static string GET_DEVICE_TYPE = "00 03 00 01 00 14 15 d4";
        public static string GET_MANUFACTURER = "00 03 00 15 00 14 55 d0";
        public static string GET_MANUFACTURER_ADDRESS = "00 03 00 29 00 14 95 DC"; //20
        public static string GET_MANUFACTURER_ZIP = "00 03 00 3D 00 14 D5 D8";  //20
        public static string GET_MANUFACTURER_PHONE = "00 03 00 51 00 14 15 C5";  //20
        public static string GET_MANUFACTURER_WEBSITE = "00 03 00 65 00 14 54 0B";  //20
        public static string GET_NOMINAL_VOLTAGE = "00 03 00 79 00 02 14 03";
        public static string GET_NOMINAL_CURRENT = "00 03 00 7b 00 02 b5 c3";
        public static string GET_NOMINAL_POWER = "00 03 00 7d 00 02 55 c2";
        /// <summary>
        /// Shares its first four bytes with GET_NOMINAL_VOLTAGE but differs in the sixth byte ("06"
        /// against "02") and in the last two. The two frames are not interchangeable, and the reply
        /// to one need not be the same length as the reply to the other.
        /// </summary>
        public static string GET_NOMINAL_V_A_W = "00 03 00 79 00 06 15 C0";
        public static string GET_NOMINAL_RESISTANCE_MAX = "00 03 00 7f 00 02 f4 02"; //20
        public static string GET_NOMINAL_RESISTANCE_MIN = "00 03 00 81 00 02 95 f2"; //20
        /// <summary>
        /// Shares its first four bytes with GET_NOMINAL_RESISTANCE_MAX, two lines up, but differs
        /// in the sixth byte and the last two. GET_NOMINAL_RESISTANCE_MIN is a separate frame that
        /// begins "00 81".
        /// </summary>
        public static string GET_NOMINAL_RESISTANCE_MAX_MIN = "00 03 00 7f 00 04 74 00"; //20
        public static string GET_ARTICLE_NUM = "00 03 00 83 00 14 B5 FC";
        public static string GET_SERIAL_NUM = "00 03 00 97 00 14 f5 f8";
        public static string GET_USER_TEXT = "00 03 00 ab 00 14 35 f4";
        public static string GET_FW_VER_KE = "00 03 00 bf 00 14 75 f0";
        public static string GET_FW_VER_HMI = "00 03 00 d3 00 14 b5 ed";
        /// <summary>
        /// The same bytes as index 6 of MOBUS_COMMAND_ARRAY, whose label in MOBUS_COMMAND_STR_ARRAY
        /// reads "Read Firmware DR". When linking the array to named fields, match by bytes, not by
        /// the words in the names.
        /// </summary>
        public static string GET_FW_VER_LT = "00 03 00 e7 00 14 f4 23";   //20
        public static string GET_HW_VER_HMI = "00 03 00 FF 00 01 B5 EB";

        /// <summary>
        /// The three filter frames differ in the fourth byte ("01", "02", "03") and the last two.
        /// The keys SERVICE_KEY_DR_CSF, SERVICE_KEY_DR_VSF and SERVICE_KEY_DR_PSF further down hold
        /// the matching names "DR_Current_Select_Filter", "DR_Voltage_Select_Filter" and
        /// "DR_Power_Select_Filter", declared in the same current, voltage, power order.
        /// </summary>
        public static string GET_DR_SELECT_FILTER_CURRENT = "00 03 01 01 00 01 D5 E7"; //33
        public static string GET_DR_SELECT_FILTER_VOLTAGE = "00 03 01 02 00 01 25 E7"; //33
        public static string GET_DR_SELECT_FILTER_POWER = "00 03 01 03 00 01 74 27";  //33

        /// <summary>
        /// Shares the third and fourth bytes "01 90" with the twelve-byte CONTROL frame above; this
        /// read frame has the usual eight bytes.
        /// </summary>
        public static string GET_CONTROL = "00 03 01 90 00 02 C4 0B";
        /// <summary>
        /// The same bytes as index 38 of MOBUS_COMMAND_ARRAY, which writes the last two in upper
        /// case ("ED CB").
        /// </summary>
        public static string GET_OUTPUT = "00 01 01 95 00 01 ed cb";
        public static string GET_OUTPUT_PF_ALARM = "00 01 01 97 00 01 4C 0B"; //21
        public static string GET_OUTPUT_AFTER_PO = "00 03 01 98 00 01 05 c8"; //21
        /// <summary>
        /// The same bytes as index 17 of MOBUS_COMMAND_ARRAY, which writes the last two in lower
        /// case ("2d c8"). Indices 18 and 19, the two "Set Operation Mode" entries, share the "01
        /// 99" bytes but have no named field in this class.
        /// </summary>
        public static string GET_OPERATION_MODE = "00 01 01 99 00 01 2D C8";
        public static string GET_VREF_ANALOG = "00 01 01 A0 00 01 FD C5"; //21
        public static string GET_ANALOG_REM = "00 01 01 A1 00 01 AC 05"; //21
        public static string GET_ANALOG_REM_ACT = "00 01 01 A2 00 01 5C 05"; //21
        public static string GET_VOLTAGE_CONTROL_SPEED = "00 01 01 A6 00 01 1D C4"; //21
        public static string GET_POWER_AFTER_REMOTE_OFF = "00 01 01 A9 00 01 2D C7";  //33
        public static string GET_ANALOG_PIN_14 = "00 03 01 B8 00 01 04 02";
        public static string GET_ANALOG_PIN_6 = "00 03 01 B9 00 01 55 C2";
        public static string GET_ANALOG_PIN_15 = "00 03 01 BA 00 01 A5 C2";
        public static string GET_ANALOG_PIN_9_10 = "00 03 01 BB 00 01 F4 02";
        public static string GET_SELF_TEST = "00 03 01 CB 00 01 F5 D9";  //33

        /// <summary>
        /// PSB only
        /// </summary>
        public static string GET_SOURCE_SINK_PSB = "00 03 01 f2 00 07 A5 D6";

        /// <summary>
        /// Get preset value
        /// </summary>
        public static string GET_PRESET_VOLTAGE = "00 03 01 f4 00 01 c5 d5";
        /// <summary>
        /// GET_PRESET_ALL and GET_PRESET_ALL_RESIS share their first four bytes with
        /// GET_PRESET_VOLTAGE and differ from it and from each other in the sixth byte ("03", "04",
        /// "01") and the last two. Each reads a different span, so its reply has a different
        /// length.
        /// </summary>
        public static string GET_PRESET_ALL = "00 03 01 f4 00 03 44 14";
        public static string GET_PRESET_ALL_RESIS = "00 03 01 f4 00 04 05 D6"; //20
        /// <summary>
        /// GET_PRESET_VOLTAGE, GET_PRESET_CURRENT and GET_PRESET_POWER are indices 10, 11 and 12 of
        /// MOBUS_COMMAND_ARRAY, where their labels read "Read Voltage Value", "Read Current Value"
        /// and "Read Power Value".
        /// </summary>
        public static string GET_PRESET_CURRENT = "00 03 01 f5 00 01 94 15";
        public static string GET_PRESET_POWER = "00 03 01 f6 00 01 64 15";

        /// <summary>
        /// The same bytes as index 13 of MOBUS_COMMAND_ARRAY, which writes the fourth byte as "F9"
        /// instead of "f9".
        /// </summary>
        public static string GET_STATUS = "00 03 01 f9 00 02 14 17";
        /// <summary>
        /// Shares its first four bytes with GET_STATUS on the line above and differs in the sixth
        /// byte ("05" against "02") and the last two, so the reply is longer than GET_STATUS's.
        /// </summary>
        public static string GET_STATUS_ACTUAL = "00 03 01 f9 00 05 55 D5"; //20
        /// <summary>
        /// GET_ACTUAL_VOLTAGE, GET_ACTUAL_CURRENT and GET_ACTUAL_POWER are identical, letter case
        /// included, to indices 54, 55 and 56 of MOBUS_COMMAND_ARRAY, the last three entries there.
        /// </summary>
        public static string GET_ACTUAL_VOLTAGE = "00 03 01 fb 00 01 f5 d6";
        public static string GET_ACTUAL_CURRENT = "00 03 01 fc 00 01 44 17";
        public static string GET_ACTUAL_POWER = "00 03 01 fd 00 01 15 D7";
        public static string GET_STATUS2 = "00 03 01 ff 00 02 F4 16"; //21

        /// <summary>
        /// MOBUS_COMMAND_ARRAY indices 35, 36 and 37 are write frames that share the third and
        /// fourth bytes of GET_OVP, GET_OCP and GET_OPP ("02 26", "02 29", "02 2C") and are
        /// labelled "OVP/OCP/OPP set value 110%". No named field here holds those write frames.
        /// </summary>
        public static string GET_OVP = "00 03 02 26 00 01 65 A8";
        /// <summary>
        /// The order of declaration here does not follow the third and fourth bytes. "02 28", "02
        /// 2B" and "02 2E" fall between GET_OVP, GET_OCP and GET_OPP, which are declared below
        /// them. To find a neighbouring frame, go by the bytes, not by the position in this class.
        /// </summary>
        public static string GET_ADJUST_OVP_TIME = "00 03 02 28 00 01 04 6B"; //33
        public static string GET_ADJUST_OCP_TIME = "00 03 02 2B 00 01 F4 6B"; //33
        public static string GET_ADJUST_OPP_TIME = "00 03 02 2E 00 01 E4 6A"; //33
        public static string GET_OCP = "00 03 02 29 00 01 55 AB";
        public static string GET_OPP = "00 03 02 2C 00 01 45 AA";
        public static string GET_UVD = "00 03 02 2F 00 01 B5 AA";
        public static string GET_UVD_ADJ = "00 03 02 30 00 01 84 6C"; //33
        public static string GET_OVD = "00 03 02 31 00 01 D5 AC";
        public static string GET_OVD_ADJ = "00 03 02 32 00 01 25 AC"; //33
        public static string GET_UCD = "00 03 02 33 00 01 74 6C"; //33
        public static string GET_UCD_ADJ = "00 03 02 34 00 01 C5 AD"; //33
        public static string GET_OCD = "00 03 02 35 00 01 94 6D"; //33
        public static string GET_OCD_ADJ = "00 03 02 36 00 01 64 6D"; //33
        public static string GET_OPD = "00 03 02 37 00 01 35 AD"; //33
        public static string GET_OPD_ADJ = "00 03 02 38 00 01 05 AE"; //33
        /// <summary>
        /// The _SINK frames repeat the OCP, OPP, UCD, OCD and OPD names, including the _ADJ forms,
        /// but no sink version of OVP, UVD or OVD is declared here.
        /// </summary>
        public static string GET_OCP_SINK = "00 03 02 39 00 01 54 6E";  //33
        public static string GET_OPP_SINK = "00 03 02 3A 00 01 A4 6E";  //33
        public static string GET_UCD_SINK = "00 03 02 3B 00 01 F5 AE";  //33
        public static string GET_UCD_ADJ_SINK = "00 03 02 3C 00 01 44 6F";  //33
        public static string GET_OCD_SINK = "00 03 02 3D 00 01 15 AF";  //33
        public static string GET_OCD_ADJ_SINK = "00 03 02 3E 00 01 E5 AF";  //33
        public static string GET_OPD_SINK = "00 03 02 3F 00 01 B4 6F";  //33
        public static string GET_OPD_ADJ_SINK = "00 03 02 40 00 01 85 B7";  //33



        public static string GET_MASTER_SLAVE = "00 01 02 8A 00 01 DC 49"; //20
        public static string GET_MASTER_SLAVE_ADDR = "00 03 02 8B 00 01 F4 49"; //20
        public static string GET_MASTER_SLAVE_SHARE_BUS = "00 01 02 8C 00 01 3C 48";  //21
        public static string GET_MASTER_SLAVE_EN = "00 01 02 8D 00 01 6D 88";
        public static string GET_MASTER_SLAVE_INIT_STATUS = "00 03 02 8F 00 01 B5 88";

        public static string GET_MASTER_TOTAL_VOLTAGE = "00 03 02 90 00 02 C4 4F"; //20
        public static string GET_MASTER_TOTAL_CURRENT = "00 03 02 92 00 02 65 8F"; //20
        public static string GET_MASTER_TOTAL_POWER = "00 03 02 94 00 02 85 8E";  //20
        public static string GET_MASTER_SLAVE_COUNT = "00 03 02 96 00 01 64 4F"; //20
        public static string GET_MASTER_SLAVE_DETECTED = "00 03 02 98 00 02 45 8D"; //20
        /// <summary>
        /// Shares its first four bytes with GET_MASTER_TOTAL_VOLTAGE and differs in the sixth byte
        /// ("06" against "02") and the last two, just as GET_NOMINAL_V_A_W relates to
        /// GET_NOMINAL_VOLTAGE.
        /// </summary>
        public static string GET_MASTER_TOTAL_V_A_W = "00 03 02 90 00 06 C5 8C"; //20
        public static string GET_MASTER_SLAVE_BUS_TERMINATION = "00 01 02 9A 00 01 DD 8C"; //20
        public static string GET_MASTER_SLAVE_BUS_BIAS = "00 01 02 9B 00 01 8C 4C"; //20


        public static string GET_CALIB_MEASURE = "00 03 02 B2 00 02 64 45"; //30
        public static string GET_CALIB_MODE = "00 03 02 BB 00 01 F4 46"; //30
        public static string GET_CALIB_DATE = "00 03 02 BC 00 05 44 44"; //30
        public static string GET_CALIB_COUNT = "00 03 02 C1 00 01 D5 9F"; //30
        public static string GET_CALIB_LEVEL = "00 03 02 C2 00 01 25 9F"; //30
        public static string GET_CALIB_SAVE = "00 03 02 C3 00 01 74 5F"; //30
        public static string GET_CALIB_INDEX = "00 03 02 C4 00 01 C5 9E"; //30
        public static string GET_CALIB_ACT_VOL = "00 03 02 E9 00 02 15 96"; //33
        public static string GET_CALIB_ACT_VOL_OFFSET = "00 03 02 EB 00 02 B4 56"; //33
        public static string GET_CALIB_ACT_CUR = "00 03 02 ED 00 02 54 57"; //33
        public static string GET_CALIB_ACT_CUR_OFFSET = "00 03 02 EF 00 02 F5 97"; //33
        public static string GET_CALIB_SET_VOL = "00 03 02 F1 00 02 95 91"; //33
        public static string GET_CALIB_SET_VOL_OFFSET = "00 03 02 F3 00 02 34 51"; //33
        public static string GET_CALIB_SET_CUR = "00 03 02 F5 00 02 D4 50"; //33
        public static string GET_CALIB_SET_CUR_OFFSET = "00 03 02 F7 00 02 75 90"; //33
        public static string GET_CALIB_SET_POWER = "00 03 02 F9 00 02 14 53"; //33
        public static string GET_CALIB_SET_POWER_OFFSET = "00 03 02 FB 00 02 B5 93"; //33
        public static string GET_CALIB_SET_RESIS = "00 03 02 FD 00 02 55 92"; //33
        public static string GET_CALIB_SET_RESIS_OFFSET = "00 03 02 FF 00 02 F4 52"; //33
        public static string GET_CALIB_CORRECT_VOL_5V = "00 03 03 01 00 02 94 5E"; //33
        public static string GET_CALIB_CORRECT_VOL_10V = "00 03 03 03 00 02 35 9E"; //33


        public static string GET_LIMIT_U_MAX = "00 03 23 28 00 01 0E 57";
        public static string GET_LIMIT_U_MIN = "00 03 23 29 00 01 5F 97";
        public static string GET_LIMIT_I_MAX = "00 03 23 2A 00 01 AF 97";
        public static string GET_LIMIT_I_MIN = "00 03 23 2B 00 01 FE 57";
        public static string GET_LIMIT_P_MAX = "00 03 23 2C 00 01 4F 96";
        /// <summary>
        /// The bytes "23 2D" and "23 2F", which fall between and after this run, belong to
        /// GET_LIMIT_P_MAX_SINK and GET_LIMIT_R_MAX_SINK below. The _SINK limits are declared after
        /// the source limits even though their bytes interleave with them.
        /// </summary>
        public static string GET_LIMIT_R_MAX = "00 03 23 2E 00 01 EE 56";


        /// <summary>
        /// PSB only
        /// </summary>
        public static string GET_LIMIT_P_MAX_SINK = "00 03 23 2D 00 01 1E 56";
        public static string GET_LIMIT_R_MAX_SINK = "00 03 23 2F 00 01 BF 96";
        public static string GET_LIMIT_I_MAX_SINK = "00 03 23 30 00 01 8E 50";
        public static string GET_LIMIT_I_MIN_SINK = "00 03 23 31 00 01 DF 90";

        public static string GET_ANYBUS_TYPE = "00 03 27 24 00 01 CF 64"; //31
        public static string GET_ANYBUS_PROFIBUS_ID_NUM = "00 03 28 0B 00 01 FD B9"; //31
        public static string GET_ANYBUS_SLAVE_ADDRESS = "00 03 28 0C 00 01 4C 78"; //33
        public static string GET_ANYBUS_USER_FUNCTION_TAG = "00 03 28 0D 00 10 DD B4";  //31
        public static string GET_ANYBUS_USER_LOCATION_TAG = "00 03 28 1D 00 0B 9C 7A"; //31
        public static string GET_ANYBUS_USER_INSTALLATION_DATE = "00 03 28 28 00 14 CD BC"; //31
        /// <summary>
        /// Ends in the same two bytes, "CD BC", as GET_ANYBUS_USER_INSTALLATION_DATE on the line
        /// above, although their other bytes differ. The last two bytes alone do not identify a
        /// frame, so any lookup must compare the whole string.
        /// </summary>
        public static string GET_ANYBUS_USER_DESCRIPTION = "00 03 28 3C 00 1B CD BC"; //31
        public static string GET_PROFINET_STATION_NAME = "00 03 28 72 00 64 EC 4B";  //33

        /// <summary>
        /// GET_IP_ADDRESS, GET_SUBNET_MASK, GET_GATEWAY, GET_PORT_NUMBER, GET_DNS_ADDRESS, GET_MAC
        /// and GET_HOST_NAME are indices 43 to 49 of MOBUS_COMMAND_ARRAY, in that order rather than
        /// the order declared here. GET_MAC and GET_HOST_NAME appear there in upper case.
        /// </summary>
        public static string GET_IP_ADDRESS = "00 03 29 06 00 02 2d 87"; //31
        public static string GET_TCP_CONNECTION_SPEED_PORT1 = "00 03 29 4A 00 01 AC 51"; //32
        public static string GET_TCP_CONNECTION_SPEED_PORT2 = "00 03 29 4B 00 01 FD 91"; //32
        public static string GET_PORT_NUMBER = "00 03 29 4c 00 01 4c 50"; //33
        public static string GET_SUBNET_MASK = "00 03 29 08 00 02 4c 44"; //31
        public static string GET_GATEWAY = "00 03 29 0a 00 02 ed 84"; //31
        public static string GET_DNS_ADDRESS = "00 03 29 42 00 02 6d 92"; //31
        public static string GET_HOST_NAME = "00 03 29 0c 00 1b cc 4f"; //31
        public static string GET_DOMAIN_NAME = "00 03 29 27 00 1b bc 47"; //31
        public static string GET_CONNECTION_TIMEOUT_MS = "00 03 29 46 00 01 6C 52"; //33
        public static string GET_MAC = "00 03 29 47 00 03 bc 53"; //33
        /// <summary>
        /// The same bytes as index 42 of MOBUS_COMMAND_ARRAY, which ends in lower case ("76 a8").
        /// It shares its third and fourth bytes with SET_DHCP_ON and SET_DHCP_OFF.
        /// </summary>
        public static string GET_DHCP = "00 01 27 18 00 01 76 A8";
        public static string GET_ETHERNET_CONNECT_TIMEOUT = "00 03 29 4D 00 01 1D 90";//33

        public static string GET_ANYBUS_BAUDRATE = "00 03 29 CC 00 01 4D B8";
        public static string GET_CAN_ID_FORMAT = "00 01 29 CD 00 01 65 B8";
        public static string GET_CAN_TERMINATION = "00 01 29 CE 00 01 95 B8";
        public static string GET_CAN_BASE_ID = "00 03 29 D0 00 02 CC 7F";
        public static string GET_CAN_BROADCAST_ID = "00 03 29 D2 00 02 6D BF";
        public static string GET_CAN_DATA_LEN = "00 01 29 D5 00 01 E5 BF";
        public static string GET_CAN_CYCLIC_READ = "00 03 29 D6 00 02 2C 7E";
        public static string GET_CAN_CYCLIC_SEND = "00 03 29 D8 00 02 4D BD";
        public static string GET_CAN_CYCLIC_READ_TIME_STATUS = "00 03 29 DA 00 01 AC 7C";
        public static string GET_CAN_CYCLIC_READ_TIME_SET = "00 03 29 DB 00 01 FD BC";
        public static string GET_CAN_CYCLIC_READ_TIME_LIMIT2 = "00 03 29 DC 00 01 4C 7D";
        public static string GET_CAN_CYCLIC_READ_TIME_LIMIT1 = "00 03 29 DD 00 01 1D BD";
        public static string GET_CAN_CYCLIC_READ_TIME_ACTUAL = "00 03 29 DE 00 01 ED BD";

        public static string GET_GPIB_ADDRESS = "00 03 2A 94 00 01 CC 2F";

        public static string GET_MPPT_XMPP_ALL = "00 03 2A FF 00 03 3C 32";  //33

        public static string GET_FG_PV_DAY_INDEX = "00 03 2E E8 00 02 4C C6"; //33
        public static string GET_FG_PV_DYA_TREND_DATA = "00 03 2E EA 00 06 EC C5"; //33
        public static string GET_FG_PV_RECORD_COUNT = "00 03 2E F4 00 02 8D 00"; //33
        public static string GET_FG_PV_RECORD_DATA = "00 03 2E F8 00 08 CD 04"; //33
        public static string GET_FG_PV_IRRADIATION = "00 03 2F 15 00 01 9C CB";  //33
        public static string GET_FG_PV_DAY_DATA_COUNT = "00 03 2F 17 00 02 7D 0A"; //33



        /// <summary>
        /// From here on, the *_SEC fields name INI sections and the *_KEY_* fields name keys inside
        /// them. These strings are the names stored on disk: renaming one leaves values already
        /// saved under the old name out of reach. A key name is unique only within its section.
        /// "Time_Limit_Enable", for instance, appears under Battery_Simu, BatteryStatic and
        /// BatteryDynamic, so every read or write must pass the section that goes with the key.
        /// </summary>
        public static string SEQ_INI_SEC = "Sequencing"; 
        public static string SEQ_INI_KEY_PATH = "Sequencing_Path"; 
        public static string SEQ_INI_KEY_REPEAT = "Sequencing_Repetition"; 
        public static string SEQ_INI_KEY_REPEAT_NUM = "Number_Of_Repetition"; 
        public static string SEQ_INI_KEY_ENDLESS_LOOP = "Sequencing_Endless_Loop"; 

        /// <summary>
        /// Logging_Interval_MS is the only key in this group whose name carries a unit. The other
        /// Logging keys hold switches and a path.
        /// </summary>
        public static string LOG_INI_SEC = "Logging";
        public static string LOG_INI_KEY_PATH = "Logging_Path";
        public static string LOG_INI_KEY_INTERVAL = "Logging_Interval_MS";
        public static string LOG_INI_KEY_OVERWRITE = "Logging_File_Overwrite";
        public static string LOG_INI_KEY_START_LOG_WITH_SEQ = "Start_Log_With_Seq";
        public static string LOG_INI_KEY_STOP_LOG_WITH_SEQ = "Stop_Log_With_Seq";
        public static string LOG_INI_KEY_STOP_LOG_ON_ERR = "Stop_Log_On_Error";

        /// <summary>
        /// "Battery_Static" here and "BatteryStatic" in FG_INI_BAT_STATIC_SEC further down differ
        /// by the underscore, so they name two different sections. Data written under one is not
        /// found under the other. The same applies to "Battery_Dynamic" and "BatteryDynamic".
        /// </summary>
        public static string BATTERY_INI_SEC_STATIC  = "Battery_Static";
        public static string BATTERY_INI_SEC_DYNAMIC = "Battery_Dynamic";

        /// <summary>
        /// The enable keys (Capacity_Enable, Internal_Resistance_Enable, the three Cutoff_*_Enable
        /// keys and Time_Limit_Enable) are stored apart from the values they pair with. A file can
        /// hold a value whose enable key is off, so a reader has to look at both keys.
        /// </summary>
        public static string FG_INI_BATTERY_SIMU_SEC = "Battery_Simu";
        public static string FG_INI_BATTERY_SIMU_KEY_CELL_TYPE = "Cell_Type";
        public static string FG_INI_BATTERY_SIMU_KEY_SERIES = "Series";
        public static string FG_INI_BATTERY_SIMU_KEY_PARALLEL = "Parallel";
        public static string FG_INI_BATTERY_SIMU_KEY_SOC = "Soc";
        public static string FG_INI_BATTERY_SIMU_KEY_CAPACITY_EN = "Capacity_Enable";
        public static string FG_INI_BATTERY_SIMU_KEY_CAPACITY = "Capacity";
        public static string FG_INI_BATTERY_SIMU_KEY_TEMP_UNIT = "Temperature_Unit";
        public static string FG_INI_BATTERY_SIMU_KEY_INIT_TEMP = "Initial_Temperature";
        public static string FG_INI_BATTERY_SIMU_KEY_AMBI_TEMP = "Ambient_Temperature";
        public static string FG_INI_BATTERY_SIMU_KEY_SIMU_TIME = "Simulation_Time";
        public static string FG_INI_BATTERY_SIMU_KEY_INTERNAL_RESIS = "Internal_Resistance";
        public static string FG_INI_BATTERY_SIMU_KEY_INTERNAL_RESIS_EN = "Internal_Resistance_Enable";
        public static string FG_INI_BATTERY_SIMU_KEY_CUTOFF_LOWER_EN = "Cutoff_Lower_Enable";
        public static string FG_INI_BATTERY_SIMU_KEY_CUTOFF_UPPER_EN = "Cutoff_Upper_Enable";
        public static string FG_INI_BATTERY_SIMU_KEY_CUTOFF_CURRENT_EN = "Cutoff_Current_Enable";
        public static string FG_INI_BATTERY_SIMU_KEY_CUTOFF_LOWER    = "Cutoff_Lower";
        public static string FG_INI_BATTERY_SIMU_KEY_CUTOFF_UPPER  = "Cutoff_Upper";
        public static string FG_INI_BATTERY_SIMU_KEY_CUTOFF_CURRENT = "Cutoff_Current";

        /// <summary>
        /// The time limit is stored in four separate keys, hour, minute, second and
        /// Time_Limit_Total. Nothing here derives the total from the other three, so a file can
        /// hold values that disagree unless the writer keeps them consistent.
        /// </summary>
        public static string FG_INI_BATTERY_SIMU_KEY_TIME_LIMIT_EN = "Time_Limit_Enable";
        public static string FG_INI_BATTERY_SIMU_KEY_TIME_LIMIT_HOUR = "Time_Limit_Hour";
        public static string FG_INI_BATTERY_SIMU_KEY_TIME_LIMIT_MINUTE = "Time_Limit_Minute";
        public static string FG_INI_BATTERY_SIMU_KEY_TIME_LIMIT_SECOND = "Time_Limit_Second";
        public static string FG_INI_BATTERY_SIMU_KEY_TIME_LIMIT_TOTAL = "Time_Limit_Total";

        /// <summary>
        /// In the waveform sections (Sine, Triangle, Rectangle, Trapezoid), voltage and current
        /// settings sit side by side, told apart by the U_ and I_ parts of the key names, with one
        /// *_Mode_U key per section. Only the Sine section has frequency keys; the others use
        /// numbered time keys instead.
        /// </summary>
        public static string FG_INI_SINE_SEC = "Sine";
        public static string FG_INI_SINE_KEY_MODE_U = "Sine_Mode_U";
        public static string FG_INI_SINE_U_KEY_FREQ = "Sine_U_Frequency";
        public static string FG_INI_SINE_U_KEY_AMP = "Sine_U_Amplitude";
        public static string FG_INI_SINE_U_KEY_OFFSET = "Sine_U_Offset";
        public static string FG_INI_SINE_I_KEY_FREQ = "Sine_I_Frequency";
        public static string FG_INI_SINE_I_KEY_AMP = "Sine_I_Amplitude";
        public static string FG_INI_SINE_I_KEY_OFFSET = "Sine_I_Offset";

        /// <summary>
        /// The Triangle and Rectangle key sets match one for one except for their prefix. Copying
        /// settings from one section to the other needs the prefix changed on every key, not just
        /// the section name.
        /// </summary>
        public static string FG_INI_TRIANGLE_SEC = "Triangle";
        public static string FG_INI_TRIANGLE_KEY_MODE_U = "Triangle_Mode_U";
        public static string FG_INI_TRIANGLE_U_KEY_AMP = "Triangle_U_Amplitude";
        public static string FG_INI_TRIANGLE_U_KEY_OFFSET = "Triangle_U_Offset";
        public static string FG_INI_TRIANGLE_U_KEY_TIME1 = "Triangle_U_Time1";
        public static string FG_INI_TRIANGLE_U_KEY_TIME2 = "Triangle_U_Time2";
        public static string FG_INI_TRIANGLE_I_KEY_AMP = "Triangle_I_Amplitude";
        public static string FG_INI_TRIANGLE_I_KEY_OFFSET = "Triangle_I_Offset";
        public static string FG_INI_TRIANGLE_I_KEY_TIME1 = "Triangle_I_Time1";
        public static string FG_INI_TRIANGLE_I_KEY_TIME2 = "Triangle_I_Time2";

        public static string FG_INI_RECTANGLE_SEC = "Rectangle";
        public static string FG_INI_RECTANGLE_KEY_MODE_U = "Rectangle_Mode_U";
        public static string FG_INI_RECTANGLE_U_KEY_AMP = "Rectangle_U_Amplitude";
        public static string FG_INI_RECTANGLE_U_KEY_OFFSET = "Rectangle_U_Offset";
        public static string FG_INI_RECTANGLE_U_KEY_TIME1 = "Rectangle_U_Time1";
        public static string FG_INI_RECTANGLE_U_KEY_TIME2 = "Rectangle_U_Time2";
        public static string FG_INI_RECTANGLE_I_KEY_AMP = "Rectangle_I_Amplitude";
        public static string FG_INI_RECTANGLE_I_KEY_OFFSET = "Rectangle_I_Offset";
        public static string FG_INI_RECTANGLE_I_KEY_TIME1 = "Rectangle_I_Time1";
        public static string FG_INI_RECTANGLE_I_KEY_TIME2 = "Rectangle_I_Time2";

        /// <summary>
        /// Trapezoid keeps four time keys per side where Triangle and Rectangle keep two, so code
        /// looping over time keys cannot use one fixed count for all waveform sections.
        /// </summary>
        public static string FG_INI_TRAPEZOID_SEC = "Trapezoid";
        public static string FG_INI_TRAPEZOID_KEY_MODE_U = "Trapezoid_Mode_U";
        public static string FG_INI_TRAPEZOID_U_KEY_AMP = "Trapezoid_U_Amplitude";
        public static string FG_INI_TRAPEZOID_U_KEY_OFFSET = "Trapezoid_U_Offset";
        public static string FG_INI_TRAPEZOID_U_KEY_TIME1 = "Trapezoid_U_Time1";
        public static string FG_INI_TRAPEZOID_U_KEY_TIME2 = "Trapezoid_U_Time2";
        public static string FG_INI_TRAPEZOID_U_KEY_TIME3 = "Trapezoid_U_Time3";
        public static string FG_INI_TRAPEZOID_U_KEY_TIME4 = "Trapezoid_U_Time4";
        public static string FG_INI_TRAPEZOID_I_KEY_AMP = "Trapezoid_I_Amplitude";
        public static string FG_INI_TRAPEZOID_I_KEY_OFFSET = "Trapezoid_I_Offset";
        public static string FG_INI_TRAPEZOID_I_KEY_TIME1 = "Trapezoid_I_Time1";
        public static string FG_INI_TRAPEZOID_I_KEY_TIME2 = "Trapezoid_I_Time2";
        public static string FG_INI_TRAPEZOID_I_KEY_TIME3 = "Trapezoid_I_Time3";
        public static string FG_INI_TRAPEZOID_I_KEY_TIME4 = "Trapezoid_I_Time4";

        /// <summary>
        /// The DIN keys are all voltage-side (each has _U_ in its name); no current-side key is
        /// declared. Five SEQ groups of start, end and time keys make 15 keys, plus the mode,
        /// sequence, cycle and end-time keys.
        /// </summary>
        public static string FG_INI_DIN_SEC = "DIN";
        public static string FG_INI_DIN_KEY_MODE_U = "DIN_Mode_U";
        public static string FG_INI_DIN_U_KEY_SEQUENCE = "DIN_U_Sequence";
        public static string FG_INI_DIN_U_KEY_CYCLE = "DIN_U_Cycle";
        public static string FG_INI_DIN_U_KEY_ENDTIME = "DIN_U_EndTime";
        public static string FG_INI_DIN_SEQ1_U_KEY_START = "DIN_SEQ1_U_Start";
        public static string FG_INI_DIN_SEQ1_U_KEY_END = "DIN_SEQ1_U_End";
        public static string FG_INI_DIN_SEQ1_U_KEY_TIME = "DIN_SEQ1_U_Time";
        public static string FG_INI_DIN_SEQ2_U_KEY_START = "DIN_SEQ2_U_Start";
        public static string FG_INI_DIN_SEQ2_U_KEY_END = "DIN_SEQ2_U_End";
        public static string FG_INI_DIN_SEQ2_U_KEY_TIME = "DIN_SEQ2_U_Time";
        public static string FG_INI_DIN_SEQ3_U_KEY_START = "DIN_SEQ3_U_Start";
        public static string FG_INI_DIN_SEQ3_U_KEY_END = "DIN_SEQ3_U_End";
        public static string FG_INI_DIN_SEQ3_U_KEY_TIME = "DIN_SEQ3_U_Time";
        public static string FG_INI_DIN_SEQ4_U_KEY_START = "DIN_SEQ4_U_Start";
        public static string FG_INI_DIN_SEQ4_U_KEY_END = "DIN_SEQ4_U_End";
        public static string FG_INI_DIN_SEQ4_U_KEY_TIME = "DIN_SEQ4_U_Time";
        public static string FG_INI_DIN_SEQ5_U_KEY_START = "DIN_SEQ5_U_Start";
        public static string FG_INI_DIN_SEQ5_U_KEY_END = "DIN_SEQ5_U_End";
        public static string FG_INI_DIN_SEQ5_U_KEY_TIME = "DIN_SEQ5_U_Time";

        /// <summary>
        /// Its open-circuit and short-circuit keys are "Input_Uoc" and "Input_Isc", while Sandia
        /// stores "Uoc" and "Isc" and PVtable and FCtable store "UOC" and "ISC". The spelling
        /// changes from section to section, so moving values between sections needs a key map, not
        /// one shared key string.
        /// </summary>
        public static string FG_INI_DIN_EN_50530_SEC = "DIN_EN_50530";
        public static string FG_INI_DIN_EN_50530_KEY_TECHNOLOGY_MODE = "Technology_Mode";
        public static string FG_INI_DIN_EN_50530_KEY_INPUT_MODE = "Input_Mode";
        public static string FG_INI_DIN_EN_50530_KEY_SIMULATION_MODE = "Simulation_Mode";
        public static string FG_INI_DIN_EN_50530_KEY_ENABLE_RECORD = "Enable_Recording";
        public static string FG_INI_DIN_EN_50530_KEY_FFU = "FFu";
        public static string FG_INI_DIN_EN_50530_KEY_FFI = "FFi";
        public static string FG_INI_DIN_EN_50530_KEY_CU = "Cu";
        public static string FG_INI_DIN_EN_50530_KEY_CR = "Cr";
        public static string FG_INI_DIN_EN_50530_KEY_CG = "Cg";
        public static string FG_INI_DIN_EN_50530_KEY_ALPHA = "Alpha";
        /// <summary>
        /// "Beta" is also the string of FG_INI_SANDIA_KEY_BETA. The two keys stay apart only
        /// because they live in different sections, DIN_EN_50530 and Sandia.
        /// </summary>
        public static string FG_INI_DIN_EN_50530_KEY_BETA = "Beta";
        public static string FG_INI_DIN_EN_50530_KEY_INPUT_UMPP = "Input_Umpp";
        public static string FG_INI_DIN_EN_50530_KEY_INPUT_IMPP = "Input_Impp";
        public static string FG_INI_DIN_EN_50530_KEY_INPUT_UOC = "Input_Uoc";
        public static string FG_INI_DIN_EN_50530_KEY_INPUT_ISC = "Input_Isc";
        public static string FG_INI_DIN_EN_50530_KEY_SIMULATION_UMPP = "Simulation_Umpp";
        public static string FG_INI_DIN_EN_50530_KEY_SIMULATION_IMPP = "Simulation_Impp";
        public static string FG_INI_DIN_EN_50530_KEY_SIMULATION_E = "Simulation_E";
        public static string FG_INI_DIN_EN_50530_KEY_SIMULATION_T = "Simulation_T";
        /// <summary>
        /// Each day-profile setting has a UI form (U, I, TIME) and an ET form (E, T, TIME), and
        /// each form has its own file-path key. The fields fg_din_en_50530_day_ui_index and
        /// fg_din_en_50530_day_et_index near the end of this class are named to match the two
        /// forms.
        /// </summary>
        public static string FG_INI_DIN_EN_50530_KEY_SIMULATION_DAY_UI_U = "Simulation_Day_UI_U";
        public static string FG_INI_DIN_EN_50530_KEY_SIMULATION_DAY_UI_I = "Simulation_Day_UI_I";
        public static string FG_INI_DIN_EN_50530_KEY_SIMULATION_DAY_UI_TIME = "Simulation_Day_UI_TIME";
        public static string FG_INI_DIN_EN_50530_KEY_SIMULATION_DAY_ET_E = "Simulation_Day_ET_E";
        public static string FG_INI_DIN_EN_50530_KEY_SIMULATION_DAY_ET_T = "Simulation_Day_ET_T";
        public static string FG_INI_DIN_EN_50530_KEY_SIMULATION_DAY_ET_TIME = "Simulation_Day_ET_TIME";
        public static string FG_INI_DIN_EN_50530_KEY_SIMULATION_DAY_UI_FILE_PATH = "Simulation_Day_UI_File_Path";
        public static string FG_INI_DIN_EN_50530_KEY_SIMULATION_DAY_ET_FILE_PATH = "Simulation_Day_ET_File_Path";
        public static string FG_INI_DIN_EN_50530_KEY_SAVE_FILE_PATH = "Save_File_Path";

        /// <summary>
        /// "Arbitrary_U_CYCLES" ends in upper case while "Sequence_Cycles" further down does not,
        /// so the two keys differ even where their wording looks alike.
        /// </summary>
        public static string FG_INI_ARBITRARY_SEC = "Arbitrary";
        public static string FG_INI_ARBITRARY_KEY_MODE_U = "Arbitrary_Mode_U";
        public static string FG_INI_ARBITRARY_U_KEY_CYCLES = "Arbitrary_U_CYCLES";
        public static string FG_INI_ARBITRARY_U_KEY_START_SEQ = "Arbitrary_U_Start_Seq";
        public static string FG_INI_ARBITRARY_U_KEY_END_SEQ = "Arbitrary_U_End_Seq";
        public static string FG_INI_ARBITRARY_U_KEY_FILE_PATH = "Arbitrary_U_File_Path";

        /// <summary>
        /// Ramp keys use DC start and end values plus two time keys for each of U and I. Unlike the
        /// waveform sections above, Ramp has no amplitude or offset key.
        /// </summary>
        public static string FG_INI_RAMP_SEC = "Ramp";
        public static string FG_INI_RAMP_KEY_MODE_U = "Ramp_Mode_U";
        public static string FG_INI_RAMP_U_KEY_DC_START = "Ramp_U_DC_Start";
        public static string FG_INI_RAMP_U_KEY_DC_END = "Ramp_U_DC_End";
        public static string FG_INI_RAMP_U_KEY_TIME1 = "Ramp_U_Time1";
        public static string FG_INI_RAMP_U_KEY_TIME2 = "Ramp_U_Time2";
        public static string FG_INI_RAMP_I_KEY_DC_START = "Ramp_I_DC_Start";
        public static string FG_INI_RAMP_I_KEY_DC_END = "Ramp_I_DC_End";
        public static string FG_INI_RAMP_I_KEY_TIME1 = "Ramp_I_Time1";
        public static string FG_INI_RAMP_I_KEY_TIME2 = "Ramp_I_Time2";

        public static string FG_INI_XY_TABLE_SEC = "XYtable";
        public static string FG_INI_XY_TABLE_KEY_MODE_U = "XYtable_Mode_U";
        public static string FG_INI_XY_TABLE_KEY_FILE_PATH = "XYtable_File_Path";

        /// <summary>
        /// "UOC" and "ISC" are also the strings of FG_INI_FC_TABLE_KEY_UOC and
        /// FG_INI_FC_TABLE_KEY_ISC. They stay apart only by section, PVtable against FCtable.
        /// </summary>
        public static string FG_INI_PV_TABLE_SEC = "PVtable";
        public static string FG_INI_PV_TABLE_KEY_UOC = "UOC";
        public static string FG_INI_PV_TABLE_KEY_ISC = "ISC";
        public static string FG_INI_PV_TABLE_KEY_UMPP = "UMPP";
        public static string FG_INI_PV_TABLE_KEY_IMPP = "IMPP";
        public static string FG_INI_PV_TABLE_KEY_IRRAD = "Irradiance";
        public static string FG_INI_PV_TABLE_KEY_FILE_PATH = "PVtable_File_Path";

        /// <summary>
        /// "Irradiance" is also the string of FG_INI_PV_TABLE_KEY_IRRAD. Sandia adds Irradiance_Ref
        /// and Temperature_Ref alongside it, so a copy from PVtable brings over only the plain
        /// irradiance value.
        /// </summary>
        public static string FG_INI_SANDIA_SEC = "Sandia";
        public static string FG_INI_SANDIA_KEY_UMPP = "Umpp";
        public static string FG_INI_SANDIA_KEY_IMPP = "Impp";
        public static string FG_INI_SANDIA_KEY_UOC = "Uoc";
        public static string FG_INI_SANDIA_KEY_ISC = "Isc";
        public static string FG_INI_SANDIA_KEY_FF = "Ff";
        public static string FG_INI_SANDIA_KEY_BETA = "Beta";

        public static string FG_INI_SANDIA_KEY_IRRAD = "Irradiance";
        public static string FG_INI_SANDIA_KEY_TEMPERA = "Temperature";
        public static string FG_INI_SANDIA_KEY_IRRAD_REF = "Irradiance_Ref";
        public static string FG_INI_SANDIA_KEY_TEMPERA_REF = "Temperature_Ref";
        /// <summary>
        /// Use_Ff is stored separately from the Ff value two blocks up, so a file can hold an Ff
        /// value whose switch is off. Readers have to check both keys.
        /// </summary>
        public static string FG_INI_SANDIA_KEY_USE_FF = "Use_Ff";
        public static string FG_INI_SANDIA_KEY_ENABLE_ADVANCED = "Enable_Advanced";
        public static string FG_INI_SANDIA_KEY_FILE_PATH = "Sandia_File_Path";

        public static string FG_INI_FC_TABLE_SEC = "FCtable";
        public static string FG_INI_FC_TABLE_KEY_UOC = "UOC";
        public static string FG_INI_FC_TABLE_KEY_ISC = "ISC";
        public static string FG_INI_FC_TABLE_KEY_U2 = "U2";
        public static string FG_INI_FC_TABLE_KEY_I2 = "I2";
        public static string FG_INI_FC_TABLE_KEY_U3 = "U3";
        public static string FG_INI_FC_TABLE_KEY_I3 = "I3";
        public static string FG_INI_FC_TABLE_KEY_FILE_PATH = "FCtable_File_Path";

        /// <summary>
        /// The time-limit keys here are "Time_Limit_Min" and "Time_Limit_Sec", whereas Battery_Simu
        /// uses "Time_Limit_Minute" and "Time_Limit_Second". Code shared between the sections
        /// cannot reuse one key string for both.
        /// </summary>
        public static string FG_INI_BAT_STATIC_SEC = "BatteryStatic";
        public static string FG_INI_BAT_STATIC_KEY_DIS_CUR = "Discharge_Current";
        public static string FG_INI_BAT_STATIC_KEY_POWER_LIMIT = "Power_Limit";
        public static string FG_INI_BAT_STATIC_KEY_CR_EN = "CR_Enable";
        public static string FG_INI_BAT_STATIC_KEY_DIS_RESIS = "Discharge_Resistance";
        public static string FG_INI_BAT_STATIC_KEY_LOG_EN = "Logging_Enable";
        public static string FG_INI_BAT_STATIC_KEY_UDV = "U-DV";
        public static string FG_INI_BAT_STATIC_KEY_AH_LIMIT_EN = "Ah_Limit_Enable";
        public static string FG_INI_BAT_STATIC_KEY_DIS_CAPA = "Discharge_Capacity";
        public static string FG_INI_BAT_STATIC_KEY_TIME_LIMIT_EN = "Time_Limit_Enable";
        public static string FG_INI_BAT_STATIC_KEY_TIME_LIMIT_HOUR = "Time_Limit_Hour";
        public static string FG_INI_BAT_STATIC_KEY_TIME_LIMIT_MIN = "Time_Limit_Min";
        public static string FG_INI_BAT_STATIC_KEY_TIME_LIMIT_SEC = "Time_Limit_Sec";

        /// <summary>
        /// BatteryDynamic reuses the BatteryStatic key strings for power limit, logging, U-DV, Ah
        /// limit, capacity and time limit. It replaces the single current with two currents and two
        /// times, and has no CR_Enable or Discharge_Resistance key.
        /// </summary>
        public static string FG_INI_BAT_DYNAMIC_SEC = "BatteryDynamic";
        public static string FG_INI_BAT_DYNAMIC_KEY_DIS_CUR1 = "Discharge_Current1";
        public static string FG_INI_BAT_DYNAMIC_KEY_DIS_CUR2 = "Discharge_Current2";
        public static string FG_INI_BAT_DYNAMIC_KEY_POWER_LIMIT = "Power_Limit";
        public static string FG_INI_BAT_DYNAMIC_KEY_TIME1 = "Time1";
        public static string FG_INI_BAT_DYNAMIC_KEY_TIME2 = "Time2";
        public static string FG_INI_BAT_DYNAMIC_KEY_LOG_EN = "Logging_Enable";
        public static string FG_INI_BAT_DYNAMIC_KEY_UDV = "U-DV";
        public static string FG_INI_BAT_DYNAMIC_KEY_AH_LIMIT_EN = "Ah_Limit_Enable";
        public static string FG_INI_BAT_DYNAMIC_KEY_DIS_CAPA = "Discharge_Capacity";
        public static string FG_INI_BAT_DYNAMIC_KEY_TIME_LIMIT_EN = "Time_Limit_Enable";
        public static string FG_INI_BAT_DYNAMIC_KEY_TIME_LIMIT_HOUR = "Time_Limit_Hour";
        public static string FG_INI_BAT_DYNAMIC_KEY_TIME_LIMIT_MIN = "Time_Limit_Min";
        public static string FG_INI_BAT_DYNAMIC_KEY_TIME_LIMIT_SEC = "Time_Limit_Sec";

        /// <summary>
        /// Sequence keys follow the same cycles, start, end and file-path layout as the Arbitrary
        /// keys, but with a different prefix and a different case in "Cycles".
        /// </summary>
        public static string FG_INI_SEQUENCE_SEC = "Sequence";
        public static string FG_INI_SEQUENCE_KEY_CYCLES = "Sequence_Cycles";
        public static string FG_INI_SEQUENCE_KEY_START_SEQ = "Sequence_Start_Seq";
        public static string FG_INI_SEQUENCE_KEY_END_SEQ = "Sequence_End_Seq";
        public static string FG_INI_SEQUENCE_KEY_FILE_PATH = "Sequence_File_Path";

        /// <summary>
        /// All four MPPT variants share one section and are kept apart by the Mppt1_ to Mppt4_
        /// prefixes. The key sets differ: Mppt2 and Mppt3 add Delta_P, Mppt3 adds Umpp and Pmpp,
        /// and Mppt4 has start, end, repetition and two file-path keys but no Uoc or Isc.
        /// </summary>
        public static string FG_INI_MPPT_SEC = "MPPT";
        public static string FG_INI_MPPT1_KEY_UOC = "Mppt1_Uoc";
        public static string FG_INI_MPPT1_KEY_ISC = "Mppt1_Isc";
        public static string FG_INI_MPPT1_KEY_INTERVAL = "Mppt1_Interval";
        public static string FG_INI_MPPT2_KEY_UOC = "Mppt2_Uoc";
        public static string FG_INI_MPPT2_KEY_ISC = "Mppt2_Isc";
        public static string FG_INI_MPPT2_KEY_INTERVAL = "Mppt2_Interval";
        public static string FG_INI_MPPT2_KEY_DELTA_P = "Mppt2_Delta_P";
        public static string FG_INI_MPPT3_KEY_UOC = "Mppt3_Uoc";
        public static string FG_INI_MPPT3_KEY_UMPP = "Mppt3_Umpp";
        public static string FG_INI_MPPT3_KEY_PMPP = "Mppt3_Pmpp";
        public static string FG_INI_MPPT3_KEY_ISC = "Mppt3_Isc";
        public static string FG_INI_MPPT3_KEY_INTERVAL = "Mppt3_Interval";
        public static string FG_INI_MPPT3_KEY_DELTA_P = "Mppt3_Delta_P";
        public static string FG_INI_MPPT4_KEY_INTERVAL = "Mppt4_Interval";
        public static string FG_INI_MPPT4_KEY_START = "Mppt4_Start";
        public static string FG_INI_MPPT4_KEY_END = "Mppt4_End";
        public static string FG_INI_MPPT4_KEY_REPETITION = "Mppt4_Repetition";
        public static string FG_INI_MPPT4_KEY_RESULT_FILE_PATH = "Mppt4_Result_File_Path";
        public static string FG_INI_MPPT4_KEY_VOLTAGE_VALUE_FILE_PATH = "Mppt4_Voltage_Value_File_Path";

        public static string FG_INI_OPTIONS_KEY_ENABLE_FLOW = "Options_Enable_Flow";
        public static string FG_INI_OPTIONS_KEY_MODE_1 = "Options_Mode_1";
        public static string FG_INI_OPTIONS_KEY_MODE_2 = "Options_Mode_2";
        public static string FG_INI_OPTIONS_KEY_MODE_1_HOUR = "Options_Mode_1_Hour";
        public static string FG_INI_OPTIONS_KEY_MODE_1_MIN  = "Options_Mode_1_Minute";
        public static string FG_INI_OPTIONS_KEY_DISABLE_LOG = "Options_Disable_Log";
        public static string FG_INI_OPTIONS_KEY_SAVE_MPPT4 = "Options_Save_Mppt4";
        public static string FG_INI_OPTIONS_KEY_MPPT4_RESULT_PATH = "Options_Mppt4_Result_Path";
        public static string FG_INI_OPTIONS_KEY_DELAY_BEFORE_LOG = "Options_Delay_Before_Log";
        public static string FG_INI_OPTIONS_KEY_ENABLE_NIGHT_SHIFT = "Options_Enable_Night_Shift";
        /// <summary>
        /// The start and stop times are each stored as a separate hour key and minute key. Either
        /// key alone does not give a full time, so a reader has to fetch both keys of a pair.
        /// </summary>
        public static string FG_INI_OPTIONS_KEY_START_TIME_HOUR = "Options_Start_Time_Hour";
        public static string FG_INI_OPTIONS_KEY_START_TIME_MIN  = "Options_Start_Time_Minute";
        public static string FG_INI_OPTIONS_KEY_STOP_TIME_HOUR  = "Options_Stop_Time_Hour";
        public static string FG_INI_OPTIONS_KEY_STOP_TIME_MIN  = "Options_Stop_Time_Minute";

        /// <summary>
        /// The multi-device configuration names are upper case with underscores, unlike the
        /// mixed-case names above, so none of them collides with a single-device key of similar
        /// wording.
        /// </summary>
        public static string MULTI_CONF_SEC_GEN = "GENERAL_INFO";
        public static string MULTI_CONF_KEY_TOTAL = "TOTAL_COUNT";
        public static string MULTI_CONF_KEY_HEADER_CHECK = "HEADER_CHECK";

        /// <summary>
        /// SEQ_STOP_ON_ERR has no counterpart among the single-device Sequencing keys further up,
        /// so a single-device configuration carries no stop-on-error value for sequencing.
        /// </summary>
        public static string MULTI_CONF_SEC_SEQ = "SEQUENCING";
        public static string MULTI_CONF_KEY_SEQ_PATH = "SEQ_PATH";
        public static string MULTI_CONF_KEY_SEQ_REPEAT = "SEQ_REPEAT";
        public static string MULTI_CONF_KEY_SEQ_REPEAT_NUM = "SEQ_REPEAT_NUM";
        public static string MULTI_CONF_KEY_SEQ_ENDLESS = "SEQ_ENDLESS";
        public static string MULTI_CONF_KEY_SEQ_STOP_ON_ERR = "SEQ_STOP_ON_ERR";

        /// <summary>
        /// The logging interval is split into hour, minute, second and millisecond keys here,
        /// whereas the single-device Logging section keeps one Logging_Interval_MS key. Moving a
        /// value between the two forms needs a conversion: 1 min 30 s 250 ms becomes 90250 in the
        /// single key.
        /// </summary>
        public static string MULTI_CONF_SEC_LOG = "LOGGING";
        public static string MULTI_CONF_KEY_LOG_PATH = "LOG_PATH";
        public static string MULTI_CONF_KEY_LOG_FOLDER_PATH = "LOG_FOLDER_PATH";
        public static string MULTI_CONF_KEY_LOG_ONE_FILE = "LOG_ONE_FILE";
        public static string MULTI_CONF_KEY_LOG_START_WITH_SEQ = "LOG_START_WITH_SEQ";
        public static string MULTI_CONF_KEY_LOG_STOP_WITH_SEQ = "LOG_STOP_WITH_SEQ";
        public static string MULTI_CONF_KEY_LOG_STOP_ON_ERR = "LOG_STOP_ON_ERR";
        public static string MULTI_CONF_KEY_LOG_OVERWRITE = "LOG_OVERWRITE";
        public static string MULTI_CONF_KEY_LOG_HOUR = "LOG_HOUR";
        public static string MULTI_CONF_KEY_LOG_MINUTE = "LOG_MINUTE";
        public static string MULTI_CONF_KEY_LOG_SECOND = "LOG_SECOND";
        public static string MULTI_CONF_KEY_LOG_MS = "LOG_MS";

        /// <summary>
        /// Four SELECT keys and four NAME keys, the same count as the four list_seq_*_g1 to _g4
        /// sets and the four seq_file_with_R_g flags later in this class.
        /// </summary>
        public static string MULTI_CONF_SEC_GROUP = "GROUP";
        public static string MULTI_CONF_KEY_GROUP_SELECT1 = "SELECT1";
        public static string MULTI_CONF_KEY_GROUP_SELECT2 = "SELECT2";
        public static string MULTI_CONF_KEY_GROUP_SELECT3 = "SELECT3";
        public static string MULTI_CONF_KEY_GROUP_SELECT4 = "SELECT4";
        public static string MULTI_CONF_KEY_GROUP_NAME1 = "NAME1";
        public static string MULTI_CONF_KEY_GROUP_NAME2 = "NAME2";
        public static string MULTI_CONF_KEY_GROUP_NAME3 = "NAME3";
        public static string MULTI_CONF_KEY_GROUP_NAME4 = "NAME4";

        /// <summary>
        /// "PRESET_V", "PRESET_A", "PRESET_W", "PRESET_R", "OVP", "OCP", "OPP" and "USER_TEXT" are
        /// also the strings of SERVICE_KEY_RESET_* and SERVICE_KEY_RESET_USER_TEXT further down.
        /// They stay apart only through their sections.
        /// </summary>
        public static string MULTI_CONF_KEY_SERIAL = "SERIAL_NUM";
        public static string MULTI_CONF_KEY_PRE_V = "PRESET_V";
        public static string MULTI_CONF_KEY_PRE_A = "PRESET_A";
        public static string MULTI_CONF_KEY_PRE_W = "PRESET_W";
        public static string MULTI_CONF_KEY_PRE_R = "PRESET_R";
        public static string MULTI_CONF_KEY_OVP = "OVP";
        public static string MULTI_CONF_KEY_OCP = "OCP";
        public static string MULTI_CONF_KEY_OPP = "OPP";
        public static string MULTI_CONF_KEY_G_ID = "GROUP_ID";
        public static string MULTI_CONF_KEY_G_NAME = "GROUP_NAME";
        public static string MULTI_CONF_KEY_SELECT = "SELECT";
        public static string MULTI_CONF_KEY_CHECK = "CHECK";
        public static string MULTI_CONF_KEY_REMOTE = "REMOTE";
        public static string MULTI_CONF_KEY_ROW_ID = "ROW_INDEX";
        public static string MULTI_CONF_KEY_CLASS_ID = "CLASS_ID";
        public static string MULTI_CONF_KEY_DEVICE_ICON_ID = "DEVICE_ICON_ID";
        public static string MULTI_CONF_KEY_USER_TEXT = "USER_TEXT";
        public static string MULTI_CONF_KEY_MODEL_NAME = "MODEL_NAME";


        /// <summary>
        /// The static SAS test stores three Umpp values (Max, Nom, Min), each with its own
        /// test-enable key, while the dynamic test stores one Umpp and one enable key. Loops over
        /// the static and dynamic keys cannot share a count.
        /// </summary>
        public static string FG_INI_SAS_SEC = "SAS";
        public static string FG_INI_SAS_KEY_STATIC_PV_TECH = "SAS_Static_PV_Tech";
        public static string FG_INI_SAS_KEY_STATIC_IMPP = "SAS_Static_Impp";
        public static string FG_INI_SAS_KEY_STATIC_UMPP_MAX = "SAS_Static_Umpp_Max";
        public static string FG_INI_SAS_KEY_STATIC_UMPP_NOM = "SAS_Static_Umpp_Nom";
        public static string FG_INI_SAS_KEY_STATIC_UMPP_MIN = "SAS_Static_Umpp_Min";
        public static string FG_INI_SAS_KEY_STATIC_SETTLING_TIME = "SAS_Static_Settling_Time";
        public static string FG_INI_SAS_KEY_STATIC_TESTING_TIME = "SAS_Static_Testing_Time";
        public static string FG_INI_SAS_KEY_STATIC_TEST_EN_MAX = "SAS_Static_Test_Enable_Max";
        public static string FG_INI_SAS_KEY_STATIC_TEST_EN_NOM = "SAS_Static_Test_Enable_Nom";
        public static string FG_INI_SAS_KEY_STATIC_TEST_EN_MIN = "SAS_Static_Test_Enable_Min";
        public static string FG_INI_SAS_KEY_STATIC_PERCENT_EN = "SAS_Static_Percent_Enable";
        public static string FG_INI_SAS_KEY_STATIC_FFU = "SAS_Static_Ffu";
        public static string FG_INI_SAS_KEY_STATIC_FFI = "SAS_Static_Ffi";
        public static string FG_INI_SAS_KEY_STATIC_CU = "SAS_Static_Cu";
        public static string FG_INI_SAS_KEY_STATIC_CR = "SAS_Static_Cr";
        public static string FG_INI_SAS_KEY_STATIC_CG = "SAS_Static_Cg";
        public static string FG_INI_SAS_KEY_STATIC_ALPHA = "SAS_Static_Alpha";
        public static string FG_INI_SAS_KEY_STATIC_BETA = "SAS_Static_Beta";
        public static string FG_INI_SAS_KEY_DYNAMIC_PV_TECH = "SAS_Dynamic_PV_Tech";
        public static string FG_INI_SAS_KEY_DYNAMIC_IMPP = "SAS_Dynamic_Impp";
        public static string FG_INI_SAS_KEY_DYNAMIC_UMPP = "SAS_Dynamic_Umpp";
        public static string FG_INI_SAS_KEY_DYNAMIC_SETTLING_TIME = "SAS_Dynamic_Settling_Time";
        public static string FG_INI_SAS_KEY_DYNAMIC_FFU = "SAS_Dynamic_Ffu";
        public static string FG_INI_SAS_KEY_DYNAMIC_FFI = "SAS_Dynamic_Ffi";
        public static string FG_INI_SAS_KEY_DYNAMIC_CU = "SAS_Dynamic_Cu";
        public static string FG_INI_SAS_KEY_DYNAMIC_CR = "SAS_Dynamic_Cr";
        public static string FG_INI_SAS_KEY_DYNAMIC_CG = "SAS_Dynamic_Cg";
        public static string FG_INI_SAS_KEY_DYNAMIC_ALPHA = "SAS_Dynamic_Alpha";
        public static string FG_INI_SAS_KEY_DYNAMIC_BETA = "SAS_Dynamic_Beta";
        public static string FG_INI_SAS_KEY_DYNAMIC_SETTING_FILE = "SAS_Dynamic_Setting_File";
        public static string FG_INI_SAS_KEY_DYNAMIC_TEST_EN = "SAS_Dynamic_Test_Enable";
        public static string FG_INI_SAS_KEY_STOP_ON_ERROR = "SAS_Stop_On_Error";
        public static string FG_INI_SAS_KEY_SAVE_RAW_DATA = "SAS_Save_Raw_Data";
        public static string FG_INI_SAS_KEY_SAME_SETTING = "SAS_Same_Setting";



        /// <summary>
        /// Both configuration paths start empty, and both load-at-start flags start false, so
        /// nothing is loaded automatically until a path and its flag are assigned.
        /// </summary>
        public static string MULTI_CONF_PATH = "";
        public static string FENDAREX_CONF_PATH = "";
        public static bool MULTI_LOAD_CONF_WHEN_START = false;
        public static bool FENDAREX_LOAD_CONF_WHEN_START = false;

        public static string SERVICE_SAVE_OPEN_PATH = "";
        /// <summary>
        /// Every key in the Device_Data section is a plain name with no register number, unlike the
        /// calibration and reset keys below, whose names end in a number.
        /// </summary>
        public static string SERVICE_SEC_DEVICE_DATA = "Device_Data";
        public static string SERVICE_KEY_DEVICE_CLASS = "Device_Class";
        public static string SERVICE_KEY_DEVICE_TYPE = "Device_Type";
        public static string SERVICE_KEY_MANUFACTURER = "Manufacturer";
        public static string SERVICE_KEY_MANUFACTURER_ADDR = "Manufacturer_Address";
        public static string SERVICE_KEY_MANUFACTURER_ZIP = "Manufacturer_ZIP";
        public static string SERVICE_KEY_MANUFACTURER_PHONE = "Manufacturer_Phone";
        public static string SERVICE_KEY_MANUFACTURER_WEBSITE = "Manufacturer_Website";
        public static string SERVICE_KEY_NOMINAL_VOLTAGE = "Nominal_Voltage";
        public static string SERVICE_KEY_NOMINAL_CURRENT = "Nominal_Current";
        public static string SERVICE_KEY_NOMINAL_POWER = "Nominal_Power";
        public static string SERVICE_KEY_RESISTANCE_MAX = "Resistance_Max";
        public static string SERVICE_KEY_RESISTANCE_MIN = "Resistance_Min";
        public static string SERVICE_KEY_ARTICLE_NUM = "Article_Number";
        public static string SERVICE_KEY_SERIAL_NUM = "Serial_Number";
        public static string SERVICE_KEY_DR_CSF = "DR_Current_Select_Filter";
        public static string SERVICE_KEY_DR_VSF = "DR_Voltage_Select_Filter";
        public static string SERVICE_KEY_DR_PSF = "DR_Power_Select_Filter";
        public static string SERVICE_KEY_ADJUST_OVP = "Adjustable_OVP_Time";
        public static string SERVICE_KEY_ADJUST_OCP = "Adjustable_OCP_Time";
        public static string SERVICE_KEY_ADJUST_OPP = "Adjustable_OPP_Time";
        public static string SERVICE_KEY_LAN_MAC = "LAN_MAC_Address";

        /// <summary>
        /// Seven calibration sections with five keys each, numbered 710 to 744 with no gap. Each
        /// section repeats the same threshold, small/large offset and small/large gain pattern, so
        /// a new section would continue the run of suffixes.
        /// </summary>
        public static string SERVICE_SEC_CURRENT_MONITOR = "CURRENT_MONITOR";
        public static string SERVICE_KEY_CALIB_DATA_710 = "TRESHOLD_710";
        public static string SERVICE_KEY_CALIB_DATA_711 = "OFFSET_SMALL_711";
        public static string SERVICE_KEY_CALIB_DATA_712 = "OFFSET_LARGE_712";
        public static string SERVICE_KEY_CALIB_DATA_713 = "GAIN_SMALL_713";
        public static string SERVICE_KEY_CALIB_DATA_714 = "GAIN_LARGE_714";
        public static string SERVICE_SEC_VOLTAGE_MONITOR = "VOLTAGE_MONITOR";
        public static string SERVICE_KEY_CALIB_DATA_715 = "TRESHOLD_715";
        public static string SERVICE_KEY_CALIB_DATA_716 = "OFFSET_SMALL_716";
        public static string SERVICE_KEY_CALIB_DATA_717 = "OFFSET_LARGE_717";
        public static string SERVICE_KEY_CALIB_DATA_718 = "GAIN_SMALL_718";
        public static string SERVICE_KEY_CALIB_DATA_719 = "GAIN_LARGE_719";
        public static string SERVICE_SEC_VOLTAGE_MONITOR_SE = "VOLTAGE_MONITOR_SE";
        public static string SERVICE_KEY_CALIB_DATA_720 = "TRESHOLD_720";
        public static string SERVICE_KEY_CALIB_DATA_721 = "OFFSET_SMALL_721";
        public static string SERVICE_KEY_CALIB_DATA_722 = "OFFSET_LARGE_722";
        public static string SERVICE_KEY_CALIB_DATA_723 = "GAIN_SMALL_723";
        public static string SERVICE_KEY_CALIB_DATA_724 = "GAIN_LARGE_724";
        public static string SERVICE_SEC_CURRENT_SELECT = "CURRENT_SELECT";
        public static string SERVICE_KEY_CALIB_DATA_725 = "TRESHOLD_725";
        public static string SERVICE_KEY_CALIB_DATA_726 = "OFFSET_SMALL_726";
        public static string SERVICE_KEY_CALIB_DATA_727 = "OFFSET_LARGE_727";
        public static string SERVICE_KEY_CALIB_DATA_728 = "GAIN_SMALL_728";
        public static string SERVICE_KEY_CALIB_DATA_729 = "GAIN_LARGE_729";
        public static string SERVICE_SEC_VOLTAGE_SELECT = "VOLTAGE_SELECT";
        public static string SERVICE_KEY_CALIB_DATA_730 = "TRESHOLD_730";
        public static string SERVICE_KEY_CALIB_DATA_731 = "OFFSET_SMALL_731";
        public static string SERVICE_KEY_CALIB_DATA_732 = "OFFSET_LARGE_732";
        public static string SERVICE_KEY_CALIB_DATA_733 = "GAIN_SMALL_733";
        public static string SERVICE_KEY_CALIB_DATA_734 = "GAIN_LARGE_734";
        public static string SERVICE_SEC_VOLTAGE_SELECT_SE = "VOLTAGE_SELECT_SE";
        public static string SERVICE_KEY_CALIB_DATA_735 = "TRESHOLD_735";
        public static string SERVICE_KEY_CALIB_DATA_736 = "OFFSET_SMALL_736";
        public static string SERVICE_KEY_CALIB_DATA_737 = "OFFSET_LARGE_737";
        public static string SERVICE_KEY_CALIB_DATA_738 = "GAIN_SMALL_738";
        public static string SERVICE_KEY_CALIB_DATA_739 = "GAIN_LARGE_739";
        public static string SERVICE_SEC_POWER_SELECT = "POWER_SELECT";
        public static string SERVICE_KEY_CALIB_DATA_740 = "TRESHOLD_740";
        public static string SERVICE_KEY_CALIB_DATA_741 = "OFFSET_SMALL_741";
        public static string SERVICE_KEY_CALIB_DATA_742 = "OFFSET_LARGE_742";
        public static string SERVICE_KEY_CALIB_DATA_743 = "GAIN_SMALL_743";
        public static string SERVICE_KEY_CALIB_DATA_744 = "GAIN_LARGE_744";

        /// <summary>
        /// The first reset data set holds limits, presets, protection values and event keys. The
        /// later sets split off resistance mode, user text, conditions, and network settings. Each
        /// set is its own section, so the "PRESET_V" here does not collide with the multi-device
        /// key of the same string.
        /// </summary>
        public static string SERVICE_SEC_RESET_DATA_SET_1 = "RESET_DATA_SET_1";
        public static string SERVICE_KEY_RESET_UMIN_LIMIT = "UMIN_LIMIT";
        public static string SERVICE_KEY_RESET_UMAX_LIMIT = "UMAX_LIMIT";
        public static string SERVICE_KEY_RESET_IMIN_LIMIT = "IMIN_LIMIT";
        public static string SERVICE_KEY_RESET_IMAX_LIMIT = "IMAX_LIMIT";
        public static string SERVICE_KEY_RESET_PMAX_LIMIT = "PMAX_LIMIT";
        public static string SERVICE_KEY_RESET_PRESET_V = "PRESET_V";
        public static string SERVICE_KEY_RESET_PRESET_A = "PRESET_A";
        public static string SERVICE_KEY_RESET_PRESET_W = "PRESET_W";
        public static string SERVICE_KEY_RESET_OVP = "OVP";
        public static string SERVICE_KEY_RESET_OCP = "OCP";
        public static string SERVICE_KEY_RESET_OPP = "OPP";
        public static string SERVICE_KEY_RESET_UVD_VALUE = "UVD_VALUE";
        public static string SERVICE_KEY_RESET_OVD_VALUE = "OVD_VALUE";
        public static string SERVICE_KEY_RESET_UCD_VALUE = "UCD_VALUE";
        public static string SERVICE_KEY_RESET_OCD_VALUE = "OCD_VALUE";
        public static string SERVICE_KEY_RESET_OPD_VALUE = "OPD_VALUE";
        public static string SERVICE_KEY_RESET_UVD_EVENT = "UVD_EVENT";
        public static string SERVICE_KEY_RESET_OVD_EVENT = "OVD_EVENT";
        public static string SERVICE_KEY_RESET_UCD_EVENT = "UCD_EVENT";
        public static string SERVICE_KEY_RESET_OCD_EVENT = "OCD_EVENT";
        public static string SERVICE_KEY_RESET_OPD_EVENT = "OPD_EVENT";
        public static string SERVICE_SEC_RESET_DATA_SET_2 = "RESET_DATA_SET_2";
        public static string SERVICE_KEY_RESET_SET_R_MODE_ON = "SET_R_MODE_TO_ON";
        public static string SERVICE_KEY_RESET_PRESET_R = "PRESET_R";
        public static string SERVICE_KEY_RESET_RMAX_LIMIT = "RMAX_LIMIT";
        public static string SERVICE_KEY_RESET_SET_R_MODE_OFF = "SET_R_MODE_TO_OFF";

        public static string SERVICE_SEC_RESET_DATA_SET_3 = "RESET_DATA_SET_3";
        public static string SERVICE_KEY_RESET_USER_TEXT = "USER_TEXT";

        public static string SERVICE_SEC_RESET_DATA_SET_4 = "RESET_DATA_SET_4";
        /// <summary>
        /// The numeric suffixes 407, 408, 416, 417, 418, 425 and 653 also appear in the names of
        /// the reg_*_before_read_result and reg_*_compare_result flags at the end of this class.
        /// </summary>
        public static string SERVICE_KEY_RESET_DC_AFTER_PF_407 = "CONDITION_DC_AFTER_PF_407";
        public static string SERVICE_KEY_RESET_DC_AFTER_POWER_ON_408 = "CONDITION_DC_AFTER_POWER_ON_408";
        public static string SERVICE_KEY_RESET_ANA_VREF_416 = "ANA_VREF_416";
        public static string SERVICE_KEY_RESET_ANA_LEVEL_417 = "ANA_LEVEL_417";
        public static string SERVICE_KEY_RESET_ANA_ACTION_418 = "ANA_ACTION_418";
        public static string SERVICE_KEY_RESET_DC_AFTER_REMOTE_425 = "CONDITION_DC_AFTER_REMOTE_425";
        public static string SERVICE_KEY_RESET_ENABLE_MS_653 = "ENABLE_MS_653";

        public static string SERVICE_SEC_RESET_DATA_SET_5 = "RESET_DATA_SET_5";
        /// <summary>
        /// The suffixes 10502 to 10573 here also appear in reg_*_before_read_result and
        /// reg_*_compare_result names. Keys and flags that share a suffix share only the number in
        /// their names; no code here links them.
        /// </summary>
        public static string SERVICE_KEY_RESET_IP_ADDRESS_10502 = "IP_ADDRESS_10502";
        public static string SERVICE_KEY_RESET_SUBNET_MASK_10504 = "SUBNET_MASK_10504";
        public static string SERVICE_KEY_RESET_GATEWAY_10506 = "GATEWAY_10506";
        public static string SERVICE_KEY_RESET_HOST_NAME_10508 = "HOST_NAME_10508";
        public static string SERVICE_KEY_RESET_DOMAIN_NAME_10535 = "DOMAIN_NAME_10535";
        public static string SERVICE_KEY_RESET_DNS_1_10562 = "DNS_1_10562";
        public static string SERVICE_KEY_RESET_DNS_2_10564 = "DNS_2_10564";
        public static string SERVICE_KEY_RESET_USB_TIMEOUT_10566 = "USB_TIMEOUT_10566";
        public static string SERVICE_KEY_RESET_ETH_TIMEOUT_10573 = "ETH_TIMEOUT_10573";

        //license
        public static string LICENSE_SEC = "LICENSE";
        /// <summary>
        /// The key names for the product key, hardware ID and activation key in the LICENSE
        /// section. The values read under them end up nowhere by themselves; the validated_* fields
        /// further down start empty and are separate.
        /// </summary>
        public static string LICENSE_PRODUCT_KEY = "PRODUCT_KEY";
        public static string LICENSE_HW_ID = "HW_ID";
        public static string LICENSE_ACTIVATION_KEY = "ACTIVATION_KEY";

        /// <summary>
        /// Names the section and key only; the value stored under it and update_production_pswd
        /// further down are separate, and the latter starts empty.
        /// </summary>
        public static string PRODUCTION_SEC = "PRODUCTION";
        public static string PRODUCTION_KEY_PSWD = "PASSWORD";

        /// <summary>
        /// All of these start empty, false or null. In particular, fw_need_calib_array is null
        /// rather than empty, so reading its Length before assignment throws
        /// NullReferenceException.
        /// </summary>
        public static string update_fw_path = "";
        public static string update_production_pswd = "";
        public static bool update_production_mode = false;
        public static string fw_name_need_calib = "";
        public static string[] fw_need_calib_array = null;

        //update visibility
        public static bool update_is_open = false;

        /// <summary>
        /// Null until assigned, like fw_need_calib_array; code that loops over it has to check for
        /// null first.
        /// </summary>
        public static string[] update_fw_file_array = null;

        /// <summary>
        /// Each version array has a fixed 100 slots and is never resized here. The
        /// available_ver_count_* fields below start at 0 and are separate values, so keeping each
        /// count at or below 100 and in step with its array is up to the writer; index 100 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string[] fw_ver_hmi = new string[100];
        public static string[] fw_ver_ke = new string[100];
        public static string[] fw_ver_lt = new string[100];
        public static int available_ver_count_hmi = 0;
        public static int available_ver_count_ke = 0;
        public static int available_ver_count_lt = 0;

        /// <summary>
        /// Update_NotDefined is declared first and so has the value 0, which makes it the value of
        /// default(Update_Type) and of any unset field of this type.
        /// </summary>
        public enum Update_Type
        {
            Update_NotDefined,
            Update_HMI,
            Update_KE,
            Update_DR,
            Update_LT
        }
        /// <summary>
        /// Starts at Update_NotDefined, so until a firmware type is chosen, code that switches on
        /// this field takes the not-defined case.
        /// </summary>
        public static Update_Type fw_update_type = Update_Type.Update_NotDefined;
        public static string update_filename_current = "";
        public static bool update_restarting = false;

        /// <summary>
        /// All of these class and support arrays start null, not empty. Any Length or index access
        /// before assignment throws NullReferenceException, and code that reads them in pairs (for
        /// example ClassId with ClassInfo) relies on equal lengths that nothing here enforces.
        /// </summary>
        public static string[] ClassId = null;
        public static string[] ClassInfo = null;
        public static string[] ClassInfo_Name = null;
        public static string[] ClassInfo_HMI = null;
        public static string[] ClassInfo_KE = null;
        public static string[] ClassInfo_LT = null;
        public static string[] ClassInfo_Support = null;
        public static string[] Support_Device_Name = null;
        public static string[] Support_Dummy = null;
        public static string[] User_Cmd_Name = null;
        public static string[] User_Cmd_Data = null;

        /// <summary>
        /// One DeviceInfo instance shared by the whole process. Any code that replaces or changes
        /// it affects every reader, since nothing here makes a copy.
        /// </summary>
        public static DeviceInfo mDeviceInfo = new DeviceInfo();

        public static string[] MOBUS_COMMAND_STR_ARRAY = {
                                                                "[R] – Read Device type",
                                                                "[R] – Read Device Class",
                                                                "[R] – Manufacturer Name",
                                                             
                                                                "[R] – Article number",
                                                                "[R] – Read Firmware KE",
                                                                "[R] – Read Firmware HMI\t",
                                                                "[R] – Read Firmware DR",
                                                              
                                                                "[R] – Read Nominal Voltage",
                                                                "[R] – Read Nominal Current\t",
                                                                "[R] – Read Nominal Power",

                                                                "[R] – Read Voltage Value",
                                                                "[R] – Read Current Value",
                                                                "[R] – Read Power Value",
                                                                "[R] – Read Device status",
                                                                "[R] – Read Remote Mode Status",
                                                                "[W] – Set Remote Mode Enable",
                                                                "[W] – Set Remote Mode Disable",
                                                                "[R] – Read Operation Mode",
                                                                "[W] – Set Operation Mode UIP",
                                                                "[W] – Set Operation Mode UIR",

                                                                "[W] – Set Voltage Value 0%",
                                                                "[W] – Set Voltage Value 25%",
                                                                "[W] – Set Voltage Value 50%",
                                                                "[W] – Set Voltage Value 75%",
                                                                "[W] – Set Voltage Value 100%",
                                                                "[W] – Set Current Value 0%",
                                                                "[W] – Set Current Value 25%",
                                                                "[W] – Set Current Value 50%",
                                                                "[W] – Set Current Value 75%",
                                                                "[W] – Set Current Value 100%",
                                                                "[W] – Set Power Value 0%",
                                                                "[W] – Set Power Value 25%",
                                                                "[W] – Set Power Value 50%",
                                                                "[W] – Set Power Value 75%",
                                                                "[W] – Set Power Value 100%",
                                                                "[W] – OVP set value 110%",
                                                                "[W] – OCP set value 110%",
                                                                "[W] – OPP set value 110%",

                                                                "[R] – Read Input/Output Status",

                                                                "[W] – Input/Output ON",
                                                                "[W] – Input/Output OFF",
                                                                "[W] – Acknowledge alarms",
                                                                "[R] – Read DHCP Status",

                                                                "[R] – Read IP Address",
                                                                "[R] – Read Subnet mask",
                                                                "[R] – Read Gateway",
                                                                "[R] – Read Port",
                                                                "[R] – Read DNS1",
                                                                "[R] – Read MAC",
                                                                "[R] – Read Host",

                                                                "[W] – Modbus Enable",
                                                                "[W] – Modbus Disable",
                                                                "[W] – SCPI Enable",
                                                                "[W] – SCPI Disable",

                                                                "[R] – Read Actual Voltage",
                                                                "[R] – Read Actual Current",
                                                                "[R] – Read Actual Power",
          };

        /// <summary>
        /// Paired by position with MOBUS_COMMAND_STR_ARRAY. Both hold 57 entries: index 0 pairs
        /// "Read Device type" with the GET_DEVICE_TYPE bytes, and indices 54 to 56 hold the
        /// GET_ACTUAL_* bytes, so an insert in one array must be made at the same index in the
        /// other. Indices 14 and 18 to 37 are frames with no named field here. The labels use an en
        /// dash, not a hyphen, after the [R]/[W] tag, and two labels end in a tab character.
        /// </summary>
        public static string[] MOBUS_COMMAND_ARRAY = {
                                                                "00 03 00 01 00 14 15 D4",
                                                                "00 03 00 00 00 01 85 db", 
                                                                "00 03 00 15 00 14 55 D0",
                                                               
                                                                "00 03 00 83 00 14 B5 FC",
                                                                "00 03 00 BF 00 14 75 F0",
                                                                "00 03 00 D3 00 14 B5 ED",
                                                                "00 03 00 E7 00 14 F4 23",
                                                                
                                                                "00 03 00 79 00 02 14 03",
                                                                "00 03 00 7b 00 02 b5 c3", 
                                                                "00 03 00 7d 00 02 55 c2",
                                                                
                                                                
                                                                "00 03 01 f4 00 01 c5 d5", 
                                                                "00 03 01 f5 00 01 94 15",
                                                                "00 03 01 f6 00 01 64 15",
                                                                "00 03 01 F9 00 02 14 17",
                                                                "00 01 01 92 00 01 5c 0a", 
                                                                "00 05 01 92 ff 00 2d fa",
                                                                "00 05 01 92 00 00 6c 0a",
                                                                "00 01 01 99 00 01 2d c8", 
                                                                "00 05 01 99 00 00 1d c8",
                                                                "00 05 01 99 ff 00 5c 38", 

                                                                "00 06 01 f4 00 00 c8 15", 
                                                                "00 06 01 f4 33 33 9c f0",
                                                                "00 06 01 f4 66 66 63 9f",
                                                                "00 06 01 f4 99 99 62 2f",
                                                                "00 06 01 f4 cc cc 9d 40",
                                                                "00 06 01 f5 00 00 99 d5", 
                                                                "00 06 01 f5 33 33 cd 30",
                                                                "00 06 01 f5 66 66 32 5f",
                                                                "00 06 01 f5 99 99 33 ef",
                                                                "00 06 01 f5 cc cc cc 80",
                                                                "00 06 01 f6 00 00 69 d5", 
                                                                "00 06 01 f6 33 33 3d 30",
                                                                "00 06 01 f6 66 66 c2 5f",
                                                                "00 06 01 f6 99 99 c3 ef",
                                                                "00 06 01 f6 cc cc 3c 80",
                                                                "00 06 02 26 E1 47 60 0A",  
                                                                "00 06 02 29 E1 47 50 09",   
                                                                "00 06 02 2C E1 47 40 08",
                                                                
                                                                "00 01 01 95 00 01 ED CB",
                                                                
                                                                "00 05 01 95 FF 00 9C 3B",
                                                                "00 05 01 95 00 00 DD CB", 
                                                                "00 05 01 9B FF 00 FD F8",  
                                                                "00 01 27 18 00 01 76 a8", 

                                                                "00 03 29 06 00 02 2d 87",
                                                                "00 03 29 08 00 02 4c 44",
                                                                "00 03 29 0a 00 02 ed 84",
                                                                "00 03 29 4c 00 01 4c 50",  
                                                                "00 03 29 42 00 02 6d 92",
                                                                "00 03 29 47 00 03 BC 53",
                                                                "00 03 29 0C 00 1B CC 4F",   

                                                                "00 05 27 1A FF 00 A6 98",
                                                                "00 05 27 1A 00 00 E7 68",
                                                                "00 05 27 1B FF 00 F7 58",
                                                                "00 05 27 1B 00 00 B6 A8",  

                                                                "00 03 01 fb 00 01 f5 d6", 
                                                                "00 03 01 fc 00 01 44 17", 
                                                                "00 03 01 fd 00 01 15 D7"   
                                                            };

        /// <summary>
        /// The two IP range strings start empty and NetPort starts at 0; until they are set,
        /// nothing here supplies a search range or a port.
        /// </summary>
        public static string SEARCH_START_IP = "";
        public static string SEARCH_END_IP   = "";
        public static int NetPort = 0;

        /// <summary>
        /// Starts false; like the other flags in this group it is one shared value, read wherever
        /// GlobalVar is used.
        /// </summary>
        public static bool boolDemoMode = false;

        public static bool show_feature_win = false;

        /// <summary>
        /// Both warning flags start true, so the warnings are on until something turns them off.
        /// </summary>
        public static bool show_fg_warning = true;
        public static bool show_fg_warning_load = true;

        public static bool search_form_closed_by_user = false;

        //search
        public static System.Windows.Forms.ListView listView_device_g = null;
        /// <summary>
        /// WinForms controls held in static fields and null until assigned. Controls must be used
        /// on the thread that created them, even though these static fields can be reached from any
        /// thread.
        /// </summary>
        public static System.Windows.Forms.ImageList imageList_device_g = null;
        /// <summary>
        /// Caps the multi-device count at 20. GROUP and device-row keys above do not store this
        /// cap, so a configuration file can list more entries than this value allows.
        /// </summary>
        public static int MAX_MULTI_DEVICE_NUM = 20;

        /// <summary>
        /// A shared counter starting at 0. ++ and -- on a plain int are not atomic, which matters
        /// only if more than one thread changes it.
        /// </summary>
        public static int TerminalFormCount = 0;

        /// <summary>
        /// Starts empty and holds progress as text, so a reader cannot do arithmetic on it without
        /// parsing it first.
        /// </summary>
        public static string up_progress = "";


        /// <summary>
        /// Ten semicolon-separated columns, the last being Time. The Fahrenheit header on the next
        /// line differs only in the text of the fifth column, so a row written under either header
        /// has the same column count.
        /// </summary>
        public static string logging_header_celsius = "Battery voltage(V);Battery current(A);Battery power(W);SOC(%);Temperature(Celsius);Internal Resistance(micro Ohm);Output/Input;Device mode;Error;Time";
        public static string logging_header_fahrenheit = "Battery voltage(V);Battery current(A);Battery power(W);SOC(%);Temperature(Fahrenheit);Internal Resistance(micro Ohm);Output/Input;Device mode;Error;Time";
        /// <summary>
        /// Both battery header1 lines end in a semicolon, so splitting them on ';' yields an empty
        /// final element (four elements for "Static:DV;DT;DC;").
        /// </summary>
        public static string battery_static_log_header1 = "Static:DV;DT;DC;";
        /// <summary>
        /// Eleven fields plus a trailing semicolon; battery_dynamic_log_header2 holds exactly the
        /// same text.
        /// </summary>
        public static string battery_static_log_header2 = "U set;U actual;I set;I actual;P set;P actual;R set;R actual;Ah;Wh;Elapsed Time;";
        public static string battery_dynamic_log_header1 = "Dynamic:I1;I2;t1;t2;DV;DT;DC;";
        public static string battery_dynamic_log_header2 = "U set;U actual;I set;I actual;P set;P actual;R set;R actual;Ah;Wh;Elapsed Time;";

        public static string battery_static_log_header2_psb = "U set;U actual;I set (EL);I set (PS);I actual;P set (EL);P set (PS);P actual;R set (EL);R set (PS);R actual;Ah;Wh;Elapsed Time;";
        public static string battery_dynamic_log_header2_psb = "U set;U actual;I set (EL);I set (PS);I actual;P set (EL);P set (PS);P actual;R set (EL);R set (PS);R actual;Ah;Wh;Elapsed Time;";

        /// <summary>
        /// Fifteen columns with no trailing separator. The psb variant on the next line has 18,
        /// with the same three set columns split as in the battery headers.
        /// </summary>
        public static string logging_header_multi = "U set;U actual;I set;I actual;P set;P actual;R set;R actual;R mode;Output/Input;Device mode;Error;Time;Serial;UserText";
        public static string logging_header_multi_psb = "U set;U actual;I set (EL);I set (PS);I actual;P set (EL);P set (PS);P actual;R set (EL);R set (PS);R actual;R mode;Output/Input;Device mode;Error;Time;Serial;UserText";
        
        /// <summary>
        /// Seven columns, the same count as graph_logging_header_psb on the next line, but the
        /// column names differ.
        /// </summary>
        public static string graph_logging_header = "Battery voltage(V);Battery current(A);Battery power(W);SOC(%);Temperature(degree);Internal Resistance(micro Ohm);Time";
        /// <summary>
        /// Unlike every other header here, a space follows each semicolon, so splitting this text
        /// on ';' yields names with a leading space.
        /// </summary>
        public static string graph_logging_header_psb = "U actual; I actual; P actual; SOC; Temperature; Resistance; Time";
        /// <summary>
        /// Nine columns: three set values, three actual values, then Time, Serial and UserText.
        /// </summary>
        public static string multi_graph_data_header = "U set;I set;P set;U actual;I actual;P actual;Time;Serial;UserText";


        /// <summary>
        /// The headers above write ';' literally instead of reading this field, so changing
        /// separate_symbol alone would leave them split on ';' while other text used the new
        /// symbol.
        /// </summary>
        public static string separate_symbol = ";";

        /// <summary>
        /// Built once from the common documents folder with a literal backslash, so the path uses
        /// the Windows separator. It is not recomputed if the folder setting changes while the
        /// program runs.
        /// </summary>
        public static string USER_PUBLIC_DOC = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments) + "\\RenlaLia";
        /// <summary>
        /// Built from USER_PUBLIC_DOC, which is declared on the line above. Static initializers in
        /// one file run in written order, so USER_PUBLIC_DOC is already set. If the two lines
        /// swapped places, the null would concatenate as empty and yield
        /// "\\Update_files\\f28069_flash_kernel.txt" with no folder in front.
        /// </summary>
        public static string boot_loader_file = USER_PUBLIC_DOC + "\\Update_files\\f28069_flash_kernel.txt";

        //HMI check refresh interval
        public static int status_refresh_interval = 50;
        /// <summary>
        /// An integer count threshold of 10 kept next to status_refresh_interval (50). Nothing here
        /// converts the count into a time span, and the two values change independently.
        /// </summary>
        public static int disconnect_count_threshold = 10;


        /// <summary>
        /// The ungrouped sequence set: eight string lists, from descript to resistance, and seven
        /// typed lists below, with no typed counterpart for descript. They are separate objects, so
        /// adding a row means adding to each list that should hold it. Code that reads several of
        /// them with one row index needs equal lengths; a missing Add makes that index throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static List<string> list_seq_descript_str = new List<string>();
        public static List<string> list_seq_voltage_str = new List<string>();  //U
        public static List<string> list_seq_current_str = new List<string>();   //I
        public static List<string> list_seq_power_str = new List<string>();    //P
        public static List<string> list_seq_output_str = new List<string>();   //OD
        public static List<string> list_seq_time_str = new List<string>();   //S
        public static List<string> list_seq_output_R_str = new List<string>(); //RMods
        public static List<string> list_seq_resistance_str = new List<string>(); //R
        /// <summary>
        /// The typed lists hold parsed values next to the string lists above. Nothing here keeps a
        /// string list and its typed list in step; for example list_seq_time_str and
        /// list_seq_interval_ms change only when each is written.
        /// </summary>
        public static List<float> list_seq_voltage = new List<float>();
        public static List<float> list_seq_current = new List<float>();
        public static List<float> list_seq_power = new List<float>();
        public static List<bool> list_seq_output = new List<bool>();
        public static List<int> list_seq_interval_ms = new List<int>();
        public static List<float> list_seq_resistance = new List<float>();
        public static List<bool> list_seq_output_R = new List<bool>();

        /// <summary>
        /// Groups g1 to g4 each repeat the full set of fifteen lists under a suffix. Clearing or
        /// filling one group leaves the other groups and the ungrouped set untouched.
        /// </summary>
        public static List<string> list_seq_descript_str_g1 = new List<string>();
        public static List<string> list_seq_voltage_str_g1 = new List<string>();
        public static List<string> list_seq_current_str_g1 = new List<string>();
        public static List<string> list_seq_power_str_g1 = new List<string>();
        public static List<string> list_seq_output_str_g1 = new List<string>();
        public static List<string> list_seq_time_str_g1 = new List<string>();
        public static List<string> list_seq_output_R_str_g1 = new List<string>();
        public static List<string> list_seq_resistance_str_g1 = new List<string>();
        public static List<float> list_seq_voltage_g1 = new List<float>();
        public static List<float> list_seq_current_g1 = new List<float>();
        public static List<float> list_seq_power_g1 = new List<float>();
        public static List<bool> list_seq_output_g1 = new List<bool>();
        public static List<int> list_seq_interval_ms_g1 = new List<int>();
        public static List<float> list_seq_resistance_g1 = new List<float>();
        public static List<bool> list_seq_output_R_g1 = new List<bool>();

        public static List<string> list_seq_descript_str_g2 = new List<string>();
        public static List<string> list_seq_voltage_str_g2 = new List<string>();
        public static List<string> list_seq_current_str_g2 = new List<string>();
        public static List<string> list_seq_power_str_g2 = new List<string>();
        public static List<string> list_seq_output_str_g2 = new List<string>();
        public static List<string> list_seq_time_str_g2 = new List<string>();
        public static List<string> list_seq_output_R_str_g2 = new List<string>();
        public static List<string> list_seq_resistance_str_g2 = new List<string>();
        public static List<float> list_seq_voltage_g2 = new List<float>();
        public static List<float> list_seq_current_g2 = new List<float>();
        public static List<float> list_seq_power_g2 = new List<float>();
        public static List<bool> list_seq_output_g2 = new List<bool>();
        public static List<int> list_seq_interval_ms_g2 = new List<int>();
        public static List<float> list_seq_resistance_g2 = new List<float>();
        public static List<bool> list_seq_output_R_g2 = new List<bool>();

        public static List<string> list_seq_descript_str_g3 = new List<string>();
        public static List<string> list_seq_voltage_str_g3 = new List<string>();
        public static List<string> list_seq_current_str_g3 = new List<string>();
        public static List<string> list_seq_power_str_g3 = new List<string>();
        public static List<string> list_seq_output_str_g3 = new List<string>();
        public static List<string> list_seq_time_str_g3 = new List<string>();
        public static List<string> list_seq_output_R_str_g3 = new List<string>();
        public static List<string> list_seq_resistance_str_g3 = new List<string>();
        public static List<float> list_seq_voltage_g3 = new List<float>();
        public static List<float> list_seq_current_g3 = new List<float>();
        public static List<float> list_seq_power_g3 = new List<float>();
        public static List<bool> list_seq_output_g3 = new List<bool>();
        public static List<int> list_seq_interval_ms_g3 = new List<int>();
        public static List<float> list_seq_resistance_g3 = new List<float>();
        public static List<bool> list_seq_output_R_g3 = new List<bool>();

        public static List<string> list_seq_descript_str_g4 = new List<string>();
        public static List<string> list_seq_voltage_str_g4 = new List<string>();
        public static List<string> list_seq_current_str_g4 = new List<string>();
        public static List<string> list_seq_power_str_g4 = new List<string>();
        public static List<string> list_seq_output_str_g4 = new List<string>();
        public static List<string> list_seq_time_str_g4 = new List<string>();
        public static List<string> list_seq_output_R_str_g4 = new List<string>();
        public static List<string> list_seq_resistance_str_g4 = new List<string>();
        public static List<float> list_seq_voltage_g4 = new List<float>();
        public static List<float> list_seq_current_g4 = new List<float>();
        public static List<float> list_seq_power_g4 = new List<float>();
        public static List<bool> list_seq_output_g4 = new List<bool>();
        public static List<int> list_seq_interval_ms_g4 = new List<int>();
        public static List<float> list_seq_resistance_g4 = new List<float>();
        public static List<bool> list_seq_output_R_g4 = new List<bool>();


        /// <summary>
        /// One flag per group plus an ungrouped one, all false at start. Each is a separate value
        /// and is not derived from the matching lists.
        /// </summary>
        public static bool seq_file_with_R_g1 = false;
        public static bool seq_file_with_R_g2 = false;
        public static bool seq_file_with_R_g3 = false;
        public static bool seq_file_with_R_g4 = false;
        public static bool seq_file_with_R = false;

        /// <summary>
        /// The validated license values start empty and license_valid starts false. They are plain
        /// fields, so they change only when assigned and are not checked again by anything here.
        /// </summary>
        public static string validated_productKey = "";
        public static string validated_hardwareId = "";
        public static string validated_activationKey = "";
        public static bool license_valid = false;
        public static string license_customer_info = "";
        /// <summary>
        /// Starts at 0. It is an int rather than a set of named values, so the meaning of each
        /// value lives wherever it is read or written.
        /// </summary>
        public static int license_enabled_features = 0;


        /// <summary>
        /// Lic_OK is declared first and so has the value 0, which is both
        /// default(License_Invalid_Type) and the start value of lic_invalid below.
        /// </summary>
        public enum License_Invalid_Type
        {
            Lic_OK,
            Lic_HW_ID_NOT_MATCH,
            Lic_INVALID,
            Lic_EXPIRED,
            Lic_CLOCK_MANIPULATED
        }
        /// <summary>
        /// Starts at Lic_OK even though license_valid above starts false; the two fields are
        /// separate and are not kept in step here.
        /// </summary>
        public static License_Invalid_Type lic_invalid = License_Invalid_Type.Lic_OK;

        public static string lic_invalid_info = "";

        /// <summary>
        /// These update fields start empty and hold file names or text between steps of an update;
        /// like every field here they keep their last value until something overwrites them.
        /// </summary>
        public static string update_error_info_file_name = "";
        public static string previous_elr5000_hmi_update_para = "";
        public static string update_unzip_ok_file_name = "";

        /// <summary>
        /// Both start false. They are separate flags, so code that sets seq_or_log_running_in_multi
        /// does not set multi_control_open, or the reverse.
        /// </summary>
        public static bool multi_control_open = false;
        public static bool seq_or_log_running_in_multi = false;

        /// <summary>
        /// main_config_format_us starts false and main_config_unit_show true; each is a separate
        /// switch.
        /// </summary>
        public static bool main_config_format_us = false;
        public static bool main_config_unit_show = true;

        public static bool search_with_open_function = false;

        /// <summary>
        /// A plain bool with no lock here. If more than one thread uses it, the check and the set
        /// are two separate steps.
        /// </summary>
        public static bool settings_commit_busy = false;

        //language from Main.cs
        public static string language_main_search_device_first = "";
        /// <summary>
        /// The language fields start empty, and each is assigned separately. A field that was never
        /// assigned shows no text where it is used.
        /// </summary>
        public static string language_main_close_all_for_multi = "";
        public static string language_main_exceed_max_device_num = "";
        public static string language_main_close_others = "";
        public static string language_main_device_in_use = "";
        public static string language_main_connect_via_usb = "";

        public static string language_main_close_all_for_update = "";
        public static string language_main_device_not_support = "";
        public static string language_main_update_not_ok_by_master = "";
        public static string language_main_search_is_disabled = "";
        public static string language_main_update_lan_again = "";
        public static string language_main_user_update_lan_yes = "";
        public static string language_main_user_update_lan_no = "";
        public static string language_main_patch_success = "";
        public static string language_main_copy_help_first = "";
        public static string language_main_demo_enable = "";
        public static string language_main_demo_disable = "";

        //language from frmBatteryMulti
        public static string language_multi_config_file_ng = "";
        /// <summary>
        /// The same as the Main group: empty until assigned, one string per message.
        /// </summary>
        public static string language_multi_put_checkmark = "";
        public static string language_multi_can_not_connect = "";
        public static string language_multi_disconnected_not_save = "";
        public static string language_multi_open_in = "";
        public static string language_multi_set_group = "";
        public static string language_multi_none = "";
        public static string language_multi_send_command = "";
        public static string language_multi_ack_alarm = "";
        public static string language_multi_set_group_for_all = "";
        public static string language_multi_set_value_for_all = "";
        public static string language_multi_try_connect = "";
        public static string language_multi_default = "";
        public static string language_multi_no_seq_file_select = "";
        public static string language_multi_disconnected = "";
        public static string language_multi_remote_cmd_err = "";
        public static string language_multi_for_all = "";
        public static string language_multi_close_or_not = "";
        public static string language_multi_fg_selected_device_not_support = "";
        public static string language_multi_fg_uploading = "";
   
        //language from Search
        public static string language_search_rs232_slave_count_ng = "";
        /// <summary>
        /// The search messages start empty like the other language fields in this class.
        /// </summary>
        public static string language_search_modbus_disable = "";
        public static string language_search_ask_modbus_enable = "";
        public static string language_search_lan_master_init_ng = "";
        public static string language_search_lan_slave_count_ng = "";
        public static string language_search_master_init_ng = "";

        public static string language_search_comport_255_err = "";

        //language from frmSequence
        public static string language_seq_file_format_ng = "";
        /// <summary>
        /// Most fields in this group start empty. language_log_start ("Start") and
        /// language_log_stop ("Stop") below are the exceptions and show text even if nothing
        /// assigns them.
        /// </summary>
        public static string language_seq_close_seq_file = "";
        public static string language_seq_select_seq_file = "";
        public static string language_seq_quit_by_device_err = "";
        public static string language_seq_check_device_status = "";
        public static string language_seq_communicate_err = ""; 
        public static string language_seq_close_seq_file_before_option = "";
        public static string language_seq_stop_by_max_file_num = "";
        public static string language_seq_write_log_ng = "";
        public static string language_seq_close_log_file = "";
        public static string language_seq_select_log_file = "";
        public static string language_seq_select_log_folder = "";
        public static string language_seq_log_file_not_define = "";
        public static string language_seq_select_no_file = "";
        public static string language_seq_file_valid = "";
        public static string language_seq_file_not_valid = "";
        public static string language_log_is_running = "";
        public static string language_log_stopped = "";
        public static string language_seq_is_running = "";
        public static string language_seq_stopped = "";
        public static string language_seq_log_and = "";
        public static string language_seq_start = "";
        /// <summary>
        /// One of the few language fields with a non-empty start value; language_seq_start on the
        /// line above starts empty, so the two differ until both are assigned.
        /// </summary>
        public static string language_log_start = "Start";
        public static string language_seq_stop = "";
        public static string language_log_stop = "Stop";
        public static string language_seq_row = "";
        public static string language_seq_column_entry = "";
        public static string language_seq_value_not_correct = "";
        public static string language_seq_R_mode = "";
        public static string language_seq_R_set = "";
        public static string language_seq_time_smaller_than_minimum = "";
        public static string language_log_quit_by_device_err = "";
        public static string language_seq_warning_200ms = "";
        public static string language_seq_detect_err = "";
        public static string language_log_detect_err = "";
        public static string language_log_communicate_err = "";

        //language from frmSetting
        public static string language_settings_save_ng = "";
        /// <summary>
        /// These settings messages start empty. Each is assigned on its own, so one missing entry
        /// leaves only that message blank.
        /// </summary>
        public static string language_settings_can_not_open = "";
        public static string language_settings_master_init_ok = "";
        public static string language_settings_master_init_ng = "";
        public static string language_settings_ovp = "";
        public static string language_settings_ocp = "";
        public static string language_settings_opp = "";
        public static string language_settings_uvd = "";
        public static string language_settings_ovd = "";
        public static string language_settings_ucd = "";
        public static string language_settings_ocd = "";
        public static string language_settings_opd = "";
        public static string language_settings_wrong_input = "";
        public static string language_settings_limit = "";
        public static string language_settings_umin = "";
        public static string language_settings_umax = "";
        public static string language_settings_imin = "";
        public static string language_settings_imax = "";
        public static string language_settings_pmax = "";
        public static string language_settings_rmax = "";
        public static string language_settings_uset = "";
        public static string language_settings_iset = "";
        public static string language_settings_pset = "";
        public static string language_settings_rset = "";
        public static string language_settings_not_initialized = "";
        public static string language_settings_init_running = "";
        public static string language_settings_not_identical_model = "";
        public static string language_settings_init_fail = "";
        public static string language_settings_init_ok = "";
        public static string language_settings_unknown_state = "";
        public static string language_settings_timeout_command_fail = "";


        //language from frmTerminal
        public static string language_terminal_enter_correct_data = "";
        /// <summary>
        /// These terminal messages start empty like the rest of the language fields here.
        /// </summary>
        public static string language_terminal_onoff_disabled = "";
        public static string language_terminal_device_not_in_remote = "";
        public static string language_terminal_data_len_ng = "";
        public static string language_terminal_register_len_ng = "";
        public static string language_terminal_data_type_hex_ng = "";
        public static string language_terminal_data_type_float_ng = "";
        public static string language_terminal_can_not_set_remote = "";
        public static string language_terminal_show_cmd = "";
        public static string language_terminal_hide_cmd = "";
        public static string language_terminal_remote_on = "";
        public static string language_terminal_remote_off = "";
        public static string language_terminal_ack_alarm = "";
        public static string language_terminal_clear = "";
        public static string language_terminal_select_cmd_first = "";
        public static string language_terminal_user_file_error = "";
        public static string language_terminal_please_select_user_file = "";

        //language from frmUpdate
        public static string language_update_file_err = "";
        /// <summary>
        /// These update messages start empty. With more than forty separate fields in this group, a
        /// missing assignment shows up only as one blank message.
        /// </summary>
        public static string language_update_fw_ver_too_old = "";
        public static string language_update_mode_status_ng = "";
        public static string language_update_click_browse = "";
        public static string language_update_ver_num_err_hmi = "";
        public static string language_update_ver_num_err_ke = "";
        public static string language_update_ver_num_err_dr = "";
        public static string language_update_ask_lower_ver_hmi = "";
        public static string language_update_ask_lower_ver_ke = "";
        public static string language_update_ask_lower_ver_dr = "";
        public static string language_update_dr_is_not_possible = "";
        public static string language_update_ke_hmi_is_not_possible = "";
        public static string language_update_dr_is_not_possible_ver16 = "";
        public static string language_update_err_restart = "";
        public static string language_update_complete = "";
        public static string language_update_ask_older_ver = "";
        public static string language_update_process_quit_hmi = "";
        public static string language_update_process_err_restart = "";
        public static string language_update_unplug_usb = "";
        public static string language_update_plug_usb = "";
        public static string language_update_in_progress = "";
        public static string language_update_remian_time = "";
        public static string language_update_err_list_select_one = "";
        public static string language_update_wait_for_next = "";
        public static string language_update_ethernet_direct_connect = "";
        public static string language_update_complete_need_calib = "";
        public static string language_update_do_not_remove_usb = "";
        public static string language_update_do_not_remove_lan = "";
        public static string language_update_repeat_contact = "";
        public static string language_update_fail_ke = "";
        public static string language_update_fail_hmi = "";
        public static string language_update_fail_dr = "";
        public static string language_update_quit_by_calib_err = "";
        public static string language_update_err_calib_data_zero = "";
        public static string language_update_err_calib_verify_ng = "";
        public static string language_update_err_comm_check_connect = "";
        public static string language_update_err_comm_timeout = "";
        public static string language_update_err_download_calib_ng = "";
        public static string language_update_err_local_or_lock = "";
        public static string language_update_err_ready_timeout = "";
        public static string language_update_err_calib_verify = "";
        public static string language_update_err_calib_read_zero = "";
        public static string language_update_err_code = "";
        public static string language_update_attention = "";
        public static string language_update_notice_major_changes = "";
        public static string language_update_continue = "";

        //language from language_share_comm
        public static string language_general_v = "";
        /// <summary>
        /// The shared general texts start empty like the other language fields; they continue past
        /// the blank line below as one group.
        /// </summary>
        public static string language_general_w = "";
        public static string language_general_uip = "";
        public static string language_general_uir = "";
        public static string language_general_master = "";
        public static string language_general_slave = "";
        public static string language_general_free = "";
        public static string language_general_local = "";
        public static string language_general_lock = "";
        public static string language_general_rem_usb = "";
        public static string language_general_rem_analog = "";
        public static string language_general_rem_eth = "";
        public static string language_general_rem_ms = "";
        public static string language_general_unknown = "";
        public static string language_general_none = "";
        public static string language_general_email = "";
        public static string language_general_fax = "";
        public static string language_general_telephone = "";
        public static string language_general_website = "";
        public static string language_general_version = "";
        public static string language_general_infinite = "";
        public static string language_general_terminal = "";
        public static string language_general_settings = "";
        public static string language_general_update = "";
        public static string language_general_seqlog = "";
        public static string language_general_multi_control = "";
        public static string language_general_function_gen = "";
        public static string language_general_graph = "";
        public static string language_general_device_info = "";
        public static string language_general_manufacturer = "";
        public static string language_general_model_name = "";
        public static string language_general_serial_number = "";
        public static string language_general_fw_ver = "";
        public static string language_general_user_text = "";
        public static string language_general_nominal_voltage = "";
        public static string language_general_nominal_current = "";
        public static string language_general_nominal_power = "";
        public static string language_general_nominal_resist_max = "";
        public static string language_general_nominal_resist_min = "";

        /// <summary>
        /// These fields belong to the same general group as the block above and also start empty.
        /// </summary>
        public static string language_general_on = "";
        public static string language_general_off = "";
        public static string language_general_current = "";
        public static string language_general_voltage = "";
        public static string language_general_power = "";
        public static string language_general_output = "";
        public static string language_general_hour = "";
        public static string language_general_minute = "";
        public static string language_general_second = "";
        public static string language_general_milli_second = "";
        public static string language_general_file = "";
        public static string language_general_seconds = "";
        public static string language_general_start = "";
        public static string language_general_stop = "";
        public static string language_general_pause = "";
        public static string language_general_error_value_out_of_range = "";
        public static string language_general_service = "";
        public static string language_general_error_greater_limit_max = "";
        public static string language_general_error_smaller_limit_min = "";
        public static string language_general_limit_maximum = "";
        public static string language_general_limit_minimum = "";
        public static string language_general_source = "";
        public static string language_general_sink = "";
        public static string language_general_next = "";
        public static string language_general_time = "";
        public static string language_general_repeat = "";
        public static string language_general_save_log = "";
        public static string language_general_multi_group = "";
        public static string language_general_detect_disconnect = "";
        public static string language_general_detect_disconnect_short = "";
        public static string language_general_device_reply_cmd_error = "";
        public static string language_general_energy = "";
        public static string language_general_efficiency = "";
        public static string language_general_row = "";
        public static string language_general_column = "";
        public static string language_general_value_error_in = "";
        public static string language_general_from = "";
        public static string language_general_to = "";
        public static string language_general_irradiation = "";
        public static string language_general_cycles = "";
        public static string language_general_ramp_up = "";
        public static string language_general_ramp_down = "";
        public static string language_general_dwell_high = "";
        public static string language_general_dwell_low = "";
        public static string language_general_calculating = "";
        public static string language_general_battery_simu = "";
        public static string language_general_temperature = "";
        public static string language_general_resistance = "";
        public static string language_general_maximum = "";
        public static string language_general_minimum = "";


        //language from frmFunctionGenerator
        public static string language_fg_bat_test_load_setup_err = "";
        /// <summary>
        /// These function-generator messages start empty. Several names end in the limit they
        /// describe (for example _36000 or _999), but those endings are only part of the name and
        /// set no limit.
        /// </summary>
        public static string language_fg_bat_test_stop_by = "";
        public static string language_fg_bat_test_stop_by_ah_limit = "";
        public static string language_fg_bat_test_stop_by_time_limit = "";
        public static string language_fg_can_not_set_cycle = "";
        public static string language_fg_can_not_set_end_seq = "";
        public static string language_fg_can_not_set_start_seq = "";
        public static string language_fg_can_not_set_u_i_mode = "";
        public static string language_fg_can_not_set_ui_pv_mode = "";
        public static string language_fg_enter_non0_time = "";
        public static string language_fg_slope_err_freq = "";
        public static string language_fg_slope_err_dc = "";
        public static string language_fg_slope_err_ac = "";
        public static string language_fg_greaterErr_amp_nom50 = "";
        public static string language_fg_greaterErr_ampPlusOff_nom = "";
        public static string language_fg_greaterErr_batTestTime_36000 = "";
        public static string language_fg_greaterErr_current_nom = "";
        public static string language_fg_greaterErr_cycle_999 = "";
        public static string language_fg_greaterErr_endAmp_offset = "";
        public static string language_fg_greaterErr_freq_10000 = "";
        public static string language_fg_greaterErr_i2_nom = "";
        public static string language_fg_greaterErr_i3_nom = "";
        public static string language_fg_greaterErr_input_nom = "";
        public static string language_fg_greaterErr_isc_nom = "";
        public static string language_fg_greaterErr_endValue_nom = "";
        public static string language_fg_greaterErr_offset_nom = "";
        public static string language_fg_greaterErr_offset_nomAmpDiff = "";
        public static string language_fg_greaterErr_startValue_nom = "";
        public static string language_fg_greaterErr_phase_359 = "";
        public static string language_fg_greaterErr_power_nom = "";
        public static string language_fg_greaterErr_seqNum_100 = "";
        public static string language_fg_greaterErr_seqNumStart_end = "";
        public static string language_fg_greaterErr_startAmp_offset = "";
        public static string language_fg_greaterErr_startAmpPlusOff_nom = "";
        public static string language_fg_greaterErr_time_36000 = "";
        public static string language_fg_greaterErr_u2_nom = "";
        public static string language_fg_greaterErr_u3_nom = "";
        public static string language_fg_greaterErr_uoc_nom = "";
        public static string language_fg_greaterErr_voltage_nom = "";
        public static string language_fg_greaterErr_voltage_nom102 = "";
        public static string language_fg_greaterErr_current_nom102 = "";
        public static string language_fg_greaterErr_power_nom102 = "";
        public static string language_fg_integerErr = "";
        public static string language_fg_load_config_err = "";
        public static string language_fg_load_data_err = "";
        public static string language_fg_load_data_for_xyTableGraph = "";
        public static string language_fg_load_file_err = "";
        public static string language_fg_load_setup_err = "";
        public static string language_fg_nominal_slope_err = "";
        public static string language_fg_smallerErr_batTestTime_1 = "";
        public static string language_fg_smallerErr_freq_1 = "";
        public static string language_fg_smallerErr_isc_impp = "";
        public static string language_fg_smallerErr_offset_amp = "";
        public static string language_fg_smallerErr_seqTime_min = "";
        public static string language_fg_smallerErr_uoc_umpp = "";
        public static string language_fg_smallerErr_seqNum_1 = "";
        public static string language_fg_stop_then_close = "";
        public static string language_fg_table_calculate_err = "";
        public static string language_fg_device_not_support = "";
        public static string language_fg_upload_data_to_device = "";
        public static string language_fg_download_data_from_device = "";
        public static string language_fg_download_record_data_from_device = "";
        public static string language_fg_load_data_from_file = "";
        public static string language_fg_save_data_to_file = "";
        public static string language_fg_running = "";
        public static string language_fg_stopped = "";
        public static string language_fg_paused = "";
        public static string language_fg_r_mode_will_be_disabled = "";
        public static string language_fg_mppt_fw_not_support = "";
        public static string language_fg_err_read_data_timeout = "";
        public static string language_fg_err_set_index = ""; 
        public static string language_fg_index = "";
        public static string language_fg_pv_table = "";
        public static string language_fg_fc_table = ""; 
        public static string language_fg_ui_table = "";
        public static string language_fg_iu_table = "";
        public static string language_fg_please_stop_running = "";
        public static string language_fg_outOfRangeErr_offset_amp = "";
        public static string language_fg_number_index_upload = "";
        public static string language_fg_test_report_generate = "";
        public static string language_fg_upgrade_ke_to_enable_xy_table = "";
        public static string language_fg_select_device_then_config = "";
        public static string language_fg_error_stop_by_device = "";
        public static string language_fg_error_parameter = "";

        //language from graph
        public static string language_graph_already_open = "";
        /// <summary>
        /// These graph texts start empty, except language_graph_soc, language_graph_temperature and
        /// language_graph_resistance at the end of the group, which have English start values.
        /// </summary>
        public static string language_graph_no_data_to_save = "";
        public static string language_graph_stop_drawing_when_trigger = "";
        public static string language_graph_auto_scale_y = "";
        public static string language_graph_clear_plot = "";
        public static string language_graph_show_current_value = "";
        public static string language_graph_black = "";
        public static string language_graph_white = "";
        public static string language_graph_select_back_color = "";
        public static string language_graph_select_plot_color = "";
        public static string language_graph_actual_voltage = "";
        public static string language_graph_actual_current = "";
        public static string language_graph_actual_power = "";
        public static string language_graph_set_voltage = "";
        public static string language_graph_set_current = "";
        public static string language_graph_set_power = "";
        public static string language_graph_select_plot_type = "";
        public static string language_graph_line = "";
        public static string language_graph_dot = "";
        public static string language_graph_curve_fit = "";
        public static string language_graph_stop_by_threshold = "";
        /// <summary>
        /// Non-empty start value, shared with the two fields below it. These three still show text
        /// if they are never assigned.
        /// </summary>
        public static string language_graph_soc = "SOC";
        public static string language_graph_temperature = "Temperature";
        public static string language_graph_resistance = "Resistance";

        //service
        public static string language_service_can_not_open_file = "";
        /// <summary>
        /// These service texts start empty like the other language fields.
        /// </summary>
        public static string language_service_enable = "";
        public static string language_service_disable = "";
        public static string language_service_please_set_config = "";

        //license
        public static string language_lic_gen_select_feature = "";
        /// <summary>
        /// The license texts start empty; they are plain strings and play no part in how
        /// license_valid or lic_invalid are set.
        /// </summary>
        public static string language_lic_gen_enter_ok_hw_id = "";        
        public static string language_lic_gen_enter_customer_info = "";
        public static string language_lic_gen_close_lic_record = "";
        public static string language_lic_gen_select_lic_record = "";
        public static string language_lic_gen_record_not_exist = "";
        public static string language_lic_enable_production = "";
        public static string language_lic_activate_ng_lic_len = "";
        public static string language_lic_already_install = "";
        public static string language_lic_activate_ng_lic = "";
        public static string language_lic_registered_code = "";
        public static string language_lic_activated_functions = "";
        public static string language_lic_become_invalid = "";
        public static string language_lic_click_renew = "";
        public static string language_lic_locked = "";
        public static string language_lic_unlocked = "";
        public static string language_lic_multi_control_explain = "";

        public static string language_lic_gen_ini_not_exist = "";
        public static string language_lic_invalid_activation_key = "";
        public static string language_lic_invalid_hardware_id = "";
        public static string language_lic_invalid_expired = "";
        public static string language_lic_invalid_clock_manipulate = "";
        public static string language_lic_need_license_to_unlock = "";
        public static string language_lic_locked_warn = "";

        //trial
        public static string language_trial_info = "";

        //frmReset
        public static string language_config_connect_attempt = "";
        /// <summary>
        /// Starts empty like language_config_connect_attempt on the line above.
        /// </summary>
        public static string language_config_device_ping = "";


        //battery simu
        public static string language_bs_no_comport_is_found = "";
        /// <summary>
        /// The battery simulator messages start empty. Each is a separate field, so every new
        /// message needs its own field and its own assignment.
        /// </summary>
        public static string language_bs_can_not_open_comport= "";
        public static string language_bs_can_not_read_comport= "";
        public static string language_bs_can_not_connect_socket= "";
        public static string language_bs_can_not_read_socket= "";
        public static string language_bs_not_connected= "";
        public static string language_bs_charging= "";
        public static string language_bs_discharging= "";
        public static string language_bs_idle= "";
        public static string language_bs_stop_by_soc= "";
        public static string language_bs_stop_by_zero_current= "";
        public static string language_bs_stop_by_device_error= "";
        public static string language_bs_not_psb_device= "";
        public static string language_bs_license_not_valid= "";
        public static string language_bs_init_fail= "";
        public static string language_bs_stop_by_cutoff_lower= "";
        public static string language_bs_stop_by_cutoff_upper= "";
        public static string language_bs_stop_by_cutoff_current= "";
        public static string language_bs_greaterErr_cutoff_lower_upper= "";
        public static string language_bs_smallerErr_cutoff_upper_lower= "";
        public static string language_bs_greaterErr_cutoff_current = "";
        public static string language_bs_no_device_connected= "";
        public static string language_bs_battery_soc= "";
        public static string language_bs_simulation_state= "";
        public static string language_bs_lithium_battery= "";
        public static string language_bs_lead_acid_battery= "";
        public static string language_bs_upper_cutoff_nominal_error = "";
        public static string language_bs_stop_by_max_charge_current = "";
        public static string language_bs_stop_by_max_discharge_current = "";
        public static string language_bs_please_stop_first = "";
        public static string language_bs_stop_then_close = ""; 
        public static string language_bs_greaterErr_soc_max = "";
        public static string language_bs_greaterErr_capacity_max= "";
        public static string language_bs_smallerErr_capacity_min = "";
        public static string language_bs_type_not_support_by_dongle = "";
        public static string language_bs_stop_by_max_temperature = "";
        public static string language_bs_stop_by_min_temperature = "";
        










        ////Modbus Read success record 
        public static bool reg_407_before_read_result = true;
        /// <summary>
        /// Each reg_*_before_read_result flag starts true. The suffixes here are the same 61
        /// numbers, in the same order, as the reg_*_compare_result flags below. A flag still true
        /// has either not been set or was set to true; the value alone does not say which.
        /// </summary>
        public static bool reg_408_before_read_result = true;
        public static bool reg_409_before_read_result = true;
        public static bool reg_416_before_read_result = true;
        public static bool reg_417_before_read_result = true;
        public static bool reg_418_before_read_result = true;
        public static bool reg_425_before_read_result = true;
        public static bool reg_650_before_read_result = true;
        public static bool reg_652_before_read_result = true;
        public static bool reg_653_before_read_result = true;
        public static bool reg_745_before_read_result = true;
        public static bool reg_747_before_read_result = true;
        public static bool reg_749_before_read_result = true;
        public static bool reg_751_before_read_result = true;
        public static bool reg_753_before_read_result = true;
        public static bool reg_755_before_read_result = true;
        public static bool reg_757_before_read_result = true;
        public static bool reg_759_before_read_result = true;
        public static bool reg_761_before_read_result = true;
        public static bool reg_763_before_read_result = true;
        public static bool reg_765_before_read_result = true;
        public static bool reg_767_before_read_result = true;
        public static bool reg_769_before_read_result = true;
        public static bool reg_771_before_read_result = true;
        public static bool reg_10007_before_read_result = true;
        public static bool reg_10008_before_read_result = true;
        public static bool reg_10010_before_read_result = true;
        public static bool reg_10011_before_read_result = true;
        public static bool reg_10251_before_read_result = true;
        public static bool reg_10252_before_read_result = true;
        public static bool reg_10253_before_read_result = true;
        public static bool reg_10269_before_read_result = true;
        public static bool reg_10280_before_read_result = true;
        public static bool reg_10300_before_read_result = true;
        public static bool reg_10354_before_read_result = true;
        public static bool reg_10502_before_read_result = true;
        public static bool reg_10504_before_read_result = true;
        public static bool reg_10506_before_read_result = true;
        public static bool reg_10508_before_read_result = true;
        public static bool reg_10535_before_read_result = true;
        public static bool reg_10562_before_read_result = true;
        public static bool reg_10564_before_read_result = true;
        public static bool reg_10566_before_read_result = true;
        public static bool reg_10570_before_read_result = true;
        public static bool reg_10571_before_read_result = true;
        public static bool reg_10572_before_read_result = true;
        public static bool reg_10573_before_read_result = true;
        public static bool reg_10700_before_read_result = true;
        public static bool reg_10701_before_read_result = true;
        public static bool reg_10702_before_read_result = true;
        public static bool reg_10704_before_read_result = true;
        public static bool reg_10706_before_read_result = true;
        public static bool reg_10709_before_read_result = true;
        public static bool reg_10710_before_read_result = true;
        public static bool reg_10712_before_read_result = true;
        public static bool reg_10714_before_read_result = true;
        public static bool reg_10715_before_read_result = true;
        public static bool reg_10716_before_read_result = true;
        public static bool reg_10717_before_read_result = true;
        public static bool reg_10718_before_read_result = true;
        public static bool reg_10900_before_read_result = true;

        /// <summary>
        /// The 61 compare flags carry the same suffixes as the before-read flags above, and they
        /// also start true. Each is a separate field with no array or loop over them, so adding a
        /// number means adding one field to each group.
        /// </summary>
        public static bool reg_407_compare_result = true;
        public static bool reg_408_compare_result = true;
        public static bool reg_409_compare_result = true;
        public static bool reg_416_compare_result = true;
        public static bool reg_417_compare_result = true;
        public static bool reg_418_compare_result = true;
        public static bool reg_425_compare_result = true;
        public static bool reg_650_compare_result = true;
        public static bool reg_652_compare_result = true;
        public static bool reg_653_compare_result = true;
        public static bool reg_745_compare_result = true;
        public static bool reg_747_compare_result = true;
        public static bool reg_749_compare_result = true;
        public static bool reg_751_compare_result = true;
        public static bool reg_753_compare_result = true;
        public static bool reg_755_compare_result = true;
        public static bool reg_757_compare_result = true;
        public static bool reg_759_compare_result = true;
        public static bool reg_761_compare_result = true;
        public static bool reg_763_compare_result = true;
        public static bool reg_765_compare_result = true;
        public static bool reg_767_compare_result = true;
        public static bool reg_769_compare_result = true;
        public static bool reg_771_compare_result = true;
        public static bool reg_10007_compare_result = true;
        public static bool reg_10008_compare_result = true;
        public static bool reg_10010_compare_result = true;
        public static bool reg_10011_compare_result = true;
        public static bool reg_10251_compare_result = true;
        public static bool reg_10252_compare_result = true;
        public static bool reg_10253_compare_result = true;
        public static bool reg_10269_compare_result = true;
        public static bool reg_10280_compare_result = true;
        public static bool reg_10300_compare_result = true;
        public static bool reg_10354_compare_result = true;
        public static bool reg_10502_compare_result = true;
        public static bool reg_10504_compare_result = true;
        public static bool reg_10506_compare_result = true;
        public static bool reg_10508_compare_result = true;
        public static bool reg_10535_compare_result = true;
        public static bool reg_10562_compare_result = true;
        public static bool reg_10564_compare_result = true;
        public static bool reg_10566_compare_result = true;
        public static bool reg_10570_compare_result = true;
        public static bool reg_10571_compare_result = true;
        public static bool reg_10572_compare_result = true;
        public static bool reg_10573_compare_result = true;
        public static bool reg_10700_compare_result = true;
        public static bool reg_10701_compare_result = true;
        public static bool reg_10702_compare_result = true;
        public static bool reg_10704_compare_result = true;
        public static bool reg_10706_compare_result = true;
        public static bool reg_10709_compare_result = true;
        public static bool reg_10710_compare_result = true;
        public static bool reg_10712_compare_result = true;
        public static bool reg_10714_compare_result = true;
        public static bool reg_10715_compare_result = true;
        public static bool reg_10716_compare_result = true;
        public static bool reg_10717_compare_result = true;
        public static bool reg_10718_compare_result = true;
        public static bool reg_10900_compare_result = true;


        /// <summary>
        /// Delays of 10 ms over USB and 5 ms over LAN. If one delay is applied per command, a batch
        /// of 20 commands waits at least 200 ms over USB and 100 ms over LAN.
        /// </summary>
        public static int CMD_DELAY_USB = 10; //ms
        public static int CMD_DELAY_LAN = 5; //ms

        /// <summary>
        /// The three PV-table values start at 0 and are separate fields. Writing UMPP = 40 and IMPP
        /// = 5 leaves PMPP at 0 until something stores 200 in it.
        /// </summary>
        public static float g_fg_pvTable_UMPP = 0;
        public static float g_fg_pvTable_IMPP = 0;
        public static float g_fg_pvTable_PMPP = 0;

        /// <summary>
        /// A single shared List&lt;string&gt;. List&lt;T&gt; is not safe for concurrent writers, so
        /// adding from more than one thread at once can corrupt it.
        /// </summary>
        public static List<string> list_cmd_log = new List<string>(); //send/receive log save

        /// <summary>
        /// Starts empty and is shared, so names added for one configuration stay in the list until
        /// something clears it.
        /// </summary>
        public static List<string> list_device_icon_name = new List<string>(); //device icon names in config

        /// <summary>
        /// Both indices start at 1, not 0. They are uint, so decrementing from 0 wraps to
        /// 4294967295 in an unchecked context instead of going negative.
        /// </summary>
        public static uint fg_din_en_50530_day_ui_index = 1;
        public static uint fg_din_en_50530_day_et_index = 1;

        /// <summary>
        /// Starts empty. Type and value are held in one string, so a reader has to split or parse
        /// it to get either part.
        /// </summary>
        public static string trigger_type_and_value = "";

        /// <summary>
        /// Holds 35 flags, all false at start, the same count as the calibration keys 710 to 744
        /// declared above. Index 35 is out of range and throws IndexOutOfRangeException.
        /// </summary>
        public static bool[] calib_data_type_uint16 = new bool[35];

        /// <summary>
        /// Starts false; a shared flag like the others, so one setter changes what every reader
        /// sees.
        /// </summary>
        public static bool seq_log_error_message_is_show = false;

    }
}
