using System;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Class Session Extension Methods
    /// </summary>
    public static class SessionExtensionMethods
    {
        /// <summary>
        /// Get well by specified id.
        /// </summary>
        /// <param name="session">ExecutionSession</param>
        /// <param name="id">id of well.</param>
        /// <returns>Well</returns>
        public static Well GetWell(this Session session, Guid id)
        {
            // Single throws when no well in the layout has this Id or more than one has.
            return session.PlateLayout.Plates.SelectMany(p => p.Wells).Single(w => w.Id == id);
        }

        /// <summary>
        /// Get protocol step by Id.
        /// </summary>
        /// <param name="session">ExecutionSession</param>
        /// <param name="id">step Id</param>
        /// <returns>ProtocolStep</returns>
        public static ProtocolStep GetProtocolStep(this Session session, Guid id)
        {
            // A result-step Id gives null here rather than an invalid cast.
            Step currentStep = session.Protocol.GetStep(id);
            if (currentStep != null && currentStep.IsResultStep())
            {
                return null;
            }

            // Also null when no step has this Id.
            return (ProtocolStep)currentStep;
        }

        /// <summary>
        /// Get result step by Id.
        /// </summary>
        /// <param name="session">ExecutionSession</param>
        /// <param name="id">step Id</param>
        /// <returns>ResultStep</returns>
        public static ResultStep GetResultStep(this Session session, Guid id)
        {
            Step currentStep = session.Protocol.GetStep(id);
            // A protocol-step Id gives null here rather than an invalid cast.
            if (currentStep != null && currentStep.Type.IsProtocolStepType())
            {
                return null;
            }

            return (ResultStep)currentStep;
        }
    }
}
