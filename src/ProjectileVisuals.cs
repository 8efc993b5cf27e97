using UnityEngine;

/// <summary>
/// The look of a beam projectile: the beam's transform and material, how fast it spins, widens
/// and fades, when its fade starts, the two parts hidden while it fades, its trail and the scale
/// it is reset to.
/// </summary>
internal interface ProjectileVisuals
{
	Transform GetBeamTransform();
	Material GetBeamMaterial();
	TrailRenderer GetTrail();
	GameObject GetFirstHiddenPart();
	GameObject GetSecondHiddenPart();
	Vector3 GetResetScale();
	float GetSpinSpeed();
	float GetWidenSpeed();
	float GetMaterialLengthFactor();
	float GetDissipationDelay();
	float GetDissipationSpeed();
	float GetTrailTime();
	float GetDissipatingTrailFactor();
	bool IsDissipating();
	void SetDissipating(bool dissipating);
	float GetDissipationProgress();
	void SetDissipationProgress(float progress);
}
