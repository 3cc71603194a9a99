using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class representing a procedure that will inform instrument what reports should
    /// be sent after pre execution check but before execution.
    /// </summary>
    public class GetReportsProcedure : IInstrumentProcedure
    {
        /// <summary>
        /// Initializes a new instance of the GetReportsProcedure class.
        /// </summary>
        /// <param name="reports">List of reports the user request.</param>
        public GetReportsProcedure(IList<ReportType> reports)
        {
            // The list reference is stored as given, not copied, so later changes by the caller
            // show up here. Procedure is fixed to Reports and cannot be changed after
            // construction.
            Reports = reports;
            Procedure = InstrumentAsyncProcedures.Reports;
        }

        /// <summary>
        /// Gets instrument procedure.
        /// </summary>
        public InstrumentAsyncProcedures Procedure { get; private set; }

        /// <summary>
        /// Gets or sets list of reports user wants.
        /// </summary>
        public IList<ReportType> Reports { get; set; }
    }
}
