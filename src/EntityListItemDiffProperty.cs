/*
 * Exports one item inside an entity list. It reuses the base classification and counts, but writes
 * the item as a bare entity element with no property wrapper. Without Extract, only added or
 * deleted items appear, as empty entity elements. With Extract, the body matches the base export.
 */
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain {
    public class EntityListItemDiffProperty<T> : EntityDiffProperty<T> where T : Entity, IExtendedEntity<T> {

        #region Constructors

        public EntityListItemDiffProperty(string name, T value, T old, bool extract) : base(name, value, old, extract) { }

        #endregion Constructors

        #region Methods

        #region IPropertyExportable implementation

        public override void ExportContent(AuditTrailXmlDocument document) {
            // An unclassified item writes nothing.
            if(ChangeType == ChangeType.None) { return; }
            // Without Extract, a changed item also writes nothing, because only the added and
            // deleted cases are handled here.
            if(!Extract) {
                if(ChangeType == ChangeType.Added) {
                    document.StartEntity(EntityValue);
                    document.EndEntity(EntityValue);
                } else if(ChangeType == ChangeType.Deleted) {
                    document.StartEntity(OldEntityValue);
                    document.EndEntity(OldEntityValue);
                }
            } else {
                switch(ChangeType) {
                    case ChangeType.Added:
                        document.StartEntity(EntityValue);
                        foreach(var prop in EntityValue.Extract()) {
                            prop.ExportContent(document);
                        }
                        document.EndEntity(EntityValue);
                        break;
                    case ChangeType.Deleted:
                        // A deleted item writes only the old properties flagged Extract.
                        List<IProperty> oldProperties = OldEntityValue.Extract().Where(p => p.Extract).ToList();
                        document.StartEntity(OldEntityValue);
                        foreach(var prop in oldProperties) {
                            prop.ExportContent(document);
                        }
                        document.EndEntity(OldEntityValue);
                        break;
                    case ChangeType.Changed:
                        document.StartEntity(OldEntityValue);
                        foreach(var change in Changes) {
                            change.ExportContent(document);
                        }
                        document.EndEntity(OldEntityValue);
                        break;
                }
            }
        }

        #endregion IPropertyExportable implementation

        #endregion Methods
    }
} // namespace Brimerel.MIP.Platform.Domain
