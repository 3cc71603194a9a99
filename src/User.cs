using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain {

  /// <summary>
  /// The user's Name and DisplayName both return DomainName, so there is no separate stored name.
  /// </summary>
  public class User : Entity, IExtendedEntity<User> {

    /// <summary>
    /// This is the well-known Windows SID of the built-in Administrators group.
    /// </summary>
    private const string BuiltInAdministratorsSid = "S-1-5-32-544";

    public string Name
    {
      get { return DisplayName; }
    }

    /// <summary>
    /// SecureKey and PublicKey are extracted and diffed like the other fields. ImportedKeys and
    /// IsGroupCreated are not included.
    /// </summary>
    public IList<IProperty> Extract ()
    {
      return new List<IProperty>
      {
        Property.Create("Sid", Sid),
        Property.Create("DomainName", DomainName),
        Property.Create("FullName", FullName),
        Property.Create("UserType", UserType),
        Property.Create("IsActive", IsActive),
        Property.Create("Info", Info),
        Property.Create("SecureKey", SecureKey),
        Property.Create("PublicKey", PublicKey),
        Property.Create("UserGroups", UserGroups, false)
      };
    }

    public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
    {
      if ((other != null) && (!(other is User)))
      {
        throw new ArgumentException(string.Format(
          "Parameter type {0} is not supported, {1} required.",
          other.GetType().Name, typeof(User).Name), "other");
      }

      return EntityDiff(other as User);
    }

    public IList<IDiffProperty> EntityDiff(User other)
    {
        var props = new RejectNullList();

        if (other != null)
        {
            props.Add(DiffProperty.Create("Id", Id, other.Id));
            props.Add(DiffProperty.Create("Sid", Sid, other.Sid));
            props.Add(DiffProperty.Create("DomainName", DomainName, other.DomainName));
            props.Add(DiffProperty.Create("FullName", FullName, other.FullName));
            props.Add(DiffProperty.Create("UserType", UserType, other.UserType));
            props.Add(DiffProperty.Create("IsActive", IsActive, other.IsActive));
            props.Add(DiffProperty.Create("Info", Info, other.Info));
            props.Add(DiffProperty.Create("SecureKey", SecureKey, other.SecureKey));
            props.Add(DiffProperty.Create("PublicKey", PublicKey, other.PublicKey));
            props.Add(DiffProperty.Create("UserGroups", UserGroups, other.UserGroups, false));
        }

        return props;
    }

    public User()
    {
      // UserGroups starts empty. ImportedKeys is not initialized and stays null until it is set.
      UserGroups = new List<UserGroup>();
    }

    public bool DeleteAllowed
    {
      get
      {
        // The comparison is ordinal and case-sensitive. Only a Sid exactly equal to the constant
        // blocks deletion, and a null Sid allows it.
        return Sid != BuiltInAdministratorsSid;
      }
    }

    /// <summary>
    /// Gets or sets the assigned user groups.
    /// </summary>
    public virtual List<UserGroup> UserGroups { get; set; }

    /// <summary>
    /// Gets or set the domain name.
    /// </summary> 
    public string DomainName { get; set; }

    /// <summary>
    /// Gets or sets the full name.
    /// </summary>
    public string FullName { get; set; }

    /// <summary>
    /// Gets or sets the SID.
    /// </summary>
    public string Sid { get; set; }

    /// <summary>
    /// Gets or sets the user type.
    /// </summary>
    public UserType UserType { get; set; }

    /// <summary>
    /// Gets or sets additional info.
    /// </summary>
    public string Info { get; set; }

    /// <summary>
    /// Gets or sets if this user is active.
    /// </summary>
    public bool IsActive { get; set; }

    /// <summary>
    /// Gets or sets if users group was created.
    /// </summary>
    public bool IsGroupCreated { get; set; }

    /// <summary>
    /// Gets the user display name.
    /// </summary>
    public string DisplayName
    {
      get { return DomainName; }
    }

    /// <summary>
    /// Gets or sets the secure key.
    /// </summary>
    public byte[] SecureKey { get; set; }

    /// <summary>
    /// Gets or sets the public key.
    /// </summary>
    public String PublicKey { get; set; }

    /// <summary>
    /// Gets or sets the imported user keys.
    /// </summary>
    public List<ImportedUserKey> ImportedKeys { get; set; }
  }
}
