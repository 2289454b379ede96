/*
 * Validates a trigger threshold entered on the battery simulator panel before it is accepted, and
 * releases the form's designer components on disposal. The limits depend on the trigger type.
 * Voltage, current and power are capped by the form's nominal ratings, and state of charge by 100.
 * Temperature uses the global range, and resistance uses a range tied to the current battery type.
 * An out-of-range value shows a localized message box naming the limits and yields false; every
 * other path except an exception yields true.
 */
namespace Battery_Simulator
{
    using System.Windows.Forms;

    public partial class Graph_Battery_Simu : Form
    {
        /// <summary>
        /// check battery simulator panel's setting value.
        /// </summary>
        private bool graph_battery_simu_check_trigger(GlobalVar.Trigger_Type type, float value)
        {
            // Any exception in the switch is caught below and becomes false without a message box,
            // so callers see it as a rejected value.
            try
            {
                switch (type)
                {
                    // Voltage, current, power and state of charge only have an upper bound; zero
                    // or negative values fall through to true. Example: with a nominal voltage of
                    // 80, entering 85 shows a maximum of 80V and returns false, while 80 itself
                    // passes because the comparison is strict.
                    case GlobalVar.Trigger_Type.Actual_Voltage:
                        //maximum
                        if (value > graph_nominal_voltage)
                        {
                            string maximum = " " + GlobalVar.language_general_maximum + " = " + graph_nominal_voltage.ToString() + "V";

                            string display = GlobalVar.language_general_error_value_out_of_range + " : " + maximum;                            
                            MessageBox.Show(display);
                            return false;
                        }
                        break;
                    case GlobalVar.Trigger_Type.Actual_Current:
                        if (value > graph_nominal_current)
                        {
                            string maximum = " " + GlobalVar.language_general_maximum + " = " + graph_nominal_current.ToString() + "A";                            
                            string display = GlobalVar.language_general_error_value_out_of_range + " : " + maximum;                            
                            MessageBox.Show(display);
                            return false;
                        }
                        break;
                    case GlobalVar.Trigger_Type.Actual_Power:
                        if (value > graph_nominal_power)
                        {
                            string maximum = " " + GlobalVar.language_general_maximum + " = " + graph_nominal_power.ToString() + "W";                            
                            string display = GlobalVar.language_general_error_value_out_of_range + " : " + maximum;
                            MessageBox.Show(display);
                            return false;
                        }
                        break;
                    // The state-of-charge limit is a fixed percentage, not read from the battery,
                    // and its message carries no unit.
                    case GlobalVar.Trigger_Type.Soc:                        
                        if (value > 100)
                        {
                            string maximum = " " + GlobalVar.language_general_maximum + " = " + (100f).ToString();                            
                            string display = GlobalVar.language_general_error_value_out_of_range + " : " + maximum;
                            MessageBox.Show(display);
                            return false;
                        }
                        break;
                    case GlobalVar.Trigger_Type.Temperature:
                        // Temperature is the only quantity here checked at both ends, and both
                        // ends are inclusive.
                        if (value < GlobalVar.temperature_min || value > GlobalVar.temperature_max)
                        {
                            string maximum = " " + GlobalVar.language_general_maximum + " = " + GlobalVar.temperature_max.ToString() + GlobalVar.temperature_unit_string + ", " + GlobalVar.language_general_minimum + " = " + GlobalVar.temperature_min.ToString() + GlobalVar.temperature_unit_string;                            
                            string display = GlobalVar.language_general_error_value_out_of_range + " : " + maximum;
                            MessageBox.Show(display);
                            return false;
                        }
                        break;
                    case GlobalVar.Trigger_Type.Resistance:
                        // The bounds start at 0, so for a battery type without a listed range only
                        // exactly 0 passes the check below.
                        float minimum = 0, maximum_r = 0;
                        // battery_type is compared as an int, so the enum members are cast.
                        switch (battery_type)
                        {
                            case (int)GlobalVar.BATTERY_TYPE.OESS_80V_100Ah:
                                minimum = 1000;
                                maximum_r = 2000;
                                break;
                            case (int)GlobalVar.BATTERY_TYPE.EnergyStack_80V_200Ah:
                                minimum = 3000;
                                maximum_r = 6000;
                                break;
                            default:
                                System.Diagnostics.Debug.WriteLine("### Graph ### graph_battery_simu_check_trigger() type error R!");
                                break;
                        }
                        // Example: on the 80V 100Ah type, 2500 exceeds 2000 and the message lists
                        // the maximum of 2000μΩ before the minimum of 1000μΩ; 1500 passes.
                        if (value < minimum || value > maximum_r)
                        {
                            string maximum_minimum = " " + GlobalVar.language_general_maximum + " = " + maximum_r.ToString() + "μΩ, " + GlobalVar.language_general_minimum + " = " + minimum.ToString() + "μΩ";                            
                            string display = GlobalVar.language_general_error_value_out_of_range + " : " + maximum_minimum;
                            MessageBox.Show(display);
                            return false;
                        }
                        break;
                    // An unrecognised trigger type is only logged to the debug output and still
                    // returns true.
                    default:
                        System.Diagnostics.Debug.WriteLine("### Graph ### graph_battery_simu_check_trigger() type error!");
                        break;
                }
                                
                return true;
            }
            catch
            {
                System.Diagnostics.Debug.WriteLine("### Graph ### graph_battery_simu_check_trigger() exception!");
                return false;
            }
        }

        /// <summary>
        /// Очистить все используемые ресурсы
        /// </summary>
        /// <param name="disposing">истина, если управляемый ресурс должен быть удален; иначе ложь</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose and only if it was created; the
            // base Form disposal always runs afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }                       
            base.Dispose(disposing);            
        }
    }
}
