using Svelto.ECS.Legacy;
using UnityEngine;

/// <summary>
/// A pickup that fades: the fade in, warning and fade out it asks for, the renderer whose blend
/// the fade engine drives, and the elapsed time and length of each phase.
/// </summary>
internal interface FadeableView
{
	Dispatcher<FadeableView, int> GetFadeInRequest();

	Dispatcher<FadeableView, int> GetWarningRequest();

	Dispatcher<FadeableView, int> GetFadeOutRequest();

	Renderer GetShieldRenderer();

	Renderer GetPickupRenderer();

	float GetFadeInElapsed();

	void SetFadeInElapsed(float elapsed);

	float GetFadeInTime();

	float GetPickupElapsed();

	void SetPickupElapsed(float elapsed);

	float GetPickupFadeTime();

	float GetReturnElapsed();

	void SetReturnElapsed(float elapsed);

	float GetPickupReturnTime();

	float GetWarningTime();

	float GetWarningElapsed();

	void SetWarningElapsed(float elapsed);

	float GetFadeOutElapsed();

	void SetFadeOutElapsed(float elapsed);

	float GetFadeOutTime();
}
