/*
 * Keeps a list of items in memory and writes the whole list to one file through a FilePersistor,
 * stamped with content and schema revisions and an integrity Guid. Initialize sets the path and
 * revisions and starts a background worker, so it must run before added items are written. Add
 * only queues an item and signals the worker. The worker moves all queued items into the container
 * under _containerLock, loading the file first if nothing is in memory yet, and then writes the
 * file synchronously. Load, GetItems and CreateEmptyFiles share that container, and Dispose stops
 * the worker before the inner persistor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Brimerel.MIP.Platform.Domain.FileSerialization
{
    /// <summary>
    /// handles simple list serialization to/from file
    /// </summary>
    public class ContainerPersistor<T, U>
        where T : PersistenceContainer<U> where U : new()
    {
        /// <summary>
        /// These defaults apply until Initialize replaces them, and CheckDataVersion rejects loaded
        /// files whose revisions are above them.
        /// </summary>
        private const int SUPPORTED_DATA_CONTENT_REVISION = 1;
        private const int SUPPORTED_DATA_SCHEMA_REVISION = 1;

        /// <summary>
        /// These types are passed to the DataContract serializer, and Initialize replaces them only
        /// when it gets a non-null list.
        /// </summary>
        private List<Type> _knownTypes = new List<Type>(AssemblyTypes.GetTypeArrayForXMLSerialization());
        private string _filePath;
        private bool _isDDE = false;
        private FilePersistor<PersistenceContainer<U>> _persistor = new FilePersistor<PersistenceContainer<U>>();

        private Task _persistTask;
        private CancellationTokenSource _persistCancellationSource;
        /// <summary>
        /// An AutoResetEvent folds several Sets into one wake-up, which is why the worker drains
        /// the whole queue each time it wakes.
        /// </summary>
        private AutoResetEvent _persistEvent = new AutoResetEvent(false);
        private ConcurrentQueue<U> _persistQueue = new ConcurrentQueue<U>();

        /// <summary>
        /// This stays null until Load or CreateEmptyFiles runs, and any code that replaces or
        /// changes it holds _containerLock.
        /// </summary>
        private PersistenceContainer<U> _container;
        private readonly object _containerLock = new object();

        public ContainerPersistor()
        {
            DataContentRevision = SUPPORTED_DATA_CONTENT_REVISION;
            DataSchemaRevision = SUPPORTED_DATA_SCHEMA_REVISION;
        }

        public int DataContentRevision { get; private set; }
        public int DataSchemaRevision { get; private set; }
        public Guid Integrity { get; private set; }

        /// <summary>
        /// Initialize the File Persistor
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="isDde"></param>
        /// <param name="dataContentRevision"></param>
        /// <param name="dataSchemaRevision"></param>
        /// <param name="knownTypes"></param>
        public void Initialize(string filePath, bool isDde, int dataContentRevision, int dataSchemaRevision, IEnumerable<Type> knownTypes = null)
        {
            DataContentRevision = dataContentRevision;
            DataSchemaRevision = dataSchemaRevision;
            _filePath = filePath;
            _isDDE = isDde;
            if (knownTypes != null)
            {
                _knownTypes = new List<Type>(knownTypes);
            }
            // The inner persistor gets its path and serializer before the worker starts, because
            // the worker's Save goes through it.
            _persistor.Initialize(_filePath, isDde, _knownTypes);
            StartPersistenceTask();
        }

        /// <summary>
        /// Ensure empty file exits
        /// </summary>
        public void CreateEmptyFiles(Guid integrity)
        {
            Integrity = integrity;
            lock (_containerLock)
            {
                // Any loaded items are replaced by an empty list, and items still queued are added
                // to this new container when the worker next drains.
                _container = new PersistenceContainer<U>();
                Save();
            }
        }

        public Guid PeekIntegrity()
        {
            // Reads only the Integrity element from the file and does not touch the in-memory
            // container, and it returns Guid.Empty when the file is absent.
            return _persistor.PeekIntegrity();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Blocks until the worker loop ends, for up to about 250 ms of wait time. A save
            // already in progress finishes first. The inner persistor's worker ends as well.
            StopPersistenceTask();
            _persistor.Dispose();
        }

        /// <summary>
        /// Add item to list and save to file
        /// </summary>
        public void Add(U item)
        {
            // Null items are dropped, and the write happens later on the worker thread, so the
            // file may not contain the item when Add returns.
            if (item != null)
            {
                _persistQueue.Enqueue(item);
                _persistEvent.Set();
            }
        }

        /// <summary>
        /// Returns all items, lazy loads session list from file
        /// </summary>
        public IEnumerable<U> GetItems()
        {
            if (_container == null)
            {
                // This runs outside the lock, and an exception from loading, such as a missing
                // file, reaches the caller. The list returned is the container's live ItemList, so
                // items the worker adds later appear in it.
                Load();
            }
            return _container.ItemList;
        }

        /// <summary>
        /// Load item list from persistence storage
        /// </summary>
        public void Load()
        {
            // The worker holds the same lock while it adds and saves, so a load never replaces
            // the container in the middle of that.
            lock (_containerLock)
            {
                _container = _persistor.LoadFromFile();
                Integrity = _container.Integrity;
                // The check runs after the container is assigned. For example, with supported
                // content revision 1, a file with revision 2 throws here.
                CheckDataVersion(_container.DataContentRevision, _container.DataSchemaRevision);
            }
        }

        /// <summary>
        /// Provides the background execution for the persistence functionality
        /// </summary>
        private void StartPersistenceTask()
        {
            _persistCancellationSource = new CancellationTokenSource();
            var taskFactory = new TaskFactory();

            _persistTask = taskFactory.StartNew(t =>
                                                    {
                                                        while (!((CancellationToken)t).IsCancellationRequested)
                                                        {
                                                            // The wait ends after at most 250 ms, so
                                                            // cancellation is seen within that time even if no
                                                            // item is ever added.
                                                            if (_persistEvent.WaitOne(250))
                                                            {
                                                                if (_persistQueue.IsEmpty == false)
                                                                {
                                                                    try
                                                                    {
                                                                        lock (_containerLock)
                                                                        {
                                                                            if (_container == null)
                                                                            {
                                                                                // The lock is re-entrant on the same thread, so Load
                                                                                // can take _containerLock again here without
                                                                                // blocking.
                                                                                Load();
                                                                            }

                                                                            while (_persistQueue.IsEmpty == false)
                                                                            {
                                                                                U item;
                                                                                // This worker is the only code in the class that
                                                                                // dequeues, so once IsEmpty is false the dequeue
                                                                                // finds an item.
                                                                                _persistQueue.TryDequeue(out item);
                                                                                if (item != null)
                                                                                {
                                                                                    _container.ItemList.Add(item);
                                                                                }
                                                                            }

                                                                            // A synchronous write on the worker thread.
                                                                            Save();
                                                                        }
                                                                    }
                                                                    catch (Exception)
                                                                    {
                                                                        // The worker goes on. Items a failed load left queued,
                                                                        // or a failed save left in memory, are written with the
                                                                        // next Add.
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    },
                                                _persistCancellationSource.Token,
                                                TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Will stop the Task
        /// </summary>
        private void StopPersistenceTask()
        {
            if (_persistCancellationSource != null)
            {
                // The loop exits as soon as it sees cancellation, so items that Add queued but the
                // worker had not yet drained are not written.
                _persistCancellationSource.Cancel();
                if (_persistTask != null)
                {
                    _persistTask.Wait();
                    _persistTask = null;
                }
                _persistCancellationSource = null;
            }
        }

        /// <summary>
        /// Save to file
        /// </summary>
        private void Save()
        {
            // Both callers hold _containerLock and have a non-null container. Every save stamps
            // the current revisions and Integrity onto the container.
            _container.DataContentRevision = DataContentRevision;
            _container.DataSchemaRevision = DataSchemaRevision;
            _container.Integrity = Integrity;
            // This blocks until the file is written, and older snapshots still queued in the inner
            // persistor are dropped.
            _persistor.SaveToFileSync(_container);
        }

        /// <summary>
        /// Check
        /// </summary>
        /// <param name="dataContentRevision"></param>
        /// <param name="dataSchemaRevision"></param>
        private void CheckDataVersion(int dataContentRevision, int dataSchemaRevision)
        {
            // Only a revision higher than the supported one is rejected. With DataContentRevision
            // 1, file revisions 0 or 1 load and revision 2 throws.
            if (dataContentRevision > DataContentRevision)
            {
                throw new Exception(("Datacontextversion is higher than supported."));
            }

            if (dataSchemaRevision > DataSchemaRevision)
            {
                throw new Exception(("Dataschemaversion is higher than supported."));
            }
        }
    }
}
