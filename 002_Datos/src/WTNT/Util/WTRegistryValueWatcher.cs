/*
 * Watches one integer registry value through a WMI RegistryValueChangeEvent and raises
 * RegistryValueChanged with its current value. Subclasses supply the hive and key path and set
 * WatchedValueName. StartWatching first fires the event once with the present value, then
 * subscribes in ROOT\DEFAULT; if the value is missing it logs and does not subscribe. Each WMI
 * event rereads the registry rather than trusting the event data. ResetWatchedValue writes 0 with
 * the watcher paused.
 */
using System;
using System.Management;
using Microsoft.Win32;
using System.Reflection;

namespace Datos.WTNT.Util
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class ValueEventArgs<T> : EventArgs
    {
        public T Value;
        public ValueEventArgs(T value) { this.Value = value; }
    }

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class WTRegistryValueWatcher
    {
        protected static readonly Logger log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected ManagementEventWatcher Watcher;
        protected string WatchedValueName;
        public event EventHandler<ValueEventArgs<int>> RegistryValueChanged;

        protected abstract String RegistryRoot { get; }
        protected abstract String KeyPath { get; }
        protected void OnRegistryValueChanged(ValueEventArgs<int> e)
        {
            // Copying to a local keeps a handler removed between the null check and the call from
            // causing a null reference.
            EventHandler<ValueEventArgs<int>> handler = RegistryValueChanged;
            if (handler != null) handler(this, e);
        }

        protected void WatchedValueChanged(object sender, EventArrivedEventArgs e)
        {
            // If the value has been deleted by the time the event arrives, no change is raised.
            if (WatchedRegValue != null) { OnRegistryValueChanged(new ValueEventArgs<int>((int)WatchedRegValue)); }
        }

        protected virtual string WatcherQueryString
        {
            get
            {
                return String.Format(
                    "SELECT * FROM RegistryValueChangeEvent WHERE Hive='{0}' AND KeyPath='{1}' AND ValueName = '{2}'",
                    RegistryRoot, KeyPath.Replace("\\", @"\\"), (WatchedValueName ?? "").Replace("\\", @"\\").Replace("'", @"\'"));
            }
        }

        private int? WatchedRegValue
        {
            get
            { return (int?)Registry.GetValue(RegistryRoot + @"\" + KeyPath, WatchedValueName, null); }
        }

        public void ResetWatchedValue()
        {
            // Pausing the watcher keeps the write of 0 from arriving as a change event.
            if (Watcher != null) Watcher.Stop();
            Registry.SetValue(RegistryRoot + @"\" + KeyPath, WatchedValueName, 0);
            if (Watcher != null) Watcher.Start();
        }

        public void StartWatching()
        {
            if (WatchedRegValue != null)
            {
                OnRegistryValueChanged(new ValueEventArgs<int>((int)WatchedRegValue));
            }
            else
            {
                log.Info("Registry value '" + RegistryRoot + @"\" + KeyPath + @"\" + WatchedValueName + "' not found. Aborting start of watcher.");
                return;
            }

            WqlEventQuery q = new WqlEventQuery(WatcherQueryString);
            ManagementScope s = new ManagementScope(@"ROOT\DEFAULT");
            // ROOT\DEFAULT is the WMI namespace that provides the registry change event classes.
            Watcher = new ManagementEventWatcher(s, q);
            Watcher.EventArrived += WatchedValueChanged;
            Watcher.Start();
        }

        public void StopWatching()
        {
            if (Watcher != null) { Watcher.Stop(); }
        }
    
    }
}
