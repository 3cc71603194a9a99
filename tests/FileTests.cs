/*
 * Tests the file persistence layer: entity stores that write through a background worker, hash and
 * revision checks on load, and container and plain file persistors carrying an integrity Guid. It
 * also covers the serialization helpers, zip entries with a combined CRC, and session index
 * tables. Each test instance works in its own temporary folder, created in the constructor and
 * deleted with all its contents by Dispose. Because many saves are queued, tests read back through
 * a fresh persistor inside Eventually, which retries until the content matches or about ten
 * seconds pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Brimerel.MIP.Platform.Domain.FileSerialization;
using C1.C1Zip;
using Xunit;

namespace Brimerel.MIP.Platform.Domain.Tests
{
    public class FileTests : IDisposable
    {
        /// <summary>
        /// A new Guid per test instance gives each test its own folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "mip-tests-" + Guid.NewGuid().ToString("N"));

        public FileTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string PathOf(string name)
        {
            return Path.Combine(_folder, name);
        }

        /// <summary>
        /// Saves are queued on a worker: waits until the condition holds, retrying while the file is being written.
        /// </summary>
        internal static void Eventually(Func<bool> condition)
        {
            // 200 tries 50 ms apart give about ten seconds, and exceptions from reading a
            // half-written file count as a failed try. The final Assert calls the condition once
            // more so a lasting failure is reported; an exception thrown then fails the test.
            for (var i = 0; i < 200; i++)
            {
                try
                {
                    if (condition())
                    {
                        return;
                    }
                }
                catch (Exception)
                {
                }
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        private static SampleGroup Group(string name)
        {
            return new SampleGroup { Id = Guid.NewGuid(), Name = name };
        }

        /// <summary>
        /// Passes revision for both revision arguments, a new Guid, and the given defaults. With
        /// dde set, a companion .hsx hash file is written and checked, as the hash test shows.
        /// </summary>
        private static EntityPersistor<SampleGroup> Store(string file, bool dde, int revision = 1, params SampleGroup[] defaults)
        {
            var store = new EntityPersistor<SampleGroup>();
            store.Initialize(file, null, revision, revision, dde, Guid.NewGuid(), defaults);
            return store;
        }

        private static List<string> StoredNames(string file, bool dde, int revision = 1)
        {
            // A second store on the same file serves as the reader. It is disposed first and its
            // items read afterwards, and the test expects them still available.
            var reader = Store(file, dde, revision);
            reader.Dispose();
            return reader.GetAllItems().Select(g => g.Name).OrderBy(n => n).ToList();
        }

        [Fact]
        public void EntityStoreAddsUpdatesRemovesAndExports()
        {
            var file = PathOf("groups.xml");
            var first = Group("first");
            var store = Store(file, false, 1, first);
            var second = Group("second");
            // Adding the same entity twice is refused the second time.
            Assert.True(store.Add(second));
            Assert.False(store.Add(second));
            first.Name = "renamed";
            // The update delegate returns the changed entity, so the stored name becomes renamed.
            store.AddOrUpdate(first, (id, old) => first);
            Assert.Equal("renamed", store.GetItem(first.Id).Name);
            // Each GetItem call is expected to return a separate instance.
            Assert.NotSame(store.GetItem(first.Id), store.GetItem(first.Id));
            Assert.True(store.Remove(second.Id));
            store.Add(Group("third"));
            // After the remove and the add, the file is expected to hold the renamed first group
            // and third, compared sorted by name.
            Eventually(() => StoredNames(file, false).SequenceEqual(new[] { "renamed", "third" }));

            var export = PathOf("export.xml");
            // Export writes only the given entities. Read back with a plain FilePersistor, the
            // export holds that single item and an empty integrity Guid.
            store.Export(export, new[] { first });
            store.Dispose();
            var exported = new FilePersistor<PersistenceContainer<SampleGroup>>();
            exported.Initialize(export, false);
            Assert.Equal("renamed", exported.LoadFromFile().ItemList.Single().Name);
            Assert.Equal(Guid.Empty, exported.PeekIntegrity());
            exported.Dispose();
        }

        [Fact]
        public void EntityStoreChecksHashAndRevision()
        {
            var file = PathOf("dde.xml");
            // Stored with revision 2 and dde on. The order below matters: the revision check runs
            // against the intact file, then the content is edited to break the hash, and finally
            // the hash file is removed.
            var store = Store(file, true, 2, Group("alpha"));
            Eventually(() => StoredNames(file, true, 2).Single() == "alpha");
            store.Dispose();

            // Opening a file written at revision 2 while supporting only revision 1 throws.
            var newer = Assert.Throws<Exception>(() => Store(file, true, 1));
            Assert.Contains("higher than supported", newer.Message);

            // Changing a stored name in the XML text leaves the .hsx hash stale.
            File.WriteAllText(file, File.ReadAllText(file).Replace("alpha", "omega"));
            var changed = Assert.Throws<Exception>(() => Store(file, true, 2));
            Assert.Contains("hash does not match", changed.Message);

            // The hash file sits beside the data file with its extension changed to .hsx.
            File.Delete(Path.ChangeExtension(file, ".hsx"));
            var missing = Assert.Throws<Exception>(() => Store(file, true, 2));
            Assert.Contains("hash does not exist", missing.Message);
        }

        [Fact]
        public void ContainerPersistorKeepsItemsAndIntegrity()
        {
            var file = PathOf("recent.xml");
            var integrity = Guid.NewGuid();
            var writer = new ContainerPersistor<PersistenceContainer<RecentSessionPersistClass>, RecentSessionPersistClass>();
            writer.Initialize(file, false, 1, 1);
            // a is added before CreateEmptyFiles sets the integrity Guid, with a pause between.
            // The test still expects both a and b in the file afterwards.
            writer.Add(new RecentSessionPersistClass { Path = "a.skax" });
            Thread.Sleep(300);
            writer.CreateEmptyFiles(integrity);
            writer.Add(new RecentSessionPersistClass { Path = "b.skax" });
            Eventually(() =>
            {
                var reader = new ContainerPersistor<PersistenceContainer<RecentSessionPersistClass>, RecentSessionPersistClass>();
                reader.Initialize(file, false, 1, 1);
                reader.Dispose();
                return reader.GetItems().Select(i => i.Path).OrderBy(p => p).SequenceEqual(new[] { "a.skax", "b.skax" });
            });
            writer.Dispose();
            // PeekIntegrity still answers after Dispose and returns the Guid given to
            // CreateEmptyFiles.
            Assert.Equal(integrity, writer.PeekIntegrity());

            var absent = new ContainerPersistor<PersistenceContainer<RecentSessionPersistClass>, RecentSessionPersistClass>();
            absent.Initialize(PathOf("none.xml"), false, 1, 1);
            absent.Dispose();
            // Reading items from a persistor whose file was never created throws with a message
            // containing does not exist.
            Assert.Contains("does not exist", Assert.Throws<Exception>(() => absent.GetItems()).Message);
        }

        [Fact]
        public void FilePersistorRoundTripsAndPeeksIntegrity()
        {
            var file = PathOf("file.xml");
            var persistor = new FilePersistor<PersistenceContainer<SampleGroup>>();
            persistor.Initialize(file, true);
            // Before anything is written, PeekIntegrity gives Guid.Empty.
            Assert.Equal(Guid.Empty, persistor.PeekIntegrity());
            var container = new PersistenceContainer<SampleGroup> { Integrity = Guid.NewGuid() };
            container.ItemList.Add(Group("sync"));
            // SaveToFileSync writes at once, so the load right after needs no Eventually.
            persistor.SaveToFileSync(container);
            Assert.Equal("sync", persistor.LoadFromFile().ItemList.Single().Name);
            Assert.Equal(container.Integrity, persistor.PeekIntegrity());

            var queued = new PersistenceContainer<SampleGroup> { Integrity = Guid.NewGuid() };
            persistor.Save(queued);
            Eventually(() => persistor.PeekIntegrity() == queued.Integrity);
            // A queued save issued before the synchronous save of container must not overwrite it:
            // after Dispose the file carries container's integrity.
            persistor.Save(new PersistenceContainer<SampleGroup> { Integrity = Guid.NewGuid() });
            persistor.SaveToFileSync(container);
            persistor.Dispose();
            Assert.Equal(container.Integrity, persistor.PeekIntegrity());

            var later = new FilePersistor<PersistenceContainer<SampleGroup>>();
            // The target folder does not exist yet, so the first queued save must not throw. The
            // save made after the folder is created is expected on disk once Dispose returns.
            later.Initialize(Path.Combine(PathOf("later"), "file.xml"), false);
            later.Save(new PersistenceContainer<SampleGroup>());
            Thread.Sleep(300);
            Directory.CreateDirectory(PathOf("later"));
            later.Save(queued);
            later.Dispose();
            Assert.Equal(queued.Integrity, later.PeekIntegrity());

            // An empty Integrity element cannot be read as a Guid, so PeekIntegrity reports File
            // corrupted.
            File.WriteAllText(file, "<Container><Integrity></Integrity></Container>");
            Assert.Equal("File corrupted", Assert.Throws<Exception>(() => persistor.PeekIntegrity()).Message);
        }

        [Fact]
        public void SerializationHelpersRoundTrip()
        {
            var group = Group("G1");
            // Round trips through the XML and data-contract serializers, then CloneEntity is
            // expected to give an equal but separate object.
            Assert.Equal("G1", SerializationMethods.XmlDeserializeFromString<SampleGroup>(group.XmlSerializeToString()).Name);
            Assert.Equal(group.Id, SerializationMethods.DataContractDeSerializeFromString<SampleGroup>(group.DataContractSerializeToString()).Id);
            var clone = group.CloneEntity(AssemblyTypes.GetTypeArrayForXMLSerialization());
            Assert.Equal(group, clone);
            Assert.NotSame(group, clone);

            var file = PathOf("group.xml");
            var types = AssemblyTypes.GetTypeArrayForXMLSerialization();
            // Each save is paired with its matching load, using the same type array and flag.
            group.DcSaveToFileAndHash(file, types, true);
            Assert.Equal("G1", SerializationMethods.DcDeSerializeFromFileAndCheckHash<SampleGroup>(file, types, true).Name);
            group.XmlSaveToFileAndHash(file, types, true);
            // A read handle with FileShare.Read is held open during the load, so loading must open
            // the file in a way that sharing allows.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.Equal("G1", SerializationMethods.XmlDeSerializeFromFileAndCheckHash<SampleGroup>(file, types, true).Name);
            }
        }

        [Fact]
        public void ZipEntriesAndCombinedCrc()
        {
            var types = AssemblyTypes.GetTypeArrayForXMLSerialization();
            var zipPath = PathOf("session.zip");
            var zip = new C1ZipFile(zipPath, true);
            uint crc;
            // An empty archive yields no CRC, so CalculateCrc returns false.
            Assert.False(zip.CalculateCrc(out crc));

            // Header.xml is saved twice with different content. The returned hashes differ, and
            // the archive ends with only two entries, so the second save replaces the first.
            var hash = Group("old").DcSaveToZipFile(zip, "Header.xml", types);
            var header = Group("header");
            var headerHash = header.DcSaveToZipFile(zip, "Header.xml", types);
            Assert.NotEqual(hash, headerHash);
            Group("session").XmlSaveToZipFile(zip, "Session.xml", types);
            // Entry lookup ignores case: header.XML finds Header.xml, and the hash returned by the
            // second save is accepted.
            Assert.Equal("header", SerializationMethods.DcGetFromZipFile<SampleGroup>(zip, "header.XML", types, headerHash).Name);
            Assert.Equal("session", SerializationMethods.XmlGetFromZipFile<SampleGroup>(zip, "Session.xml", types).Name);
            // A missing entry gives null rather than an exception.
            Assert.Null(SerializationMethods.DcGetFromZipFile<SampleGroup>(zip, "AuditTrail.xml", types));

            Assert.True(zip.CalculateCrc(out crc));
            using (var archive = ZipFile.OpenRead(zipPath))
            {
                Assert.Equal(2, archive.Entries.Count);
                // The combined CRC is expected to be the CRC-32 of each entry's CRC as the four
                // bytes BitConverter produces, Header.xml first and then Session.xml.
                var crcs = new[] { "Header.xml", "Session.xml" }.Select(n => BitConverter.GetBytes(Crc(archive.GetEntry(n)))).SelectMany(b => b).ToArray();
                Assert.Equal(Crc(crcs), crc);
            }
        }

        /// <summary>
        /// Reads the whole uncompressed entry into memory and takes its CRC-32.
        /// </summary>
        private static uint Crc(ZipArchiveEntry entry)
        {
            using (var stream = entry.Open())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return Crc(memory.ToArray());
            }
        }

        /// <summary>
        /// Bitwise CRC-32 (reflected polynomial 0xEDB88320), computed here apart from the library's.
        /// </summary>
        private static uint Crc(byte[] bytes)
        {
            // Starts at all ones and folds each byte into the low bits. It then shifts eight
            // times, applying the polynomial whenever the low bit is set, and inverts at the end.
            // An empty array gives ~0xFFFFFFFF, which is 0.
            var crc = 0xFFFFFFFFu;
            foreach (var b in bytes)
            {
                crc ^= b;
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return ~crc;
        }

        [Fact]
        public void SessionContainerIndexesSurviveXml()
        {
            var container = new SessionContainer();
            var plates = new[] { Guid.NewGuid(), Guid.NewGuid() };
            var steps = new[] { Guid.NewGuid() };
            // Generating indexes for the same plates twice keeps their first numbers: plates[0] is
            // 1 and plates[1] is 2.
            container.GeneratePlateIndexes(plates);
            container.GenerateStepIndexes(steps);
            container.GeneratePlateIndexes(plates);
            // DictionariesToList before serializing and InitDictionaries after deserializing
            // bracket the XML round trip; the lookups below use the rebuilt dictionaries.
            container.DictionariesToList();

            var read = SerializationMethods.XmlDeserializeFromString<SessionContainer>(container.XmlSerializeToString());
            read.InitDictionaries();
            Assert.Equal(new[] { 1, 2 }, plates.Select(read.GetPlateIndex));
            Assert.Equal(plates[1], read.GetPlateId(2));
            Assert.Equal(steps[0], read.GetStepId(read.GetStepIndex(steps[0])));
            // An unknown Id maps to index 0.
            Assert.Equal(0, read.GetPlateIndex(Guid.Empty));
        }
    }
}
