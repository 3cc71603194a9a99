/*
 * Exports one entity from a list as an entity element. The entity's own extracted properties are
 * nested inside only when Extract is set, so an unextracted item appears as an empty element.
 */
namespace Brimerel.MIP.Platform.Domain {
    public class EntityListItemProperty<T> : EntityProperty<T> where T : Entity, IExtendedEntity<T> {

        #region Constructors

        public EntityListItemProperty(string name, T value, bool extract) : base(name, value, extract) { }

        #endregion Constructors

        #region Methods

        #region IPropertyExportable implementation

        public override void ExportContent(AuditTrailXmlDocument document) {
            document.StartEntity(EntityValue);
            if(Extract) {
                foreach(IProperty property in Value.Extract()) {
                    property.ExportContent(document);
                }
            }
            document.EndEntity(EntityValue);
        }

        #endregion IPropertyExportable implementation

        #endregion Methods
    }
} // namespace Brimerel.MIP.Platform.Domain
