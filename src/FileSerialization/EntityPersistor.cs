using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Brimerel.MIP.Platform.Domain.Models;

namespace Brimerel.MIP.Platform.Domain.FileSerialization
{
    /// <summary>
    /// Handles serialization/deserialization of items contained in the entity container items to/from file
    /// </summary>
    public class EntityPersistor<T> where T : Entity, IEntity, new()
    {
        /// <summary>
        /// -1 turns off the revision check in CheckDataVersion, because the check runs only when
        /// the supported value is above 0.
        /// </summary>
        private const int DEFAULT_SUPPORTED_DATA_CONTENT_REVISION = -1;
        private const int DEFAULT_SUPPORTED_DATA_SCHEMA_REVISION = -1;

        private string _filePath;
        private bool _isDDE;
        private List<Type> _knownTypes = new List<Type>(AssemblyTypes.GetTypeArrayForXMLSerialization());
        /// <summary>
        /// Holds its own clones keyed by Id. Callers get clones unless they pass cloneEntity false.
        /// </summary>
        private ConcurrentDictionary<Guid, T> _dict = new ConcurrentDictionary<Guid, T>();
        private FilePersistor<PersistenceContainer<T>> _filePersistor = new FilePersistor<PersistenceContainer<T>>();

        public EntityPersistor()
        {
            DataContentRevision = DEFAULT_SUPPORTED_DATA_CONTENT_REVISION;
            DataSchemaRevision = DEFAULT_SUPPORTED_DATA_SCHEMA_REVISION;
        }

        /// <summary>
        /// Gets the DataUpdateRevision
        /// </summary>
        public int DataContentRevision { get; set; }

        /// <summary>
        /// Gets the DataSchemaRevision
        /// </summary>
        public int DataSchemaRevision { get; set; }

        public Guid Integrity { get; private set; }

        public string FilePath
        {
            get
            {
                return _filePath;
            }
        }
        public bool IsDde
        {
            get
            {
                return _isDDE;
            }
        }

        /// <summary>
        /// Gets the KnownTypes
        /// </summary>
        protected IEnumerable<Type> KnownTypes
        {
            get
            {
                return _knownTypes;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Stops the file persistor's worker, which first writes the last save still queued.
            _filePersistor.Dispose();
        }

        /// <summary>
        /// Overloaded Initialize
        /// </summary>
        public void Initialize(string filePath, IEnumerable<Type> knownTypes, bool isDde)
        {
            _filePath = filePath;
            _isDDE = isDde;
            if (knownTypes != null)
            {
                _knownTypes = new List<Type>(knownTypes);
            }
            _filePersistor.Initialize(_filePath, _isDDE, _knownTypes);
        }

        /// <summary>
        /// Overloaded Initialize
        /// </summary>
        public void Initialize(string filePath, IEnumerable<Type> knownTypes, bool isDde, int dataContentRevision, int dataSchemaRevision)
        {
            Initialize(filePath, knownTypes, isDde);
            // The revisions are set after the base Initialize, which does not read them, so the
            // order is harmless.
            DataContentRevision = dataContentRevision;
            DataSchemaRevision = dataSchemaRevision;
        }

        /// <summary>
        /// Overloaded Initialize
        /// </summary>
        public void Initialize(string filePath, IEnumerable<Type> knownTypes, int dataContentRevision, int dataSchemaRevision, bool isDde, Guid integrity, string defaultContentAsUtf8String)
        {
            Initialize(filePath, knownTypes, isDde, dataContentRevision, dataSchemaRevision);

            // An existing file is always loaded and never overwritten by defaults. Defaults apply
            // only when no file exists.
            if (File.Exists(_filePath))
            {
                // A false result means duplicate Ids in the file. A missing hash file or a too-new
                // revision throws instead.
                if (!CheckAndLoad())
                {
                    throw new Exception("File corrupted");
                }
            }
            else
            {
                SetDefault(defaultContentAsUtf8String, integrity);
            }
        }

        /// <summary>
        /// Overloaded Initialize
        /// </summary>
        public void Initialize(string filePath, IEnumerable<Type> knownTypes, int dataContentRevision, int dataSchemaRevision, bool isDde, Guid integrity)
        {
            Initialize(filePath, knownTypes, isDde, dataContentRevision, dataSchemaRevision);

            if (File.Exists(_filePath))
            {
                if (!CheckAndLoad())
                {
                    throw new Exception("File corrupted");
                }
            }
            else
            {
                SetDefault(integrity);
            }
        }

        /// <summary>
        /// Overloaded Initialize
        /// </summary>
        public void Initialize(string filePath, IEnumerable<Type> knownTypes, int dataContentRevision, int dataSchemaRevision, bool isDde, Guid integrity, IEnumerable<T> items)
        {
            Initialize(filePath, knownTypes, isDde, dataContentRevision, dataSchemaRevision);

            if (File.Exists(_filePath))
            {
                if (!CheckAndLoad())
                {
                    throw new Exception("File corrupted");
                }
            }
            else
            {
                SetDefault(items, integrity);
            }
        }

        /// <summary>
        /// Will set the default values
        /// </summary>
        public virtual void SetDefault(string factorySettings, Guid integrity)
        {
            Integrity = integrity;
            // The factory settings must be UTF-8 XML of a serialized container. Bad XML throws
            // from ReadObject.
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(factorySettings)))
            {
                var tempContainer = (PersistenceContainer<T>)SerializationMethods.GetDataContractSerializer<PersistenceContainer<T>>(_knownTypes).ReadObject(stream);
                // Duplicate Ids in the defaults stop SetItems early without any error, yet the
                // full container is still saved.
                SetItems(tempContainer.ItemList);
                // The saved container keeps the revisions and integrity stamped by SaveItems, not
                // those in the default XML.
                SaveItems(tempContainer);
            }
        }

