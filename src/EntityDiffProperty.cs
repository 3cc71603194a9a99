/*
 * Describes how one entity-valued property differs between an old value and a new value, for audit
 * trail reporting. The constructor classifies the pair once as added, deleted or changed, and
 * keeps the nested differences when both values exist. The count properties, the type-count
 * methods and ExportContent then branch on that stored classification. Without Extract the entity
 * counts as a single unit; with Extract, counting and export descend into the entity's own
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain {
    public class EntityDiffProperty<T> : DiffProperty<T>, IEntityDiffProperty where T : Entity, IExtendedEntity<T> {

        #region Fields

        /// <summary>
        /// Holds the nested differences returned by old.Diff(value). Only the constructor fills it,
        /// and only when both values are present.
        /// </summary>
        private readonly List<IDiffProperty> _changes = new List<IDiffProperty>();
        /// <summary>
        /// Set only in the constructor. It keeps its default value when both values are null or
        /// when the nested diff comes back empty.
        /// </summary>
        private readonly ChangeType _changeType;

        #endregion Fields

        #region Constructors

        public EntityDiffProperty(string name, T value, T old, bool extract) : base(name, value, old, extract) {
            // With both values null, nothing changed, so the classification stays at its default
            // and every count is 0.
            if(old == null && value == null) {
                return;
            }
            if(old == null) {
                _changeType = ChangeType.Added;
                return;
            }
            if(value == null) {
                _changeType = ChangeType.Deleted;
                return;
            }
            // Any nested entry marks the whole entity as Changed. An empty result leaves it
            // unclassified even though both values exist.
            _changes.AddRange(old.Diff(value));
            if(_changes.Count > 0) {
                _changeType = ChangeType.Changed;
            }
        }

        #endregion Constructors

        #region Properties

        #region IEntityDiffProperty implementation

        public override PropertyType PropertyType { get { return PropertyType.Entity; }}
        
        public IExtendedEntity EntityValue { get { return Value; } }
        public IExtendedEntity OldEntityValue { get { return OldValue; } }
        /// <summary>
        /// Protected so that subclasses, such as the list-item variant, can branch on the same
        /// classification.
        /// </summary>
        protected ChangeType ChangeType { get { return _changeType; } }
        public IList<IDiffProperty> Changes { get { return _changes; } }
        /// <summary>
        /// An added entity counts as 1 without Extract, or as the number of entities
        /// RecursiveExtractedEntityCount finds inside it. For any other state, only the additions
        /// inside extracted nested properties are summed.
        /// </summary>
        public override int AddedCount {
            get {
                if(_changeType == ChangeType.Deleted) {
                    return 0;
                }
                if(_changeType == ChangeType.Added) {
                    if(!Extract) { return 1; }
                    return Property.RecursiveExtractedEntityCount(Value);
                } else {
                    int count = 0;
                    if(Extract) {
                        foreach(IDiffProperty change in Changes.Where(p => p.Extract)) {
                            count += change.AddedCount;
                        }
                    }
                    return count;
                }
            }
        }

        public override int ChangedCount {
            get {
                // The entity counts itself once when it changed, and with Extract its nested
                // changes are added. For example, a changed entity with two extracted nested
                // entries reporting 1 each gives 3.
                int count = (_changeType == ChangeType.Changed ? 1 : 0);
                if(Extract) {
                    foreach(IDiffProperty change in Changes.Where(p => p.Extract)) {
                        count += change.ChangedCount;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// Mirrors AddedCount, but for a deletion it counts the old value, because the new value is
        /// null.
        /// </summary>
        public override int DeletedCount {
            get {
                if(_changeType == ChangeType.Added) {
                    return 0;
                }
                if(_changeType == ChangeType.Deleted) {
                    if(!Extract) { return 1; }
                    return Property.RecursiveExtractedEntityCount(OldEntityValue);
                } else {
                    int count = 0;
                    if(Extract) {
                        foreach(IDiffProperty change in Changes.Where(p => p.Extract)) {
                            count += change.DeletedCount;
                        }
                    }
                    return count;
                }
            }
        }

        #endregion IEntityDiffProperty implementation

        #endregion Properties

        #region Methods

        #region IDiffProperty methods

        /// <summary>
        /// Uses the same branching as AddedCount, but adds per-type counts into the caller's
        /// dictionary instead of returning a total. A null dictionary throws.
        /// </summary>
        public override void GetAddedTypeCounts(IDictionary<Type, int> typeCounts) {
            if(typeCounts == null) {
                throw new ArgumentNullException("typeCounts");
            }
            if(_changeType == ChangeType.Deleted) {
                return;
            }
            if(_changeType == ChangeType.Added) {
                if(Extract) {
                    Property.RecursiveExtractedEntityCount(Value, typeCounts);
                } else {
                    Property.AddTypeToCounter(typeCounts, ValueType, 1);
                }
            } else {
                if(Extract) {
                    foreach(IDiffProperty change in Changes.Where(p => p.Extract)) {
                        change.GetAddedTypeCounts(typeCounts);
                    }
                }
            }
        }

        public override void GetChangedTypeCounts(IDictionary<Type, int> typeCounts) {
            if(typeCounts == null) {
                throw new ArgumentNullException("typeCounts");
            }
            // Unlike the added and deleted variants, this records nothing unless the entity itself
            // changed, so nested changes are counted only under a changed parent.
            if(_changeType != ChangeType.Changed ) {
                return;
            }
            Property.AddTypeToCounter(typeCounts, ValueType, 1);
            if(Extract) {
                foreach(IDiffProperty change in Changes.Where(p => p.Extract)) {
                    change.GetChangedTypeCounts(typeCounts);
                }
            }
        }

        public override void GetDeletedTypeCounts(IDictionary<Type, int> typeCounts) {
            if(typeCounts == null) {
                throw new ArgumentNullException("typeCounts");
            }
            if(_changeType == ChangeType.Added) {
                return;
            }
            if(_changeType == ChangeType.Deleted) {
                if(Extract) {
                    Property.RecursiveExtractedEntityCount(OldEntityValue, typeCounts);
                } else {
                    Property.AddTypeToCounter(typeCounts, ValueType, 1);
                }
            } else {
                if(Extract) {
                    foreach(IDiffProperty change in Changes.Where(p => p.Extract)) {
                        change.GetDeletedTypeCounts(typeCounts);
                    }
                }
            }
        }

        #region IPropertyExportable

        public override void ExportContent(AuditTrailXmlDocument document) {
            // An unclassified entity writes nothing, not even the property wrapper.
            if(_changeType == ChangeType.None) { return; }
            document.StartProperty(this);
            // Without Extract, only the property value is written inside the wrapper, with no
            // entity body.
            if(!Extract) {
                document.WritePropertyValue(this);
            } else {
                switch(_changeType) {
                    case ChangeType.Added:
                        document.StartEntity(EntityValue);
                        foreach(var property in EntityValue.Extract()) {
                            property.ExportContent(document);
                        }
                        document.EndEntity(EntityValue);
                        break;
                    case ChangeType.Deleted:
                        // A deletion writes only the old properties flagged Extract, whereas an
                        // addition writes every property that Extract returns.
                        List<IProperty> oldProperties = OldEntityValue.Extract().Where(p => p.Extract).ToList();
                        document.StartEntity(OldEntityValue);
                        foreach(var property in oldProperties) {
                            property.ExportContent(document);
                        }
                        document.EndEntity(OldEntityValue);
                        break;
                    case ChangeType.Changed:
                        // A change is written under the old entity's identity, and each nested
                        // difference exports itself inside it.
                        document.StartEntity(OldEntityValue);
                        foreach(var change in Changes) {
                            change.ExportContent(document);
                        }
                        document.EndEntity(OldEntityValue);
                        break;
                }

            }
            document.EndProperty(this);
        }

        #endregion IPropertyExportable

        
        /// <summary>
        /// Builds the text form of an entity value through Property.EntityAsString.
        /// </summary>
        protected override string ConverToString(T value){
        	return Property.EntityAsString(value);
        }
        #endregion IDiffProperty methods

        #endregion Methods
    }
} // namespace Brimerel.MIP.Platform.Domain
