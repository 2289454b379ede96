/*
 * Declares the nested enum types of the partial GlobalVar class. They name constants for
 * connection and device modes, input fields, test states and events, Modbus command kinds, and the
 * user-input selectors. Most enums number their members implicitly from zero in declaration order,
 * so inserting or reordering a member changes the integer behind every later member. The enums
 * with explicit values keep their numbers fixed no matter how members are ordered.
 */
namespace Battery_Simulator
{
partial class GlobalVar
{
    /// <summary>
    /// The implicit values run from NOTHING = 0 to UNKNOWN = 4, so any comparison or cast between
    /// severities depends on this order.
    /// </summary>
    public enum ALARM_TYPE{NOTHING, SIGNAL, WARNING, ALARM, UNKNOWN};
    public enum DeviceConnectType{UNKNOWN, RS232, NET, DEMO};
    public enum ConfigCloseType{Cancel, Connect_OK, Demo, Others};
  
    public enum DEVICE_MODE{CV, CR, CC, CP, OFF};
    public enum Output_Type{ Voltage, Current, Power, Resistance, Temperature, Energy, Resistance_Actual, Resistance_Battery }

    /// <summary>
    /// The three source presets come before the sink presets, and there is no voltage sink member,
    /// so the seven members take the values 0 to 6.
    /// </summary>
    public enum Preset_Source_Sink_VAWR 
    {
        Preset_Voltage_Source,
        Preset_Current_Source,
        Preset_Power_Source,
        Preset_Resistance_Source,
        Preset_Current_Sink,
        Preset_Power_Sink,
        Preset_Resistance_Sink,
    };

    public enum Light_Color{Color_Green, Color_Red, Color_Yellow, Color_White, Color_NotDefined};
    public enum Up_Down_Event_Type {Click_Up, Click_Down, Enter_text};

    public enum TerminalInputType
    {
        /// <summary>
        /// Input_OVP is 4 here but 0 in SettingsInputType. These are distinct types, so a value
        /// cast between them by number lands on a different field.
        /// </summary>
        Input_P_VOL, Input_P_CUR, Input_P_POW, Input_P_RES, Input_OVP, Input_OCP, Input_OPP 
    };
   /// <summary>
   /// Current, power, resistance, OCP and OPP are split into separate source and sink members,
   /// while voltage and OVP each have a single member, giving twelve members in all.
   /// </summary>
   public enum TerminalInputType_psb
   { 
       Input_P_VOL_psb, 
       Input_P_CUR_source_psb, Input_P_CUR_sink_psb,
       Input_P_POW_source_psb, Input_P_POW_sink_psb,
       Input_P_RES_source_psb, Input_P_RES_sink_psb,
       Input_OVP_psb, 
       Input_OCP_source_psb, Input_OPP_source_psb, 
       Input_OCP_sink_psb, Input_OPP_sink_psb
   };

    /// <summary>
    /// The sink variants are appended after the source limits, so Input_OCP_sink is 14 and the
    /// earlier members keep the numbers they share with source-only use.
    /// </summary>
    public enum SettingsInputType
    {
        Input_OVP, Input_OCP, Input_OPP, Input_UVD, Input_OVD, Input_UCD, Input_OCD, Input_OPD, 
        Input_Umin, Input_Umax, Input_Imin, Input_Imax, Input_Pmax, Input_Rmax, 
        Input_OCP_sink, Input_OPP_sink, Input_UCD_sink, Input_OCD_sink, Input_OPD_sink,
        Input_Imin_sink, Input_Imax_sink, Input_Pmax_sink, Input_Rmax_sink
    };
     
    public enum StartStopEvent { CLICK_START, CLICK_STOP, CLICK_PAUSE, CLICK_NEXT}; 
    /// <summary>
    /// STOPPED is 0 here, while StateSAS has RUNNING as 0, so a cast between the two run-state
    /// enums inverts the meaning.
    /// </summary>
    public enum StartStopState { STOPPED, RUNNING, PAUSED };
    /// <summary>
    /// SAS中电源运行状态标志
    /// </summary>
    public enum StateSAS { RUNNING, STOPPED };
    /// <summary>
    /// 电池模拟器中电源运行状态标志
    /// </summary>
    public enum StateBatterySimu { CHARGING, CHARGING_REST, DISCHARGING, DISCHARGING_REST, RUNNING, PAUSED, STOPPED };
    /// <summary>
    /// SAS Event Define
    /// </summary>
    public enum EventSAS
    {
        /// <summary>
        /// The explicit numbers match the implicit ones, but they keep each event's value fixed if
        /// members are later reordered.
        /// </summary>
        START_TEST = 0,
        STOP_TEST = 1,
        DEVICE_MONITOR = 2,
        LOAD_SETTING = 3,
        CALCULATION=4,
        CHECK_SETTING = 5,
        STOP_BY_ERROR = 6
    };
    /// <summary>
    /// 电池模拟器中Event Define
    /// </summary>
    public enum EventBatterySimu
    {
        /// <summary>
        /// The seventeen events are pinned to 0 through 16, so a new event appended as 17 leaves
        /// every existing number unchanged.
        /// </summary>
        START_TEST = 0,
        STOP_TEST = 1,
        PAUSE_TEST = 2,
        DEVICE_MONITOR = 3,
        END_CURRENT_REACH = 4,
        CHARGE_TIME_UP = 5,
        END_VOLTAGE_REACH = 6,
        DISCHARGE_TIME_UP = 7,
        CAPACITY_REACH = 8,
        LIMIT_TIME_UP = 9,
        TEST_CYCLES_REACH = 10,
        REST_TIME_UP = 11,
        TIMER_TICK = 12,
        STOP_BY_ERROR = 13,
        STOP_BY_ERROR_UDV = 14,
        CHARGE_END_STOP=15,
        DEVICE_STOP=16,
    };