        /// <summary>
        /// Will set the default values
        /// </summary>
        public void SetDefault(Guid integrity)
        {
            Integrity = integrity;
            SetAllItems(new List<T>());
        }

        /// <summary>
        /// Will set the default values
        /// </summary>
        public void SetDefault(IEnumerable<T> items, Guid integrity)
        {
            Integrity = integrity;
            SetAllItems(items);
        }

        /// <summary>
        /// Will set the values and save the settings
        /// </summary>
        public void SetAllItems(IEnumerable<T> items)
        {
            SetItems(items);

            var tempContainer = new PersistenceContainer<T>();
            // Persisted separately from _dict. If SetItems stopped on a duplicate, the file and
            // memory can differ.
            tempContainer.ItemList = new ConcurrentBag<T>(items);
            SaveItems(tempContainer);
        }

        /// <summary>
        /// Will checks if Settings Presisited on file ,if present loads them
        /// </summary>
        public bool Load()
        {
            if (!File.Exists(_filePath))
            {
                return false;
            }
            // In DDE mode a missing hash file means no load, and the method returns false instead
            // of throwing as CheckAndLoad does.
            if (_isDDE && !File.Exists(Path.ChangeExtension(_filePath, PlatformCommonConst.HASH_FILE_EXTENSION)))
            {
                return false;
            }
            return LoadItems();
        }

        /// <summary>
        /// Clone one entity
        /// </summary>
        /// <returns></returns>
        public T CloneItem(T original)
        {
            return SerializationMethods.CloneEntity(original, _knownTypes);
        }

        /// <summary>
        /// Exports full items list to the specified file
        /// </summary>
        public void Export(string path)
        {
            Export(path, _dict.Values);
        }

        /// <summary>
        /// Exports specified items list to the specified file
        /// </summary>
        public void Export(string path, IEnumerable<T> items)
        {
            var tempContainer = new PersistenceContainer<T>();
            foreach (T item in items)
            {
                // Clones are exported so the serializer never reads live entities that other
                // threads may be changing.
                tempContainer.ItemList.Add(SerializationMethods.CloneEntity(item, _knownTypes));
            }
            // Exports carry an empty integrity, so the file is not tied to this store's integrity
            // value.
            tempContainer.Integrity = Guid.Empty;
            _filePersistor.ExportSync(tempContainer, path);
        }

        public bool Exists(Guid id)
        {
            return _dict.ContainsKey(id);
        }

        /// <summary>
        /// Returns the internal ConcurrentDictionary.
        /// This method does not clone the entities, only the list object itself!
        /// </summary>
        /// <returns></returns>
        public ConcurrentDictionary<Guid, T> GetDictionary()
        {
            // Callers get the live entities, and changing them changes what the next save writes.
            return _dict;
        }

