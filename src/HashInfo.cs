/*
 * Pairs a hash string with a file size, serializable so Unity can store it.
 */
using System;
using UnityEngine;

[Serializable]
public struct HashInfo
{
	public string hash;

	public int fileSize;

	public HashInfo(string h, int s)
	{
		this.hash = h;
		this.fileSize = s;
	}
}
