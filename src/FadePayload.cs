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

	Dispatcher<FadePayload, int> __n427a95aee8a1a8d60af38899();

	Dispatcher<FadePayload, int> __n129b2827cff4c8bfab0efe90();

	Dispatcher<FadePayload, int> __nba19492f03185cc401e2f932();

	Dispatcher<FadePayload, FadeRequest> __nc661f88bb8d838c4e668caf7();

	Dispatcher<FadePayload, int> __n22ce903ba82bd925ddcf5caa();

	Dispatcher<FadePayload, int> __n84d7dbdcd26c3b3c5cc84a30();

	Dispatcher<FadePayload, int> __ne31bc8db5a0916f222896aff();

	string GetStartEvent();

	string GetOneShotEvent();

	string GetSecondaryLoopEvent();

	string GetLoopEvent();

	string GetParameterName();
}