        public T GetItem(Guid id, bool cloneEntity = true)
        {
            T item = null;

            if (_dict.TryGetValue(id, out item))
            {
                // A stored null is returned as null without cloning.
                if (item != null && cloneEntity)
                {
                    return SerializationMethods.CloneEntity(item, _knownTypes);
                }
            }
            return item;
        }

        public T GetItem(Func<T, bool> predicate, bool cloneEntity = true)
        {
            // The predicate runs on live entities and must not modify them.
            T item = _dict.Values.FirstOrDefault(predicate);

            if (item != null && cloneEntity)
            {
                return SerializationMethods.CloneEntity(item, _knownTypes);
            }

            return item;
        }

        public IEnumerable<T> GetAllItems(bool cloneEntity = true)
        {
            var returnList = new List<T>();

            if (!cloneEntity)
            {
                returnList = _dict.Values.ToList();
            }
            else
            {
                foreach (T item in _dict.Values)
                {
                    returnList.Add(SerializationMethods.CloneEntity(item, _knownTypes));
                }
            }
            return returnList;
        }

        public IEnumerable<T> GetItems(Func<T, bool> predicate, bool cloneEntity = true)
        {
            var returnList = new List<T>();


            if (!cloneEntity)
            {
                returnList = _dict.Values.Where(predicate).ToList();
            }
            else
            {
                foreach (T item in _dict.Values.Where(predicate))
                {
                    returnList.Add(SerializationMethods.CloneEntity(item, _knownTypes));
                }
            }

            return returnList;
        }

        /// <summary>
        /// Returns a hash set with all the existing keys in the container. No cloning has to be done,
        /// since it's not modifiable anyway. It is expensive to construct, but pretty cheap to make
        /// lookups on (compared to checking with LINQ .Any() on every item or GetAllItems in the container).
        /// </summary>        
        public HashSet<Guid> GetKeyHashSet()
        {
            return new HashSet<Guid>(_dict.Keys);
        }

        /// <summary>
        /// Works like LINQ Any method, returns true if at least one item matches the passed predicate
        /// The difference is, that this method does not do any cloning
        /// </summary>
        public bool IsAny(Func<T, bool> predicate)
        {
            return _dict.Values.Any(predicate);
        }

        /// <summary>
        /// Add an item to the list and saves it.
        /// Registering of change event is the responsibility of the caller
        /// </summary>
        public bool Add(T item)
        {
            bool result = false;

            if (item == null)
            {
                return result;
            }

            // Rejects a duplicate Id without replacing it. TryAdd below still guards a race
            // between this check and the insert.
            if (_dict.ContainsKey(item.Id))
            {
                return result;
            }

            var cloned = SerializationMethods.CloneEntity(item, _knownTypes);
            // The clone is stored so later changes to the caller's instance do not leak into the
            // store.
            result = _dict.TryAdd(cloned.Id, cloned);

            if (result)
            {
                PersistItems();
            }
            return result;
        }

        public void AddOrUpdate(T item, Func<Guid, T, T> updateFunc)
        {
            var cloned = SerializationMethods.CloneEntity(item, _knownTypes);
            // When the Id exists, updateFunc decides the stored value, and the fresh clone is only
            // its second argument.
            _dict.AddOrUpdate(cloned.Id, cloned, updateFunc);
            PersistItems();
        }

        public void RemoveAndAdd(T item)
        {
            if (item == null)
            {
                return;
            }
            var cloned = SerializationMethods.CloneEntity(item, _knownTypes);
            T temp;
            // Only replaces an item that already exists. An unknown Id is neither added nor
            // persisted.
            if (_dict.TryRemove(cloned.Id, out temp))
            {
                // Between the remove and the add, readers briefly do not see the Id.
                if (_dict.TryAdd(cloned.Id, cloned))
                {
                    PersistItems();
                }
            }
        }

        /// <summary>
        /// Remove a specific item from the container
        /// </summary>
        public bool Remove(Guid id)
        {
            T item;
            var result = _dict.TryRemove(id, out item);
            if (result)
            {
                PersistItems();
            }
            return result;
        }

