using System;

namespace Brimerel.MIP.Platform.Domain {
    
  /// <summary>
  /// Lock record for an entity, identifying who holds it and from which computer.
  /// </summary>
  public class EntityLock : Entity {
    /// <summary>
    /// Initializes a new instance of the <see cref="EntityLock"/> class.
    /// </summary>
    public EntityLock()
    {
    }

    /// <summary>
    /// Gets or sets the type of the entity.
    /// </summary>
    public string EntityType { get; set; }

    /// <summary>
    /// Gets or sets the user which is responsible for the lock.
    /// </summary>
    public virtual User User { get; set; }

    /// <summary>
    /// Gets or sets the computer name of the device where the user logged in.
    /// </summary>
    public string ComputerName { get; set; }

    /// <summary>
    /// Gets or sets the date of acquirement of the lock.
    /// </summary>
    public DateTime Aquired { get; set; }

    /// <summary>
    /// Gets or sets the last time the user saved the session.
    /// </summary>
    public DateTime LastSeen { get; set; }
  }
}
