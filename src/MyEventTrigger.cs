/*
 * Holds an integer and raises Changed with empty arguments on every Set, even when the value is
 * unchanged.
 */
using System;

namespace Zenrator
{
    public delegate void ChangedEventHandler(object sender, EventArgs e);

    public class MyEventTrigger
    {
        public event ChangedEventHandler Changed;
        private int i;

        public int Get()
        {
            return i;
        }

        public void Set(int x)
        {
            i = x;
            OnChanged(EventArgs.Empty);
        }

        protected virtual void OnChanged(EventArgs e)
        {
            // The local copy cannot turn null if the last subscriber detaches between the check
            // and the call.
            ChangedEventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, e);
            }
        }


    }
}
