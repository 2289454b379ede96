// Stand-in for Infralution.Localization.CultureManager (a commercial localisation component,
// not served by any package registry). Written from this program's callers only: setting
// ApplicationUICulture sets the thread's UI culture, sets again the Text of each managed form, of
// its controls and of its menu items from the form's own resources in that culture, and raises
// UICultureChanged on every CultureManager that is alive.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace Infralution.Localization
{
    public class CultureManager : Component
    {
        public delegate void CultureChangedHandler(CultureInfo newCulture);

        private static readonly List<CultureManager> managers = new List<CultureManager>();

        public event CultureChangedHandler UICultureChanged;

        public Control ManagedControl { get; set; }

        public CultureManager(IContainer container)
        {
            if (container != null)
                container.Add(this);
            lock (managers)
                managers.Add(this);
        }

        public static CultureInfo ApplicationUICulture
        {
            get { return Thread.CurrentThread.CurrentUICulture; }
            set
            {
                Thread.CurrentThread.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
                CultureManager[] current;
                lock (managers)
                    current = managers.ToArray();
                foreach (CultureManager manager in current)
                {
                    manager.ApplyTexts(value);
                    manager.UICultureChanged?.Invoke(value);
                }
            }
        }

        private void ApplyTexts(CultureInfo culture)
        {
            if (ManagedControl == null)
                return;
            var resources = new ComponentResourceManager(ManagedControl.GetType());
            string text = resources.GetString("$this.Text", culture);
            if (text != null)
                ManagedControl.Text = text;
            ApplyTexts(resources, ManagedControl.Controls, culture);
        }

        private static void ApplyTexts(ComponentResourceManager resources, Control.ControlCollection controls, CultureInfo culture)
        {
            foreach (Control control in controls)
            {
                string text = resources.GetString(control.Name + ".Text", culture);
                if (text != null)
                    control.Text = text;
                if (control is ToolStrip strip)
                    ApplyTexts(resources, strip.Items, culture);
                ApplyTexts(resources, control.Controls, culture);
            }
        }

        private static void ApplyTexts(ComponentResourceManager resources, ToolStripItemCollection items, CultureInfo culture)
        {
            foreach (ToolStripItem item in items)
            {
                string text = resources.GetString(item.Name + ".Text", culture);
                if (text != null)
                    item.Text = text;
                if (item is ToolStripDropDownItem menu)
                    ApplyTexts(resources, menu.DropDownItems, culture);
            }
        }

        protected override void Dispose(bool disposing)
        {
            lock (managers)
                managers.Remove(this);
            base.Dispose(disposing);
        }
    }
}
