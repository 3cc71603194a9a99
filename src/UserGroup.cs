using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Brimerel.MIP.Platform.Domain {

  /// <summary>
  /// Users and Privileges are diffed with the false flag, as in Extract. Name appears only in the
  /// diff.
  /// </summary>
  public class UserGroup : Entity, IExtendedEntity<UserGroup> {

    public IList<IProperty> Extract ()
    {
      return new List<IProperty>
      {
        Property.Create("Description", Description),
        Property.Create("Privileges", Privileges, false),
        Property.Create("Users", Users, false),
      };
    }

    public virtual IList<IDiffProperty> Diff(IExtendedEntity other)
    {
      if ((other != null) && (!(other is UserGroup)))
      {
        throw new ArgumentException(string.Format(
          "Parameter type {0} is not supported, {1} required.",
          other.GetType().Name, typeof(UserGroup).Name), "other");
      }

      return EntityDiff(other as UserGroup);
    }

    public IList<IDiffProperty> EntityDiff(UserGroup other)
    {
        var props = new RejectNullList();

        if (other != null)
        {
            props.Add(DiffProperty.Create("Id", Id, other.Id));
            props.Add(DiffProperty.Create("Name", Name, other.Name));
            props.Add(DiffProperty.Create("Description", Description, other.Description));
            props.Add(DiffProperty.Create("Users", Users, other.Users, false));
            props.Add(DiffProperty.Create("Privileges", Privileges, other.Privileges, false));
        }

        return props;
    }

    public UserGroup()
    {
      Users = new List<User>();
      Privileges = new List<Privilege>();
    }

    /// <summary>
    /// Gets or sets the assigned users.
    /// </summary>
    [XmlIgnore]
    [IgnoreDataMember]
    public virtual List<User> Users { get; set; }

    /// <summary>
    /// Gets or sets the assigned privileges.
    /// </summary>
    public virtual List<Privilege> Privileges { get; set; }

    /// <summary>
    /// Gets or sets the unique name.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets additional user group information.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// If this is the 'SysAdmin' read-only group.
    /// </summary>
    public bool IsSysAdmin
    {
      get
      {
        // The group's identity is tied to this fixed Id, not to its Name. Renaming the group does
        // not change IsSysAdmin, but a different Id does.
        return Id.Equals(new Guid("A55F5169-A9D0-424A-AA9D-1F9A3E51A30A"));
      }
    }

    /// <summary>
    /// If this group can be edited (not the 'SysAdmin' read-only group).
    /// </summary>
    public bool CanEdit
    {
      get
      {
        return IsSysAdmin == false;
      }
    }

    /// <summary>
    /// If this group can be deleted (not the 'SysAdmin' read-only group).
    /// </summary>
    public bool CanDelete
    {
      get
      {
        return IsSysAdmin == false;
      }
    }
  }
}
