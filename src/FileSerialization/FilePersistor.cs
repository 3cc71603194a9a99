using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace Brimerel.MIP.Platform.Domain.FileSerialization
{
    /// <summary>
    /// handles simple list serialization to/from file
    /// </summary>
    public class FilePersistor<T> where T : new()
    {
        /// <summary>
        /// Built once in Initialize for the configured known types, and reused for every load and
        /// save.
        /// </summary>
        private DataContractSerializer _serializer;
        private List<Type> _knownTypes = new List<Type>(AssemblyTypes.GetTypeArrayForXMLSerialization());
        private string _filePath;
        private bool _isDDE;

        private Task _persistTask;
        private CancellationTokenSource _persistCancellationSource;
        private AutoResetEvent _persistEvent = new AutoResetEvent(false);
        private ConcurrentQueue<T> _persistQueue = new ConcurrentQueue<T>();
        private readonly object _saveLock = new object();

        /// <summary>
        /// Ctor
        /// </summary>
        public FilePersistor()
        {
        }

        /// <summary>
        /// Initialize the File Persistor
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="isDde"></param>
        /// <param name="knownTypes"></param>
        public void Initialize(string filePath, bool isDde, IEnumerable<Type> knownTypes = null)
        {
            _filePath = filePath;
            _isDDE = isDde;
            if (knownTypes != null)
            {
                _knownTypes = new List<Type>(knownTypes);
            }
            _serializer = SerializationMethods.GetDataContractSerializer<T>(_knownTypes);
            // Each Initialize first stops any existing worker, so calling it again does not leave
            // two writers on one file.
            StartPersistenceTask();
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            StopPersistenceTask();
        }

        public Guid PeekIntegrity()
        {
            // If the file exists, parse the Integrity value
            if (File.Exists(_filePath))
            {
                using (var reader = XmlReader.Create(_filePath))
                {
                    reader.MoveToContent();
                    while (reader.Read())
                    {
                        // The first element named Integrity anywhere in the document wins,
                        // whatever its XML namespace.
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == ("Integrity"))
                        {
                            if (reader.Read() && reader.NodeType == XmlNodeType.Text)
                            {
                                // Throws FormatException if the text is not a valid Guid.
                                return new Guid(reader.Value);
                            }
                            // An Integrity element with no text counts as corrupt, even though
                            // Integrity is optional in the container contract.
                            throw new Exception("File corrupted");
                        }
                    }
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Load from file
        /// </summary>
        public T LoadFromFile()
        {
            if (!File.Exists(_filePath))
            {
                throw new Exception("DDE: Platform file storage corrupted: file does not exist.");
            }

            // In DDE mode the hash file shares the data file's name with the extension .hsx.
            if (_isDDE && !File.Exists(Path.ChangeExtension(_filePath, PlatformCommonConst.HASH_FILE_EXTENSION)))
            {
                throw new Exception("DDE: Platform file storage corrupted: file hash does not exist.");
            }

            return SerializationMethods.DcDeSerializeFromFileAndCheckHash<T>(_filePath, _knownTypes, _isDDE, _serializer);
        }

        /// <summary>
        /// Save to file
        /// </summary>
        public void Save(T item)
        {
            // No copy is made. The queued object is serialized later, so the caller must not
            // modify it afterwards.
            _persistQueue.Enqueue(item);
            _persistEvent.Set();
        }

        /// <summary>
        /// Save to file
        /// </summary>
        public void SaveToFileSync(T item)
        {
            // Snapshots still queued are older than this one, so they are dropped rather than
            // written afterwards, and the worker does not write the file at the same time.
            lock (_saveLock)
            {
                T older;
                while (_persistQueue.TryDequeue(out older))
                {
                }
                SaveToFile(item, _filePath);
            }
        }

        /// <summary>
        /// Ensure that the files are present and if not the files with empty record are created.
        /// </summary>
        public void CreateEmptyFilesSync()
        {
            // new T() relies on the constructor's defaults. For PersistenceContainer that means an
            // empty list with zero revisions.
            SaveToFile(new T(), _filePath);
        }

        public void ExportSync(T item, string filePath)
        {
            SaveToFile(item, filePath);
        }

        /// <summary>
        /// Provides the background execution for the persistence functionality
        /// </summary>
        private void StartPersistenceTask()
        {
            StopPersistenceTask();
            _persistCancellationSource = new CancellationTokenSource();
            var taskFactory = new TaskFactory();

            _persistTask = taskFactory.StartNew(
                t =>
                {
                    // After a cancellation the loop still writes what was queued before it.
                    while (!((CancellationToken)t).IsCancellationRequested || _persistQueue.IsEmpty == false)
                    {
                        if (_persistEvent.WaitOne(250))
                        {
                            lock (_saveLock)
                            {
                                // get items from the queue and execute action
                                T item = default(T);
                                bool itemFound = false;

                                // Only the newest queued item is written. Older ones are superseded,
                                // which holds because each item is a full snapshot.
                                while (_persistQueue.IsEmpty == false)
                                {
                                    T tempItem;
                                    if (_persistQueue.TryDequeue(out tempItem))
                                    {
                                        // saving the last element of a batch of save tasks.
                                        // Saving each of them is not efficient.
                                        item = tempItem;
                                        itemFound = true;
                                    }
                                }

                                if (itemFound)
                                {
                                    // A failed write loses only this snapshot. The worker goes on,
                                    // so the next Save writes a newer one.
                                    try
                                    {
                                        SaveToFile(item);
                                    }
                                    catch (Exception)
                                    {
                                    }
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
                _persistCancellationSource.Cancel();
                if (_persistTask != null)
                {
                    // Called from StartPersistenceTask too, so a re-Initialize waits for the
                    // previous worker to finish.
                    _persistTask.Wait();
                    _persistTask = null;
                }
                _persistCancellationSource = null;
            }
        }

        /// <summary>
        /// Save to file
        /// </summary>
        private void SaveToFile(T item)
        {
            SaveToFile(item, _filePath);
        }

        /// <summary>
        /// Save to file
        /// </summary>
        private void SaveToFile(T item, string filePath)
        {
            // Writes the data file and, in DDE mode, its hash file, all in one call.
            SerializationMethods.DcSaveToFileAndHash(item, filePath, _knownTypes, _isDDE, _serializer);
        }
    }
}
