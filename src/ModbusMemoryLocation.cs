/*
 * Lists fixed Modbus coil and register addresses, the register counts of the text fields, and the
 * fieldbus module type codes, all as public constants with no state or call order. Text fields
 * that sit side by side are laid out back to back. A field's start plus its size in Modbus gives
 * the next field's start, as 0x290C + 27 = 0x2927 for hostname then domain name.
 */
namespace Battery_Simulator
{
    /// <summary>
    /// Register and coil addresses written by the settings dialog. Each one is the address that
    /// the matching GET_* frame in GlobalVar reads, so a saved value is read back from the same
    /// place.
    /// </summary>
    public class ModbusMemoryLocation
    {
        // Output and user text
        public const int MOD_ADDR_LOCK_OUTPUT = 0x0198;                     // register, GET_OUTPUT_AFTER_PO
        /// <summary>
        /// With USERTEXT_SIZE of 20 this field runs from 0x00AB through 0x00BE.
        /// </summary>
        public const int MOD_ADDR_USERTEXT = 0x00AB;                        // GET_USER_TEXT
        public const int MOD_ADDR_OUTPUT_BEHAVIOR_PF_ALARM = 0x0197;        // coil, GET_OUTPUT_PF_ALARM
        public const int MOD_ADDR_OUTPUT_BEHAVIOR_REMOTE_ON_OFF = 0x01A9;   // coil, GET_POWER_AFTER_REMOTE_OFF
        public const int MOD_ADDR_OPERATION_MODE = 0x0199;                  // coil, GET_OPERATION_MODE
        public const int MOD_ADDR_VOLTAGE_CONTROL_SPEED = 0x01A6;           // coil, GET_VOLTAGE_CONTROL_SPEED

        // Analog interface
        public const int MOD_ADDR_EXT_VOLTAGE_SELECT = 0x01A0;              // coil, GET_VREF_ANALOG
        public const int MOD_ADDR_EXT_OPERATION_REM = 0x01A1;               // coil, GET_ANALOG_REM
        public const int MOD_ADDR_EXT_OPERATION_REM_ACT = 0x01A2;           // coil, GET_ANALOG_REM_ACT
        public const int MOD_ADDR_EXT_REF_MON_PIN14 = 0x01B8;
        public const int MOD_ADDR_EXT_REF_MON_PIN6 = 0x01B9;
        public const int MOD_ADDR_EXT_REF_MON_PIN15 = 0x01BA;
        public const int MOD_ADDR_EXT_REF_MON_PIN_9_10 = 0x01BB;

        // Protections and supervision
        public const int MOD_ADDR_OVP = 0x0226;
        /// <summary>
        /// OVP, OCP and OPP sit three addresses apart.
        /// </summary>
        public const int MOD_ADDR_OCP = 0x0229;
        public const int MOD_ADDR_OPP = 0x022C;
        /// <summary>
        /// From UVD at 0x022F through OPD_ADJUST_SINK at 0x0240, each address is one above the one
        /// before.
        /// </summary>
        public const int MOD_ADDR_UVD = 0x022F;
        public const int MOD_ADDR_UVD_ADJUST = 0x0230;
        public const int MOD_ADDR_OVD = 0x0231;
        public const int MOD_ADDR_OVD_ADJUST = 0x0232;
        public const int MOD_ADDR_UCD = 0x0233;
        public const int MOD_ADDR_UCD_ADJUST = 0x0234;
        public const int MOD_ADDR_OCD = 0x0235;
        public const int MOD_ADDR_OCD_ADJUST = 0x0236;
        public const int MOD_ADDR_OPD = 0x0237;
        public const int MOD_ADDR_OPD_ADJUST = 0x0238;
        /// <summary>
        /// The sink entries continue the same run straight after OPD_ADJUST, from 0x0239.
        /// </summary>
        public const int MOD_ADDR_OCP_SINK = 0x0239;
        public const int MOD_ADDR_OPP_SINK = 0x023A;
        public const int MOD_ADDR_UCD_SINK = 0x023B;
        public const int MOD_ADDR_UCD_ADJUST_SINK = 0x023C;
        public const int MOD_ADDR_OCD_SINK = 0x023D;
        public const int MOD_ADDR_OCD_ADJUST_SINK = 0x023E;
        public const int MOD_ADDR_OPD_SINK = 0x023F;
        public const int MOD_ADDR_OPD_ADJUST_SINK = 0x0240;

