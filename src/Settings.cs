namespace Brimerel.MIP.Platform.Domain
{
    using Brimerel.MIP.Platform.Common;
    using Brimerel.MIP.Platform.Domain.Resources;

    /// <summary>
    /// Setting for a user
    /// </summary>
    public class Settings : Entity
    {
        /// <summary>
        /// Gets or sets the user this belongs to
        /// </summary>
        /// <remarks> Multiple settings allows for future settings per user </remarks>        
        public virtual User User
        {
            get;
            set;
        }

        public string SettingsData
        {
            get;
            set;
        }

        public virtual Instrument DefaultInstrument
        {
            get;
            set;
        }

        public virtual PlateTemplate DefaultPlateTemplate
        {
            get;
            set;
        }

        public virtual Folder DefaultFolder
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Settings" /> class.
        /// </summary>
        public Settings()
            : base()
        {
        }
    }
}
