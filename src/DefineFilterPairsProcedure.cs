using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Defined filter pairs procedure.
    /// </summary>
    public class DefineFilterPairsProcedure : IInstrumentProcedure
    {
        /// <summary>
        /// Added filter pairs.
        /// </summary>
        private List<FilterPairDefinition> _add = new List<FilterPairDefinition>();

        /// <summary>
        /// Deleted filter pairs.
        /// </summary>
        private List<FilterPairDefinition> _delete = new List<FilterPairDefinition>();

        /// <summary>
        /// Filter pairs whose scaling factor changed.
        /// </summary>
        private List<FilterPairDefinition> _scalingFactorChanged = new List<FilterPairDefinition>();

        /// <summary>
        /// Initializes a new instance of the DefineFilterPairsProcedure class.
        /// </summary>
        public DefineFilterPairsProcedure()
        {
            // All three lists start empty. Note that scaling factor changes are kept apart and are
            // left out of GetFiltersPairs.
            Procedure = InstrumentAsyncProcedures.DefineFilterPairs;
        }

        /// <summary>
        /// Gets instrument procedure.
        /// </summary>
        public InstrumentAsyncProcedures Procedure { get; private set; }

        /// <summary>
        /// Gets added filter pairs.
        /// </summary>
        public IEnumerable<FilterPairDefinition> Added
        {
            // This returns the live backing list, not a copy.
            get { return _add; }
        }

        /// <summary>
        /// Gets deleted filter pairs.
        /// </summary>
        public IEnumerable<FilterPairDefinition> Deleted
        {
            get { return _delete; }
        }

        /// <summary>
        /// Gets filter pairs whose scaling factor changed.
        /// </summary>
        public IEnumerable<FilterPairDefinition> ScalingFactorChanged
        {
            get { return _scalingFactorChanged; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether filter should be validated.
        /// </summary>
        public bool SkipFilterValidation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether procedure should be sent to instrument.
        /// </summary>
        public bool UpdateToInstrument { get; set; }

        /// <summary>
        /// Add a filter.
        /// </summary>
        /// <param name="exPosition">EX position.</param>
        /// <param name="exWavelength">EX wave length.</param>
        /// <param name="emPosition">EM position.</param>
        /// <param name="emWavelength">EM wave length.</param>
        /// <param name="scalingFactorNormal">Normal scaling factor.</param>
        /// <param name="scalingFactorSmall">Small scaling factor.</param>
        /// <param name="timeStamp">Filter time stamp.</param>
        public void AddFilterPair(uint exPosition, uint exWavelength, uint emPosition, uint emWavelength, decimal scalingFactorNormal, decimal scalingFactorSmall, DateTime timeStamp)
        {
            // All fields are stored as given, and duplicate EX/EM pairs are not rejected.
            _add.Add(new FilterPairDefinition() { ExPosition = exPosition, ExWavelength = exWavelength, EmPosition = emPosition, EmWavelength = emWavelength, ScalingFactorNormal = scalingFactorNormal, ScalingFactorSmall = scalingFactorSmall, TimeStamp = timeStamp });
        }

        /// <summary>
        /// Change filter pair scaling factors.
        /// </summary>
        /// <param name="exPosition">EX position.</param>
        /// <param name="emPosition">EM position.</param>
        /// <param name="scalingFactorNormal">Normal scaling factor.</param>
        /// <param name="scalingFactorSmall">Small scaling factor.</param>
        /// <param name="timeStamp">Filter time stamp.</param>
        public void ChangeFilterPairScalingFactors(uint exPosition, uint emPosition, decimal scalingFactorNormal, decimal scalingFactorSmall, DateTime timeStamp)
        {
            // Only the positions, factors and time stamp are set here, so ExWavelength and
            // EmWavelength stay 0 on these entries. The pair is identified by its EX and EM
            // positions alone.
            _scalingFactorChanged.Add(new FilterPairDefinition() { ExPosition = exPosition, EmPosition = emPosition, ScalingFactorNormal = scalingFactorNormal, ScalingFactorSmall = scalingFactorSmall, TimeStamp = timeStamp });
        }

        /// <summary>
        /// Delete filter.
        /// </summary>
        /// <param name="exPosition">EX position.</param>
        /// <param name="exWavelength">EX wave length.</param>
        /// <param name="emPosition">EM position.</param>
        /// <param name="emWavelength">EM wave length.</param>
        /// <param name="scalingFactorNormal">Normal scaling factor.</param>
        /// <param name="scalingFactorSmall">Small scaling factor.</param>
        /// <param name="timeStamp">Filter time stamp.</param>
        /// <remarks>Scaling factors and time stamp are dummy values</remarks>
        public void DeleteFilter(uint exPosition, uint exWavelength, uint emPosition, uint emWavelength, decimal scalingFactorNormal, decimal scalingFactorSmall, DateTime timeStamp)
        {
            // Unlike a filter delete, the wavelengths are kept here. The scaling factors and time
            // stamp are filler values.
            _delete.Add(new FilterPairDefinition() { ExPosition = exPosition, ExWavelength = exWavelength, EmPosition = emPosition, EmWavelength = emWavelength, ScalingFactorNormal = scalingFactorNormal, ScalingFactorSmall = scalingFactorSmall, TimeStamp = timeStamp });
        }

        /// <summary>
        /// Get filters.
        /// </summary>
        /// <returns>List of filter pairs.</returns>
        public IEnumerable<FilterPairDefinition> GetFiltersPairs()
        {
            // Deletions come before additions so that a redefined pair is removed before it is
            // re-added. The scaling factor changes are not part of this result and must be read
            // from ScalingFactorChanged.
            List<FilterPairDefinition> retVal = new List<FilterPairDefinition>(_delete);
            retVal.AddRange(_add);
            return retVal;
        }
    }
}
