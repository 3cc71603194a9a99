using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Executes an instrument procedure. Any errors are sent back via a reply
    /// object.
    /// NOTE: There are two threads involved in this operation. Thread 1 is the one that
    /// invokes GetData method which will block comms thread (Thread 2) until the procedure 
    /// gets a response. Other situations, GetData will return immediately.
    /// </summary>
    public class InstrumentProcedureExecutor : InstrumentQuery<InstrumentQueryReply>
    {
        /// <summary>
        /// Time in seconds to wait for a response from instrument.
        /// </summary>
        protected const int FIRST_RESPONSE_TIMEOUT_SECONDS = 10;

        /// <summary>
        /// Holds instrument procedure.
        /// </summary>
        private readonly IInstrumentProcedure _procedure;

        /// <summary>
        /// For timing timeout events.
        /// </summary>
        private System.Timers.Timer _timeOut;

        /// <summary>
        /// Initializes a new instance of the InstrumentProcedureExecutor class.
        /// </summary>
        /// <param name="procedure">Instrument procedure.</param>
        public InstrumentProcedureExecutor(IInstrumentProcedure procedure)
            : base(procedure.Procedure)
        {
            _procedure = procedure;
            // AutoReset is true, but TimeOut_Elapsed stops the timer at its first tick, so it
            // fires once per start.
            _timeOut = new System.Timers.Timer() { AutoReset = true };
            _timeOut.Elapsed += this.TimeOut_Elapsed;
        }

        /// <summary>
        /// Asynchronously gets data. If invoked in synchronous manner, this method will block.
        /// </summary>
        /// <param name="engine">Execution engine instance to get data.</param>
        /// <returns>Reply data.</returns>
        public override async Task<InstrumentQueryReply> GetData(IExecutionEngine engine)
        {
            // A fresh event and an empty reply are set for each call, so an earlier run's reply is
            // never returned. The communication error handler is attached as well, so a lost link
            // also releases the wait.
            Are = new AutoResetEvent(false);
            Reply = null;
            engine.InstrumentProcedure += this._engine_InstrumentProcedure;
            engine.NewResponse += this.Engine_NewResponse;
            engine.CommunicationError += this.Engine_CommunicationError;

            // The procedure object itself is passed in, not a bare enum, so its parameters reach
            // the engine.
            if (engine.ExecuteInstrumentProcedure(_procedure))
            {
                // Start a timer in case we do not hear back from instrument.
                StartTimer(TimeSpan.FromSeconds(10));

                // Although this "Are.WaitOne()" is not async, the Task wrapper here allows 
                // it to be run without blocking. Previously if this simple method was run from
                // a View, the thread would be blocked until an asynchronous reply was received or timed
                // out (see TimeOut_Elapsed). If the View events triggered this Task, the await keyword simply
                // allows the UI thread to remain responsive while waiting asynchronously.
                await Task.Factory.StartNew(() => Are.WaitOne());
            }

            // This is reached after a signal from a completion, a failure, a communication error
            // or the timeout. Reply may still be null if Started was never reported.
            engine.InstrumentProcedure -= this._engine_InstrumentProcedure;
            engine.NewResponse -= Engine_NewResponse;
            engine.CommunicationError -= this.Engine_CommunicationError;

            return Reply;
        }

        /// <summary>
        /// Start timer.
        /// </summary>
        /// <param name="responseTimeout">Response timeout.</param>
        protected void StartTimer(TimeSpan responseTimeout)
        {
            // TotalMilliseconds converts the timeout for the timer. For example, 10 seconds
            // becomes 10000 ms.
            _timeOut.Interval = responseTimeout.TotalMilliseconds;
            _timeOut.Start();
        }

        /// <summary>
        /// Stop timer.
        /// </summary>
        protected void StopTimer()
        {
            // Stop is called only while the timer is running, so calling this more than once is
            // harmless.
            if (_timeOut.Enabled)
            {
                _timeOut.Stop();
            }
        }

        /// <summary>
        /// Time out elapse event handler.
        /// </summary>
        /// <param name="sender">Sender event.</param>
        /// <param name="e">Event arguments.</param>
        protected void TimeOut_Elapsed(object sender, ElapsedEventArgs e)
        {
            // The timer is stopped before handling so no second tick reaches a waiter that has
            // already been released.
            _timeOut.Stop();
            HandleTimeout();
        }

        /// <summary>
        /// Handle execution time out.
        /// </summary>
        protected virtual void HandleTimeout()
        {
            // On timeout the waiter is released without setting Reply, so the caller may receive a
            // null Reply or one with Success still unset. Derived classes can override this to add
            // reporting.
            Are.Set();
        }

        /// <summary>
        /// Process incoming instrument response.
        /// </summary>
        /// <param name="sender">Sender event.</param>
        /// <param name="e">Engine argument.</param>
        protected override void Engine_NewResponse(object sender, ResponseEventArgs e)
        {
            // No X-Mitment. Just stop the timer.
            // NOTE: This is especially important for ReadPlateProcedure where a timeout may occur and set Are,
            // but then later indicate success without producing data. If the timer hasn't been disabled by then,
            // the timeout will occur, signal Are (already signaled), resulting in some strange behavior up the stack,
            // such as a failure to read temperature.
            StopTimer();
        }

        /// <summary>
        /// Process event when an error happened.
        /// </summary>
        /// <param name="sender">Sender event.</param>
        /// <param name="e">Engine argument.</param>
        protected override void _engine_InstrumentProcedure(object sender, InstrumentProcedureEventArgs e)
        {
            // Only events for this executor's own procedure kind are handled, so other procedures
            // running on the engine are ignored.
            if (e.Procedure == _procedure.Procedure)
            {
                switch (e.Status)
                {
                    case InstrumentProcedureStatus.Started:
                        // Reply exists only after Started, and the two cases below depend on it.
                        Reply = new InstrumentQueryReply();
                        break;
                    case InstrumentProcedureStatus.CompletedSuccessfully:
                        Reply.Success = true;
                        // This releases the waiter at once, unlike the temperature query, which
                        // also waits for data.
                        Are.Set();
                        break;
                    case InstrumentProcedureStatus.Failed:
                        Reply.Success = false;
                        Reply.Messages = e.Messages;
                        Are.Set();
                        break;
                }
            }
        }

        /// <summary>
        /// Process event when a communication error happened.
        /// </summary>
        /// <param name="sender">Sender event.</param>
        /// <param name="e">Event argument.</param>
        private void Engine_CommunicationError(object sender, CommunicationMessageEventArgs e)
        {
            // Any communication error should release this asynchronous query from waiting.
            this.Are.Set();
        }
    }
}
