/*
 * Keeps designer-set popup message entries and, at Start, turns each entry's hexadecimal cube type
 * strings into CubeTypeID values before passing the whole array to the injected presenter. The
 * strings are parsed before registration so that the presenter gets resolved cube types. If no
 * presenter was injected, nothing is parsed or registered.
 */
using UnityEngine;
using Svelto.IoC;

using System;

class PopupMessageData : MonoBehaviour
{
	[Inject] internal PopupController presenter { private get; set; }

	public PopupMessageInfo[] data;

	void Start()
	{
		if (presenter != null)
		{
			foreach (PopupMessageInfo info in data)
			{
				for (var i = 0; i < info.stringOverridesByCubeType.Length; i++)
				{
					// The string is read in base 16, so "1A" becomes 26. A string that is not
					// valid hexadecimal, or that is too large for a uint, throws here.
					info.stringOverridesByCubeType[i].SetCubeType((CubeTypeID)Convert.ToUInt32(info.stringOverridesByCubeType[i].cubeTypeInHexFormat, 16));
				}
			}

			presenter.RegisterMessages(data);
		}
	}
}

[Serializable]
sealed class PopupMessageInfo
{
	public string Text        = string.Empty;
	public float  VisibleTime = 2;

	public InvalidPlacementType    type;
	public PopupMessageExtraDataPair[] stringOverridesByCubeType;
}

[Serializable]
sealed class PopupMessageExtraDataPair
{
	public string	    cubeTypeInHexFormat;
	public string	    stringToShow        ;

	private CubeTypeID cubeTypeID;

	internal void SetCubeType(CubeTypeID id)
	{
		cubeTypeID = id;
	}

	internal CubeTypeID GetCubeType()
	{
		return cubeTypeID;
	}
}
