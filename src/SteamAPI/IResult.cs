namespace SteamTest.SteamAPI;

/// <summary>
/// Numeric values are fixed to match the native enum, so entries must not be reordered or
/// renumbered. None is -1 so that 0 can mean the local process is gone.
/// </summary>
public enum ESteamAPICallFailure
{
	k_ESteamAPICallFailureNone = -1,        // no failure
	k_ESteamAPICallFailureSteamGone = 0,        // the local Steam process has gone away
	k_ESteamAPICallFailureNetworkFailure = 1,       // the network connection to Steam has been broken
	k_ESteamAPICallFailureInvalidHandle = 2,        // the SteamAPICall_t handle passed in no longer exists
	k_ESteamAPICallFailureMismatchedCallback = 3,       // GetAPICallResult() was called with the wrong callback type for this API call
}

/// <summary>
/// Backed by uint to match the native parameter of CreateItem; values are passed through unchanged,
/// so they must keep their native numbers.
/// </summary>
public enum EWorkshopFileType : uint
{
	/// <summary>
	/// First shares 0 with Community on purpose and marks the lower bound of the range, not a
	/// separate type.
	/// </summary>
	k_EWorkshopFileTypeFirst = 0,

	k_EWorkshopFileTypeCommunity = 0,       // normal Workshop item that can be subscribed to
	k_EWorkshopFileTypeMicrotransaction = 1,        // Workshop item that is meant to be voted on for the purpose of selling in-game
	k_EWorkshopFileTypeCollection = 2,      // a collection of Workshop or Greenlight items
	k_EWorkshopFileTypeArt = 3,     // artwork
	k_EWorkshopFileTypeVideo = 4,       // external video
	k_EWorkshopFileTypeScreenshot = 5,
	k_EWorkshopFileTypeGame = 6,        // Greenlight game entry
	k_EWorkshopFileTypeSoftware = 7,        // Greenlight software entry
	k_EWorkshopFileTypeConcept = 8,     // Greenlight concept
	k_EWorkshopFileTypeWebGuide = 9,        // Steam web guide
	k_EWorkshopFileTypeIntegratedGuide = 10,     // Integrated guide
	k_EWorkshopFileTypeMerch = 11,      // Merchandise item
	k_EWorkshopFileTypeControllerBinding = 12,      // Steam Controller bindings
	k_EWorkshopFileTypeSteamworksAccessInvite = 13, // internal
	k_EWorkshopFileTypeSteamVideo = 14,		// Steam video
	/// <summary>
	/// Max is one past the last real type and serves as an exclusive upper bound; do not pass it to
	/// CreateItem.
	/// </summary>
	k_EWorkshopFileTypeMax = 15,
};


/// <summary>
/// Constraint on WaitForAPICall results, which are structs filled from native call data.
/// </summary>
public interface IResult
{
	/// <summary>
	/// Reports whether the struct holds a completed call result, so an unfilled default instance
	/// can be told apart from real data.
	/// </summary>
	bool HasResult();
}