    public enum Graph50530Type { IV, PV, EFFI };
    public enum EN50530_Input_Mode { MPP, ULIK };
    public enum EN50530_Simulation_Mode{ET, UI, DAY_ET, DAY_UI};
    public enum EN50530_Technology_Mode { Manually, CSI, Thin_Film };

    public enum MasterSlaveType { OFF, MASTER, SLAVE };

    /// <summary>
    /// 功能选项
    /// </summary>
    public enum FgMode { ARB_U, ARB_I, TABLE_UI, TABLE_IU, TABLE_PV };

    ///<summary>
    ///语言选项
    ///</summary>
    public enum LanguageType { English, Chinese, German, Russian};
    /// <summary>
    /// No names exist for 11, 12 or 13, so casting 12 yields an unnamed value for which
    /// Enum.IsDefined returns false and ToString gives "12".
    /// </summary>
    public enum ACCESS_MODE
    {
        iF_Free = 0,
        iF_Local = 1,
        iF_Lock = 2,
        iF_USB = 3,
        iF_Analog = 4,
        iF_PBDPV1 = 5,
        iF_Ethernet = 6,
        iF_KE = 7,
        iF_MS = 8,
        iF_RS232 = 9,
        iF_AG_IO = 10,
        iF_HMI = 14,
        iF_HMS = 15,
        iF_CO = 16,
        iF_DN = 17,
        iF_MBTCP1 = 18,
        iF_PNIO1 = 19,
        iF_ETIP1 = 20,
        iF_ETIP2 = 21,
        iF_MBTCP2 = 22,
        iF_PNIO2 = 23,
        iF_GPIB = 24
    }

    public enum Calibration_Index
    {
        Voltage_Preset, Voltage_Actual, Voltage_Preset_Sense, Voltage_Actual_Sense, Current_Preset, Current_Actual, Power_Preset
    }

    public enum Calibration_Level
    {
        Level_P1, Level_P2, Level_P3, Level_P4, Level_P5, Level_P6
    }

    /// <summary>
    /// APP 的执行顺序 
    /// </summary>
    public enum AppOrder
    {
        /// <summary>
        /// The two GRAY entries are numbered 7 and 8, after APP_SERVICE, rather than next to the
        /// members they resemble.
        /// </summary>
        APP_TERMINAL = 0,
        APP_SETTINGS = 1,
        APP_UPDATE = 2,
        APP_SEQ_LOG = 3,
        APP_FUNC_GEN = 4,
        APP_MULTI_CONTROL = 5,
        APP_SERVICE = 6,
        APP_FUNC_GEN_GRAY = 7,
        APP_MULTI_CONTROL_GRAY = 8
    }

    /// <summary>
    /// The implicit values run from Read_Coils = 0 to Write_Multiple_Reg_Float = 7.
    /// </summary>
    public enum ModBusCmdType
    {
        Read_Coils,
        Read_Holding_Reg,
        Write_Single_Coil,
        Write_Single_Reg,
        Write_Multiple_Reg_Char,
        Write_Multiple_Reg_U8,
        Write_Multiple_Reg_U16,
        Write_Multiple_Reg_Float
    }

    /// <summary>
    /// trigger 的判断条件类型，目前具备 Actual Voltage、Current、Power、SOC、温度、电阻
    /// </summary>
    public enum Trigger_Type { Actual_Voltage, Actual_Current, Actual_Power, Soc, Temperature, Resistance}

    public enum DinEn50530UserInputType
    {
        /// <summary>
        /// Twenty-three members are grouped as fit factors, input points, simulation points and
        /// day-profile fields, ending with Simulation_day_et_upload_size = 22.
        /// </summary>
        FFu, FFi, Cu, Cr, Cg, Alpha, Beta,
        Input_umpp, Input_impp, Input_uoc, Input_isc, 
        Simulation_umpp, Simulation_impp, Simulation_e,  Simulation_t,
        Simulation_day_ui_u, Simulation_day_ui_i, Simulation_day_ui_time,
        Simulation_day_et_e, Simulation_day_et_t, Simulation_day_et_time, 
        Simulation_day_ui_upload_size, Simulation_day_et_upload_size       
    }

    public enum FgSandiaUserInputType
    {
        UMPP, IMPP, UOC, ISC, FF, BETA, IRRAD, TEMPERA, IRRAD_REF, TEMPERA_REF
    }

    // UDV UI 测试的输入控件涉及的枚举型
    public enum BatterySimuUserInputType
    {
        /// <summary>
        /// Thirteen selectors are numbered from Series = 0 up to Port_Number = 12.
        /// </summary>
        Series, Parallels, Initial_temp, Ambient_temp, Simu_time, Internal_resistance, 
        Cutoff_lower, Cutoff_upper, Cutoff_current, User_current,
        Initial_soc, Initial_capacity, Port_Number
    }

    public enum BatterySimuBatteryType
    {
        /// <summary>
        /// ALL_TYPE, LITHIUM_NMC and LEAD_AGM take 0, 1 and 2, and NO_DONGLE is pinned to 255,
        /// leaving 3 to 254 unnamed. The underlying type stays int.
        /// </summary>
        ALL_TYPE, LITHIUM_NMC, LEAD_AGM, NO_DONGLE = 255
    }

    public enum BatterySimuFeatureType
    {
        Battery_Simu, Device, Logging
    }

}
}
