using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Brimerel.MIP.Platform.Domain.FileSerialization;
using Brimerel.MIP.Platform.Domain.Security;

namespace Brimerel.MIP.Platform.Domain {

  /// <summary>
  /// Run session. Besides its mapped properties, it holds transient state (loaded path, read-only
  /// and error flags, CRC32) and containers for audit trail entries and signatures, which are
  /// reached only through the methods below.
  /// </summary>
  public class Session : Entity, IExtendedEntity<Session>{
    private string _loadedFilePath = string.Empty;
    private bool _errorOrWarningDuringExecution = false;
    private bool _isReadOnly = false;
    private uint _crc32 = 0x00000000;
    /// <summary>
    /// Both containers start non-null, but their setters accept any value, including null.
    /// </summary>
    private PersistenceContainer<AuditTrailSession> _auditTrailSessions = new PersistenceContainer<AuditTrailSession>();
    private PersistenceContainer<SessionSignature> _signatureContainer = new PersistenceContainer<SessionSignature>();

    public Session()
    {
      ExecutionLogs = new List<ExecutionLog>();
      Results = new List<Result>();
    }

    /// <summary>
    /// Gets or sets the assigned plate layout for this session (consumable model).
    /// </summary>
    public virtual PlateLayout PlateLayout { get; set; }

    /// <summary>
    /// Gets or sets the assigned protocol for this session.
    /// </summary>
    public virtual Protocol Protocol { get; set; }

    /// <summary>
    /// Gets or sets the assigned instrument for this session.
    /// </summary>
    public virtual Instrument Instrument { get; set; }

    /// <summary>
    /// Gets or sets the user that owns this session.
    /// </summary>
    public virtual User User { get; set; }

    /// <summary>
    /// Gets or sets the user that executed this session.
    /// </summary>
    public virtual User ExecutedBy { get; set; }

    /// <summary>
    /// Gets or sets a name of the session.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets the name with the file extension removed, if present.
    /// </summary>
    public string NameWithoutExtension {
        get {
            // The check is case-sensitive, so "run.SKAX" is returned unchanged.
            if (string.IsNullOrWhiteSpace(Name) || !Name.EndsWith(PlatformCommonConst.SESSION_EXTENSION))
            {
                return Name;
            }

            // Path.GetFileNameWithoutExtension also drops any directory part: "plates\run1.skax"
            // becomes "run1".
            return Path.GetFileNameWithoutExtension(Name);
        }
    }

    /// <summary>
    /// Gets or sets a description. 
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Gets or sets the execution state.
    /// </summary>
    public SessionState State { get; set; }

    /// <summary>
    /// Gets or sets the execution start time.
    /// </summary>
    public DateTime? ExecutionStart { get; set; }

    /// <summary>
    /// Gets or sets the execution end time.
    /// </summary>
    public DateTime? ExecutionEnd { get; set; }

    /// <summary>
    /// Gets or sets the creation time.
    /// </summary>
    public DateTime CreationTime { get; set; }

    /// <summary>
    /// Gets if session was executed or is executing.
    /// </summary>
    public bool IsExecutingOrExecuted {
      get {
        return (this.IsExecuting || this.IsExecuted);
      }
    }

    /// <summary>
    /// Gets if a session is currently executing.
    /// </summary>
    public bool IsExecuting {
      get {
        // Executing means started but not yet ended. A session with an end time counts as executed
        // even if it has no start time.
        return (this.ExecutionStart.HasValue && !this.ExecutionEnd.HasValue);
      }
    }

    /// <summary>
    /// Gets if a session has been executed.
    /// </summary>
    public bool IsExecuted {
      get {
        return (this.ExecutionEnd.HasValue);
      }
    }

    /// <summary>
    /// Gets if a session has been aborted.
    /// </summary>
    public bool IsAborted {
      get {
        // State is a flag set, so Aborted can be present together with other flags such as the
        // signed flags.
        return ((State & SessionState.Aborted) == SessionState.Aborted);
      }
    }

    /// <summary>
    /// Gets or sets the xml data string. Besides the experiment parameter data the string also includes instrument acquisition data.
    /// </summary>
    public string XmlData { get; set; }

