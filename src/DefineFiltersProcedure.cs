using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Define filter procedure.
    /// </summary>
    public class DefineFiltersProcedure : IInstrumentProcedure
    {
        /// <summary>
        /// Added filters.
        /// </summary>
        private List<FilterDefinition> _add = new List<FilterDefinition>();

        /// <summary>
        /// Deleted filters.
        /// </summary>
        private List<FilterDefinition> _delete = new List<FilterDefinition>();

        /// <summary>
        /// Initializes a new instance of the DefineFiltersProcedure class.
        /// </summary>
        public DefineFiltersProcedure()
        {
            // The add and delete lists start empty, so GetFilters on a new instance returns an
            // empty sequence.
            Procedure = InstrumentAsyncProcedures.DefineFilters;
        }

        /// <summary>
        /// Gets instrument procedure.
        /// </summary>
        public InstrumentAsyncProcedures Procedure { get; private set; }

        /// <summary>
        /// Gets added filters.
        /// </summary>
        public IEnumerable<FilterDefinition> Added
        {
            // This returns the live backing list, not a copy, so a caller holding it sees later
            // AddFilter calls.
            get { return _add; }
        }

        /// <summary>
        /// Gets deleted filters.
        /// </summary>
        public IEnumerable<FilterDefinition> Deleted
        {
            get { return _delete; }
        }

        /// <summary>
        /// Add a filter.
        /// </summary>
        /// <param name="filterPosition">Filter position.</param>
        /// <param name="wavelength">Wave length.</param>
        /// <param name="bandwidth">Band width.</param>
        /// <param name="description">Filter description.</param>
        /// <param name="timeStamp">Time stamp.</param>
        /// <param name="containerType">Filter container type.</param>
        public void AddFilter(uint filterPosition, uint wavelength, uint bandwidth, string description, DateTime timeStamp, FilterContainerType containerType)
        {
            // Duplicate positions are not checked, so adding the same position twice yields two
            // entries.
            _add.Add(new FilterDefinition() { FilterPosition = filterPosition, Wavelength = wavelength, Bandwidth = bandwidth, Description = description, TimeStamp = timeStamp, FilterContainerType = containerType });
        }

        /// <summary>
        /// Delete a filter.
        /// </summary>
        /// <param name="filterPosition">Filter position.</param>
        /// <param name="bandwidth">Band width.</param>
        /// <param name="description">Description.</param>
        /// <param name="timeStamp">Time stamp.</param>
        /// <param name="containerType">Container type.</param>
        /// <remarks>Bandwidth, description and time stamp are dummy values</remarks>
        public void DeleteFilter(uint filterPosition, uint bandwidth, string description, DateTime timeStamp, FilterContainerType containerType)
        {
            // Wavelength is always forced to 0 for deletions. Only the position and container type
            // identify the filter, and the remaining arguments just fill out the record.
            _delete.Add(new FilterDefinition() { FilterPosition = filterPosition, Wavelength = 0, Bandwidth = bandwidth, Description = description, TimeStamp = timeStamp, FilterContainerType = containerType });
        }

        /// <summary>
        /// Get filters.
        /// </summary>
        /// <returns>List of filter definitions.</returns>
        public IEnumerable<FilterDefinition> GetFilters()
        {
            // Deletions are placed before additions, so a consumer processing in order frees a
            // position before it is redefined. For example, deleting position 3 and adding a new
            // filter at 3 yields [delete 3, add 3].
            List<FilterDefinition> retVal = new List<FilterDefinition>(_delete);
            retVal.AddRange(_add);
            return retVal;
        }
    }
}
