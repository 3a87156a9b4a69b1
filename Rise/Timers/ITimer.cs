/*
 * A timer that can be started, stopped, given an interval and disposed.
 */
using System;

namespace Rise.Timers
{
    public interface ITimer : IDisposable
    {
        bool IsRunning { get; }
        float Interval { get; set; }

        void StartTimer();
        void StopTimer();
    }
}
