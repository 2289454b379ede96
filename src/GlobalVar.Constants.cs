namespace Battery_Simulator
{
    partial class GlobalVar
    {
        public static bool boolUSBEnable = false;
        public static bool boolNETEnable = true;

        /// <summary>
        /// 0 English, 1 Chinese (zh-Hans), 2 German, 3 Russian, as stored under LANGUAGE in
        /// cmd.ini.
        /// </summary>
        public static int enumLanguage = 0;

        public const string TAB_BATTERY_SIMU = "Bat Simu";

        // Types of the set values of the battery simulation tab (the order of
        // check_limit_for_new_enter_value).
        public const int PSB_PROTECTION_SET_U = 0;
        public const int PSB_PROTECTION_SET_I = 1;
        public const int PSB_PROTECTION_SET_I_SINK = 2;
        public const int PSB_PROTECTION_SET_P = 3;
        public const int PSB_PROTECTION_SET_P_SINK = 4;

        /// <summary>
        /// config_close_type of the Configuration dialog closed with Demo (ConfigCloseType.Demo).
        /// </summary>
        public const int PSB_CLOSE_TYPE_CONFIG = (int)ConfigCloseType.Demo;

        // Byte positions in a Modbus reply: the function code (above 0x10 for an error reply)
        // and the highest byte of the status word.
        public const int MB_RET_Error_code_index = 1;
        public const int MB_RET_Name_three_lower_byte_index = 3;

        public const int LEN_MODBUS_Command_Packet_Buffer = 256;

        public const string logging_file_name_extension = ".csv";
        public const int max_log_file_serial_num = 999;

        public const float BATTERY_SIMU_TEMP_MIN_C = -10;
        public const float BATTERY_SIMU_TEMP_DEFAULT_C = 23;
        public const float BATTERY_SIMU_TEMP_MAX_UI_C = 45;
        public const float BATTERY_SIMU_TEMP_MIN_F = 14;
        public const float BATTERY_SIMU_TEMP_DEFAULT_F = 73.4f;
        public const float BATTERY_SIMU_TEMP_MAX_UI_F = 113;
        public const float BATTERY_SIMU_TEMP_MAX_F = 122;

        // Bits of the device status word (register 0x01F9).
        public const uint STATE_ERR_SINK = 0x00001000;
        public const uint STATE_ERR_OVP = 0x00010000;
        public const uint STATE_ERR_OCP = 0x00020000;
        public const uint STATE_ERR_OPP = 0x00040000;
        public const uint STATE_ERR_OT = 0x00080000;
        public const uint STATE_ERR_PF1 = 0x00100000;
        public const uint STATE_ERR_PF2 = 0x00200000;
        public const uint STATE_ERR_PF3 = 0x00400000;
        public const uint STATE_ERR_MSS = 0x00800000;
        public const uint STATE_ERR_UVD = 0x01000000;
        public const uint STATE_ERR_OVD = 0x02000000;
        public const uint STATE_ERR_UCD = 0x04000000;
        public const uint STATE_ERR_OCD = 0x08000000;
        public const uint STATE_ERR_OPD = 0x10000000;

        /// <summary>
        /// Regulation modes in the order of the status word's bits 9-10, then output off.
        /// </summary>
        public enum MODE_T { MODE_CV, MODE_CR, MODE_CC, MODE_CP, MODE_OFF }

        public enum Global_Digit_Point { decimal_0, decimal_1, decimal_2, decimal_3, decimal_4 }

        /// <summary>
        /// Byte 4 of a detection alarm-adjust reply.
        /// </summary>
        public enum DETECTION_ALARM_ON_OFF_T { Reset, Set }

        /// <summary>
        /// Modbus function codes.
        /// </summary>
        public enum CtrlCode { WRITE_SINGLE_COIL = 5, WRITE_SINGLE_REGISTERS = 6, WRITE_MULTIPLE_REGISTERS = 16 }

        /// <summary>
        /// Positions in the ':'-separated support flags, the fifth ';' field of an entry of
        /// deviceclass.ini [CLASSES]. eFG_MINIMUM_TIME holds a number of ms and eFG_KE_XY_VERSION
        /// a version text; every other position is "1" where the class supports it.
        /// </summary>
        public enum e_Function_t
        {
            eRESISTANCE_FUNCTION,
            eMASTER_SLAVE_FUNCTION,
            eMASTER_SLAVE_ADVANCE_FUNCTION,
            eMASTER_RESISTANCE_ACTUAL_FUNCTION,
            eLIMIT_FUNCTION,
            eDETECTION_FUNCTION,
            eANALOG_FUNCTION,
            eFG_FULL_FUNCTION,
            eFG_SIMPLE_FUNCTION,
            eFG_PV_FUNCTION,
            eFG_FCT2_FUNCTION,
            eFG_BAT_SUPPLY_FUNCTION,
            eFG_BAT_LOAD_FUNCTION,
            eFG_XY_TABLE_FUNCTION,
            eFG_MINIMUM_TIME,
            eETHERNET_FUNCTION,
            eFG_MPPT_FUNCTION,
            eOVP_103_FUNCTION,
            eANYBUS_FUNCTION,
            eGPIB_FUNCTION,
            ePSB_NEGATIVE_FUNCTION,
            eFG_KE_XY_VERSION,
            eDEVICE_10000,
            eBATTERY_SIMU_FUNCTION
        }

        /// <summary>
        /// The support flags that the connect dialog checks, at their e_Function_t positions.
        /// </summary>
        public enum enumFunctionId
        {
            NOMINAL_RESISTANCE = e_Function_t.eRESISTANCE_FUNCTION,
            BATTERY_SIMU_DUAL = e_Function_t.eMASTER_SLAVE_FUNCTION,
            BATTERY_ANYBUS = e_Function_t.eANYBUS_FUNCTION,
            BATTERY_SIMU = e_Function_t.eBATTERY_SIMU_FUNCTION
        }

        /// <summary>
        /// The support flags that the device search checks, at their e_Function_t positions.
        /// </summary>
        public class SDL3000FUN
        {
            public const int RES_MODE = (int)e_Function_t.eRESISTANCE_FUNCTION;
            public const int MASTER_SLAVE = (int)e_Function_t.eMASTER_SLAVE_FUNCTION;
            public const int ANYBUS = (int)e_Function_t.eANYBUS_FUNCTION;
        }

        /// <summary>
        /// The battery models of the graph's resistance trigger, by battery_simu_battery_type
        /// (the cell type combo's index + 1).
        /// </summary>
        public enum BATTERY_TYPE
        {
            OESS_80V_100Ah = (int)BatterySimuBatteryType.LITHIUM_NMC,
            EnergyStack_80V_200Ah = (int)BatterySimuBatteryType.LEAD_AGM
        }

        // Function generator (PV simulation) registers and ranges.
        public enum SystemRegister { FG_PV_SEQUENCE_NUMBER = 12030 }
        public enum E_EN50530SIMULATIONMODE { EN50530_MODE_STATIC, EN50530_MODE_DYNAMIC }
        public enum E_EN50530TECHMODE { EN50530_MODE_CUSTOM, EN50530_MODE_CDTE, EN50530_MODE_CIS }
        public const float EN_50530_E_MAX = 1500;
        public const float EN_50530_RAMP_TIME_MAX = 52428;
        public const float EN_50530_T_LOW = -40;
        public const int FG_TABLE_REG_TOTAL_SIZE = 4096;

        public const string update_log_header = "Update log";
    }
}
