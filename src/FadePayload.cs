using Svelto.ECS.Legacy;

/// <summary>
/// The sound events of a fading pickup, each with the pickup's id; the parameter event carries
/// how far the warning blend has gone.
/// </summary>
internal interface FadePayload
{
	Dispatcher<FadePayload, int> GetStartObservable();

	Dispatcher<FadePayload, int> GetOneShotObservable();

	Dispatcher<FadePayload, int> GetSecondaryPlayObservable();

	Dispatcher<FadePayload, int> GetLoopPlayObservable();

	Dispatcher<FadePayload, int> GetSecondaryStopObservable();

	Dispatcher<FadePayload, int> GetLoopStopObservable();

	Dispatcher<FadePayload, FadeRequest> GetParameterObservable();

	Dispatcher<FadePayload, int> GetFadeInStartObservable();

	Dispatcher<FadePayload, int> GetPickupBlendStartObservable();

	Dispatcher<FadePayload, int> GetWarningObservable();

	Dispatcher<FadePayload, FadeRequest> GetWarningParameterObservable();

	Dispatcher<FadePayload, int> GetWarningEndObservable();

	Dispatcher<FadePayload, int> __n84d7dbdcd26c3b3c5cc84a30();

	Dispatcher<FadePayload, int> __ne31bc8db5a0916f222896aff();

	string GetStartEvent();

	string GetOneShotEvent();

	string GetSecondaryLoopEvent();

	string GetLoopEvent();

	string GetParameterName();
}
