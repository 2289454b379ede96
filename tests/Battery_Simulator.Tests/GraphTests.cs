/*
 * Drives the battery graph window through the main window in demo mode, checking recording, the
 * track line, triggers, saving and the settings the graph keeps between openings. Each test goes
 * through WithGraph, which installs the test data, starts the main window on the UI thread,
 * answers Configuration with Demo through a DialogWatcher that also collects messages, and closes
 * the main window when the body ends or throws. Private controls, fields and handlers are reached
 * by name through Priv, so renaming one in the window breaks these tests, not the build.
 * SetSimulation feeds fixed SOC, temperature and resistance values, so recorded samples can be
 * checked against known numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Battery_Simulator.Tests
{
    public class GraphTests
    {
        /// <summary>
        /// Battery type written into the main window before each test body runs.
        /// </summary>
        private const int Oess = (int)GlobalVar.BATTERY_TYPE.OESS_80V_100Ah;

        /// <summary>
        /// Starts the main window with the demo device, opens the graph from its icon and runs the
        /// test there; dialogs other than Configuration go to <paramref name="dialog"/>.
        /// </summary>
        private static void WithGraph(Action<Battery_Simulator, DialogWatcher> test, Func<Form, bool> dialog = null)
        {
            TestData.Install();
            Ui.Run(() =>
            {
                using (var watcher = new DialogWatcher(form =>
                {
                    // Configuration comes up at start, and clicking Demo there lets the main
                    // window open without a device. The bool tells whether this handler dealt with
                    // the form; other forms go to the test's own handler if one was given.
                    if (form is Configuration) { Priv.Click(form, "button_demo"); return true; }
                    return dialog != null && dialog(form);
                }))
                {
                    var main = new Battery_Simulator(0);
                    // The body runs from Shown, so the window and its controls exist by then. The
                    // finally closes the window through its menu, so Application.Run returns even
                    // when an assertion fails.
                    main.Shown += (s, e) =>
                    {
                        try
                        {
                            // Messages raised during startup are dropped, so each test sees only
                            // its own.
                            watcher.Messages.Clear();
                            // The battery type and simulation values as a passed licence check
                            // would leave them.
                            Priv.Set(main, "battery_simu_battery_type", Oess);
                            // An SOC fraction of 0.8 is what recorded samples and the track line
                            // show as 80.
                            SetSimulation(0.8f);
                            test(main, watcher);
                        }
                        finally { Priv.Click(main, "closeToolStripMenuItem"); }
                    };
                    Application.Run(main);
                }
            });
        }

        /// <summary>
        /// Opens the graph as a click on its icon does and returns the instance kept in the main
        /// window's field. That field is null again once the graph closes (see the second test).
        /// </summary>
        private static Graph_Battery_Simu OpenGraph(Battery_Simulator main)
        {
            Priv.Call(main, "pictureBox_graph_Click", null, EventArgs.Empty);
            return Priv.Get<Graph_Battery_Simu>(main, "my_Graph_Battery_Simu");
        }

        /// <summary>
        /// Writes device 0's simulation values, which the graph then samples. SOC is a fraction
        /// here: 0.8 is recorded as 80.
        /// </summary>
        private static void SetSimulation(float soc)
        {
            GlobalVar.mDeviceInfo.setBatterySimuSocFromDll(0, soc);
            GlobalVar.mDeviceInfo.setBatterySimuTemperatureFromDll(0, 25f);
            GlobalVar.mDeviceInfo.setBatterySimuInternalResistanceFromDll(0, 1500f);
        }

        private static List<float> Samples(Graph_Battery_Simu g, string list) { return Priv.Get<List<float>>(g, list); }

        /// <summary>
        /// Records until at least the given number of points exist, then stops. Zero seconds leaves
        /// the interval to the milliseconds box. The play click takes one sample at once and the
        /// timer adds the rest. WaitFor's result is asserted, so a timeout fails the test instead
        /// of going on with too few points.
        /// </summary>
        private static void Record(Graph_Battery_Simu g, int samples)
        {
            Priv.Get<NumericUpDown>(g, "numericUpDown_sec").Value = 0;
            Priv.Call(g, "pictureBox_play_Click", null, EventArgs.Empty);
            Assert.True(Ui.WaitFor(() => Samples(g, "list_actual_V").Count >= samples));
            Priv.Call(g, "pictureBox_stop_Click", null, EventArgs.Empty);
        }

        /// <summary>The texts on the dynamic layer of the chart that the viewer shows.</summary>
        private static List<string> TrackTexts(ChartDirector.WinChartViewer viewer)
        {
            // Reaches the chart's dynamic layer and its list of draw actions. The text entries are
            // those whose delegate target is a TTFText, and each string is read from its str
            // field. Order follows the items list, so texts[0] is the first text drawn.
            var items = Priv.Get<List<Action<System.Drawing.Graphics>>>(Priv.Get<object>(viewer.Chart, "dynamicLayer"), "items");
            return items.Select(a => a.Target).OfType<ChartDirector.TTFText>().Select(t => Priv.Get<string>(t, "str")).ToList();
        }

        [Fact]
        public void TrackLine_MouseOnThePlotShowsTheNearestSamplesTimeAndValuesAndKeepsThemOnRedraw()
        {
            WithGraph((main, watcher) =>
            {
                var g = OpenGraph(main);
                Record(g, 3);
                var viewer = Priv.Get<ChartDirector.WinChartViewer>(g, "winChartViewer1");
                var plot = ((ChartDirector.XYChart)viewer.Chart).getPlotArea();
                // The point lies 2 pixels inside the right edge of the plot area, so the nearest
                // sample is the last one recorded. Being 10 pixels below the top keeps it inside
                // the plot.
                Priv.Call(viewer, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, plot.getRightX() - 2, plot.getTopY() + 10, 0));
                // The move is handled on the next track line tick.
                Assert.True(Ui.WaitFor(() => !Priv.Get<bool>(g, "event_MouseMovePlotArea")));

                var texts = TrackTexts(viewer);
                // The first text is the nearest sample's time with milliseconds, which here is the
                // last timestamp.
                Assert.Equal(Priv.Get<List<DateTime>>(g, "timeStamps").Last().ToString("HH:mm:ss.fff"), texts[0]);
                // SOC is formatted through the Temperature output type with a % sign: 0.8 from
                // SetSimulation shows as 80.
                Assert.Contains(GlobalVar.get_string_with_right_digit_point(GlobalVar.Output_Type.Temperature, 0, 80f) + " %", texts);
                // The count pins the whole set of labels, so any added or lost label fails here.
                Assert.Equal(7, texts.Count);

                // A full redraw must rebuild the same track-line texts rather than drop them.
                Priv.Call(g, "drawChart", viewer);
                Assert.Equal(texts, TrackTexts(viewer));
            });
        }

        [Fact]
        public void GraphIcon_OpensOnceSecondGivesMessageAndClosingFreesTheSlot()
        {
            WithGraph((main, watcher) =>
            {
                var graph = OpenGraph(main);
                Assert.True(graph.Visible);
                // A second click while the graph is open gives the already-open message and keeps
                // the same instance.
                Priv.Call(main, "pictureBox_graph_Click", null, EventArgs.Empty);
                Assert.True(Ui.WaitFor(() => watcher.Messages.Contains(GlobalVar.language_graph_already_open)));
                Assert.Same(graph, Priv.Get<Graph_Battery_Simu>(main, "my_Graph_Battery_Simu"));

                // Closing clears the main window's field, so the next click builds a new graph.
                graph.Close();
                Assert.Null(Priv.Get<Graph_Battery_Simu>(main, "my_Graph_Battery_Simu"));
                Assert.NotSame(graph, OpenGraph(main));
            });
        }

        [Fact]
        public void Recording_SamplesAtTheIntervalPauseHoldsAndStopThenPlayStartsAfresh()
        {
            WithGraph((main, watcher) =>
            {
                var g = OpenGraph(main);
                // With 0 s and 200 ms, the data timer's interval becomes 200 ms.
                Priv.Get<NumericUpDown>(g, "numericUpDown_sec").Value = 0;
                Priv.Get<NumericUpDown>(g, "numericUpDown_ms").Value = 200;
                var timer = Priv.Get<Timer>(g, "dataRateTimer");
                Assert.Equal(200, timer.Interval);

                // Play records one sample at once, before any timer tick.
                Priv.Call(g, "pictureBox_play_Click", null, EventArgs.Empty);
                Assert.Single(Samples(g, "list_actual_V"));
                // A condition that is never true turns WaitFor into a plain 1000 ms wait.
                Ui.WaitFor(() => false, 1000);
                int n = Samples(g, "list_actual_V").Count;
                // One sample from play plus about 1000 / 200 = 5 ticks gives 6. The range 3 to 7
                // leaves room for timer jitter.
                Assert.InRange(n, 3, 7);
                // Each sample carries SetSimulation's values: SOC 0.8 as 80, 25 and 1500.
                Assert.Equal(80f, Samples(g, "list_soc").Last());
                Assert.Equal(25f, Samples(g, "list_temperature").Last());
                Assert.Equal(1500f, Samples(g, "list_resistance").Last());
                // Saving stays off while recording is running.
                Assert.False(Priv.Get<Button>(g, "button_save_data").Enabled);

                // Pause stops sampling and enables saving.
                Priv.Call(g, "pictureBox_pause_Click", null, EventArgs.Empty);
                n = Samples(g, "list_actual_V").Count;
                Ui.WaitFor(() => false, 500);
                Assert.Equal(n, Samples(g, "list_actual_V").Count);
                Assert.True(Priv.Get<Button>(g, "button_save_data").Enabled);

                // Play after pause adds one sample straight away and keeps the earlier ones,
                // giving n + 1.
                Priv.Call(g, "pictureBox_play_Click", null, EventArgs.Empty);
                Assert.Equal(n + 1, Samples(g, "list_actual_V").Count);
                // Stop halts the timer, and play after stop begins a new series with a single
                // sample.
                Priv.Call(g, "pictureBox_stop_Click", null, EventArgs.Empty);
                Assert.False(timer.Enabled);
                Priv.Call(g, "pictureBox_play_Click", null, EventArgs.Empty);
                Assert.Single(Samples(g, "list_actual_V"));
                Priv.Call(g, "pictureBox_stop_Click", null, EventArgs.Empty);
            });
        }

        [Fact]
        public void ShowSoc_UncheckedTakesTheCurveOffTheChartAndIsKept()
        {
            WithGraph((main, watcher) =>
            {
                var g = OpenGraph(main);
                Record(g, 2);
                // Unchecking SOC redraws at once, leaving five series drawn without it.
                Priv.Get<CheckBox>(g, "checkBox_soc").Checked = false;
                var drawn = (System.Collections.IList)Priv.Get<object>(g, "graph_series_drawn");
                Assert.Equal(5, drawn.Count);
                // The unchecked state outlives this graph and applies to the next one opened.
                g.Close();
                Assert.False(Priv.Get<CheckBox>(OpenGraph(main), "checkBox_soc").Checked);
            });
        }

        [Fact]
        public void SocTrigger_ReachedStopsRecordingWithTheThresholdMessage()
        {
            WithGraph((main, watcher) =>
            {
                var g = OpenGraph(main);
                // 0.6 is 60 %, above the 50 % trigger, so the first sample at play does not stop
                // recording.
                SetSimulation(0.6f);
                Priv.Get<NumericUpDown>(g, "numericUpDown_sec").Value = 0;
                Priv.Get<CheckBox>(g, "checkBox_trigger_soc").Checked = true;
                Priv.Get<TextBox>(g, "textBox_trigger_soc").Text = "50";
                // The trigger value is taken when the box is left, as it is after typing.
                Priv.Call(g, "textBox_trigger_soc_Leave", null, EventArgs.Empty);

                Priv.Call(g, "pictureBox_play_Click", null, EventArgs.Empty);
                // Dropping SOC to 45 % makes the next timer sample cross the 50 % threshold.
                SetSimulation(0.45f);
                // 3 s leaves time for the tick, and the stop is reported as a message.
                Assert.True(Ui.WaitFor(() => watcher.Messages.Count > 0, 3000));
                Assert.False(Priv.Get<Timer>(g, "dataRateTimer").Enabled);
                Assert.StartsWith(GlobalVar.language_graph_stop_by_threshold, watcher.Messages[0]);
                // The text after the threshold prefix must name the trigger value 50.
                Assert.Contains("50", watcher.Messages[0].Substring(GlobalVar.language_graph_stop_by_threshold.Length));
                // There are two SOC samples: the 60 taken at play and the 45 that stopped
                // recording.
                Assert.Equal(2, Samples(g, "list_soc").Count);
            });
        }

        [Fact]
        public void TriggerValue_EmptyIsIgnoredAndOutOfRangeIsRefusedWithTheLimit()
        {
            WithGraph((main, watcher) =>
            {
                var g = OpenGraph(main);
                var soc = Priv.Get<TextBox>(g, "textBox_trigger_soc");
                Priv.Get<CheckBox>(g, "checkBox_trigger_soc").Checked = true;
                soc.Text = "40";
                Priv.Call(g, "textBox_trigger_soc_Leave", null, EventArgs.Empty);
                // The box's text after an accepted value is kept, so the refused entry below can
                // be compared with it.
                string accepted = soc.Text;

                // An empty box stays empty, keeps the value 40 and gives no message.
                soc.Text = "";
                Priv.Call(g, "textBox_trigger_soc_Leave", null, EventArgs.Empty);
                Assert.Equal("", soc.Text);
                Assert.Equal(40f, Priv.Get<float>(g, "trigger_soc_value"));
                Assert.Empty(watcher.Messages);

                // 101 is above the SOC limit, so it is refused: the box shows the accepted text
                // again and the value stays 40.
                soc.Text = "101";
                Priv.Call(g, "textBox_trigger_soc_Leave", null, EventArgs.Empty);
                Assert.Equal(accepted, soc.Text);
                Assert.Equal(40f, Priv.Get<float>(g, "trigger_soc_value"));

                var res = Priv.Get<TextBox>(g, "textBox_trigger_resistance");
                Priv.Get<CheckBox>(g, "checkBox_trigger_resistance").Checked = true;
                // 2500 is above the resistance limit, so the value stays at its starting 0.
                res.Text = "2500";
                Priv.Call(g, "textBox_trigger_resistance_Leave", null, EventArgs.Empty);
                Assert.Equal(0f, Priv.Get<float>(g, "trigger_resistance_value"));

                // Only the two refusals gave messages. Each starts with the out-of-range text and
                // names its limit: 100 at the end for SOC, and 2000 inside the message for
                // resistance.
                Assert.Equal(2, watcher.Messages.Count);
                Assert.All(watcher.Messages, m => Assert.StartsWith(GlobalVar.language_general_error_value_out_of_range, m));
                Assert.EndsWith("100", watcher.Messages[0]);
                Assert.Contains("2000", watcher.Messages[1]);
            });
        }

        [Fact]
        public void SaveData_WritesHeaderAndOneRowPerSampleAndNothingWithoutData()
        {
            // A fresh temp path each run ensures the no-file check before saving cannot see an old
            // file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
            // Declared outside the body, so the dialog handler below can reach the open graph's
            // save dialog.
            Graph_Battery_Simu g = null;
            WithGraph((main, watcher) =>
            {
                g = OpenGraph(main);
                // With no samples, saving only shows a message and writes no file.
                Priv.Click(g, "button_save_data");
                Assert.Contains(GlobalVar.language_graph_no_data_to_save, watcher.Messages);
                Assert.False(File.Exists(file));

                Record(g, 3);
                int n = Samples(g, "list_actual_V").Count;
                // The dialog handler supplies the path, and the file is read right after the
                // click.
                Priv.Click(g, "button_save_data");

                string[] lines = File.ReadAllLines(file);
                Assert.Equal(GlobalVar.graph_logging_header, lines[0]);
                // The file holds the header plus one row per sample: n + 1 lines.
                Assert.Equal(n + 1, lines.Length);
                string[] row = lines[1].Split(';');
                // Rows have seven ';'-separated fields, and columns 3 to 5 hold SOC, temperature
                // and resistance from SetSimulation. StartsWith allows for decimals after them.
                Assert.Equal(7, row.Length);
                Assert.StartsWith("80", row[3]);
                Assert.StartsWith("25", row[4]);
                Assert.StartsWith("1500", row[5]);
            }, form =>
            {
                // The save dialog: type the file name and press Save.
                if (form.GetType().Name != "DialogForm") return false;
                // A form whose type is named DialogForm is treated as the graph's save dialog.
                // FileDialogs.Accept enters the path there and confirms it.
                var dialog = Priv.Get<SaveFileDialog>(g, "saveFileDialog_log");
                FileDialogs.Accept(dialog, file);
                return true;
            });
        }

        [Fact]
        public void ContextMenu_BackgroundAutoScaleAndPlotTypeAreKeptAcrossReopening()
        {
            WithGraph((main, watcher) =>
            {
                var g = OpenGraph(main);
                // Four context-menu choices are made here, and each is looked for again in the
                // fields after reopening.
                Priv.Call(g, "item_background_black_Click", null, EventArgs.Empty);
                Priv.Call(g, "item_auto_scale_y_Click", null, EventArgs.Empty);
                Priv.Call(g, "item_soc_dot_Click", null, EventArgs.Empty);
                Priv.Call(g, "item_show_label_temperature_Click", null, EventArgs.Empty);
                Record(g, 2);
                // Clear plot empties the recorded samples.
                Priv.Call(g, "item_clear_plot_Click", null, EventArgs.Empty);
                Assert.Empty(Samples(g, "list_actual_V"));
                g.Close();

                // A newly opened graph reads the kept settings: black background as 0x000000, auto
                // scale off after the toggle, SOC drawn as dots (plot type 1), and the temperature
                // label shown.
                g = OpenGraph(main);
                Assert.False(Priv.Get<bool>(g, "graph_back_ground_white"));
                Assert.Equal(0x000000, Priv.Get<int>(g, "graph_color_background"));
                Assert.False(Priv.Get<bool>(g, "graph_auto_scale_y"));
                Assert.Equal(1, Priv.Get<int>(g, "graph_plot_type_soc"));
                Assert.True(Priv.Get<bool>(g, "graph_show_label_temperature"));
            });
        }
    }
}
