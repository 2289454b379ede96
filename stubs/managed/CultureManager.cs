// Stand-in for Infralution.Localization.CultureManager (a commercial localisation component,
// not served by any package registry). Written from this program's callers only: setting
// ApplicationUICulture sets the thread's UI culture and raises UICultureChanged on every
// CultureManager that is alive.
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
                    manager.UICultureChanged?.Invoke(value);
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
