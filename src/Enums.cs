using System;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// instrumnet method check status enum
    /// </summary>
    public enum CheckStatus
    {
        /// <summary>
        /// Unknown is -1, so default(CheckStatus) is NotChecked and not Unknown.
        /// </summary>
        Unknown = -1,
        NotChecked = 0,
        Passed = 1,
        Failed = 2
    }

    /// <summary>
    /// Activity enum
    /// </summary>
    public enum Activity
    {
        /// <summary>
        /// The trailing comments describe the right each value grants. The order sets the stored
        /// numbers.
        /// </summary>
        ModifySessions,     // Users can create, edit (e.g. alter the plate layout and the protocol statements) or delete (move to the ‘Deleted’ folder in the Explorer) a measurement session in the non-DDE application.
        DeleteSessions,     // Users can delete (this is only possible if they can also modify) or undelete (anyone can move back to its original place any file deleted prior to that, automatically migrated to the ‘Deleted’ folder or its corresponding sub-folder(s)) measurement sessions
        ExecuteSessions,    // Users can execute measurement sessions on an instrument.
        ExportImportData,   // Users can use the export and import functionality to generate export data files or import their excel data templates via the programme.
        ModifySettings,     // Users can change instrument settings (e.g. filter names, set up new PMT settings, add new method, change adapter plate type settings, set calibration drive, adjust pipetting settings).
        UserAccounts,       // Users can create new accounts and modify existing (e.g. add new account types pre-defined by the administrator or other members of the administrators group) user accounts (except from the administrative account).
        SignData            // Users can sign a manager accessible measurement session (it will turn the status of the session from Created/Executed to Finished, preparing the file for manager approval). 

    }

    /// <summary>
    /// Application version enum
    /// </summary>
    public enum ApplicationVersion
    {
        NoAuthorization,
        Authorization,
        DDE
    }

    /// <summary>
    /// export command enum
    /// </summary>
    public enum ExportCommand
    {
        Excel,
        Pdf,
        Xml,
        Txt,
        PdfLayout,
        Preview,
        Print,
        PrintNow,
        AutoLoadingExcel
    }

    /// <summary>
    /// dispenser tip position
    /// </summary>
    public enum AscentDispenserTipPosition
    {
        /// <summary>
        /// Explicit values. Unknown is 3 and not the default, so
        /// default(AscentDispenserTipPosition) is Y.
        /// </summary>
        Y = 0,
        M = 1,
        X = 2,
        Unknown = 3
    }

    public enum CurveType
    {
        Standard,
    }

    #region Database Type and Version

    public enum DatabaseType
    {
        ResearchEdition,
        ResearchEditionWithLogin,
        DrugDiscoveryEdition
    }

    /// <summary>
    /// Brimerel database versions
    /// </summary>
    public enum DatabaseVersion
    {
        /// <summary>
        /// Database version is older than required database version.
        /// </summary>
        Older,

        /// <summary>
        /// Database version is compatible with required database version.
        /// </summary>
        Compatible,

        /// <summary>
        /// Database version is newer than required database version.
        /// </summary>
        Newer
    }

    #endregion

    #region Event Types
    /// <summary>
    /// The available changetype for the entity update event
    /// </summary>
    public enum ChangeType
    {
        None,
        Added,
        Changed,
        Deleted

    }

    /// <summary>
    /// The available reasons for the folder update event
    /// </summary>
    public enum FolderUpdateReason
    {
        NotDefined,
        SessionDelete,
        SessionMoved,
        FolderCreated,
        FolderRemoved
    }

    #endregion

    #region commands
    /// <summary>
    /// Execution command process abort type
    /// </summary>
    public enum AbortType
    {
        UserAbortedFromSkanIt,
        UserAbortedFromInstrument,
        SkanItAborted,
        InstrumentAborted
    }

    public enum CommandType
    {
        /// <summary>
        /// Values are explicit and contiguous up to 62. New commands should take new numbers and
        /// never reuse existing ones.
        /// </summary>
        PlateIn = 0,
        PlateOut = 1,
        Measure = 2,
        SetVolatileParameters = 3,
        SelectMeasurePoints = 4,
        DefinePlate = 5,
        SelectWavelengths = 6,
        Calibrate = 7,
        ErrorAcknowledge = 8,
        BandwithSelect = 9,
        Report = 10,
        ReadByte = 11,
        GetUserDefinedParameters = 12,
        SaveUserDefinedParameters = 13,
        SetPMTVoltage = 14,
        ScanningMeasurement = 15,
        Temperature = 16,
        DefineFilter = 17,
        Abort = 18,
        Time = 19,
        Version = 20,
        GetPlateTrayCode = 21,
        StatusReport = 22,
        Shake = 23,
        Wait = 24,
        Quit = 25,
        SetMeasureParameters = 26,
        InvalidateCuvetteBlanks = 27,
        QueryCuvetteBlank = 28,
        CuvetteBlank = 29,
        Dispense = 30,
        DispenseMeasure = 31,
        LuminoModuleCalibration = 32,
        LuminoModuleAlign = 33,
        InstrumentErrorLog = 34,
        SetNonVolatileParameters = 35,
        GasAtmosphere = 36,

        Prime = 37,
        Empty = 38,
        Wash = 39,
        CheckErrors = 40,
        PositionStepper = 41,

        // HS commands
        DoContinue = 42,
        /// <summary>
        /// From DoContinue at 42 onwards, the members mark the HS command group.
        /// </summary>
        GetDeviceIdentification = 43,
        GetStatus = 44,
        Initialize = 45,
        LockDevice = 46,
        Pause = 47,
        Reset = 48,
        UnlockDevice = 49,

        Delay = 50,
        GetParameters = 51,
        PrepareForInput = 52,
        PrepareForOutput = 53,
        SetParameters = 54,
        ExecuteMethod = 55,
        GetConfiguration = 56,
        SetConfiguration = 57,
        SetTemperature = 58,
        GetTemperature = 59,
        UploadMethod = 60,
        GetInstrumentReport = 61, 
        EmptyTubes = 62

    }

    public enum FilterSetType
    {
        FilterPair = 0,
        FilterTriplet = 1
    }

    public enum FilterContainerType
    {
        ExcitationContainer,
        EmissionContainer
    }

    public enum FilterContainerShape
    {
        Wheel,
        FilterSlide
    }

    #endregion

    public enum CheckFunctionDomain
    {
        Launch,
        GenerateNewSession,
        CloseSession,
        LoadSession,
        SignSession,
        PlateOut
    }

    public enum DispensingSpeedSelection
    {
        Low,
        MediumLow,
        Medium,
        MediumHigh,
        High
    }

    public enum DatabaseInstrumentType
    {
        Reader,
        MagneticParticleSeparator,
        Dispenser,
        qPCR
    }

    /// <summary>
    /// dispenser tip position
    /// </summary>
    public enum DispenserTipPosition
    {
        /// <summary>
        /// Unknown is 3, so default(DispenserTipPosition) is F1.
        /// </summary>
        F1 = 0,
        L1 = 1,
        L2 = 2,
        Unknown = 3
    }

    [Flags]
    public enum FilterTechnologyTypes
    {
        /// <summary>
        /// Bit flags: values combine. For example, Absorbance | Luminescence gives 17. New members
        /// need the next power of two, which is 64.
        /// </summary>
        None = 0,
        Absorbance = 1,
        FluorescenceIntensity = 2,
        FluorescencePolarization = 4,
        TimeResolvedFluorescence = 8,
        Luminescence = 16,
        Alpha = 32
    }

    /// <summary>
    /// Gets the audit trail record type.
    /// Do not change this enum order! It must be the same as database enum!!! (AuditTrailRecordTypeCode)
    /// </summary>
    public enum AuditTrailRecordType
    {
        /// <summary>
        /// Audit trail for login records
        /// </summary>
        Login = 0,

        /// <summary>
        /// Audit trail for create, change, and  delete session records
        /// </summary>
        Session = 1,

        /// <summary>
        /// Audit trail for automatically and manually entered signatures
        /// </summary>
        Signatures = 2,

        /// <summary>
        /// Audit trail for all settings related entities of the software
        /// </summary>
        Settings = 3,

        /// <summary>
        /// Audit trail for curve changes
        /// </summary>
        SavedCurve = 4,
    }

    /// <summary>
    /// All audit trail actions supported for each of the supported audit trail record types
    /// Do not change this enum order! It must be the same as database enum!!! (AuditTrailActionTypeCode)
    /// </summary>
    public enum AuditTrailActionType
    {
        /// <summary>
        /// An entity was created
        /// </summary>
        Created,

        /// <summary>
        /// An entity was exported
        /// </summary>
        Exported,

        /// <summary>
        /// An entity was imported
        /// </summary>
        Imported,

        /// <summary>
        /// An entity was changed
        /// </summary>
        Modified,

        /// <summary>
        /// A run was started
        /// </summary>
        RunStarted,

        /// <summary>
        /// A run was ended gracefully
        /// </summary>
        RunEnded,

        /// <summary>
        /// A run was aborted
        /// </summary>
        RunAborted,

        /// <summary>
        /// An entity was deleted
        /// </summary>
        Deleted,

        /// <summary>
        /// An entity was undeleted
        /// </summary>
        Undeleted,

        /// <summary>
        /// An entity was signed
        /// </summary>
        Signed,

        /// <summary>
        /// An entity was archived
        /// </summary>
        Archived,

        /// <summary>
        /// used when import session. distinguish the action below.
        /// </summary>
        Login,

        /// <summary>
        /// used when import session. only add comment to db.
        /// </summary>
        CommentOnly

    }

    /// <summary>
    /// The trailing comma is allowed, and it keeps later additions to one line. The implicit values
    /// depend on member order.
    /// </summary>
    public enum ExportReportType
    {
        MainHeader,
        SessionInfo,
        GeneralInfo,
        InstrumentInfo,
        Protocol,
        Log,
        Layout,
        Results,
        ResultStep,
        ResultsSummary,
        AuditTrail,
        SignatureInfo,
        LayoutPipettingPlan,
    }

    #region InstrumentStatusCheck Information

    public enum CheckStatusSignificance
    {
        NotSignificant,
        Significant
    }

    #endregion

    #region Cuvette Information

    public enum CuvetteBlankResultExplanation
    {
        NotUsed,
        ValidCuvetteFound,
        ValidCuvetteNotFound
    }

    #endregion
}
