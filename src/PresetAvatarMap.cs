/*
 * Asset that maps preset avatar indices to textures. The array starts with COUNT slots, and
 * GetAvatarTexture indexes it directly, so an index outside the array throws.
 */
#region Imports

using UnityEngine;

#endregion Imports

internal sealed class PresetAvatarMap : ScriptableObject
{
	#region Globals

	[System.Serializable]
	internal sealed class PresetAvatar
	{
		public Texture2D Texture;
	}

	#endregion Globals

	#region Fields

	internal static int COUNT = 15;

	[SerializeField] public PresetAvatar[] presetAvatarMap = new PresetAvatar[COUNT];

	#endregion Fields

	#region Methods

	public Texture2D GetAvatarTexture(int index)
	{
		return this.presetAvatarMap[index].Texture;
	}

	#endregion Methods
}
