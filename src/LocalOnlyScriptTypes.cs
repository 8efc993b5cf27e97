/*
 * ScriptableObject asset holding a serialized list of strings in localOnlyCubeScripts.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class LocalOnlyScriptTypes : ScriptableObject
{
	public List<string> localOnlyCubeScripts = new List<string>();
}
