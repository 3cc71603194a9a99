namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Specifies the priorities of updates.
    /// </summary>
    public enum UpdatePriority
    {
        /// <summary>
        /// Do not update.
        /// </summary>
        None,
        /// <summary>
        /// Optional update.
        /// </summary>
        Optional,
        /// <summary>
        /// Mandatory update.
        /// </summary>
        Mandatory
    }

    /// <summary>
    /// Specifies the well shape
    /// </summary>
    public enum WellShape
    {
        /// <summary>
        /// First member, so it is the default value (0) of an uninstantiated or unset WellShape
        /// field.
        /// </summary>
        NOT_DEFINED,
        /// <summary>
        /// Round well
        /// </summary>
        Round,

        /// <summary>
        /// Square well
        /// </summary>
        Square,
    }

    /// <summary>
    /// Identifies which part of a protocol a validation error belongs to: a single step, the plate
    /// layout, or the protocol as a whole.
    /// </summary>
    public enum ValidationErrorCategory
    {
        /// <summary>
        /// Error in a single protocol step.
        /// </summary>
        Step,
        /// <summary>
        /// Error in the plate layout.
        /// </summary>
        Layout,
        Protocol
    }

    /// <summary>
    /// Specifies the user type
    /// </summary>
    public enum UserType
    {
        /// <summary>
        /// Active Directory user
        /// </summary>
        User,
        /// <summary>
        /// Active Directory group
        /// </summary>
        Group,
        /// <summary>
        /// Active Directory computer
        /// </summary>
        Computer
    }
}
