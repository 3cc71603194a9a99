/*
 * Base for awaiting one instrument event: a subclass sets Are and TimeOut, and its handler sets
 * Success and signals Are; WaitForEvent blocks a pool thread for up to TimeOut seconds, then
 * returns Success either way.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brimerel.MIP.Platform.Domain
{
    public abstract class InstrumentEventWaiter
    {

        protected string Serial { get; set; }

        protected AutoResetEvent Are { get; set; }

        protected bool Success { get; set; }

        protected int TimeOut { get; set; }

        protected virtual async Task<bool> WaitForEvent()
        {
            return await Task.Run(() =>
            {
                // This will block until the event is triggerd, or time out
                Are.WaitOne(TimeSpan.FromSeconds(TimeOut));

                return Success;
            });
        }

        public abstract Task<Boolean> Ready();
    }
}
