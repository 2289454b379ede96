using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Battery_Simulator.Tests
{
    /// <summary>
    /// Runs test code on its own STA thread, as the program's Main does, and hands on its failure.
    /// </summary>
    internal static class Ui
    {
        public static void Run(Action action, int timeoutMs = 60000)
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try { action(); }
                catch (Exception ex) { failure = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            if (!thread.Join(timeoutMs))
                throw new TimeoutException("UI thread did not finish");
            if (failure != null)
                throw new Exception("UI thread failed: " + failure.Message, failure);
        }

        /// <summary>
        /// Pumps the message loop until the condition holds or the time is up.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int timeoutMs = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }

    /// <summary>
    /// Answers the program's modal dialogs while the UI thread waits in them: message boxes are
    /// closed with OK and their texts kept; any other form goes to the handler.
    /// </summary>
    internal sealed class DialogWatcher : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        private readonly Func<Form, bool> handler;
        private readonly HashSet<Form> handled = new HashSet<Form>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

        public DialogWatcher(Func<Form, bool> handler = null)
        {
            this.handler = handler;
            timer.Interval = 50;
            timer.Tick += (s, e) => Poll();
            timer.Start();
        }

        private void Poll()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (handled.Contains(form) || !form.Visible)
                    continue;
                if (form.GetType().Name == "MessageBoxForm")
                {
                    handled.Add(form);
                    var field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    lock (Messages)
                        Messages.Add(field != null ? (string)field.GetValue(form) : form.Text);
                    form.DialogResult = DialogResult.OK;
                    form.Close();
                }
                else if (handler != null && handler(form))
                {
                    handled.Add(form);
                }
            }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }

    /// <summary>
    /// Reaches the forms' private controls, fields and handlers, as a user's click would.
    /// </summary>
    internal static class Priv
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object target, string name)
        {
            var type = target.GetType();
            var field = type.GetField(name, All);
            if (field != null)
                return (T)field.GetValue(target);
            return (T)type.GetProperty(name, All).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, All).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            var method = target.GetType().GetMethods(All).First(m => m.Name == name && m.GetParameters().Length == args.Length);
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        public static void Click(object form, string control)
        {
            var c = Get<object>(form, control);
            if (c is Button b) b.PerformClick();
            else if (c is ToolStripItem t) t.PerformClick();
            else Call(form, control + "_Click", c, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The program's data folder (USER_PUBLIC_DOC) in a fresh temporary folder with the shipped
    /// device_info files.
    /// </summary>
    internal static class TestData
    {
        public static string Install()
        {
            string root = Path.Combine(Path.GetTempPath(), "bs_test_" + Guid.NewGuid().ToString("N"));
            string info = Path.Combine(root, "device_info");
            Directory.CreateDirectory(info);
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device_info");
            foreach (string file in Directory.GetFiles(shipped))
                File.Copy(file, Path.Combine(info, Path.GetFileName(file)));
            GlobalVar.USER_PUBLIC_DOC = root;
            return root;
        }
    }

    /// <summary>
    /// Starts the main window as Main does; its Configuration dialog connects over LAN to the
    /// stand-in, over USB/COM to usbLink when one is given, or takes Demo when ps is null. body
    /// runs once the window is shown and the first tick has read the device; the window is closed
    /// after. Other modal forms go to handler.
    /// </summary>
    internal static class MainWindow
    {
        public static void Run(PowerSupplyStandIn.PowerSupplyStandIn ps, Action<Battery_Simulator, DialogWatcher> body, Func<Form, bool> handler = null, string usbLink = null)
        {
            int port = ps != null ? ps.Start() : 0;
            Ui.Run(() =>
            {
                using (var watcher = new DialogWatcher(form =>
                {
                    if (!(form is Configuration)) return handler != null && handler(form);
                    if (ps == null)
                    {
                        Priv.Click(form, "button_demo");
                        return true;
                    }
                    if (usbLink != null)
                    {
                        Priv.Get<CheckBox>(form, "chkUSBEnable").Checked = true;
                        var ports = Priv.Get<ComboBox>(form, "comboBox_comport");
                        ports.SelectedIndex = ports.Items.IndexOf(usbLink);
                        Priv.Click(form, "button_config_connect");
                        return true;
                    }
                    Priv.Get<CheckBox>(form, "chkUSBEnable").Checked = false;
                    string[] ip = ps.Options.ListenAddress.Split('.');
                    for (int i = 0; i < 4; i++)
                        Priv.Get<TextBox>(form, "textBox_ip_from_" + (i + 1)).Text = ip[i];
                    Priv.Get<TextBox>(form, "textBox_port").Text = port.ToString();
                    Priv.Click(form, "button_config_connect");
                    return true;
                }))
                {
                    var main = new Battery_Simulator(0);
                    Exception failure = null;
                    main.Shown += (s, e) =>
                    {
                        try
                        {
                            if (!Ui.WaitFor(() => !Priv.Get<bool>(main, "timer1_first_tick")))
                                throw new TimeoutException("first tick");
                            body(main, watcher);
                        }
                        catch (Exception ex) { failure = ex; }
                        finally
                        {
                            Priv.Click(main, "closeToolStripMenuItem");
                        }
                    };
                    Application.Run(main);
                    if (failure != null)
                        throw new Exception(failure.Message, failure);
                }
            });
        }
    }

    /// <summary>
    /// Answers a file dialog (Mono's dialog form) as a user typing the name and pressing
    /// Save/Open. A DialogWatcher handler that calls it returns false: the same dialog form comes
    /// back on the dialog's next ShowDialog.
    /// </summary>
    internal static class FileDialogs
    {
        public static void Accept(FileDialog dialog, string file)
        {
            const BindingFlags f = BindingFlags.Instance | BindingFlags.NonPublic;
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", f).GetValue(dialog)).Text = file;
            ((Button)typeof(FileDialog).GetField("openSaveButton", f).GetValue(dialog)).PerformClick();
        }
    }
}
