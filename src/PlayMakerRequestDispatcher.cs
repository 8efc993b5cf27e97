internal sealed class PlayMakerRequestDispatcher
{
    IPlayMakerRegistry playMakerRegistry;
    System.Collections.Generic.Dictionary<System.Type, System.Action<PlayMaker.IPlayMakerDataRequest>> handlersByType = new System.Collections.Generic.Dictionary<System.Type,
                System.Action<PlayMaker.IPlayMakerDataRequest>>();
    public PlayMakerRequestDispatcher()
    {
    }
    public void Subscribe(IPlayMakerRegistry playMakerDataService)
    {
        playMakerRegistry = playMakerDataService;
        // A later registration for the same type replaces the earlier handler.
        playMakerRegistry.RegisterPlayMakerData((type, handler) =>
        {
            handlersByType[type] = handler;
        });
    }
    public void Dispatch(PlayMaker.IPlayMakerDataRequest request)
    {
        var type = request.GetType();
        // A request with no handler for its exact runtime type is ignored; base types are not
        // matched.
        if (handlersByType.ContainsKey(type))
        {
            handlersByType[type](request);
        }
    }
}
