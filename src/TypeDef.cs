/*
 * Value-type records of doubles, flags and counts. init_t and input_t each hold two doubles, and
 * resistance_t and capacity_t pair a bool with a double. battery_t nests those two with an int,
 * and pack_t adds series and parallel counts.
 */
using System.Resources;
using System.Windows.Forms;

namespace Battery_Simulator
{
    public struct init_t {
        public double soc;
        public double temperature;
    };

    public struct input_t {
        public double ambient_temperature;
        public double current;
    };

    public struct resistance_t {
        public bool use;
        public double value;
    };

    public struct capacity_t {
        public bool use;
        public double value;
    };

    public struct battery_t {
        public int battery_type;
        public capacity_t capacity;
        public resistance_t resistance;
    };

    public struct pack_t {
        /// <summary>
        /// Despite its name, this field holds a whole battery_t, not the int battery_type code
        /// inside it.
        /// </summary>
        public battery_t battery_type;
        public int series;
        public int parallels;
    };
}
