using UnityEngine;

/// <summary>
/// The hint shown to a spectator: a picture and its text.
/// </summary>
internal sealed class SpectatorHintView : MonoBehaviour
{
	public UITexture hintTexture;

	public UILabel hintLabel;

	public void SetCurrentHint(TextureEntry hint)
	{
		hintTexture.mainTexture = hint.texture;
		hintLabel.text = hint.label;
	}
}
