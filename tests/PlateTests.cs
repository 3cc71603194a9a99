/*
 * Exercises the plate-side domain model with xUnit: templates, plates and wells, samples and
 * blanks in a layout, coordinate and naming helpers, number and result formatting, the round well
 * grid, the run-time plate queue and filter matching. Three internal helpers build the fixtures.
 * Template makes a template of a given grid and type, NewPlate wraps it in a numbered plate and
 * calls CreateWells, and Put assigns a sample to a named well through a new replicate.
 * ProtocolTests reuses Template. Each test builds its own objects; the only shared state is the
 * thread culture, which ResultFormatting sets and then restores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Brimerel.MIP.Platform.Common;
using Brimerel.MIP.Platform.Domain.General;
using Brimerel.MIP.Reader.Domain;
using Xunit;

namespace Brimerel.MIP.Platform.Domain.Tests
{
    public class PlateTests
    {
        /// <summary>
        /// Gives the template a fresh Id and a name built from the well product, so 12 by 8 gives
        /// "96 wells". The type defaults to MicroPlate. It is internal so that ProtocolTests can
        /// swap a session's template for one made here.
        /// </summary>
        internal static PlateTemplate Template(int x, int y, PlateTemplateType type = PlateTemplateType.MicroPlate)
        {
            return new PlateTemplate { Id = Guid.NewGuid(), Name = (x * y) + " wells", Type = type, WellCountX = x, WellCountY = y };
        }

        /// <summary>
        /// CreateWells is called before returning, so every caller gets a plate whose Wells and
        /// GetWell already reflect the template's grid and type.
        /// </summary>
        internal static Plate NewPlate(PlateTemplate template, int number)
        {
            var plate = new Plate { Id = Guid.NewGuid(), Name = "Plate " + number, PlateNumber = number, PlateTemplate = template };
            plate.CreateWells();
            return plate;
        }

        /// <summary>
        /// Parses a well name such as "C4" into a coordinate, finds that well and gives it a new
        /// replicate holding the sample. Two Put calls with the same sample place that sample in
        /// two wells.
        /// </summary>
        internal static void Put(Plate plate, string well, Sample sample)
        {
            plate.GetWell(new WellCoordinate(well)).Replicate = new ReaderReplicate { Id = Guid.NewGuid(), Sample = sample };
        }

        [Fact]
        public void CreateWellsFollowsTheTemplateType()
        {
            // Well counts follow the template type, not only X times Y. A 12 by 8 micro plate
            // gives 96, a cuvette template gives one well, and the test expects 17 wells from a 2
            // by 8 micro-drop template.
            Assert.Equal(96, NewPlate(Template(12, 8), 1).Wells.Count);
            Assert.Single(NewPlate(Template(1, 1, PlateTemplateType.Cuvette), 1).Wells);
            Assert.Equal(17, NewPlate(Template(2, 8, PlateTemplateType.MicroDropPlate), 1).Wells.Count);
            // Locations are zero-based, with letters picking the row and the number the column:
            // "B12" lands on column index 11 and row index 1.
            var well = NewPlate(Template(12, 8), 1).GetWell(new WellCoordinate("B12"));
            Assert.Equal(11, well.WellLocationX);
            Assert.Equal(1, well.WellLocationY);
        }

        [Fact]
        public void SamplesBlanksNamesAndTopLeftWell()
        {
            // Samples are read back through the layout, so the plate is added to it before its
            // wells are filled.
            var layout = new PlateLayout { Id = Guid.NewGuid() };
            var plate = NewPlate(Template(12, 8), 1);
            layout.Plates.Add(plate);
            // The blank is marked as a specific blank, and the sample points to it through
            // SpecificBlank; the rename assertion below depends on that link.
            var blank = new Sample { Id = Guid.NewGuid(), Name = "old", IsSpecificBlank = true, SampleType = SampleType.Blank };
            var sample = new Sample { Id = Guid.NewGuid(), Name = "S1", SpecificBlank = blank, Concentration = 5 };
            Put(plate, "C4", sample);
            Put(plate, "B5", sample);
            Put(plate, "H1", blank);

            // The sample sits in two wells but is listed once, ahead of the blank. Passing false
            // leaves blanks out.
            Assert.Equal(new[] { sample, blank }, layout.GetAllSamples());
            Assert.Equal(new[] { sample }, layout.GetAllSamples(false));

            // Renaming the sample also renames its specific blank. The test expects the new sample
            // name plus "_(B)", which replaces the blank's earlier name "old".
            sample.SetName("S2");
            Assert.Equal("S2_(B)", blank.Name);

            // Switching to Unknown resets Dilution to 1 and Concentration from 5 to 0. Switching
            // to Empty is refused with ArgumentException.
            sample.SetSampleType(SampleType.Unknown);
            Assert.Equal(1, sample.Dilution);
            Assert.Equal(0, sample.Concentration);
            Assert.Throws<ArgumentException>(() => sample.SetSampleType(SampleType.Empty));

            Plate found;
            // Of the wells C4 (column index 3, row index 2) and B5 (column index 4, row index 1),
            // the test expects C4. The lower column wins even though B5 sits on an earlier row,
            // and the plate holding that well comes back through the out parameter.
            var topLeft = sample.GetTopLeftWell(layout, out found);
            Assert.Same(plate, found);
            Assert.Equal(new WellCoordinate("C4"), new WellCoordinate(topLeft.WellLocationX, topLeft.WellLocationY));
            Assert.Same(sample, layout.GetSample(plate.Id, new WellCoordinate("C4")));
            // A 96-well layout is not a cuvette layout, and adding a bare plate with no template
            // or wells does not change that.
            Assert.False(layout.IsCuvetteLayout());
            layout.Plates.Add(new Plate { Id = Guid.NewGuid() });
            Assert.False(layout.IsCuvetteLayout());
        }

        [Fact]
        public void PlateTemplateRulesByWellCount()
        {
            var p96 = Template(12, 8);
            var p384 = Template(24, 16);
            var p1536 = Template(48, 32);
            // For micro plates GetWellCount is X times Y: 96, 384 and 1536.
            Assert.Equal(new[] { 96, 384, 1536 }, new[] { p96, p384, p1536 }.Select(t => t.GetWellCount()));
            // Dispensing is allowed on the 384 template but not on the 1536 or the micro-drop
            // template.
            Assert.True(p384.CanDispense());
            Assert.False(p1536.CanDispense());
            Assert.False(Template(2, 8, PlateTemplateType.MicroDropPlate).CanDispense());
            // The settle delay shrinks as the well count grows: 100 ms at 96 wells and 20 ms at
            // 1536.
            Assert.Equal(TimeSpan.FromMilliseconds(100), p96.GetSettleDelay());
            Assert.Equal(TimeSpan.FromMilliseconds(20), p1536.GetSettleDelay());
            // The test expects an acceleration of 10 for the 384 template given 374, and 50 for
            // the 1536 template given 1510.
            Assert.Equal(10u, p384.GetPlateAcceleration(374));
            Assert.Equal(50u, p1536.GetPlateAcceleration(1510));

            // The list holds two known instrument ids and one random id. The filter keeps all
            // three for the 384 template, only one for 1536, and all three when given a well count
            // of 0.
            var types = new List<InstrumentType>
            {
                new InstrumentType { Id = InstrumentIdentification.MULTISKAN_GO_ID },
                new InstrumentType { Id = InstrumentIdentification.FLUOROSKAN_ID },
                new InstrumentType { Id = Guid.NewGuid() }
            };
            Assert.Equal(3, types.GetAvailableInstrumentTypes(p384).Count);
            Assert.Single(types.GetAvailableInstrumentTypes(p1536));
            Assert.Equal(3, types.GetAvailableInstrumentTypes(0).Count);

            // A type value outside the enum makes GetWellCount and GetSettleDelay throw
            // ArgumentOutOfRangeException rather than fall back to a default.
            var unknown = Template(12, 8, (PlateTemplateType)99);
            Assert.Throws<ArgumentOutOfRangeException>(() => unknown.GetWellCount());
            Assert.Throws<ArgumentOutOfRangeException>(() => unknown.GetSettleDelay());
        }

        [Fact]
        public void CoordinatesAndSelections()
        {
            // Row letters continue past Z, so "AB3" is row index 27 and column index 2. The
            // two-number constructor takes the column first.
            Assert.Equal(new WellCoordinate(2, 27), new WellCoordinate("AB3"));
            // The corners may come in either order. C2 and A1 span rows A to C and columns 1 to 2,
            // which gives six coordinates.
            var rectangle = Helpers.GetWellCoordinates(new WellCoordinate("C2"), new WellCoordinate("A1")).ToList();
            Assert.Equal(6, rectangle.Count);
            // Moving by 3 columns and 1 row turns the rectangle (0,0)–(1,2) into (3,1)–(4,3), and
            // GetLimitingRectangle recovers those corners.
            var moved = Helpers.Move(rectangle, 3, 1).ToList();
            WellCoordinate topLeft, bottomRight;
            Helpers.GetLimitingRectangle(moved, out topLeft, out bottomRight);
            Assert.Equal(new WellCoordinate(3, 1), topLeft);
            Assert.Equal(new WellCoordinate(4, 3), bottomRight);
            // IsOutside takes the width, 12, and then the height, 8. "A13" has column index 12,
            // one past the last column.
            Assert.False(Helpers.IsOutside(topLeft, bottomRight, 12, 8));
            Assert.True(Helpers.IsOutside(new WellCoordinate("A13"), 12, 8));

            // With "Plate" and "Plate (1)" taken, "Plate" becomes "Plate (2)", and starting from
            // "Plate (1)" the test expects "Plate (3)".
            var names = new List<string> { "Plate", "Plate (1)" };
            Assert.Equal("Plate (2)", Helpers.GetValidName("Plate", names));
            Assert.Equal("Plate (3)", Helpers.GetValidName("Plate (1)", names));
            // A single number parses with a minor version of 0, three parts keep all three, and
            // non-numeric text throws ArgumentException.
            Assert.Equal(new Version(3, 0), Helpers.ParseToVersion("3"));
            Assert.Equal(new Version(1, 2, 3), Helpers.ParseToVersion("1.2.3"));
            Assert.Throws<ArgumentException>(() => Helpers.ParseToVersion("x"));

            // A 90-minute duration survives the trip to DateTime and back and reads as 5,400,000
            // milliseconds. A null DateTime gives a null TimeSpan.
            var span = TimeSpan.FromMinutes(90);
            Assert.Equal(span, Helpers.ToDurationTimeSpan(Helpers.ToDurationDateTime(span)));
            Assert.Equal(5400000L, Helpers.ToDurationMilliseconds(Helpers.ToDurationDateTime(span)));
            Assert.Null(Helpers.ToDurationTimeSpan((DateTime?)null));
        }

        [Fact]
        public void NumberOfDigitsUsesTheWholeMantissa()
        {
            // Only significant decimal places are counted, so 1.50 gives 1 and 12345678901.234
            // gives 3. Whole values give 0 even when large: 4294967296 is 2^32, which leaves its
            // low 32 bits all zero, and 10000000000 also needs more than 32 bits.
            Assert.Equal(1, Helpers.GetNumberOfDigits(1.50m));
            Assert.Equal(0, Helpers.GetNumberOfDigits(4294967296m));
            Assert.Equal(0, Helpers.GetNumberOfDigits(10000000000m));
            Assert.Equal(0, Helpers.GetNumberOfDigits(100m));
            Assert.Equal(3, Helpers.GetNumberOfDigits(12345678901.234m));
        }

        [Fact]
        public void WellGridIsRoundAndNotifies()
        {
            // In a 5 by 5 grid the whole middle row is visible but the corners are hidden, so the
            // visible points form a round shape.
            var grid = new WellGrid(5);
            var points = grid.GetPoints();
            Assert.All(Enumerable.Range(0, 5), c => Assert.True(points[c, 2].IsVisible));
            Assert.False(points[0, 0].IsVisible);
            Assert.False(points[4, 4].IsVisible);

            // PropertyChanged fires for GridDimension only when the size actually changes, so two
            // calls with 7 raise one event. Size 4 is refused with ArgumentException and size 0
            // with ArgumentOutOfRangeException.
            var changed = new List<string>();
            grid.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            grid.UpdateSize(7);
            grid.UpdateSize(7);
            Assert.Equal(new[] { "GridDimension" }, changed);
            Assert.Equal(7, grid.GetPoints().GetLength(0));
            Assert.Throws<ArgumentException>(() => grid.UpdateSize(4));
            Assert.Throws<ArgumentOutOfRangeException>(() => new WellGrid(0));
        }

        /// <summary>
        /// A minimal LayoutData subclass that counts UpdateAfterPlateChange calls, so the test can
        /// check how often a plate change is reported.
        /// </summary>
        private class RunLayout : LayoutData
        {
            public int Updates;
            public override List<Point2D> CurrentArea { get; set; }
            protected override void UpdateAfterPlateChange() { Updates++; }
        }

        [Fact]
        public void PlateQueueMovesThroughThePlatesInNumberOrder()
        {
            var template = Template(12, 8);
            var layout = new PlateLayout { Id = Guid.NewGuid() };
            // The plates are added out of number order (2, 1, 3) to show that the queue follows
            // PlateNumber and not insertion order.
            var plates = new[] { NewPlate(template, 2), NewPlate(template, 1), NewPlate(template, 3) };
            layout.Plates.AddRange(plates);
            var run = new RunLayout();

            // A layout with no plates fails to initialize; the filled layout queues all three
            // plates.
            Assert.False(run.InitializeLayoutData(new PlateLayout()));
            Assert.True(run.InitializeLayoutData(layout));
            Assert.Equal(3, run.GetQueuedPlates().Count());
            // The first move reports FirstPlate and makes plate number 1 current. Each later move
            // reports NextPlateIn and takes that plate off the queue. A move past plate 3 reports
            // WasLastPlate, keeps that in LastPlateMoveResult and leaves the queue empty.
            Assert.Equal(LayoutData.PlateMoveResult.FirstPlate, run.MoveNextPlateIdToCurrentPlateId());
            Assert.Equal(plates[1].Id, run.CurrentPlateId);
            Assert.Equal(LayoutData.PlateMoveResult.NextPlateIn, run.MoveNextPlateIdToCurrentPlateId());
            Assert.Equal(plates[0].Id, run.CurrentPlateId);
            Assert.Equal(new[] { plates[2].Id }, run.GetQueuedPlates());
            Assert.Equal(LayoutData.PlateMoveResult.NextPlateIn, run.MoveNextPlateIdToCurrentPlateId());
            Assert.Equal(plates[2].Id, run.CurrentPlateId);
            Assert.Equal(LayoutData.PlateMoveResult.WasLastPlate, run.MoveNextPlateIdToCurrentPlateId());
            Assert.Equal(LayoutData.PlateMoveResult.WasLastPlate, run.LastPlateMoveResult);
            Assert.Empty(run.GetQueuedPlates());
            // Four moves cause three updates: the hook runs each time a plate becomes current, but
            // not on the move past the last plate.
            Assert.Equal(3, run.Updates);
        }

        [Fact]
        public void ResultFormatting()
        {
            // The expected strings use '.' as the decimal separator, so the culture is set to
            // invariant and restored in finally even when an assertion fails.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            try
            {
                // Special values give fixed texts. In Absolute mode the digits argument acts as
                // significant digits: with 4, 1.23456 gives "1.235", 12 gives "12.00", and tiny
                // values switch to a three-digit exponent such as "1.000E-030".
                Assert.Equal("0", ResultFormatter.Format(0.0, 3, CalculatedDataNumberFormatType.Absolute));
                Assert.Equal("INFINITY POSITIVE", ResultFormatter.Format(double.PositiveInfinity, 3, CalculatedDataNumberFormatType.Absolute));
                Assert.Equal("INFINITY NEGATIVE", ResultFormatter.Format(double.NegativeInfinity, 3, CalculatedDataNumberFormatType.Absolute));
                Assert.Equal("NaN", ResultFormatter.Format(double.NaN, 3, CalculatedDataNumberFormatType.Absolute));
                Assert.Equal("1.000E-030", ResultFormatter.Format(1e-30, 4, CalculatedDataNumberFormatType.Absolute));
                Assert.Equal("1.234E-005", ResultFormatter.Format(0.00001234, 4, CalculatedDataNumberFormatType.Absolute));
                // In Relative mode the digits argument acts as decimal places: 0.1234 with 2 gives
                // "0.12", 1234.5678 gives "1 234.57" with a space group separator, and 12345678
                // with 4 becomes "1.2346E+007".
                Assert.Equal("1.2346E+007", ResultFormatter.Format(12345678, 4, CalculatedDataNumberFormatType.Relative));
                Assert.Equal("1.235", ResultFormatter.Format(1.23456, 4, CalculatedDataNumberFormatType.Absolute));
                Assert.Equal("12.00", ResultFormatter.Format(12, 4, CalculatedDataNumberFormatType.Absolute));
                Assert.Equal("0.12", ResultFormatter.Format(0.1234, 2, CalculatedDataNumberFormatType.Relative));
                Assert.Equal("1 234.57", ResultFormatter.Format(1234.5678, 2, CalculatedDataNumberFormatType.Relative));
                // FormatTime turns 1234 into "12.34".
                Assert.Equal("12.34", ResultFormatter.FormatTime(1234));
                // CountDecimalDigits gives 0 with no separator and -1 for text that is not a
                // number, while "1.2.3" throws a plain Exception. Given 2 as the second argument,
                // "1.23E5" counts 4.
                Assert.Equal(3, ResultFormatter.CountDecimalDigits("12.345"));
                Assert.Equal(0, ResultFormatter.CountDecimalDigits("12"));
                Assert.Equal(-1, ResultFormatter.CountDecimalDigits("12a"));
                Assert.Equal(4, ResultFormatter.CountDecimalDigits("1.23E5", 2));
                Assert.Throws<Exception>(() => ResultFormatter.CountDecimalDigits("1.2.3"));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FilterAndFilterPairMatching()
        {
            // IsMatch also compares position: same name, wavelength and bandwidth but slot 2
            // instead of slot 1 does not match.
            var filter = new Filter { Name = "F405", Wavelength = 405, Position = 1, Bandwidth = 10 };
            Assert.True(filter.IsMatch(new Filter { Name = "F405", Wavelength = 405, Position = 1, Bandwidth = 10 }));
            Assert.False(filter.IsMatch(new Filter { Name = "F405", Wavelength = 405, Position = 2, Bandwidth = 10 }));
            // Containers of the same type, shape and slot count match even when their filters
            // differ. IsEqual also needs equal filter lists, which becomes true once the same
            // filter is added.
            var wheel = new FilterContainer { Type = FilterContainerType.ExcitationContainer, Shape = FilterContainerShape.Wheel, NumSlots = 6 };
            wheel.Filters.Add(filter);
            var other = new FilterContainer { Type = FilterContainerType.ExcitationContainer, Shape = FilterContainerShape.Wheel, NumSlots = 6 };
            Assert.True(wheel.IsMatch(other));
            Assert.False(wheel.IsEqual(other));
            other.Filters.Add(new Filter { Name = "F405", Wavelength = 405, Position = 1, Bandwidth = 10 });
            Assert.True(wheel.IsEqual(other));

            // A pair whose excitation wavelength is 0 still matches 485/535, but a different
            // nonzero wavelength on either side does not.
            var pair = new FilterPair { ExcitationWavelength = 485, EmissionWavelength = 535, ExcitationPosition = 1, EmissionPosition = 1 };
            Assert.True(pair.IsMatch(new FilterPair { ExcitationWavelength = 0, EmissionWavelength = 535, ExcitationPosition = 1, EmissionPosition = 1 }));
            Assert.False(pair.IsMatch(new FilterPair { ExcitationWavelength = 490, EmissionWavelength = 535, ExcitationPosition = 1, EmissionPosition = 1 }));
            Assert.False(pair.IsMatch(new FilterPair { ExcitationWavelength = 485, EmissionWavelength = 530, ExcitationPosition = 1, EmissionPosition = 1 }));
            // Slides holding the same pairs are equal. Changing the slot count from 4 to 8 makes
            // even IsMatch fail.
            var slide = new FilterPairContainer { Shape = FilterContainerShape.FilterSlide, NumSlots = 4 };
            slide.FilterPairs.Add(pair);
            var otherSlide = new FilterPairContainer { Shape = FilterContainerShape.FilterSlide, NumSlots = 4 };
            otherSlide.FilterPairs.Add(new FilterPair { ExcitationWavelength = 485, EmissionWavelength = 535, ExcitationPosition = 1, EmissionPosition = 1 });
            Assert.True(slide.IsEqual(otherSlide));
            otherSlide.NumSlots = 8;
            Assert.False(slide.IsMatch(otherSlide));
        }
    }
}
