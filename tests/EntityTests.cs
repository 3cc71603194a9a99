/*
 * Exercises the domain entities' identity and copy rules, along with two supporting areas: typed
 * application settings and user rights. Identity covers equality by Id and type, set differences
 * between an old and a new entity list, and sample-group filtering; copying covers deep copies
 * that keep or renew Ids. Settings are checked for their limits and their diffs. TypeCatalog hands
 * EntityCopier the serializable types it needs. Each test builds its own objects, so the tests
 * share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimerel.MIP.Platform.Common;
using Xunit;

namespace Brimerel.MIP.Platform.Domain.Tests
{
    /// <summary>
    /// The caller's type catalog: the library's own entity types.
    /// </summary>
    internal class TypeCatalog : IDomainTypeCatalog
    {
        /// <summary>
        /// Ignores productId and returns the same full array as GetAllTypes, so every product sees
        /// every serializable type.
        /// </summary>
        public Type[] GetCatalog(short productId)
        {
            return GetAllTypes();
        }

        public Type[] GetAllTypes()
        {
            return AssemblyTypes.GetTypeArrayForXMLSerialization();
        }
    }

    public class EntityTests
    {
        [Fact]
        public void EntityEqualityAndSetQueries()
        {
            var id = Guid.NewGuid();
            // Two instances with the same Id are expected to be equal, and so is a derived
            // instance with that Id. Two samples whose Id was never set are not equal, and neither
            // are a sample and a sample group that share an Id.
            Assert.Equal<Entity>(new Sample { Id = id }, new Sample { Id = id });
            Assert.True(new Well { Id = id }.Equals(new DerivedWell { Id = id }));
            Assert.NotEqual(new Sample(), new Sample());
            Assert.False(new Sample { Id = id }.Equals(new SampleGroup { Id = id }));

            var a = new Sample { Id = Guid.NewGuid() };
            var b = new Sample { Id = Guid.NewGuid() };
            var c = new Sample { Id = Guid.NewGuid() };
            // The first list is the old one and the second the new one. With old {a, b} and new
            // {b, c}, c is new, a's Id is removed, and b is kept in both.
            Assert.Equal(new[] { c }, EntityQueries.GetNewEntities(new[] { a, b }, new[] { b, c }));
            Assert.Equal(new[] { a.Id }, EntityQueries.GetRemovedIds(new[] { a, b }, new[] { b, c }));
            Assert.Equal(new[] { b }, EntityQueries.GetSameEntities(new[] { a, b }, new[] { b, c }));

            var group = new SampleGroup { Id = Guid.NewGuid(), Name = "G" };
            b.Groups.Add(group);
            // c's group is a different instance carrying the same Id as group, so the group
            // queries below are expected to match groups by Id rather than by reference.
            c.Groups.Add(new SampleGroup { Id = group.Id, Name = "G" });
            c.SpecificBlank = new Sample { Id = Guid.NewGuid(), IsSpecificBlank = true };
            Assert.Same(b, EntityQueries.GetFirstSampleBySampleGroups(new[] { a, b, c }, new[] { group }));
            // b appears twice in the input but once in the result, and a, which has no groups, is
            // dropped.
            Assert.Equal(new[] { b, c }, EntityQueries.FilterSamplesBySampleGroups(new[] { a, b, c, b }, new[] { group }));
            // Only c has a SpecificBlank set, so only c is returned.
            Assert.Equal(new[] { c }, EntityQueries.GetSamplesWithSpecificBlanks(new[] { a, b, c }));
        }

        /// <summary>
        /// Used only to check that equality accepts a derived type with the same Id.
        /// </summary>
        private class DerivedWell : Well
        {
        }

        [Fact]
        public void CopiesKeepOrRenewIds()
        {
            var session = TestSession.NewSession();
            // The copy is a separate object graph whose well and module Ids match the source.
            // DiffProperty.Create is expected to find no difference between them and to return
            // null.
            var copy = new EntityCopier(new TypeCatalog()).Copy(session);
            Assert.NotSame(session.PlateLayout, copy.PlateLayout);
            Assert.Equal(session.PlateLayout.Plates[0].Wells.Select(w => w.Id), copy.PlateLayout.Plates[0].Wells.Select(w => w.Id));
            Assert.Equal(session.Instrument.InstrumentModules[0].Id, copy.Instrument.InstrumentModules[0].Id);
            Assert.Null(DiffProperty.Create("Changed", session, copy, true));

            // Copy(true) is expected to give new Ids to the session, its protocol and every well
            // while keeping data such as sample names.
            var renewed = session.Copy(true);
            Assert.NotEqual(session.Id, renewed.Id);
            Assert.NotEqual(session.Protocol.Id, renewed.Protocol.Id);
            var wells = renewed.PlateLayout.Plates[0].Wells.Select(w => w.Id);
            Assert.Empty(wells.Intersect(session.PlateLayout.Plates[0].Wells.Select(w => w.Id)));
            Assert.Equal("S1", renewed.PlateLayout.GetAllSamples()[0].Name);
            // A sample with a null Groups list must not make EntityCrawler throw; the test passes
            // only if the call returns.
            Helpers.EntityCrawler(new Sample { Id = Guid.NewGuid(), Groups = null });
        }

        /// <summary>
        /// Builds settings from name/value strings, each wrapped with a new Id. The version
        /// argument becomes ApplicationVersion, which changes how AutoLockTimeInSeconds accepts
        /// zero in the test below.
        /// </summary>
        private static ApplicationSettings Settings(string version = "1")
        {
            var values = new Dictionary<string, string>
            {
                { "OpticalResponseCompensation", "False" }, { "CheckPlateBeforeExecution", "True" }, { "LeavePlateInAfterExecution", "False" },
                { "CalculatedDataNumberFormat", "3" }, { "CalculatedDataNumberFormatType", "Absolute" }, { "PhotometricDataNumberFormat", "3" },
                { "LuminescenceDataNumberFormat", "3" }, { "AlphaScreenDataNumberFormat", "3" }, { "TrfDataNumberFormat", "3" },
                { "FluorometricDataNumberFormat", "3" }, { "ApplicationVersion", version }, { "CommentRequired", "False" },
                { "AutoLockTimeInSeconds", "600" }, { "AutoLockTimeInSecondsMax", "100000" }, { "UILanguage", "en-US" },
                { "GenerateIntrumentCommunicationLog", "False" }, { "InstrumentFamilyType", "Reader" }, { "EmailAddress", "" },
                { "EmailServer", "" }, { "LaboratoryPhoneNumner", "+358 1" }
            };
            return new ApplicationSettings(values.Select(v => new ApplicationSetting { Id = Guid.NewGuid(), Name = v.Key, Value = v.Value }).ToList());
        }

        [Fact]
        public void ApplicationSettingsAreTypedLimitedAndDiffed()
        {
            var settings = Settings();
            Assert.True(settings.CheckPlateBeforeExecution);
            Assert.Equal("+358 1", settings.LaboratoryPhoneNumber);
            settings.PhotometricDataNumberFormat = 4;
            Assert.Equal(4, settings.PhotometricDataNumberFormat);

            // The stored maximum is 100000, yet the property is expected to report 86400, so it is
            // capped. Setting 90000 therefore exceeds it and the old 600 stays.
            Assert.Equal(86400, settings.AutoLockTimeInSecondsMax);
            settings.AutoLockTimeInSeconds = 90000;
            Assert.Equal(600, settings.AutoLockTimeInSeconds);
            // With version 1, zero is accepted; with version 2 below, the same zero is rejected
            // and 600 stays.
            settings.AutoLockTimeInSeconds = 0;
            Assert.Equal(0, settings.AutoLockTimeInSeconds);
            // The ApplicationVersion setter is expected to leave the stored value alone in both
            // directions: 5 leaves 1, and later 1 leaves 2.
            settings.ApplicationVersion = 5;
            Assert.Equal(1, settings.ApplicationVersion);

            var newer = Settings("2");
            newer.AutoLockTimeInSeconds = 0;
            Assert.Equal(600, newer.AutoLockTimeInSeconds);
            newer.ApplicationVersion = 1;
            Assert.Equal(2, newer.ApplicationVersion);
            // LaboratoryName has no entry in the values, so reading it throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => settings.LaboratoryName);

            var other = Settings();
            other.UILanguage = "fi-FI";
            other.EmailServer = "mail.local";
            // Both UILanguage and EmailServer differ. Only UILanguage is expected in the
            // audit-trail diff, while Diff reports both in that order.
            Assert.Equal(new[] { "UILanguage" }, Settings().DiffForAuditTrail(other).Select(p => p.Name));
            Assert.Equal(new[] { "UILanguage", "EmailServer" }, Settings().Diff(other).Select(p => p.Name));
        }

        [Fact]
        public void UserRightsGroupsAndSettings()
        {
            // The administrators group gets a fixed Id and name. Adding it to the user turns
            // IsAdmin true, and this group is expected to be neither editable nor deletable.
            var admins = new UserGroup { Id = Guid.Parse("A55F5169-A9D0-424A-AA9D-1F9A3E51A30A"), Name = "Administrators" };
            admins.Privileges.Add(new Privilege { Id = Guid.NewGuid(), Type = Activity.ModifySessions });
            var operators = new UserGroup { Id = Guid.NewGuid(), Name = "Operators" };
            operators.Privileges.Add(new Privilege { Id = Guid.NewGuid(), Type = Activity.ExecuteSessions });
            operators.Privileges.Add(new Privilege { Id = Guid.NewGuid(), Type = Activity.ModifySessions });

            var user = new User { Id = Guid.NewGuid(), Sid = "S-1-5-21-1", UserGroups = new List<UserGroup> { operators } };
            Assert.False(user.IsAdmin());
            Assert.True(operators.CanEdit && operators.CanDelete);
            user.UserGroups.Add(admins);
            Assert.True(user.IsAdmin());
            Assert.False(admins.CanEdit || admins.CanDelete);
            // ModifySessions is granted by both groups yet appears once, so GetAllRights merges
            // duplicates; OrderBy fixes the order for comparison.
            Assert.Equal(new[] { Activity.ModifySessions, Activity.ExecuteSessions }, user.GetAllRights().OrderBy(a => a).ToArray());
            Assert.True(user.DeleteAllowed);
            // A user with this Sid is expected not to be deletable, while the user above with a
            // different Sid is.
            Assert.False(new User { Sid = "S-1-5-32-544" }.DeleteAllowed);

            var identity = new PlatformIdentity(user);
            // The identity's Name is the user's Sid.
            Assert.Equal("S-1-5-21-1", identity.Name);
            Assert.True(identity.IsAuthenticated);

            var userSettings = new UserSettings();
            // With no color defined for a sample type, the lookup gives an empty string rather
            // than null.
            Assert.Equal(string.Empty, userSettings.GetSampleTypeColor(SampleType.Blank));
            userSettings.SampleTypeColors.Add(new SampleTypeColor { SampleType = SampleType.Blank, Color = "#FFFFFF" });
            Assert.Equal("#FFFFFF", userSettings.GetSampleTypeColor(SampleType.Blank));
        }
    }
}
