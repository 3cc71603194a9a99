/*
 * Compares two collections of entities keyed by Guid and sorts the entities into added, deleted
 * and, with Extract, changed items. The constructor does this sorting once through ProcessLists.
 * The count properties, the type-count methods and ExportContent only read the three resulting
 * lists. Without Extract, each list entry counts as one entity of type T. With Extract, added and
 * deleted entities are counted recursively, and changed items contribute their own nested counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimerel.MIP.Platform.Domain {
    public class EntityListDiffProperty<T> : DiffProperty<IDictionary<Guid, T>>, IEntityListDiffProperty where T : Entity, IExtendedEntity<T> {
        
        #region Fields

        /// <summary>
        /// Entities found only in the new collection.
        /// </summary>
        private readonly List<IExtendedEntity<T>> _added = new List<IExtendedEntity<T>>();
        /// <summary>
        /// One item difference for each entity present in both collections. It is filled only when
        /// Extract is set.
        /// </summary>
        private readonly List<EntityListItemDiffProperty<T>> _changed = new List<EntityListItemDiffProperty<T>>();
        /// <summary>
        /// Entities found only in the old collection.
        /// </summary>
        private readonly List<IExtendedEntity<T>> _deleted = new List<IExtendedEntity<T>>();

        #endregion Fields

        #region Constructors

        public EntityListDiffProperty(string name, IDictionary<Guid, T> value, IDictionary<Guid, T> old, bool extract) : base(name, value, old, extract) {
            ProcessLists(value, old);
        }

        #endregion Constructors

        #region Properties

        #region ICollectionWrapperProperty implementation

        public override PropertyType PropertyType { get { return PropertyType.EntityList; } }
        public IEnumerable<IExtendedEntity> Added { get { return _added; } }
        public IEnumerable<IEntityDiffProperty> Changed { get { return _changed; } }
        public IEnumerable<IExtendedEntity> Deleted { get { return _deleted; } }
        public override int AddedCount {
            get {
                // Without Extract this is the number of added entities. With Extract, each added
                // entity is counted recursively and the changed items add their own nested
                // additions.
                if(!Extract) { return _added.Count; }
                return _added.Sum(e => Property.RecursiveExtractedEntityCount(e)) + _changed.Sum(c => c.AddedCount);
            }
        }

        public override int ChangedCount {
            get {
                // Without Extract, _changed is always empty, because ProcessLists fills it only
                // when extracting, so this returns 0.
                if(!Extract) { return _changed.Count; }
                return _changed.Where(e => e.Extract).Sum(c => c.ChangedCount);
            }
        }

        public override int DeletedCount {
            get {
                if(!Extract) { return _deleted.Count; }
                return _deleted.Sum(e => Property.RecursiveExtractedEntityCount(e)) + _changed.Sum(c => c.DeletedCount);
            }
        }

        #endregion ICollectionWrapperProperty implementation

        #endregion Properties

        #region Methods

        #region IDiffProperty implementation

        public override void GetAddedTypeCounts(IDictionary<Type, int> typeCounts) {
            if(typeCounts == null) {
                throw new ArgumentNullException("typeCounts");
            }
            if(!Extract) {
                // Unextracted entries are tallied under T as whole entities.
                Property.AddTypeToCounter(typeCounts, typeof(T), _added.Count);
                return;
            }
            foreach(var addedEntity in _added) {
                Property.RecursiveExtractedEntityCount(addedEntity, typeCounts);
            }
            foreach(var changedElement in _changed.Where(e => e.Extract)) {
                changedElement.GetAddedTypeCounts(typeCounts);
            }
        }

        public override void GetChangedTypeCounts(IDictionary<Type, int> typeCounts) {
            if(typeCounts == null) {
                throw new ArgumentNullException("typeCounts");
            }
            if(!Extract) {
                // Because _changed is empty without Extract, this passes a count of 0 for T.
                Property.AddTypeToCounter(typeCounts, typeof(T), _changed.Count);
                return;
            }
            foreach(var changedElement in _changed.Where(e => e.Extract)) {
                changedElement.GetChangedTypeCounts(typeCounts);
            }
        }

        public override void GetDeletedTypeCounts(IDictionary<Type, int> typeCounts) {
            if(typeCounts == null) {
                throw new ArgumentNullException("typeCounts");
            }
            if(!Extract) {
                Property.AddTypeToCounter(typeCounts, typeof(T), _deleted.Count);
                return;
            }
            foreach(var deletedEntity in _deleted) {
                Property.RecursiveExtractedEntityCount(deletedEntity, typeCounts);
            }
            foreach(var changedElement in _changed.Where(e => e.Extract)) {
                changedElement.GetDeletedTypeCounts(typeCounts);
            }
        }

        #region IPropertyExportable

        /// <summary>
        /// Always writes the property wrapper, then up to three record groups in the order added,
        /// deleted, changed. A group is written only when its list has entries.
        /// </summary>
        public override void ExportContent(AuditTrailXmlDocument document) {
            document.StartProperty(this);

            if(_added.Any()) {
                document.StartRecordGroup(AuditTrailXmlDocument.RecordGroup.Added);
                foreach(IExtendedEntity<T> added in _added) {
                    document.StartEntity(added);
                    if(Extract) {
                        foreach(var property in added.Extract()) {
                            property.ExportContent(document);
                        }
                    }
                    document.EndEntity(added);
                }
                document.EndRecordGroup(AuditTrailXmlDocument.RecordGroup.Added);
            }
            if(_deleted.Any()) {
                document.StartRecordGroup(AuditTrailXmlDocument.RecordGroup.Deleted);
                foreach(IExtendedEntity<T> deleted in _deleted) {
                    document.StartEntity(deleted);
                    if(Extract) {
                        // Deleted entities are written from Diff(null) filtered by Extract, not
                        // from Extract() as added entities are.
                        foreach(var property in deleted.Diff(null).Where(p => p.Extract)) {
                            property.ExportContent(document);
                        }
                    }
                    document.EndEntity(deleted);
                }
                document.EndRecordGroup(AuditTrailXmlDocument.RecordGroup.Deleted);
            }
            // The changed group requires Extract, matching the only case in which _changed is
            // filled.
            if(Extract && _changed.Any()) {
                document.StartRecordGroup(AuditTrailXmlDocument.RecordGroup.Changed);
                foreach(EntityListItemDiffProperty<T> changed in _changed) {
                    changed.ExportContent(document);
                }
                document.EndRecordGroup(AuditTrailXmlDocument.RecordGroup.Changed);
            }

            document.EndProperty(this);
        }

        #endregion IPropertyExportable

        /// <summary>
        /// Renders the dictionary's values as a list through Property.EntityListAsString.
        /// </summary>
        protected override string ConverToString(IDictionary<Guid, T> value){
        	return Property.EntityListAsString(value.Values.ToList());
        }
        #endregion IDiffProperty implementation

        /// <summary>
        /// changedList is the new collection and currentList the old one, in the order the
        /// constructor passes them. Lookups use each entity's Id as the key, so an entity stored
        /// under a different key counts as missing. For example, old {A, B} and new {B, C} give A
        /// deleted, C added and an item diff for B.
        /// </summary>
        private void ProcessLists(IDictionary<Guid, T> changedList, IDictionary<Guid, T> currentList) {
            // If both collections are null, all three lists stay empty. If only one side is null,
            // every entity on the other side becomes added or deleted.
            if(changedList == null && currentList == null) { return; }
            if(currentList == null) {
                foreach(T entity in changedList.Values) {
                    _added.Add(entity);
                }
                return;
            } 
            if(changedList == null) {
                foreach(T entity in currentList.Values) {
                    _deleted.Add(entity);
                }
                return;
            }
            foreach(T entity in currentList.Values.Where(entity => !changedList.ContainsKey(entity.Id))) {
                _deleted.Add(entity);
            }
            foreach(T entity in changedList.Values.Where(entity => !currentList.ContainsKey(entity.Id))) {
                _added.Add(entity);
            }
            // Entities in both collections are compared only when extracting, and a null item diff
            // is skipped.
            if(Extract) {
                foreach(T entity in currentList.Values.Where(entity => changedList.ContainsKey(entity.Id))) {
                    var diff = DiffProperty.CreateEntityListItemDiffProperty(Name, entity, changedList[entity.Id], true);
                    if(diff != null) {
                        _changed.Add(diff);
                    }
                }
            }
        }
        #endregion Methods
    }
} // namespace Brimerel.MIP.Platform.Domain
