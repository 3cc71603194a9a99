/*
 * xUnit tests of the audit trail and signing code. They write plate-layout diffs and session
 * changes as audit XML and parse it back. They check the action type SessionTracker picks for each
 * kind of change. They read sorted, verified audit entries and signatures from a session, and
 * build collection and history documents from stored dumps. They also sign and verify data with
 * user, imported and machine keys, including exported signature sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Brimerel.MIP.Platform.Common;
using Brimerel.MIP.Platform.Domain.Security;
using Xunit;

namespace Brimerel.MIP.Platform.Domain.Tests
{
    public class AuditTrailTests
    {
        /// <summary>
        /// The domain name is the given name prefixed by the domain part. The Sid ends in the
        /// name's length, so users whose names have the same length share a Sid. Keys are generated
        /// only on request, for the tests that sign.
        /// </summary>
        internal static User NewUser(string name = "Ann Analyst", bool keys = false)
        {
            var user = new User { Id = Guid.NewGuid(), FullName = name, DomainName = "LAB\\" + name, Sid = "S-1-5-21-" + name.Length, UserGroups = new List<UserGroup>() };
            if (keys)
            {
                user.SecureKey = CryptoProvider.GetEncryptedUserKeys();
                user.PublicKey = CryptoProvider.GetPublicUserKey(user.SecureKey);
            }
            return user;
        }

        private static XDocument Parse(string xml)
        {
            // Strips a leading U+FEFF byte-order mark, which ParseStringFromCompressedBytes keeps
            // as the first character, so the parser starts at the XML itself.
            return XDocument.Parse(xml.TrimStart((char)0xFEFF));
        }

        [Fact]
        public void PlateLayoutDiffIsWrittenAsEntitiesAndReadBack()
        {
            var before = TestSession.NewLayout();
            // Copy(false) keeps every Id. Only the added plate therefore differs between the two
            // layouts.
            var after = before.Copy(false);
            var plate = PlateTests.NewPlate(before.DefaultPlateTemplate, 2);
            after.Plates.Add(plate);

            var diff = DiffProperty.Create("Changed", before, after, true);
            var document = new AuditTrailXmlDocument(NewUser(), DateTime.UtcNow, "plate added");
            // The document is opened before the export and closed after it; XmlString is read only
            // once it is closed.
            document.Open();
            diff.ExportContent(document);
            document.Close();

            var xml = Parse(document.XmlString);
            Assert.Contains(xml.Descendants("Plate"), e => (string)e.Attribute("id") == plate.Id.ToString());
            // Exactly 96 Well elements are expected, the wells of the one added plate.
            Assert.Equal(96, xml.Descendants("Well").Count());
            // Generic collection type names must not leak into the audit XML.
            Assert.DoesNotContain("System.Collections.Generic", document.XmlString);

            // XmlBytes used as a dump's compressed XML must decompress to the very same string.
            var dump = new AuditTrailSessionDataDump { CompressedXml = document.XmlBytes };
            Assert.Equal(document.XmlString, dump.GetXmlString());
        }

        [Fact]
        public void TrackerRecordsEachKindOfChange()
        {
            var user = NewUser();
            var session = TestSession.NewSession();

            // With no old session the change counts as a creation, and the whole session is
            // written under one Added element.
            var created = new SessionTracker(user, null, session, "new");
            Assert.Equal(AuditTrailActionType.Created, created.AuditTrail.ActionType);
            Assert.True(created.HasRecords);
            var createdXml = Parse(created.AuditTrail.DataDump.GetXmlString());
            Assert.Single(createdXml.Root.Elements("Added"));
            foreach (var part in new[] { "Protocol", "PlateLayout", "Instrument", "Wells" })
            {
                Assert.NotEmpty(createdXml.Descendants(part));
            }

            var changed = session.Copy(false);
            changed.Description = "edited";
            changed.ExecutionStart = new DateTime(2026, 12, 1, 9, 30, 0, DateTimeKind.Utc);
            // Two properties are edited, yet the test expects a changed-field count of 1. The time
            // is checked in AuditTimeString's format.
            var modified = new SessionTracker(user, session, changed, "edit");
            Assert.Equal(AuditTrailActionType.Modified, modified.AuditTrail.ActionType);
            Assert.Equal(1, modified.AuditTrail.ChangedFieldCount);
            var modifiedXml = Parse(modified.AuditTrail.DataDump.GetXmlString());
            Assert.Contains(modifiedXml.Descendants("Description"), e => e.Value == "edited");
            Assert.Contains(modifiedXml.Descendants("ExecutionStart"), e => e.Value == AuditTrailXmlBase.AuditTimeString(changed.ExecutionStart.Value));

            // Only an old session means Deleted. A null old session with the sixth argument true
            // means Undeleted rather than Created.
            Assert.Equal(AuditTrailActionType.Deleted, new SessionTracker(user, session, null, "gone").AuditTrail.ActionType);
            Assert.Equal(AuditTrailActionType.Undeleted, new SessionTracker(user, null, session, "back", false, true).AuditTrail.ActionType);

            // An unchanged copy yields a CommentOnly entry without records that still carries the
            // message. With both sessions null there is no entry at all.
            var same = new SessionTracker(user, session, session.Copy(false), "looked");
            Assert.Equal(AuditTrailActionType.CommentOnly, same.AuditTrail.ActionType);
            Assert.False(same.HasRecords);
            Assert.Equal("looked", Parse(same.AuditTrail.DataDump.GetXmlString()).Root.Element("Message").Value);
            Assert.Null(new SessionTracker(user, null, null, "none").AuditTrail);
        }

        [Fact]
        public void SessionAuditTrailAndSignaturesReadBackVerified()
        {
            var signer = NewUser("Sam Signer", true);
            var session = TestSession.NewSession();
            // The later entry is signed through the last argument; the earlier, created one is
            // not. They are added in reverse date order.
            var later = SessionTracker.CreateCommentEntry(session, signer, "signed", true);
            later.Date = new DateTime(2026, 12, 2);
            var earlier = new SessionTracker(signer, null, session, "created").AuditTrail;
            earlier.Date = new DateTime(2026, 12, 1);
            session.AddAuditTrailSession(later);
            session.AddAuditTrailSession(earlier);

            var entries = session.GetAuditTrailSessions().ToList();
            // Entries come back sorted by date, and only the signed one verifies.
            Assert.Equal(new[] { earlier, later }, entries);
            Assert.False(entries[0].Verified);
            Assert.True(entries[1].Verified);
            Assert.Same(session, entries[1].Session);
            // Flipping the last compressed byte makes the next read report the entry unverified,
            // so verification is redone on each read.
            later.DataDump.CompressedXml[later.DataDump.CompressedXml.Length - 1] ^= 0xFF;
            Assert.False(session.GetAuditTrailSessions().Last().Verified);

            var unsigned = new SessionSignature { Id = Guid.NewGuid(), Date = DateTime.UtcNow, DataDump = new SessionSignatureDataDump { CompressedXml = new byte[] { 1 } } };
            var signedDump = new SessionSignatureDataDump { CompressedXml = new byte[] { 1, 2, 3 } };
            CryptoProvider.AddSignatures(signedDump, signer);
            // Added before ExecutionEnd is set, this signature marks the session as signed before
            // the run, even though its dump carries no signature.
            session.AddSignature(unsigned);
            Assert.Equal(SessionState.BeforeRunSigned, session.State);
            session.ExecutionEnd = DateTime.UtcNow;
            // With ExecutionEnd set, the next signature adds the after-run flag to the before-run
            // one. Only the signed dump verifies.
            session.AddSignature(new SessionSignature { Id = Guid.NewGuid(), Date = DateTime.UtcNow.AddDays(1), DataDump = signedDump });
            Assert.Equal(SessionState.BeforeRunSigned | SessionState.AfterRunSigned, session.State);
            Assert.Equal(new[] { false, true }, session.GetSignatures().Select(s => s.Verified));
        }

        [Fact]
        public void CollectionAndHistoryDocumentsCopyTheDumps()
        {
            var user = NewUser();
            var session = TestSession.NewSession();
            var record = new SessionTracker(user, null, session, "created").AuditTrail;

            var collection = new CollectionXmlDocument(user, DateTime.UtcNow);
            collection.Open();
            // The boolean Success is written as its ToString text, "True".
            collection.AddAuditTrailElement(new AuditTrailLogin { Date = DateTime.UtcNow, UserDomainName = user.DomainName, UserSid = user.Sid, Success = true });
            collection.AddAuditTrailElement(new AuditTrailSettings
            {
                Date = DateTime.UtcNow, UserDomainName = user.DomainName, UserSid = user.Sid,
                DataDump = new AuditTrailSettingsDataDump { CompressedXml = record.DataDump.CompressedXml }
            });
            collection.Close();
            var collected = Parse(collection.XmlString);
            Assert.Equal("True", collected.Root.Element("Login").Element("Success").Value);
            // The settings entry reuses the session record's dump, so its Added element appears
            // inside the Settings element's AuditTrail.
            Assert.NotNull(collected.Root.Element("Settings").Element("AuditTrail").Element("Added"));

            var history = new SessionHistoryXmlDocument(session, DateTime.UtcNow);
            history.Open();
            // Each added dump becomes one AuditTrail element under the history root, two here,
            // after the session's Id.
            history.AddAuditTrailElement(record.DataDump);
            history.AddAuditTrailElement(SessionTracker.CreateCommentEntry(session, user, "note", false).DataDump);
            history.Close();
            var read = Parse(history.XmlString);
            Assert.Equal(session.Id.ToString(), read.Root.Element("Session").Element("Id").Value);
            Assert.Equal(2, read.Root.Elements("AuditTrail").Count());
        }

        [Fact]
        public void UserAndMachineKeysSignAndVerify()
        {
            var ann = NewUser("Ann", true);
            var bob = NewUser("Bob Builder", true);
            var data = new AuditTrailSessionDataDump { CompressedXml = new byte[] { 1, 2, 3 } };
            CryptoProvider.AddSignatures(data, bob);
            // Without a key argument the key stored on the data is used; with another user's key
            // the check fails.
            Assert.True(CryptoProvider.ValidateSignedData(data));
            Assert.False(CryptoProvider.ValidateSignedData(data, ann.PublicKey));
            data.PublicKey = null;
            // With the stored key cleared, the user whose key verifies is returned and that key is
            // written back onto the data.
            Assert.Same(bob, CryptoProvider.VerifyDataAndSelectKeyAndUser(data, new[] { ann, bob }));
            Assert.Equal(bob.PublicKey, data.PublicKey);

            var imported = NewUser("Ida");
            imported.ImportedKeys = new List<ImportedUserKey> { new ImportedUserKey { PublicKey = bob.PublicKey } };
            // A matching imported public key also selects its user. When no candidate key
            // verifies, an Exception is thrown.
            Assert.Same(imported, CryptoProvider.VerifyDataAndSelectKeyAndUser(data, new[] { ann, imported }));
            Assert.Throws<Exception>(() => CryptoProvider.VerifyDataAndSelectKeyAndUser(data, new[] { ann }));
            var keyOfIda = new ImportedUserKey { MachineSid = "S-1-5-21-1", UserSid = "S-1-5-21-1-1001" };
            var keyOfIvo = new ImportedUserKey { MachineSid = "S-1-5-21-1", UserSid = "S-1-5-21-1-1002" };
            // Two imported keys with the same machine Sid but different user Sids are not equal.
            Assert.False(new ImportedUserKey.UserKeyComparer().Equals(keyOfIda, keyOfIvo));

            data.CompressedXml = new byte[] { 1, 2, 4 };
            // Changing one content byte breaks the signature.
            Assert.False(CryptoProvider.ValidateSignedData(data, bob.PublicKey));

            // Without a user key the machine key signs, and it verifies with or without the
            // explicit public machine key. A one-character change in the text fails.
            var machineSignature = CryptoProvider.SignData("report");
            Assert.True(CryptoProvider.VerifyData("report", machineSignature));
            Assert.True(CryptoProvider.VerifyData("report", machineSignature, CryptoProvider.GetPublicMachineKey()));
            Assert.False(CryptoProvider.VerifyData("report!", machineSignature));
            var userSignature = CryptoProvider.SignData("report", ann.SecureKey);
            // Data signed with a user's secure key verifies as UTF-8 bytes against that secure
            // key, but not against another user's public key.
            Assert.True(CryptoProvider.VerifyData(System.Text.Encoding.UTF8.GetBytes("report"), userSignature, ann.SecureKey));
            Assert.False(CryptoProvider.VerifyData("report", userSignature, bob.PublicKey));
        }

        [Fact]
        public void ExportedSignaturesValidateUntilAKeyIsSwapped()
        {
            var ann = NewUser("Ann", true);
            var export = new byte[] { 7, 8, 9 };
            var signatures = new ExportedSignatures
            {
                MachinePublicKey = CryptoProvider.GetPublicMachineKey(),
                SignedMachineKey = CryptoProvider.GetSignedMachineKey(ann.SecureKey),
                UserPublicKey = CryptoProvider.GetPublicUserKey(ann.SecureKey),
                SignedUserKey = CryptoProvider.GetSignedUserKey(ann.SecureKey),
                MachineSignature = CryptoProvider.SignData(export),
                UserSignature = CryptoProvider.SignData(export, ann.SecureKey)
            };
            // The full set validates only against the exact exported bytes; dropping the last byte
            // fails.
            Assert.True(CryptoProvider.ValidateExportedSignatures(export, signatures));
            Assert.False(CryptoProvider.ValidateExportedSignatures(new byte[] { 7, 8 }, signatures));

            signatures.UserPublicKey = NewUser("Bob Builder", true).PublicKey;
            // The one-argument overload checks the key set without the data, and fails once the
            // user public key is replaced by another user's.
            Assert.False(CryptoProvider.ValidateExportedSignatures(signatures));
        }
    }
}
