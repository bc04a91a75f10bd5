// Stand-ins for the sign-in and achievements service (GPGSUnityPlugin) and the ads service
// (HZInterstitialAd): plain, they record and print each call and reach no service.
using System;
using System.Collections.Generic;

public static class GPGSUnityPlugin
{
	static bool signedIn;
	public static List<string> unlocked = new List<string>();

	public static bool IsSignedIn() { return signedIn; }

	public static void BeginUserInitiatedSignIn()
	{
		signedIn = true;
		Console.WriteLine("[sign-in] started");
	}

	public static void UnlockAchievement(string id)
	{
		unlocked.Add(id);
		Console.WriteLine("[achievement] " + id);
	}
}

public static class HZInterstitialAd
{
	public static List<string> fetched = new List<string>();

	public static void fetch(string tag)
	{
		fetched.Add(tag);
		Console.WriteLine("[ad fetch] " + tag);
	}
}
