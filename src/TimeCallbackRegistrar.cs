/*
 * Adds or removes time-changed listeners on the injected premium timer; TimerService must be
 * injected before either method is called.
 */
using Svelto.DataStructures;

internal sealed class TimeCallbackRegistrar
{
	public TimeCallbackRegistrar()
	{
	}

    public void RegisterTimeCallback(System.Action<System.TimeSpan> tickProvider)
    {
        TimerService.AddTimeChangedListener(tickProvider);
    }

    public void UnregisterTimeCallback(System.Action<System.TimeSpan> tickProvider)
    {
        TimerService.RemoveTimeChangedListener(tickProvider);
    }
    
    [Svelto.IoC.Inject]
    internal PremiumTimer TimerService
    {
        private get;
        set;
    }
}