        // Master-slave
        public const int MOD_ADDR_MASTER_SLAVE_ROLE = 0x028A;               // coil, GET_MASTER_SLAVE
        public const int MOD_ADDR_MASTER_SLAVE_ADDRESS = 0x028B;            // register, GET_MASTER_SLAVE_ADDR
        public const int MOD_ADDR_MS_SHARE_BALANCE = 0x028C;                // coil, GET_MASTER_SLAVE_SHARE_BUS
        public const int MOD_ADDR_MASTER_SLAVE_ENABLE = 0x028D;             // coil, GET_MASTER_SLAVE_EN
        /// <summary>
        /// 0x028E is 654 in decimal.
        /// </summary>
        public const int MOD_ADDR_MASTER_SLAVE_INIT = 0x028E;               // coil 654, as in button_init_Click
        public const int MOD_ADDR_MASTER_SLAVE_BUS_TERMINATION = 0x029A;    // coil
        public const int MOD_ADDR_MASTER_SLAVE_BUS_BIAS = 0x029B;           // coil

        // Adjustment limits
        public const int MOD_ADDR_LIMIT_UMAX = 0x2328;
        /// <summary>
        /// The limits take ten consecutive addresses, from 0x2328 (9000 in decimal) through 0x2331.
        /// </summary>
        public const int MOD_ADDR_LIMIT_UMIN = 0x2329;
        public const int MOD_ADDR_LIMIT_IMAX = 0x232A;
        public const int MOD_ADDR_LIMIT_IMIN = 0x232B;
        public const int MOD_ADDR_LIMIT_PMAX = 0x232C;
        public const int MOD_ADDR_LIMIT_PMAX_SINK = 0x232D;
        public const int MOD_ADDR_LIMIT_RMAX = 0x232E;
        public const int MOD_ADDR_LIMIT_RMAX_SINK = 0x232F;
        public const int MOD_ADDR_LIMIT_IMAX_SINK = 0x2330;
        public const int MOD_ADDR_LIMIT_IMIN_SINK = 0x2331;

        // Ethernet
        public const int MOD_ADDR_DHCP_ON_OFF = 0x2718;                     // coil, GET_DHCP
        /// <summary>
        /// IP address, subnet mask and gateway sit two addresses apart, and the gateway plus two
        /// gives the hostname start at 0x290C.
        /// </summary>
        public const int MOD_ADDR_IP_ADDR = 0x2906;
        public const int MOD_ADDR_SUBNET_MASK = 0x2908;
        public const int MOD_ADDR_GATEWAY = 0x290A;
        /// <summary>
        /// With 27 registers each, the hostname ends where the domain name begins, and 0x2927 + 27
        /// = 0x2942 is the DNS address.
        /// </summary>
        public const int MOD_ADDR_HOSTNAME = 0x290C;
        public const int MOD_ADDR_DOMAINNAME = 0x2927;
        public const int MOD_ADDR_DNS = 0x2942;
        /// <summary>
        /// The socket timeout sits four above DNS. From 0x294A the two port baud rates, the socket
        /// port and the connect timeout run one apart.
        /// </summary>
        public const int MOD_ADDR_SOCKET_TIMEOUT = 0x2946;                  // GET_CONNECTION_TIMEOUT_MS
        public const int MOD_ADDR_ETHERNET_BAUDRATE_PORT1 = 0x294A;
        public const int MOD_ADDR_ETHERNET_BAUDRATE_PORT2 = 0x294B;
        public const int MOD_ADDR_SOCKET_PORT = 0x294C;
        public const int MOD_ADDR_CONNECT_TIMEOUT = 0x294D;                 // GET_ETHERNET_CONNECT_TIMEOUT

