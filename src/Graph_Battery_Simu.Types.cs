/*
 * Declares the graph form's nested enums and close-event delegate, plus the CloseEventArgs class,
 * whose only payload is the graph_close flag passed to CloseEventHandler handlers.
 */
using ChartDirector;
using System;
using System.IO.Ports;
using System.Timers;
using System.Windows.Forms;

namespace Battery_Simulator
{
    public partial class Graph_Battery_Simu : Form
    {
        #region Variable Declaration

        public delegate void CloseEventHandler(object sender, CloseEventArgs e);

        //Initialize Graph Events
        private enum GraphEvent
        {
            USER_START,
            USER_STOP,
            USER_PAUSE,
            THRESHOLD_TRIGGER,
            DEVICE_ERROR
        }
        private enum GraphPlotType
        {
            LINE,
            DOT,
            CURVE_FIT
        }
        /// <summary>
        /// Members take implicit int values from 0 in declaration order, so the 46 settings run
        /// from SHOW_ACTUAL_V = 0 through SHOW_SOC = 28 to PLOT_TYPE_RESISTANCE = 45; inserting or
        /// reordering a member shifts every later number.
        /// </summary>
        private enum GraphSettingType
        {
            SHOW_ACTUAL_V,
            SHOW_ACTUAL_A,
            SHOW_ACTUAL_W,

            TRIGGER_EN_V,
            TRIGGER_EN_A,
            TRIGGER_EN_W,

            TRIGGER_VALUE_V,
            TRIGGER_VALUE_A,
            TRIGGER_VALUE_W,

            INTERVAL_MIN_EN,
            INTERVAL_HOUR,
            INTERVAL_MINUTE,
            INTERVAL_SEC,
            INTERVAL_MS,

            AUTO_SCALE_EN,
            BACK_COLOR,
            PLOT_COLOR_ACTUAL_V,
            PLOT_COLOR_ACTUAL_A,
            PLOT_COLOR_ACTUAL_W,
            SHOW_LABEL_ACTUAL_V,
            SHOW_LABEL_ACTUAL_A,
            SHOW_LABEL_ACTUAL_W,
            PLOT_TYPE_ACTUAL_V,
            PLOT_TYPE_ACTUAL_A,
            PLOT_TYPE_ACTUAL_W,
            DATA_PATH,
            SHOW_SET_A_SINK,
            SHOW_SET_W_SINK,
            SHOW_SOC,
            SHOW_TEMPERATURE,
            SHOW_RESISTANCE,
            TRIGGER_EN_SOC,
            TRIGGER_EN_TEMPERATURE,
            TRIGGER_EN_RESISTANCE,
            TRIGGER_VALUE_SOC,
            TRIGGER_VALUE_TEMPERATURE,
            TRIGGER_VALUE_RESISTANCE,
            PLOT_COLOR_SOC,
            PLOT_COLOR_TEMPERATURE,
            PLOT_COLOR_RESISTANCE,
            SHOW_LABEL_SOC,
            SHOW_LABEL_TEMPERATURE,
            SHOW_LABEL_RESISTANCE,
            PLOT_TYPE_SOC,
            PLOT_TYPE_TEMPERATURE,
            PLOT_TYPE_RESISTANCE
        }

        /// <summary>
        /// STOPPED is 0, so a field of this type that is never assigned reads as STOPPED.
        /// </summary>
        private enum GraphState
        {
            STOPPED,
            RUNNING,
            PAUSED
        }
        #endregion
    }

    public class CloseEventArgs : EventArgs
    {
        /// <summary>
        /// The parameterless constructor sets nothing, so this flag is false unless a caller
        /// assigns it.
        /// </summary>
        public bool graph_close { get; set; }

        public CloseEventArgs()
        { }
    }
}
