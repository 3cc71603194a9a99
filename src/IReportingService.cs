using System;
using System.Collections.Generic;
using Brimerel.MIP.Common.Modularity;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Use case scenario:
    /// 1. GetImportItems : Gets all session info from given files inside a root directory.
    /// 2. ImportSessionsFromItems : Import sessions from given import item list.
    /// 3. GetSettings : Gets all IReportingSettings, which contains deafult setting values read from UI settings file.
    /// 4. ExportSessions : Takes the session list and given IReportingSettings and export all sessions and logs.
    /// 5. Implement a PDF viewer service. It will toggle screen after exporting the report.
    /// </summary>
    public interface IReportingService : IApplicationService, IDisposable
    {
        /// <summary>
        /// Gets the import item list from the SkanIt export data
        /// </summary>
        /// <param name="path">Root path that contains the export data</param>
        /// <returns>Import items</returns>
        IEnumerable<ImportItem> GetImportItemsFromExportData(String path, ImportFileType importType = ImportFileType.SkanItImportFile);

        /// <summary>
        /// Imports the session from given list of import item for a given user.
        /// </summary>
        /// <param name="user">Current user</param>
        /// <param name="filesPath">Path contains all export data files</param>
        /// <param name="importItems">List of import items</param>
        /// <param name="importType">Name of the import file</param>
        /// <param name="message">Message will add since import process may escluded</param>
        /// <returns>Imported sessions</returns>
        /// <exception cref="ArgumentNullException">If user or import items are null</exception>
        IEnumerable<Session> Import(
            User user,
            String filesPath,
            IEnumerable<ImportItem> importItems,
            ImportFileType importType = ImportFileType.SkanItImportFile,
            String message = null);

        /// <summary>
        /// Create different steps for verification
        /// </summary>
        /// <param name="duration"></param>
        /// <returns></returns>
        Step CreateShakeStep(TimeSpan? duration);
        /// <summary>
        /// Loop step; all values are optional.
        /// </summary>
        Step CreateLoopStep(Boolean? shake, TimeSpan? duration, TimeSpan? interval);
        /// <summary>
        /// Measurement step of the given type.
        /// </summary>
        Step CreateMeasurementStep(Int32 measurementType);
        /// <summary>
        /// Result step of the given type.
        /// </summary>
        Step CreateResultStep(Int32 measurementType);
        /// <summary>
        /// Sets the measurement mode of the step.
        /// </summary>
        void SetMeasurementMode(Step step, Int32 mode);
        /// <summary>
        /// Adds a single wavelength.
        /// </summary>
        void AddWavelength(Step step, Int32 wavelength);
        /// <summary>
        /// Start of a wavelength range.
        /// </summary>
        void AddStartWavelength(Step step, Int32 wavelength);
        /// <summary>
        /// End of a wavelength range.
        /// </summary>
        void AddEndWavelength(Step step, Int32 wavelength);
        /// <summary>
        /// Step size of the range; the name says step, but the value is a wavelength step.
        /// </summary>
        void AddStep(Step step, Int32 wavelengthStep);
        /// <summary>
        /// Saves the session; false means it was not saved.
        /// </summary>
        Boolean SaveVerificationSession(Session session);
    }
}
