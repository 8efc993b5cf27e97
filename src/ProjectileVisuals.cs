using UnityEngine;

/// <summary>
/// The look of a beam projectile: the beam's transform and material, how fast it spins, widens
/// and fades, when its fade starts, the two parts hidden while it fades, its trail and the scale
/// it is reset to.
/// </summary>
internal interface ProjectileVisuals
{
	Transform __nd09b27efa86c2b1da0adff7c();
	Material __n329b46e932fb1249c4d8e308();
	TrailRenderer __n15dc60e21d08d1c2c89b8c77();
	GameObject __nc2cb07fedaf7484ac86ff2e9();
	GameObject __nf39413dd2f48bf903d8a2c42();
	Vector3 __n3e02df132525b0aa36dfbc57();
	float __nf9908f03d8e8b21d155eb263();
	float __n674428e38c2346f7b0e81bde();
	float __n6412a72fab791d44a0e0bbbf();
	float __n90a84027cce59727fb68a311();
	float __naf8ba3f44c854d4c0c5ad0a7();
	float __n0c9c950ef33b9d7cdbff5990();
	float __nca5f8f27f97c2a98ed90975f();
	bool __na3f564b8ce2870dc5a9429fa();
	void __n4e9660f9a80953144e6ebda6(bool dissipating);
	float __n39141328c4dfecc961ce6848();
	void __nda804b866172e0aa1e93b659(float progress);
}
