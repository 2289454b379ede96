using System;
using System.Diagnostics;
using System.Threading;

namespace Battery_Simulator
{
    /// <summary>
    /// Periodic timer for the battery simulation steps: calls the delegate every periodMs
    /// milliseconds on its own background thread, one call at a time. The resolution (ms) is how
    /// finely the thread sleeps towards the next due time. Stop() may be called from inside the
    /// callback and more than once; it never waits for a running callback.
    /// </summary>
    public class My_Timer
    {
        public delegate void ElapsedTimerDelegate();

        private readonly int resolution;
        private readonly int period;
        private readonly ElapsedTimerDelegate callback;
        private volatile bool running;
        private Thread thread;

        public My_Timer(int resolution, int periodMs, ElapsedTimerDelegate cb)
        {
            this.resolution = Math.Max(1, resolution);
            this.period = Math.Max(1, periodMs);
            this.callback = cb;
        }

        public void Start()
        {
            if (running)
                return;
            running = true;
            thread = new Thread(Run);
            thread.IsBackground = true;
            thread.Name = "My_Timer";
            thread.Start();
        }

        public void Stop()
        {
            running = false;
        }

        private void Run()
        {
            Stopwatch clock = Stopwatch.StartNew();
            long due = period;
            while (running)
            {
                long wait = due - clock.ElapsedMilliseconds;
                if (wait > 0)
                {
                    Thread.Sleep((int)Math.Min(wait, resolution));
                    continue;
                }
                try
                {
                    callback();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("### My_Timer ### callback exception: " + ex.Message);
                }
                due += period;
                // After a callback longer than a period, the missed ticks are dropped.
                if (due <= clock.ElapsedMilliseconds)
                    due = clock.ElapsedMilliseconds + period;
            }
        }
    }
}
