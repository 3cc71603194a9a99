using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Protocol interface. This is the only place where steps are truely sorted.
    /// Main responsibility is reordering of the steps.
    /// All parents are null.
    /// </summary>
    public interface IProtocol
    {
        /// <summary>
        /// Order in this list is the step order; parents are null, as the remarks above state.
        /// </summary>
        IList<IProtocolStep> ProtocolSteps { get; set; }
    }
}
