/*
 * NotSet is -1, so default(SessionSaveError) is Success, not NotSet.
 */
namespace Brimerel.MIP.Platform.Domain
{
	public enum SessionSaveError
	{
		NotSet = -1,
		Success = 0,
		CrcMismatch = 1,
		FileIsReadOnly = 2,
		FileNotFound = 3,
		IOException = 4,
		UnAuthorizedAccess = 5,
		CoundNotGetFileInfo = 6
	}
}
