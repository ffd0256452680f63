namespace SteamTest.SteamAPI;

/// <summary>
/// Platform result of a finished call; the numbers are the platform's own. 0 is no result yet.
/// </summary>
public enum EResult
{
	k_EResultOK = 1,
	k_EResultRemoteCallFailed = 55,
}
