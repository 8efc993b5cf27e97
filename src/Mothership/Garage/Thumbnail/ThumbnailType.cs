/*
 * Thumbnail contexts; None is last at 3, so default is Garage.
 */
using System.Security.Cryptography;
using CrazyMinnow.SALSA;
using Fabric;
using Mothership.Powerups;
using Robocraft.GUI;
using Robocraft.GUI.PlayMaker;
using UnityEngine;
using Svelto.ServiceLayer;
namespace Mothership.Garage.Thumbnail
{
	public enum ThumbnailType
	{
		Garage, Shop, Other, None
	}
}
