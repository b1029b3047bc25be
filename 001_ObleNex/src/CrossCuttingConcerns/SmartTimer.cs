using System;

namespace ObleNex.CrossCuttingConcerns
{
    /// <summary>
    /// Calls the tick every interval after Start, on the thread that started it (a Windows Forms
    /// timer), until the tick returns true or TearDown is called.
    /// </summary>
    internal class SmartTimer
    {
        private System.Windows.Forms.Timer? m_timer;
        private Func<bool> m_tick;

        internal SmartTimer(int intervalInMilliseconds, Func<bool> tick)
        {
            m_tick = tick;
            m_timer = new System.Windows.Forms.Timer { Interval = intervalInMilliseconds };
            m_timer.Tick += Timer_Tick;
        }

        internal void Start()
        {
            m_timer?.Start();
        }

        internal void TearDown()
        {
            if (m_timer != null)
            {
                m_timer.Stop();
                m_timer.Tick -= Timer_Tick;
                m_timer.Dispose();
                m_timer = null;
            }
        }

        private void Timer_Tick(object? sender, EventArgs e)
        {
            try
            {
                if (m_tick())
                {
                    TearDown();
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
                TearDown();
            }
        }
    }
}
