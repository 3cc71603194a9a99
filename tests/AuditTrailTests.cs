using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Brimerel.MIP.Platform.Domain.Tests
{
    public class AuditTrailTests
    {
        internal static User NewUser(string name = "Ann Analyst")
        {
            return new User { Id = Guid.NewGuid(), FullName = name, DomainName = "LAB\\" + name, Sid = "S-1-5-21-" + name.Length, UserGroups = new List<UserGroup>() };
        }

        [Fact]
        public void PlateLayoutDiffIsWrittenAsEntitiesAndReadBack()
        {
            var template = new PlateTemplate { Id = Guid.NewGuid(), Name = "96", Type = PlateTemplateType.MicroPlate, WellCountX = 12, WellCountY = 8 };
            var before = new PlateLayout { Id = Guid.NewGuid(), DefaultPlateTemplate = template };
            var after = new PlateLayout { Id = before.Id, DefaultPlateTemplate = template };
            var plate = new Plate { Id = Guid.NewGuid(), Name = "Plate 1", PlateNumber = 1, PlateTemplate = template };
            plate.CreateWells();
            after.Plates.Add(plate);

            var diff = DiffProperty.Create("Changed", before, after, true);
            var document = new AuditTrailXmlDocument(NewUser(), DateTime.UtcNow, "plate added");
            document.Open();
            diff.ExportContent(document);
            document.Close();

            var xml = XDocument.Parse(document.XmlString.TrimStart((char)0xFEFF));
            Assert.Contains(xml.Descendants("Plate"), e => (string)e.Attribute("id") == plate.Id.ToString());
            Assert.Equal(96, xml.Descendants("Well").Count());
            Assert.DoesNotContain("System.Collections.Generic", document.XmlString);

            var dump = new AuditTrailSessionDataDump { CompressedXml = document.XmlBytes };
            Assert.Equal(document.XmlString, dump.GetXmlString());
        }
    }
}
