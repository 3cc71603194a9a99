/*
 * Serializes objects to and from XML using either DataContractSerializer or XmlSerializer,
 * targeting strings, memory (for cloning), files and C1 zip entries. The file and zip paths run
 * the payload through a SHA-256 CryptoStream, so the stored bytes and their hash come from one
 * pass. The read side of those paths can compare the hash against an expected value. Save helpers
 * take a serializer delegate and reuse SaveToStreamAndHash; load helpers take a deserializer
 * delegate and reuse DeSerializeFromStreamAndCheckHash. CalculateCrc folds the CRC32 values of
 * named session entries in a zip into one CRC32.
 */
using C1.C1Zip;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.DirectoryServices;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Xml.Serialization;
using System.Xml;
using Microsoft.Win32;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
    public static class SerializationMethods
    {
        /// <summary>
        /// Deep-copies an entity by writing it to a memory stream and reading it back. The root
        /// name is the type's name, and the root namespace is the standard data contract prefix
        /// followed by the CLR namespace. Because preserveObjectReferences is true, shared
        /// references and cycles survive the copy. The catalog must list any derived runtime types,
        /// since the serializer is built for the static type T.
        /// </summary>
        public static T CloneEntity<T>(this T entity, IEnumerable<System.Type> catalog) where T : Entity
        {
            var type = typeof(T);
            var ser = new DataContractSerializer(type, type.Name, string.Format("http://schemas.datacontract.org/2004/07/{0}", type.Namespace), catalog, int.MaxValue, false, true, null);
            using (var ms = new MemoryStream())
            {
                ser.WriteObject(ms, entity);
                // Rewind so ReadObject starts at the first written byte.
                ms.Position = 0;
                return (T)ser.ReadObject(ms);
            }
        }

        /// <summary>
        /// Same round-trip clone as CloneEntity, but with the default root name and namespace from
        /// GetDataContractSerializer.
        /// </summary>
        public static T CloneNonEntity<T>(this T entity, IEnumerable<System.Type> catalog)
        {
            var ser = GetDataContractSerializer<T>(catalog);
            using (var ms = new MemoryStream())
            {
                ser.WriteObject(ms, entity);
                ms.Position = 0;
                return (T)ser.ReadObject(ms);
            }
        }

        public static string XmlSerializeToString(this object objectInstance)
        {
            // Uses the runtime type, not the static one, so a derived instance is written with its
            // own members.
            var serializer = new XmlSerializer(objectInstance.GetType());
            var sb = new StringBuilder();

            using (TextWriter writer = new StringWriter(sb))
            {
                serializer.Serialize(writer, objectInstance);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Counterpart of XmlSerializeToString for a known target type.
        /// </summary>
        public static T XmlDeserializeFromString<T>(string objectData)
        {
            return (T)XmlDeserializeFromString(objectData, typeof(T));
        }

        public static object XmlDeserializeFromString(string objectData, Type type)
        {
            var serializer = new XmlSerializer(type);
            object result;

            // Trimming drops leading whitespace, which would otherwise make an XML declaration
            // that is not at the very start of the text fail to parse.
            using (var reader = new StringReader(objectData.Trim()))
            {
                result = serializer.Deserialize(reader);
            }

            return result;
        }

        /// <summary>
        /// Produces indented DataContract XML for the runtime type, with no known types supplied.
        /// </summary>
        public static string DataContractSerializeToString(this object objectInstance)
        {
            var dcs = new DataContractSerializer(objectInstance.GetType());

            using (var sw = new StringWriter())
            using (var xw = new XmlTextWriter(sw))
            {
                xw.Formatting = Formatting.Indented;
                dcs.WriteObject(xw, objectInstance);
                // Flush pushes the writer's buffered output into the StringWriter before its text
                // is read.
                xw.Flush();

                return sw.ToString();
            }
        }

        /// <summary>
        /// Encodes the text as UTF-8 and reads it with a serializer for T that has no known types,
        /// so derived types in the XML will not resolve.
        /// </summary>
        public static T DataContractDeSerializeFromString<T>(string xml)
        {
            using (Stream ms = new MemoryStream())
            {
                var bytes = Encoding.UTF8.GetBytes(xml);
                ms.Write(bytes, 0, bytes.Length);
                ms.Position = 0;
                return (T)(new DataContractSerializer(typeof(T))).ReadObject(ms);
            }
        }

        /// <summary>
        /// Writes the entity as DataContract XML to filePath and returns the SHA-256 of the written
        /// bytes, optionally also writing that hash to a sibling hash file.
        /// </summary>
        public static byte[] DcSaveToFileAndHash<T>(this T entity, string filePath, IEnumerable<System.Type> knownTypes, bool saveHashFile = false, DataContractSerializer dcs = null)
        {
            return entity.SaveToFileAndHash(filePath, knownTypes, DcSerialize2Bytes, saveHashFile, null);
        }

        /// <summary>
        /// Serializes with DataContractSerializer, then stores the bytes as zip entry entryName and
        /// returns their SHA-256.
        /// </summary>
        public static byte[] DcSaveToZipFile<T>(this T entity, C1ZipFile zFile, string entryName, IEnumerable<System.Type> knownTypes, DataContractSerializer dcs = null)
        {
            byte[] utf8Bytes = DcSerialize2Bytes(entity, knownTypes, dcs);
            return DcSaveToZipFile(utf8Bytes, zFile, entryName);
        }

        /// <summary>
        /// XmlSerializer variant of DcSaveToZipFile; the entry storage and hashing are shared.
        /// </summary>
        public static byte[] XmlSaveToZipFile<T>(this T entity, C1ZipFile zFile, string entryName, IEnumerable<System.Type> knownTypes)
        {
            byte[] utf8Bytes = XmlSerialize2Bytes(entity, knownTypes);
            return DcSaveToZipFile(utf8Bytes, zFile, entryName);
        }

        /// <summary>
        /// Replaces entry entryName with the given bytes and returns their SHA-256. The
        /// CryptoStream passes each byte unchanged into ms while hashing it, so the entry content
        /// and the returned hash cover the same data.
        /// </summary>
        public static byte[] DcSaveToZipFile(byte[] utf8Bytes, C1ZipFile zFile, string entryName)
        {
            // Removing first means an existing entry of that name is replaced rather than
            // duplicated.
            zFile.Entries.Remove(new[] { entryName });
            var hash = new byte[0];
            using (var ms = new MemoryStream())
            {
                var hashAlgorithm = SHA256.Create();
                using (var cryptoStream = new CryptoStream(ms, hashAlgorithm, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(utf8Bytes, 0, utf8Bytes.Length);
                    // FlushFinalBlock completes the hash; Hash is not available before it.
                    cryptoStream.FlushFinalBlock();
                    hash = hashAlgorithm.Hash.ToArray();

                    // The entry is added inside the using block, because disposing the
                    // CryptoStream also closes ms.
                    ms.Seek(0L, SeekOrigin.Begin);
                    zFile.Entries.Add(ms, entryName);
                }
            }
            return hash;
        }

        /// <summary>
        /// Writes each number on its own line as invariant-culture text ending in CR LF, stores the
        /// text as entry entryName, and returns the SHA-256 of those bytes. For 42 and 7, the entry
        /// holds "42", CR LF, "7", CR LF. An empty sequence yields an empty entry and the hash of
        /// zero bytes.
        /// </summary>
        public static byte[] DcSaveToZipFile(IEnumerable<ulong> numbers, C1ZipFile zFile, string entryName)
        {
            zFile.Entries.Remove(new[] { entryName });
            var hash = new byte[0];
            using (var ms = new MemoryStream())
            {
                var hashAlgorithm = SHA256.Create();
                using (var cryptoStream = new CryptoStream(ms, hashAlgorithm, CryptoStreamMode.Write))
                {
                    foreach (var number in numbers)
                    {
                        var numberStr = string.Format(CultureInfo.InvariantCulture, "{0}\r\n", number);
                        var bytes = Encoding.Default.GetBytes(numberStr);
                        var utf8Bytes = Encoding.Convert(Encoding.Default, Encoding.UTF8, bytes);
                        cryptoStream.Write(utf8Bytes, 0, utf8Bytes.Length);
                    }

                    cryptoStream.FlushFinalBlock();
                    hash = hashAlgorithm.Hash.ToArray();

                    ms.Seek(0L, SeekOrigin.Begin);
                    zFile.Entries.Add(ms, entryName);
                }
            }
            return hash;
        }

        /// <summary>
        /// Reads entry entryName, matched case-insensitively, as DataContract XML. A missing entry
        /// returns default(T). A non-null hashCheck makes DeSerializeFromStreamAndCheckHash throw
        /// when the hash of the read bytes differs. A supplied dcs replaces the serializer built
        /// from knownTypes.
        /// </summary>
        public static T DcGetFromZipFile<T>(C1ZipFile zFile, string entryName, IEnumerable<System.Type> knownTypes, byte[] hashCheck = null, DataContractSerializer dcs = null)
        {
            var result = default(T);
            var entry = zFile.Entries.Find(e => e.FileName.Equals(entryName, StringComparison.InvariantCultureIgnoreCase));
            if (entry == null)
            {
                return result;
            }

            using (var stream = entry.OpenReader())
            {
                result = DeSerializeFromStreamAndCheckHash<T>(stream, knownTypes,
                    (reader, types, dcSerializer) => (T)GetDataContractSerializer<T>(types, dcSerializer).ReadObject(reader), hashCheck, dcs);
            }

            return result;
        }

        /// <summary>
        /// XmlSerializer counterpart of DcGetFromZipFile, with the same missing-entry and hash
        /// rules.
        /// </summary>
        public static T XmlGetFromZipFile<T>(C1ZipFile zFile, string entryName, IEnumerable<System.Type> knownTypes, byte[] hashCheck = null)
        {
            var result = default(T);
            var entry = zFile.Entries.Find(e => e.FileName.Equals(entryName, StringComparison.InvariantCultureIgnoreCase));
            if (entry == null)
            {
                return result;
            }

            using (var stream = entry.OpenReader())
            {
                result = DeSerializeFromStreamAndCheckHash<T>(stream, knownTypes,
                    (reader, types, dcSerializer) =>
                    {
                        // The known types become XmlSerializer extra types, so derived classes
                        // listed there can be read.
                        var ser = new XmlSerializer(typeof(T), types.ToArray());
                        return (T)ser.Deserialize(reader);
                    }, hashCheck);
            }

            return result;
        }

        /// <summary>
        /// DataContractSerializer writes UTF-8 XML to the stream, and ToArray copies the whole
        /// buffer regardless of position.
        /// </summary>
        public static byte[] DcSerialize2Bytes<T>(T entity, IEnumerable<System.Type> knownTypes, DataContractSerializer dcs = null)
        {
            var utf8Bytes = new byte[0];
            using (var ms = new MemoryStream())
            {
                GetDataContractSerializer<T>(knownTypes, dcs).WriteObject(ms, entity);
                utf8Bytes = ms.ToArray();
            }

            return utf8Bytes;
        }

        /// <summary>
        /// The UTF-8 StreamWriter starts the output with a byte-order mark; the reader in
        /// DeSerializeFromStreamAndCheckHash detects encoding, so it reads this back.
        /// </summary>
        public static byte[] XmlSerialize2Bytes<T>(T entity, IEnumerable<System.Type> knownTypes)
        {
            using (var ms = new MemoryStream())
            using (var sw = new StreamWriter(ms, Encoding.UTF8))
            {
                var serializer = new XmlSerializer(typeof(T), knownTypes.ToArray());
                serializer.Serialize(sw, entity);

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Returns the caller's serializer when given one. Otherwise it builds one for T with the
        /// known types, no item limit, and reference preservation, so object graphs with shared
        /// references or cycles round-trip.
        /// </summary>
        public static DataContractSerializer GetDataContractSerializer<T>(IEnumerable<System.Type> knownTypes, DataContractSerializer dcs = null)
        {
            var type = typeof(T);
            return (dcs == null) ? new DataContractSerializer(type, knownTypes, int.MaxValue, false, true, null) : dcs;
        }

        /// <summary>
        /// Reads a DataContract file. When isDde is true, it checks the file's hash against the
        /// sibling hash file written by SaveToFileAndHash with saveHashFile set.
        /// </summary>
        public static T DcDeSerializeFromFileAndCheckHash<T>(string filePath, IEnumerable<Type> knownTypes, bool isDde = false, DataContractSerializer dcs = null)
        {
            return DeSerializeFromFileAndCheckHash<T>(filePath,
            knownTypes,
            (reader, types, dcSerializer) => (T)GetDataContractSerializer<T>(types, dcSerializer).ReadObject(reader),
            isDde, null);
        }

        public static byte[] XmlSaveToFileAndHash<T>(this T entity, string filePath, IEnumerable<Type> knownTypes, bool saveHashFile = false)
        {
            return entity.SaveToFileAndHash(filePath, knownTypes, (item, types, dcs) => XmlSerialize2Bytes(item, types), saveHashFile);
        }

        /// <summary>
        /// Replaces any existing file at filePath, writes the serialized bytes, and returns their
        /// SHA-256. With saveHashFile, the same hash goes to a file with the same path but
        /// PlatformCommonConst.HASH_FILE_EXTENSION as extension, which
        /// DeSerializeFromFileAndCheckHash reads when isDde is true.
        /// </summary>
        public static byte[] SaveToFileAndHash<T>(this T entity, string filePath, IEnumerable<Type> knownTypes, Func<T, IEnumerable<Type>, DataContractSerializer, byte[]> serFunc, bool saveHashFile = false, DataContractSerializer dcs = null)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            using (FileStream fs = File.Create(filePath))
            {
                var hash = entity.SaveToStreamAndHash(fs, knownTypes, serFunc, dcs);

                if (saveHashFile)
                {
                    File.WriteAllBytes(Path.ChangeExtension(filePath, PlatformCommonConst.HASH_FILE_EXTENSION), hash);
                }
                return hash;
            }
        }

        /// <summary>
        /// Serializes first, then writes all bytes through a SHA-256 CryptoStream, so the returned
        /// hash is the hash of exactly what reached the stream. Disposing the CryptoStream also
        /// closes the passed stream, so the caller cannot write to it afterwards.
        /// </summary>
        public static byte[] SaveToStreamAndHash<T>(this T entity, Stream stream, IEnumerable<System.Type> knownTypes, Func<T, IEnumerable<Type>, DataContractSerializer, byte[]> serFunc, DataContractSerializer dcs = null)
        {
            var hashAlgorithm = SHA256.Create();
            using (var cryptoStream = new CryptoStream(stream, hashAlgorithm, CryptoStreamMode.Write))
            {
                var utf8Bytes = serFunc.Invoke(entity, knownTypes, dcs);
                cryptoStream.Write(utf8Bytes, 0, utf8Bytes.Length);
                cryptoStream.FlushFinalBlock();

                return hashAlgorithm.Hash.ToArray();
            }
        }

        /// <summary>
        /// XmlSerializer counterpart of DcDeSerializeFromFileAndCheckHash.
        /// </summary>
        public static T XmlDeSerializeFromFileAndCheckHash<T>(string filePath, IEnumerable<Type> knownTypes, bool isDde = false)
        {
            return DeSerializeFromFileAndCheckHash<T>(filePath,
            knownTypes,
            (reader, types, dcs) =>
            {
                var ser = new XmlSerializer(typeof(T), types.ToArray());
                return (T)ser.Deserialize(reader);
            },
            isDde);
        }

        /// <summary>
        /// Opens the file read-only and passes it on for deserialization. With isDde true, it first
        /// loads the expected hash from the sibling hash file; File.ReadAllBytes throws if that
        /// file is missing. With isDde false, no hash check is made.
        /// </summary>
        public static T DeSerializeFromFileAndCheckHash<T>(string filePath, IEnumerable<Type> knownTypes, Func<XmlReader, IEnumerable<Type>, DataContractSerializer, T> deserializeFunction, bool isDde = false, DataContractSerializer dcs = null)
        {
            T result = default(T);
            using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                byte[] hash = null;
                if (isDde)
                {
                    hash = File.ReadAllBytes(Path.ChangeExtension(filePath, PlatformCommonConst.HASH_FILE_EXTENSION));
                }
                result = DeSerializeFromStreamAndCheckHash<T>(fs, knownTypes, deserializeFunction, hash, dcs);
            }

            return result;
        }

        /// <summary>
        /// Wraps the stream in a reading CryptoStream so every byte the XmlReader pulls is also
        /// hashed. The encoding-detecting StreamReader then feeds the deserializer delegate. If an
        /// expected hash is given, the computed hash must match it in length and in every byte, or
        /// an Exception is thrown after deserialization. A null hash skips the check.
        /// </summary>
        public static T DeSerializeFromStreamAndCheckHash<T>(Stream stream, IEnumerable<Type> knownTypes,
            Func<XmlReader, IEnumerable<Type>, DataContractSerializer, T> deserializeFunction, byte[] hash = null, DataContractSerializer dcs = null)
        {
            T result = default(T);
            var hashAlgorithm = SHA256.Create();
            using (var cryptoStream = new CryptoStream(stream, hashAlgorithm, CryptoStreamMode.Read))
            {
                using (StreamReader sr = new StreamReader(cryptoStream, Encoding.UTF8, true))
                using (var reader = XmlReader.Create(sr))
                {
                    result = deserializeFunction.Invoke(reader, knownTypes, dcs);
                }

                if (hash != null)
                {
                    // The hash is read after the readers are disposed, once deserialization has
                    // consumed the input.
                    var hashChecked = hashAlgorithm.Hash;
                    if (hashChecked.Length != hash.Length)
                    {
                        throw new Exception("DDE: file storage corrupted: hash does not match.");
                    }
                    for (int i = 0; i < hashChecked.Length; i++)
                    {
                        if (hashChecked[i] != hash[i])
                        {
                            throw new Exception("DDE: file storage corrupted: hash does not match.");
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Combines the CRC32 values of the session entries into one CRC32. The header and session
        /// entries are required; if either is absent, the method returns false with combinedCrc32
        /// left at 0. Audit trail, signatures, log, measurements and disabled measurements are
        /// added only when present. The order is fixed, so the same entries always yield the same
        /// value. For example, a zip with only header and session contributes two byte arrays in
        /// that order.
        /// </summary>
        public static bool CalculateCrc(this C1ZipFile zFile, out uint combinedCrc32)
        {
            combinedCrc32 = 0;
            var bytesList = new List<byte[]>();
            var entryHeader = zFile.Entries.Find(e => e.FileName.Equals(PlatformCommonConst.SESSION_HEADER_FILE_NAME, StringComparison.InvariantCultureIgnoreCase));
            if (entryHeader == null)
            {
                return false;
            }
            // BitConverter uses the machine's byte order, so the combined value depends on it.
            bytesList.Add(BitConverter.GetBytes(entryHeader.CRC32));

            var entrySession = zFile.Entries.Find(e => e.FileName.Equals(PlatformCommonConst.SESSION_FILE_NAME, StringComparison.InvariantCultureIgnoreCase));
            if (entrySession == null)
            {
                return false;
            }
            bytesList.Add(BitConverter.GetBytes(entrySession.CRC32));

            var entryAt = zFile.Entries.Find(e => e.FileName.Equals(PlatformCommonConst.SESSION_AUDIT_TRAIL_FILE_NAME, StringComparison.InvariantCultureIgnoreCase));
            if (entryAt != null)
            {
                bytesList.Add(BitConverter.GetBytes(entryAt.CRC32));
            }

            var entrySig = zFile.Entries.Find(e => e.FileName.Equals(PlatformCommonConst.SESSION_SIGNATURES_FILE_NAME, StringComparison.InvariantCultureIgnoreCase));
            if (entrySig != null)
            {
                bytesList.Add(BitConverter.GetBytes(entrySig.CRC32));
            }

            var entryExeLog = zFile.Entries.Find(e => e.FileName.Equals(PlatformCommonConst.SESSION_LOG_FILE_NAME, StringComparison.InvariantCultureIgnoreCase));
            if (entryExeLog != null)
            {
                bytesList.Add(BitConverter.GetBytes(entryExeLog.CRC32));
            }

            var entryMeas = zFile.Entries.Find(e => e.FileName.Equals(PlatformCommonConst.SESSION_MEASUREMENTS_FILE_NAME, StringComparison.InvariantCultureIgnoreCase));
            if (entryMeas != null)
            {
                bytesList.Add(BitConverter.GetBytes(entryMeas.CRC32));
            }

            var entryDis = zFile.Entries.Find(e => e.FileName.Equals(PlatformCommonConst.SESSION_DISABLED_MEASUREMENTS_FILE_NAME, StringComparison.InvariantCultureIgnoreCase));
            if (entryDis != null)
            {
                bytesList.Add(BitConverter.GetBytes(entryDis.CRC32));
            }

            var combinedCrcBytes = CommonHelpers.Combine(bytesList);
            combinedCrc32 = Crc32.Compute(combinedCrcBytes);
            return true;
        }
    }
}
