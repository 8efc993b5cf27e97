using Svelto.ECS.Legacy;
using UnityEngine;

/// <summary>
/// A pickup that fades: the fade in, warning and fade out it asks for, the renderer whose blend
/// the fade engine drives, and the elapsed time and length of each phase.
/// </summary>
internal interface FadeableView
{
	Dispatcher<FadeableView, int> __n2d024161516a777f74d5279b();

	Dispatcher<FadeableView, int> __n7dee883288ae2088fa1c3f0a();

	Dispatcher<FadeableView, int> __n57d00791780350d07c8a0c0d();

	Renderer __n407a584ad3bfadda5189530f();

	Renderer __ndbbe6fcedb8150b71753ea54();

	float __n09680723b530a80cf3d57123();

	void __n8eaba80053157070770efdd3(float elapsed);

	float __n5de6a45a7b5ba5e89009c600();

	float __n24c93e9e89e15ffcc09e48be();

	void __n8961deeebba912d663b9e0e5(float elapsed);

	float __n4eb1bf2fc2bb89d39a678c2a();

	float __n57919a3c02e5abafa2e66116();

	void __n26afcc2891376b4e80debd19(float elapsed);

	float __n218e0f1a75b31b8c2bf300b0();

	float __n084271b618e10aabb64cf3b9();

	float __neee17bf2457469f694738012();

	void __n08b83967caf37cd06c69d709(float elapsed);

	float __n4ddeeade7becd237cb63e5ac();

	void __n45d76f199bd6f5b88438d02a(float elapsed);

	float __n9b97d0b70e97921998c9e06e();
}
