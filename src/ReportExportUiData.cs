/*
 * Settable report data: application name and version, a number format per measurement kind plus
 * one for calculated data with a type string, laboratory contact fields, an optical response
 * compensation flag and a summary layout.
 */
namespace Brimerel.MIP.Platform.Domain
{
    public class ReportExportUiData
    {
        public string ApplicationName { get; set; }

        public string ApplicationVersion { get; set; }

        /// <summary>
        /// Formats are plain ints with no range kept here.
        /// </summary>
        public int PhotometricDataNumberFormat { get; set; }
        public int AlphaScreenDataNumberFormat { get; set; }
        public int FluorometricDataNumberFormat { get; set; }
        public int LuminescenceDataNumberFormat { get; set; }
        public int TrfDataNumberFormat { get; set; }

        public int CalculatedDataNumberFormat { get; set; }
        public string CalculatedDataNumberFormatType { get; set; }

        public string LaboratoryName { get; set; }

        public string LaboratoryAddress { get; set; }

        public string LaboratoryPhoneNumber { get; set; }

        public string LaboratoryEmail { get; set; }

        public bool OpticalResponseCompensation { get; set; }

        public SummaryLayout SummaryLayout { get; set; }
    }

}
