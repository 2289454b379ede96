/*
 * Defines the simulator's shared data types: two mode enums nested in the form, field-only classes
 * for function-generator arbitrary, sequence, day-profile and PV record values, and data_t, a
 * struct whose static create fills its version, simulation time, pack, initial state and inputs in
 * one call. None of the classes has logic, so callers read and write their public fields directly.
 */
namespace Battery_Simulator {
    using ChartDirector;
    using ICSharpCode.SharpZipLib.Zip;
    using Infralution.Localization;
    using System.IO.Ports;
    using System.Management;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Windows.Forms;

    public partial class Battery_Simulator : Form {
        // Functional Generator Simulation Mode
        private enum FgMode {
            ARB_U,
            ARB_I,
            TABLE_UI,
            TABLE_IU,
            TABLE_PV
        }

        // Functional Generator Simulation Mode
        private enum FgTableMode {
            UI,
            IU,
            PV
        }
    }

    /// <summary>
    /// Start and end pairs hold two values each for amplitude, offset and frequency; phase is an
    /// int while the other numbers are float, and nothing here reads the valid flag.
    /// </summary>
    public class FGArbitraryParameters {
        public bool valid;
        public float startAmplitude;
        public float endAmplitude;
        public float startOffset;
        public float endOffset;
        public float startFrequency;
        public float endFrequency;
        public int phase;
        public float time;
    }

    public class FgSimulationDayUi {
        public float u;
        public float i;
        public float time;
    }

    public class FgSimulationDayEt {
        public float e;
        public float t;
        public float time;
    }

    public class FGSequenceParameters {
        public bool valid;
        public float voltage;
        public float current;
        public float power;
        public float time;
    }

    /// <summary>
    /// Holds the arbitrary fields as double, adds sequence_u, sequence_i and sequence_p, and has no
    /// valid flag.
    /// </summary>
    public class FgArbitraryGraphPara {
        public double startAmplitude;
        public double endAmplitude;
        public double startFrequency;
        public double endFrequency;
        public double startOffset;
        public double endOffset;
        public double phase;
        public double time;
        public double sequence_u;
        public double sequence_i;
        public double sequence_p;
    }

    public class FGPvRecordData {
        public uint index;
        public float U_ist;
        public float I_ist;
        public float P_ist;
        public float U_mpp;
        public float I_mpp;
        public float P_mpp;
    }

    public struct data_t 
    {
        public int version;
        public int simulationTime;
        public pack_t pack;
        public init_t init;
        public input_t inputs;

        /// <summary>
        /// Sets version to 1 and fixes current at 0.0 and ambient temperature at 23.0 whatever the
        /// arguments; every other field copies a parameter, so create(60, true, 2.5, 2, 4, 25.0,
        /// 0.8, 0, false, 0.0) gives 2 parallels, 4 series and capacity 2.5 in use.
        /// </summary>
        public static data_t create(int simu_time, bool capacity_en, double capacity, int parallel_num, int series_num, 
            double initial_temp, double soc, int battery_type, bool internal_resistance_en, double internal_resistance)
        {
            var data = new data_t();
            data.version = 1;
            data.simulationTime = simu_time;
            data.pack.battery_type.battery_type = battery_type;
            data.pack.battery_type.capacity.use = capacity_en;
            data.pack.battery_type.capacity.value = capacity;
            data.pack.battery_type.resistance.use = internal_resistance_en;
            data.pack.battery_type.resistance.value = internal_resistance;
            data.pack.parallels = parallel_num;
            data.pack.series = series_num;
            data.init.temperature = initial_temp;
            data.init.soc = soc;
            data.inputs.current = 0.0;
            data.inputs.ambient_temperature = 23.0;
            return data;
        }
    }
}
