using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Provides a means to query the instrument for data via an instrument procedure.
    /// NOTE: There are two threads involved in this operation. Thread 1 is the one that
    /// invokes GetData method which will block comms thread (Thread 2) if !Are.WaitOne.
    /// This happens with execution until the procedure gets a response. Other situations,
    /// GetData will return immediately.
    /// </summary>
    /// <typeparam name="TData">Typeof data.</typeparam>
    public abstract class InstrumentQuery<TData>
    {
        /// <summary>
        /// Instrument procedure.
        /// </summary>
        private InstrumentAsyncProcedures _procedure;
       
        /// <summary>
        /// Initializes a new instance of the InstrumentQuery class.
        /// </summary>
        /// <param name="procedure">Instrument procedure.</param>
        public InstrumentQuery(InstrumentAsyncProcedures procedure)
        {
            _procedure = procedure;
        }

        /// <summary>
        /// Gets or sets queried data.
        /// </summary>
        protected TData Reply { get; set; }

        /// <summary>
        /// Gets or sets asynchronous reset event.
        /// </summary>
        protected AutoResetEvent Are { get; set; }

        /// <summary>
        /// Asynchronously gets data. If invoked in synchronous manner, this method will block.
        /// </summary>
        /// <param name="engine">Execution engine instance to get data.</param>
        /// <returns>Reply data.</returns>
        public virtual async Task<TData> GetData(IExecutionEngine engine)
        {
            // A fresh event is created on every call so a signal left from an earlier run cannot
            // release this wait. Handlers are attached before the procedure starts so that early
            // events are not missed. Reply is cleared, so an earlier run's data is never returned.
            Are = new AutoResetEvent(false);
            Reply = default(TData);
            engine.InstrumentProcedure += this._engine_InstrumentProcedure;
            engine.NewResponse += this.Engine_NewResponse;
            InstrumentProcedure procedure = new InstrumentProcedure(_procedure);
            // The wait happens only if the engine accepted the procedure. Otherwise Reply is
            // returned as it is, which may be null.
            if (engine.ExecuteInstrumentProcedure(procedure))
            {
                // The wait runs on a pool thread so the caller is not blocked. After the 5 second
                // limit it continues even if no signal came, so Reply may be partial or null.
                await Task.Factory.StartNew(() => Are.WaitOne(TimeSpan.FromSeconds(5)));
            }

            // The handlers are detached on every path that gets here, so the engine does not keep
            // this query alive or call it after it returns.
            engine.InstrumentProcedure -= this._engine_InstrumentProcedure;
            engine.NewResponse -= Engine_NewResponse;

            return Reply;
        }

        /// <summary>
        /// This allows for the derived class to process responses received that can
        /// provide desired data.
        /// </summary>
        /// <param name="sender">Trigger instance.</param>
        /// <param name="e">Event argument.</param>
        protected abstract void Engine_NewResponse(object sender, ResponseEventArgs e);

        /// <summary>
        /// This allows for derived class to handle errors received.
        /// </summary>
        /// <param name="sender">Trigger instance.</param>
        /// <param name="e">Event argument.</param>
        protected abstract void _engine_InstrumentProcedure(object sender, InstrumentProcedureEventArgs e);
    }
}
