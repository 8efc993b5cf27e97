/*
 * Lazy singleton that sets up Steam on the first GetInstance call. It initializes the API,
 * treating an exception as failure, then checks that a user is logged on. When both hold, it
 * places the overlay at the top left and makes sure a persistent GameObject carries a SteamCore
 * component. IsSteamReady reports whether both steps succeeded.
 */
using System;
using Steamworks;
using UnityEngine;

internal sealed class SteamInitializer
{
	private static SteamInitializer _instance;

	private static bool isSteamInitialized;

	private static bool isSteamLoggedIn;

	public SteamInitializer()
	{
	}

	public static SteamInitializer GetInstance()
	{
		if (_instance == null)
		{
			Initialize();
		}
		return _instance;
	}

	public bool IsSteamReady()
	{
		return isSteamInitialized && isSteamLoggedIn;
	}

	private static void Initialize()
	{
		// The instance is assigned before any Steam call, so a failed setup is not retried by
		// later GetInstance calls.
		_instance = new SteamInitializer();
		try
		{
			isSteamInitialized = SteamAPI.Init();
		}
		catch (Exception)
		{
			isSteamInitialized = false;
		}
		if (isSteamInitialized)
		{
			isSteamLoggedIn = SteamUser.BLoggedOn();
			if (isSteamLoggedIn)
			{
				SteamUtils.SetOverlayNotificationPosition(ENotificationPosition.k_EPositionTopLeft);
				// An existing object with this name is reused and only gets SteamCore if it lacks
				// one. Only a newly created object is marked DontDestroyOnLoad.
				GameObject steamObject = GameObject.Find(StringLookup.Lookup(1458767892));
				if (steamObject == null)
				{
					steamObject = new GameObject(StringLookup.Lookup(1458767892));
					UnityEngine.Object.DontDestroyOnLoad(steamObject);
				}
				if (steamObject.GetComponent<SteamCore>() == null)
				{
					steamObject.AddComponent<SteamCore>();
				}
			}
			else
			{
				Utility.Console.Log(StringLookup.Lookup(1458767993));
			}
		}
		else
		{
			Utility.Console.Log(StringLookup.Lookup(1458767974));
		}
	}
}
