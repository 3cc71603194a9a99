/*
 * Builds fresh domain object graphs for tests. NewSession combines NewInstrument and NewLayout,
 * and every call creates new objects with new Guid ids, so the results of separate calls share no
 * entity and no id. Layout building relies on PlateTests helpers for the template, the plate and
 * well assignment.
 */
using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain.Tests
{
    /// <summary>
    /// Builds the entities a caller starts from: an instrument with a photometric filter module, a dispenser and a
    /// plate chamber, a 96-well layout with samples, and a session holding them.
    /// </summary>
    internal static class TestSession
    {
        /// <summary>
        /// Returns an instrument with three modules in a fixed order: measurement, dispenser, then
        /// plate chamber.
        /// </summary>
        internal static Instrument NewInstrument()
        {
            // The wheel has six slots, but only positions 1 and 2 get filters below, so slots 3 to
            // 6 stay empty.
            var filters = new FilterContainer { Id = Guid.NewGuid(), Type = FilterContainerType.ExcitationContainer, Shape = FilterContainerShape.Wheel, NumSlots = 6 };
            filters.Filters.Add(new Filter { Id = Guid.NewGuid(), Name = "405", Wavelength = 405, Position = 1 });
            filters.Filters.Add(new Filter { Id = Guid.NewGuid(), Name = "620", Wavelength = 620, Position = 2 });
            var measurement = new InstrumentModule
            {
                Id = Guid.NewGuid(), Name = "Photometer", InstrumentModuleType = InstrumentModuleType.MeasurementModule,
                MeasurementTechnologyTypes = MeasurementTechnologyTypes.PhotometricFilter, MeasurementMethods = MeasurementMethods.PhotometricMeasurement
            };
            // The filter wheel is reachable only through the measurement module; the instrument
            // holds no direct reference to it.
            measurement.FilterContainers.Add(filters);
            var dispenser = new InstrumentModule
            {
                Id = Guid.NewGuid(), Name = "Dispenser 1", InstrumentModuleType = InstrumentModuleType.Dispenser, Dispenser = 1, Slope = 2, StartSpeed = 3,
                TopSpeed = 4, AspirateSpeed = 5, CutOffSpeed = 6, SyringeSize = 1000, TipType = 1, TipPosition = InstrumentTipPosition.F1, PullBackVolume = 10,
                WhenSet = new DateTime(2026, 1, 2)
            };
            // Of the three modules, only the chamber gets a plate adapter and a plate carrier.
            var chamber = new InstrumentModule
            {
                Id = Guid.NewGuid(), Name = "Chamber", InstrumentModuleType = InstrumentModuleType.PlateChamber,
                PlateAdapter = new PlateAdapter { Id = Guid.NewGuid(), Number = 1, Name = "Adapter 1" },
                PlateCarrier = new PlateCarrier { Id = Guid.NewGuid() }
            };
            return new Instrument
            {
                Id = Guid.NewGuid(), Name = "Reader", SerialNumber = "1510-042",
                InstrumentType = new InstrumentType { Id = InstrumentIdentification.MULTISKAN_GO_ID, Name = "Multiskan GO", ProductId = 1510, Identifier = "Multiskan&GO" },
                InstrumentModules = new List<InstrumentModule> { measurement, dispenser, chamber }
            };
        }

        /// <summary>
        /// Yields a layout with one plate that has three filled wells and two distinct samples.
        /// </summary>
        internal static PlateLayout NewLayout()
        {
            // The arguments 12 and 8 give 12 × 8 = 96 wells.
            var template = PlateTests.Template(12, 8);
            var layout = new PlateLayout { Id = Guid.NewGuid(), DefaultPlateTemplate = template };
            // The plate is built from the same template object that the layout uses as its
            // default.
            var plate = PlateTests.NewPlate(template, 1);
            layout.Plates.Add(plate);
            var sample = new Sample { Id = Guid.NewGuid(), Name = "S1" };
            PlateTests.Put(plate, "A1", sample);
            // The same Sample instance goes into A1 and A2, so one sample occupies two wells.
            PlateTests.Put(plate, "A2", sample);
            // On an 8-row, 12-column plate, H12 is the corner opposite A1, and this is the
            // layout's only blank.
            PlateTests.Put(plate, "H12", new Sample { Id = Guid.NewGuid(), Name = "Blank", SampleType = SampleType.Blank });
            return layout;
        }

        internal static Session NewSession()
        {
            // Only Id is set on the protocol here.
            return new Session
            {
                Id = Guid.NewGuid(), Name = "Assay.skax", CreationTime = new DateTime(2026, 12, 1), Instrument = NewInstrument(),
                PlateLayout = NewLayout(), Protocol = new Protocol { Id = Guid.NewGuid() }
            };
        }
    }
}