        /// <summary>
        /// Remove multiple items from the container
        /// </summary>
        public bool Remove(IEnumerable<Guid> ids)
        {
            var result = false;
            // A single save covers the whole batch, and it happens only if at least one Id was
            // actually present.
            foreach (var id in ids)
            {
                T item;
                if (_dict.TryRemove(id, out item))
                {
                    result = true;
                }
            }
            if (result)
            {
                PersistItems();
            }
            return result;
        }

        public bool RemoveAndAdd(IEnumerable<Guid> ids, IEnumerable<T> items)
        {
            var result = false;
            foreach (var id in ids)
            {
                T item;
                if (_dict.TryRemove(id, out item))
                {
                    result = true;
                }
            }

            foreach (var item in items)
            {
                // These items are stored without cloning, so the caller's instances become the
                // live entities. An existing Id is not replaced.
                if (_dict.TryAdd(item.Id, item))
                {
                    result = true;
                }
            }

            if (result)
            {
                PersistItems();
            }
            return result;
        }

        /// <summary>
        /// Will serialize the items to persistence container and saves them to file
        /// </summary>
        protected void PersistItems()
        {
            // Builds a clone snapshot, so the queued save is unaffected by edits made after this
            // call.
            var tempContainer = new PersistenceContainer<T>();
            tempContainer.DataContentRevision = DataContentRevision;
            tempContainer.DataSchemaRevision = DataSchemaRevision;
            tempContainer.Integrity = Integrity;

            foreach (var itemKeyValuePair in _dict)
            {
                tempContainer.ItemList.Add(SerializationMethods.CloneEntity(itemKeyValuePair.Value, _knownTypes));
            }

            // Asynchronous: the worker writes only the latest snapshot of a burst, so an earlier
            // snapshot may never reach disk.
            _filePersistor.Save(tempContainer);
        }

        /// <summary>
        /// Will add the datacontentrevision and datasechema revision and serialize the items to file
        /// </summary>
        private void SaveItems(PersistenceContainer<T> container)
        {
            SaveItems(container, _filePath);
        }

        /// <summary>
        /// Will add the datacontentrevision and datasechema revision and serialize the items to file
        /// </summary>
        private void SaveItems(PersistenceContainer<T> container, string filePath)
        {
            container.DataContentRevision = DataContentRevision;
            container.DataSchemaRevision = DataSchemaRevision;
            container.Integrity = Integrity;
            // Goes through the same asynchronous queue, so the file may not exist yet when
            // Initialize returns.
            _filePersistor.Save(container);
        }

        private bool CheckAndLoad()
        {
            if (!File.Exists(_filePath))
            {
                throw new Exception("DDE: Platform file storage corrupted: instrument file does not exist.");
            }

            if (_isDDE && !File.Exists(Path.ChangeExtension(_filePath, PlatformCommonConst.HASH_FILE_EXTENSION)))
            {
                throw new Exception("DDE: Platform file storage corrupted: instrument file hash does not exist.");
            }

            return LoadItems();
        }

        /// <summary>
        /// Will deserialize the item list
        /// </summary>
        private bool LoadItems()
        {
            var container = _filePersistor.LoadFromFile();
            // Integrity is taken from the file before the revision check, so it is updated even
            // when the check throws.
            Integrity = container.Integrity;

            CheckDataVersion(container.DataContentRevision, container.DataSchemaRevision);
            return SetItems(container.ItemList);
        }

        private bool SetItems(IEnumerable<T> items)
        {
            // Clears before adding. A failed load leaves a partial dictionary, holding the items
            // up to the first duplicate Id.
            _dict.Clear();
            foreach (var item in items)
            {
                if (!_dict.TryAdd(item.Id, item))
                {
                    return false;
                }
            }
            return true;
        }

        private void CheckDataVersion(int dataContentRevision, int dataSchemaRevision)
        {
            // A supported revision of 0 or below disables the check. For example, with the default
            // -1 any file revision loads.
            if (DataContentRevision > 0
                && dataContentRevision > DataContentRevision)
            {
                throw new Exception(("Datacontextversion is higher than supported."));
            }

            if (DataSchemaRevision > 0
                && dataSchemaRevision > DataSchemaRevision)
            {
                throw new Exception(("Dataschemaversion is higher than supported."));
            }
        }
    }
}
