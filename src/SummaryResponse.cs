/*
 * Pairs replicate summaries with per-step summaries. The parameterless constructor starts both as
 * empty lists, while the other constructor stores the caller's lists as given, even null.
 */
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    public class SummaryResponse
    {
        public SummaryResponse()
            : this(new List<SummaryItem>(), new List<StepSummary>())
        {
            
        }

        public SummaryResponse(IList<SummaryItem> replicates, IList<StepSummary> steps )
        {
            Replicates = replicates;
            Steps = steps;
        }

        public IList<SummaryItem> Replicates { get; private set; }
        public IList<StepSummary> Steps { get; private set; }
    }
}
