/*
 * Holds a clan's name, tier, rating, points and allowed clan types, each fixed once the
 * constructor sets it. The array is stored as passed, so its elements can still change through
 * whoever else holds it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Mothership;
using SocialServiceLayer;
using SocialServiceLayer.Photon;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class ClanData2
{
	public readonly string name;

	public readonly int tier;

	public readonly int rating;

	public readonly int points;

	public readonly ClanType[] allowedTypes;

	public ClanData2(string name, int tier, int rating, int points, ClanType[] allowedTypes)
	{
		this.name = name;
		this.tier = tier;
		this.rating = rating;
		this.points = points;
		this.allowedTypes = allowedTypes;
	}
}
