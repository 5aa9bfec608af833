// Stand-in for the platform library Tizen.NUI (views, keys, timers): only what src/ uses, plus
// View.SendKey, FindChildByName and a settable Key for the host's part. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Tizen.NUI
{
    public class Key
    {
        public enum StateType { Down, Up }
        public StateType State { get; set; }
        public string KeyPressedName { get; set; }
    }

    /// <summary>
    /// Fires Tick after the interval, again while Tick returns true, and never once Tick returns
    /// false or the timer is stopped or disposed. Tick runs on a thread-pool thread.
    /// </summary>
    public class Timer : IDisposable
    {
        readonly uint interval;
        System.Threading.Timer clock;
        public event Func<object, EventArgs, bool> Tick;

        public Timer(uint milliSecond)
        {
            interval = milliSecond;
        }
        public void Start()
        {
            lock (this)
            {
                Stop();
                clock = new System.Threading.Timer(Fire, null, interval, Timeout.Infinite);
            }
        }
        void Fire(object state)
        {
            lock (this)
            {
                var started = clock;
                if (started == null) return;
                bool again = Tick?.Invoke(this, EventArgs.Empty) == true;
                if (clock != started) return;
                if (again) started.Change(interval, Timeout.Infinite);
                else Stop();
            }
        }
        public void Stop()
        {
            lock (this)
            {
                clock?.Dispose();
                clock = null;
            }
        }
        public void Dispose() => Stop();
    }
}

namespace Tizen.NUI.BaseComponents
{
    public class View : IDisposable
    {
        public class KeyEventArgs : EventArgs
        {
            public Key Key { get; set; }
        }

        readonly List<View> children = new List<View>();
        public string Name { get; set; }
        public event Func<object, KeyEventArgs, bool> KeyEvent;

        public void Add(View child) { lock (children) if (!children.Contains(child)) children.Add(child); }
        public void Remove(View child) { lock (children) children.Remove(child); }
        public View FindChildByName(string name)
        {
            lock (children) return children.FirstOrDefault(child => child.Name == name);
        }
        /// <summary>Sends a key to the KeyEvent handlers; true when one of them consumed it.</summary>
        public bool SendKey(Key key)
        {
            var args = new KeyEventArgs { Key = key };
            return KeyEvent?.GetInvocationList().Cast<Func<object, KeyEventArgs, bool>>()
                .Any(handler => handler(this, args)) == true;
        }
        public virtual void Dispose() { }
    }
}
