using UnityEngine;

/// <summary>
/// The preset avatars a player can pick, loaded once from the resources.
/// </summary>
internal sealed class AvatarCatalogService
{
	PresetAvatarMap _presetAvatarMap;

	public PresetAvatarMap GetPresetAvatarMap()
	{
		if (_presetAvatarMap == null)
			_presetAvatarMap = Resources.Load<PresetAvatarMap>("PresetAvatarMap");
		return _presetAvatarMap;
	}

	public Texture2D GetAvatarTexture(int index)
	{
		return GetPresetAvatarMap().GetAvatarTexture(index);
	}
}
