/*
 * Waits for the facade to report an abort for one instrument serial: Ready attaches the handler
 * only around the base wait, and a matching serial sets Success and signals Are to release it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brimerel.MIP.Platform.Domain
{
    public class AbortWaiter : InstrumentEventWaiter
    {
        private IInstrumentFacade _facade;

        public AbortWaiter(string serial, IInstrumentFacade facade)
        {
            Serial = serial;
            _facade = facade;
            Are = new AutoResetEvent(false);
            // In seconds; with no match within 10 s, Ready returns false.
            TimeOut = 10;
        }

        public async override Task<bool> Ready()
        {
            _facade.AbortFromInstrumentEvent += _facade_AbortFromInstrumentEvent;
            Boolean pass = await WaitForEvent();
            _facade.AbortFromInstrumentEvent -= _facade_AbortFromInstrumentEvent;
            return pass;
        }

        private void _facade_AbortFromInstrumentEvent(object sender, string e)
        {
            if (e == Serial)
            {
                Success = true;
                Are.Set();
            }
        }
    }
}