        // Fieldbus module
        public const int MOD_ADDR_ID_NUMBER = 0x280B;                       // GET_ANYBUS_PROFIBUS_ID_NUM
        public const int MOD_ADDR_PROFIBUS_ADDRESS = 0x280C;                // GET_ANYBUS_SLAVE_ADDRESS
        /// <summary>
        /// The user tags are packed by their sizes in Modbus: 0x280D + 16 = 0x281D, 0x281D + 11 =
        /// 0x2828 and 0x2828 + 20 = 0x283C.
        /// </summary>
        public const int MOD_ADDR_FUNCTION_TAG = 0x280D;
        public const int MOD_ADDR_LOCATION_TAG = 0x281D;
        public const int MOD_ADDR_INSTALLATION_DATE = 0x2828;
        public const int MOD_ADDR_DESCRIPTION = 0x283C;
        /// <summary>
        /// With 100 registers the station name spans 0x2872 through 0x28D5.
        /// </summary>
        public const int MOD_ADDR_PROFINET_STATION_NAME = 0x2872;
        public const int MOD_ADDR_CAN_BAUT_RATE = 0x29CC;                   // GET_ANYBUS_BAUDRATE
        public const int MOD_ADDR_CAN29BIT = 0x29CD;                        // coil, GET_CAN_ID_FORMAT
        public const int MOD_ADDR_CAN_TERMINATOR = 0x29CE;                  // coil, GET_CAN_TERMINATION
        /// <summary>
        /// Base and broadcast IDs sit two apart, as do the two monitor command IDs from 0x29D6 and
        /// the status cycle time at 0x29DA. The remaining cycle times then run one apart.
        /// </summary>
        public const int MOD_ADDR_CAN_BASE_ID = 0x29D0;
        public const int MOD_ADDR_CAN_BROADCAST_ID = 0x29D2;
        public const int MOD_ADDR_CAN_DATA_LEN = 0x29D5;                    // coil
        public const int MOD_ADDR_CAN_CYC_READ_MONITOR_CMD_ID = 0x29D6;
        public const int MOD_ADDR_CAN_CYC_SEND_MONITOR_CMD_ID = 0x29D8;
        public const int MOD_ADDR_CAN_CYC_READ_MONITOR_STATUS_CYCLE_TIME = 0x29DA;
        public const int MOD_ADDR_CAN_CYC_READ_MONITOR_VALUE_CYCLE_TIME = 0x29DB;
        public const int MOD_ADDR_CAN_CYC_READ_MONITOR_LIMIT2_CYCLE_TIME = 0x29DC;
        public const int MOD_ADDR_CAN_CYC_READ_MONITOR_LIMIT1_CYCLE_TIME = 0x29DD;
        public const int MOD_ADDR_CAN_CYC_READ_MONITOR_ACTUAL_CYCLE_TIME = 0x29DE;
        public const int MOD_ADDR_GPIB_ADDR = 0x2A94;
    }

    /// <summary>
    /// Register counts of the text fields, the same counts that the GET_* frames read.
    /// </summary>
    public class Modbus
    {
        /// <summary>
        /// Counts are in Modbus registers of 16 bits each, so 20 registers give 40 bytes of room.
        /// </summary>
        public const int USERTEXT_SIZE = 20;
        /// <summary>
        /// This equals the gap from MOD_ADDR_HOSTNAME to MOD_ADDR_DOMAINNAME, so a longer write
        /// from 0x290C would reach 0x2927.
        /// </summary>
        public const int HOSTNAME_SIZE = 27;
        public const int DOMAINNAME_SIZE = 27;
        public const int USER_FUNCTION_TAG_SIZE = 16;
        public const int USER_LOCATION_TAG_SIZE = 11;
        public const int USER_INSTALLATION_DATE_SIZE = 20;
        public const int USER_DESCRIPTION_SIZE = 27;
        public const int PROFINET_STATION_NAME_SIZE = 100;
    }

    /// <summary>
    /// Fieldbus module types as read from GET_ANYBUS_TYPE. The values follow the access
    /// interfaces in GlobalVar.ACCESS_MODE; CAN has no entry there and is 25.
    /// </summary>
    public class anybus_type
    {
        /// <summary>
        /// The codes are not contiguous, so they serve as values to compare against, not as
        /// indexes.
        /// </summary>
        public const int PROFIBUS = 5;
        public const int RS232 = 9;
        public const int CANOPEN = 16;
        public const int PROFINET = 19;
        public const int PN_SLAVE = 23;
        public const int CAN = 25;
    }
}
