/*
 * Import sources; SkanItImportFile is the default for the browser facade's import methods.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum ImportFileType
	{
		SkanItImportFile,
		MultiskanGOImportFile,
		MultiskanSkyImportFile,
		accuSkanSkyImportFile,
		CloudImport
	}
}
