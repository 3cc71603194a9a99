/*
 * Holds session file extensions and dialog filters, relative folder paths (some with a {0}
 * placeholder), session file names, iteration and time limits, a regex, tag delimiters and
 * namespace strings. DATETIME_MIN is the only member declared static readonly rather than const.
 */
using System;
using Brimerel.MIP.Platform.Common;

namespace Brimerel.MIP.Platform.Domain
{
	/// <summary>
	/// File with ~Domain-wide~ const values for consistency
	/// </summary>
	public static class PlatformCommonConst
	{
		public const string MASTER_PLATE_TEMPLATE_GUID = "3ACBA95D-98CF-4BBD-BD07-911533130D00";
		public const AutoPrimeVolume AUTO_PRIME_DEFAULT_SETTING = AutoPrimeVolume.Two_by_five;

		public const string SESSION_EXTENSION = ".skax";
		public const string GO_SESSION_EXTENSION = ".txt";
		public const string MSKY_SESSION_EXTENSION = ".msky";
		public const string ASKY_SESSION_EXTENSION = ".asky";
		public const string SKANIT_IMPORT_EXTENSION = ".ska";

		public const string SAVE_SESSION_FILTER = "SkanIt session file (*.skax)|*.skax";
		/// <summary>
		/// Pipe-separated description and pattern pairs in the file dialog Filter format; four
		/// pairs here, one in SAVE_SESSION_FILTER.
		/// </summary>
		public const string OPEN_SESSION_FILTER = "SkanIt session file (*.skax)|*.skax" + @"|SkanIt data file (*.ska)|*.ska" + @"|Multiskan GO data file (*.txt)|*.txt" + @"|Multiskan Sky data file (*.msky)|*.msky";

		/// <summary>
		/// Contains a composite-format {0} placeholder; the path has no drive or root.
		/// </summary>
		public const string EXECUTION_TEMP_FILES_FOLDER = @"Brimerel\MIP\ExecutionTempFiles\{0}";
		public const string EXECUTION_RECOVERED_FILES_FOLDER = @"Brimerel\MIP\ExecutionRecoveredFiles\{0}";

		public const string LOG_FILES_FOLDER = @"Brimerel\MIP\Readers\Logs\{0}";

		public const string PLATFORM_STORAGE_FOLDER = @"Brimerel\MIP\Platform\Storage\{0}";

		/// <summary>
		/// Uses escaped backslashes instead of a verbatim string, giving the same form as the other
		/// folder paths.
		/// </summary>
		public const string DEFAULT_READER_SESSION_FOLDER = "Brimerel\\MIP\\Readers\\Sessions";

		public const string VERIFICATION_FILES_FOLDER = @"Brimerel\MIP\VerificationFiles";

		public const string HASH_FILE_EXTENSION = ".hsx";

		public const string SESSION_HEADER_FILE_NAME = "Header.xml";
		public const string SESSION_FILE_NAME = "Session.xml";
		public const string SESSION_AUDIT_TRAIL_FILE_NAME = "AuditTrail.xml";
		public const string SESSION_SIGNATURES_FILE_NAME = "Signatures.xml";
		public const string SESSION_LOG_FILE_NAME = "Execution.log";

		public const string SESSION_MEASUREMENTS_FILE_NAME = "Measurements.data";
		public const string SESSION_DISABLED_MEASUREMENTS_FILE_NAME = "Disableds.data";

		public const uint DEFAULT_INSTRUMENT_TIME_RESOLUTION_MS = 10;

		public const int ALPHAFILTER_MEASUREMENTSTEP_EXCITATION_WAVELENGTH = 680;

		public const string SUMMARY_COL_FIELDNAME_MAP_FITTED_CONCENTRATION = "FittedConc";

		public const string SUMMARY_CLASSIFICATION_COL_FIELDNAME = "Classification";

		public const string ExportHeaderFileName = "h0";

		public const string ExportSessionSearchPattern = "x*";

		public const string TemporaryCloudSessionFileName = "cloudS";

		/// <summary>
		/// DateTime can't be a const, so this is static readonly; its Kind is Unspecified.
		/// </summary>
		public static readonly DateTime DATETIME_MIN = new DateTime(1900, 1, 1);

		/// <summary>
		/// Matches text ending in the whole word SET followed by a closing bracket, e.g. "QC [SET]"
		/// matches but "QC [RESET]" does not.
		/// </summary>
		public const string QCSetRegex = @"\bSET\b\]$";

		public const string TagOpenParen = "@@#[";
		public const string TagCloseParen = "]#@@";

		public const string SILACOMMPROTOCOL = "<Communication type=\"SiLA\"></Communication>";
		public const string SILANAMESPACE = "http://sila-standard.org";

		public const string SKANIT_PLATFORM_NAMESPACE = "http://schemas.datacontract.org/2004/07/Brimerel.MIP.Platform";
		
		public const int MAXIMUM_TIME_FOR_KINETIC_TOTAL_TIME_IN_DAYS = 7;

		public const int MAXIMUM_ITERATION_COUNT = 1000;
	}
}
