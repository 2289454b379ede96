/*
 * Holds two tests. The first runs the main window on its own STA thread and answers the
 * Configuration dialog with Demo through a DialogWatcher. Once the window is shown, it checks the
 * demo device's ratings, tabs and header, then closes the window from its menu item and confirms
 * it was disposed. The second checks INIHelper's reading, writing and key listing against a fresh
 * temporary file.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Battery_Simulator.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_DemoOpensMainWindowWithDemoDeviceAndFileCloseEnds()
        {
            // Points the program's data folder at a new temporary copy of the shipped device_info
            // files before the window is built.
            TestData.Install();
            // The Shown handler asserts this, so the Configuration dialog must be answered before
            // the main window first appears.
            bool configurationShown = false;
            Ui.Run(() =>
            {
                using (var watcher = new DialogWatcher(form =>
                {
                    // Returning false leaves other forms unhandled, so the watcher offers them
                    // again on its next tick.
                    if (!(form is Configuration)) return false;
                    configurationShown = true;
                    Priv.Click(form, "button_demo");
                    return true;
                }))
                {
                    var main = new Battery_Simulator(0);
                    main.Shown += (s, e) =>
                    {
                        Assert.True(configurationShown);
                        // The licence stand-in refuses, and the code says so at start.
                        Assert.Contains(GlobalVar.language_bs_license_not_valid, watcher.Messages);
                        Assert.Equal(2, GlobalVar.config_close_type);
                        Assert.Equal("PSB 9000", GlobalVar.mDeviceInfo.getModelName(0));
                        Assert.Equal(80f, GlobalVar.mDeviceInfo.getNominalVoltage(0));
                        Assert.Equal(170f, GlobalVar.mDeviceInfo.getNominalCurrent(0));
                        Assert.Equal(5000f, GlobalVar.mDeviceInfo.getNominalPower(0));
                        var tabs = Priv.Get<TabControl>(main, "tabControl_battery_simu");
                        Assert.Equal(3, tabs.TabPages.Count);
                        Assert.Contains("PSB 9000", GlobalVar.get_header_device_info(0));
                        // Closing from inside Shown ends Application.Run, which lets the disposal
                        // check that follows run.
                        Priv.Click(main, "closeToolStripMenuItem");
                    };
                    Application.Run(main);
                    Assert.True(main.IsDisposed);
                }
            });
        }

        [Fact]
        public void IniHelper_ReadsWritesAndCreatesSectionsAndKeys()
        {
            // A new GUID folder means the file is absent at first, so the first Read must give an
            // empty string.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "cmd.ini");
            var ini = new INIHelper(path);
            Assert.Equal("", ini.Read("SETUP", "PORT_NUMBER"));
            ini.Write("SETUP", "PORT_NUMBER", "5025");
            ini.Write("SETUP", "IP_ADDRESS", "127.0.0.1");
            ini.Write("Logging", "Path", "a.csv");
            // The test expects 5026 under the upper-case names and still only two keys, so section
            // and key names match regardless of case.
            ini.Write("setup", "port_number", "5026");
            Assert.Equal("5026", ini.Read("SETUP", "PORT_NUMBER"));
            Assert.Equal("127.0.0.1", ini.Read("SETUP", "IP_ADDRESS"));
            Assert.Equal("a.csv", ini.Read("Logging", "Path"));
            ini.GetAllKeyValues("SETUP", out string[] keys, out string[] values);
            // Keys are upper-cased before comparing, so whichever case was stored for the
            // overwritten key passes.
            Assert.Equal(new[] { "PORT_NUMBER", "IP_ADDRESS" }, keys.Select(k => k.ToUpperInvariant()).ToArray());
            Assert.Equal(new[] { "5026", "127.0.0.1" }, values);
            ini.GetAllKeyValues("NONE", out keys, out values);
            Assert.Empty(keys);
            // An empty path reads as an empty string rather than throwing.
            Assert.Equal("", new INIHelper("").Read("SETUP", "X"));
        }
    }
}
