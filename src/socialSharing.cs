using UnityEngine;
using Soomla.Profile;

/// <summary>
/// Beside mainMenu. Listens to the profile events once for the whole game and leaves the results
/// in PlayerPrefs, where the death scenes poll them.
/// </summary>
public class socialSharing : MonoBehaviour {
	private static bool listening = false;

	/// <summary>
	/// true when already listening; the first call starts listening and answers false.
	/// </summary>
	public bool ShowState () {
		if (listening){
			return true;
		}
		listening = true;
		SoomlaProfile.OnLoginFinished += onLoginFinished;
		SoomlaProfile.OnStoryPosted += onStoryPosted;
		return false;
	}

	static void onLoginFinished (Provider provider){
		PlayerPrefs.SetInt("loginSuccess",1);
	}

	static void onStoryPosted (Provider provider){
		PlayerPrefs.SetInt("socialSuccess",1);
	}
}
