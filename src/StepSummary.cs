/*
 * Groups the summary items produced for one step, identified by its Guid.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    public class StepSummary
    {
        public StepSummary(Guid stepId, IList<SummaryItem> items)
        {
            StepId = stepId;
            Items = items;
        }

        public Guid StepId { get; private set; }

        public IList<SummaryItem> Items { get; private set; }
    }
}