    /// <summary>
    /// Gets or sets if the session has been locked.
    /// </summary>
    public bool IsLocked { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether a serializable entity has been changed.
    /// </summary>
    [System.Runtime.Serialization.IgnoreDataMember]
    public bool IsDirty { get; set; }

    /// <summary>
    /// Gets or sets the results of this session.
    /// </summary>
    public virtual List<Result> Results { get; set; }

    /// <summary>
    /// Gets or sets the execution logs of this session.
    /// </summary>
    public virtual List<ExecutionLog> ExecutionLogs { get; set; }

    /// <summary>
    /// Gets a value indicating whether this is a verification session from the session list page (NOT verification of a session within a session file).
    /// </summary>
    public bool Verification { get; set; }

    /// <summary>
    /// Gets or sets the versioning information.
    /// </summary>
    public string Version { get; set; }

    /// <summary>
    /// Flags the session to have error or warning during execution.
    /// </summary>
    /// <param name="flag">The flag.</param>
    public void SetExecutionErrorOrWarningFlag(bool flag) {
      _errorOrWarningDuringExecution = flag;
    }

    /// <summary>
    /// Gets the execution error or warning flag.
    /// </summary>
    /// <returns>True if the session has error or warning during execution.</returns>
    public bool GetExecutionErrorOrWarningFlag() {
      return _errorOrWarningDuringExecution;
    }

    /// <summary>
    /// Sets the loaded file path.
    /// </summary>
    /// <param name="path">The path.</param>
    public void SetLoadedPath(string path)
    {
      _loadedFilePath = path;
    }

    /// <summary>
    /// Gets the loaded file path if session is loaded from a file.
    /// </summary>
    /// <returns></returns>
    public string GetLoadedPath() {
      return _loadedFilePath;
    }

    /// <summary>
    /// Sets the read only flag.
    /// </summary>
    /// <param name="flag">The flag.</param>
    public void SetReadOnlyFlag(bool flag) {
      _isReadOnly = flag;
    }

    /// <summary>
    /// Gets the read only flag.
    /// </summary>
    /// <returns></returns>
    public bool GetReadOnlyFlag() {
      return _isReadOnly;
    }

    /// <summary>
    /// Gets the Crc32 information.
    /// </summary>
    /// <returns></returns>
    public uint GetCrc32() {
      return _crc32;
    }

    /// <summary>
    /// Sets the Crc32 information.
    /// </summary>
    /// <param name="crc32">The crc32.</param>
    public void SetCrc32(uint crc32) {
      _crc32 = crc32;
    }

    /// <summary>
    /// Check if session has any audit trails.
    /// </summary>
    /// <returns></returns>
    public bool HasAuditTrails()
    {
      // The null check is needed because SetAuditTrail can replace the container with null.
      return _auditTrailSessions != null && _auditTrailSessions.ItemList.Any();
    }

    /// <summary>
    /// Add audit trails to session.
    /// </summary>
    /// <param name="auditTrailSession">The audit trail entry to add.</param>
    /// <returns></returns>
    public bool AddAuditTrailSession(AuditTrailSession auditTrailSession)
    {
      // The back-reference is cleared before storing so that the entry does not refer back to this
      // session while it sits in the container. GetAuditTrailSessions restores it.
      auditTrailSession.Session = null; //clear recursive ref to containing session
      _auditTrailSessions.ItemList.Add(auditTrailSession);
      return true;
    }

    /// <summary>
    /// Add a range of AuditTrailSessions.
    /// </summary>
    /// <param name="auditTrailSessions"></param>
    public void AddRange(IEnumerable<AuditTrailSession> auditTrailSessions)
    {
      // Each entry is passed to AddAuditTrailSession, so every entry also has its back-reference
      // cleared.
      foreach (var auditTrailSession in auditTrailSessions)
      {
        AddAuditTrailSession(auditTrailSession);  // also clears recursive container
      }
    }

    /// <summary>
    /// Gets session audit trails.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<AuditTrailSession> GetAuditTrailSessions()
    {
      var auditTrailSessions = new List<AuditTrailSession>();

      // ToList takes a snapshot before sorting by Date. The stored order does not change; only the
      // returned list is in date order.
      foreach (var auditTrailSession in _auditTrailSessions.ItemList.ToList().OrderBy(o => o.Date))
      {
        // The stored entries themselves are modified: their Session is set back to this object and
        // Verified is recomputed on every call.
        auditTrailSession.Session = this;   // reset recursive container
        auditTrailSession.Verified = CryptoProvider.ValidateSignedData(auditTrailSession.DataDump);
        auditTrailSessions.Add(auditTrailSession);
      }
      return auditTrailSessions;
    }

    /// <summary>
    /// Sets the session's audit trail.
    /// </summary>
    /// <param name="container"></param>
    public void SetAuditTrail(PersistenceContainer<AuditTrailSession> container)
    {
      this._auditTrailSessions = container;
    }

    /// <summary>
    /// Gets the session's audit trail.
    /// </summary>
    /// <returns></returns>
    public PersistenceContainer<AuditTrailSession> GetAuditTrail()
    {
      return this._auditTrailSessions;
    }

    /// <summary>
    /// Check if session has signature.
    /// </summary>
    /// <returns></returns>
    public bool HasSignatures()
    {
      // The null check is needed because SetSignatureContainer can replace the container with
      // null.
      return _signatureContainer != null && _signatureContainer.ItemList.Any();
    }

    /// <summary>
    /// Gets session signatures.
    /// </summary>
    /// <returns></returns>
    public IEnumerable<SessionSignature> GetSignatures()
    {
      var sessionSignatures = new List<SessionSignature>();

      foreach (var signature in _signatureContainer.ItemList.ToList().OrderBy(o => o.Date))
      {
        // Verified is recomputed from DataDump on every call and written into the stored signature
        // objects.
        signature.Verified = CryptoProvider.ValidateSignedData(signature.DataDump);
        sessionSignatures.Add(signature);
      }
      return sessionSignatures;
    }

    /// <summary>
    /// Adds a signature to the session and marks the session as signed.
    /// </summary>
    /// <returns></returns>
    public bool AddSignature(SessionSignature signature)
    {
      _signatureContainer.ItemList.Add(signature);

      // The flag is chosen from whether ExecutionEnd is set when the signature is added. A
      // signature added before the run ends sets BeforeRunSigned, even if it is read later.
      if(IsExecuted)
      {
        // The |= operator keeps existing flags, so a session signed both before and after the run
        // carries both flags.
        State |= SessionState.AfterRunSigned;
      }
      else
      {
        State |= SessionState.BeforeRunSigned;
      }

      return true;
    }

    /// <summary>
    /// Gets the session's signature container.
    /// </summary>
    /// <returns></returns>
    public PersistenceContainer<SessionSignature> GetSignatureContainer()
    {
      return this._signatureContainer;
    }

    /// <summary>
    /// Sets the session's signature container.
    /// </summary>
    /// <param name="container"></param>
    public void SetSignatureContainer(PersistenceContainer<SessionSignature> container)
    {
      this._signatureContainer = container;
    }

    /// <summary>
    /// Extracts the properties of this session entity.
    /// </summary>
    /// <returns></returns>
    public IList<IProperty> Extract()
    {
      // Id, Name, XmlData, IsLocked and the results are not extracted. Id, Name and XmlData appear
      // only in EntityDiff.
      return new List<IProperty>
      {
        Property.Create("Description", Description),
        Property.Create("State", State),
        Property.Create("CreationTime", CreationTime),
        Property.Create("ExecutionStart", ExecutionStart),
        Property.Create("ExecutionEnd", ExecutionEnd),
        Property.Create("User", User, false),
        Property.Create("ExecutedBy", ExecutedBy, false),
        Property.Create("PlateLayout", PlateLayout, true),
        Property.Create("Protocol", Protocol, true),
        Property.Create("Instrument", Instrument, true),
        Property.Create("Verification", Verification),
        Property.Create("Version", Version)
      };
    }

    /// <summary>
    /// A null other is allowed and gives a diff against nothing. Any object that is not a Session
    /// is rejected.
    /// </summary>
    public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
    {
      if ((other != null) && (!(other is Session)))
      {
        throw new ArgumentException(string.Format(
          "Parameter type {0} is not supported, {1} required.",
          other.GetType().Name, typeof(Session).Name), "other");
      }

      return EntityDiff(other as Session);
    }

    public IList<IDiffProperty> EntityDiff(Session other)
    {
      var props = new RejectNullList();

      if (other != null)
      {
        props.Add(DiffProperty.Create("Id", Id, other.Id));
        props.Add(DiffProperty.Create("Name", Name, other.Name));
        props.Add(DiffProperty.Create("Description", Description, other.Description));
        props.Add(DiffProperty.Create("State", State, other.State));
        props.Add(DiffProperty.Create("CreationTime", CreationTime, other.CreationTime));
        props.Add(DiffProperty.Create("ExecutionStart", ExecutionStart, other.ExecutionStart));
        props.Add(DiffProperty.Create("ExecutionEnd", ExecutionEnd, other.ExecutionEnd));
        props.Add(DiffProperty.Create("User", User, other.User, false));
        props.Add(DiffProperty.Create("ExecutedBy", ExecutedBy, other.ExecutedBy, false));
        props.Add(DiffProperty.Create("PlateLayout", PlateLayout, other.PlateLayout, true));
        props.Add(DiffProperty.Create("Protocol", Protocol, other.Protocol, true));
        props.Add(DiffProperty.Create("Instrument", Instrument, other.Instrument, true));
        props.Add(DiffProperty.Create("Verification", Verification, other.Verification));
        props.Add(DiffProperty.Create("Version", Version, other.Version));

        // XmlData is compared only when both sides have it. If either side is null, no XmlData
        // entry is produced at all.
        if (XmlData != null && other.XmlData != null)
        {
          //remove any sequences consisting of one or more white spaces in a row (\s matches any white space characters)
          var sessionData = Regex.Replace(XmlData, @"\s+", "");
          // Because whitespace is stripped, "<a> 1 </a>" and "<a>1</a>" compare equal. A change
          // that only affects whitespace inside text values is not reported.
          var otherData = Regex.Replace(other.XmlData, @"\s+", "");
          props.Add(DiffProperty.Create("XmlData", sessionData, otherData));
        }
      }
      else
      {
        // With no other copy, only the three referenced entities are diffed, each against null.
        props.Add(DiffProperty.Create("PlateLayout", PlateLayout, null, true));
        props.Add(DiffProperty.Create("Protocol", Protocol, null, true));
        props.Add(DiffProperty.Create("Instrument", Instrument, null, true));
      }

      return props;
    }
  }
}
