/*
 * Keeps a set of registered team ids; registering a duplicate id changes nothing.
 */
using System;
using System.Collections.Generic;

internal sealed class IdRegistry
{
	public IdRegistry()
	{
	}

	public void Register(int teamId)
	{
		this.ids.Add(teamId);
	}

	public bool IsRegistered(int teamId)
	{
		return this.ids.Contains(teamId);
	}

	private HashSet<int> ids = new HashSet<int>();
}
