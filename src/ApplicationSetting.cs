/*
 * Stores a named setting as an entity and supports audit trail comparison. Extract exposes only
 * Value as a property. Diff checks the type of the other object and hands it to EntityDiff, which
 * compares Id, Name and Value.
 */
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain {
    public class ApplicationSetting : Entity, IExtendedEntity<ApplicationSetting> {
        #region Properties

        public string Name { get; set; }
        public string Value { get; set; }

        #endregion Properties

        #region Methods

        public virtual IList<IProperty> Extract() {
            // Name is left out of the extracted properties, so only the value is reported.
            return new List<IProperty> { Property.Create("Value", Value) };
        }

        public virtual IList<IDiffProperty> Diff(IExtendedEntity other) {
            // A null argument passes this check, so Diff(null) reaches EntityDiff and returns an
            // empty list. Only a non-null object of another type throws.
            if(other != null && !(other is ApplicationSetting)) {
                throw new System.ArgumentException(string.Format("Parameter type {0} is not supported, {1} required.", other.GetType().Name, typeof(ApplicationSetting).Name), "other");
            }
            return EntityDiff(other as ApplicationSetting);
        }

        public virtual IList<IDiffProperty> EntityDiff(ApplicationSetting other) {
            IList<IDiffProperty> changes = new RejectNullList();
            if(other != null) {
                changes.Add(DiffProperty.Create("Id", Id, other.Id));
                changes.Add(DiffProperty.Create("Name", Name, other.Name));
                changes.Add(DiffProperty.Create("Value", Value, other.Value));
            }
            return changes;
        }

        #endregion Methods
    }
} // namespace Brimerel.MIP.Platform.Domain
