/*
 * Sends a float through FloatRequestBase. Request sends half its argument, and only on its first
 * call per instance, while RequestImmediate sends 0 on every call. Success answers are ignored and
 * errors go to ErrorReporter.pdf.
 */
using System.Diagnostics;

using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ServiceCaller
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IServiceRequestFactory requestFactory;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GarageMediator clock;

	private bool hasRequested;

	[Inject]
	internal IServiceRequestFactory RequestFactory
	{
		private get
		{
			return requestFactory;
		}
		set
		{
			requestFactory = value;
		}
	}

	[Inject]
	internal GarageMediator Clock
	{
		private get
		{
			return clock;
		}
		set
		{
			clock = value;
		}
	}

	public void Request(float value)
	{
		// Example: Request(10) sends 5 and later calls are ignored; the flag is set once the
		// request is sent, whatever its answer.
		bool notRequested = !hasRequested;
		if (notRequested)
		{
			SendRequest(value * 0.5f);
			hasRequested = true;
		}
	}

	public void RequestImmediate()
	{
		SendRequest(0f);
	}

	private void SendRequest(float value)
	{
		FloatRequestBase request = RequestFactory.Create<FloatRequestBase, float>(value);
		request.SetAnswer(new ServiceAnswer<bool>(OnRequestCompleted, OnServiceError));
		request.Execute();
	}

	private void OnRequestCompleted(bool result)
	{
	}

	private void OnServiceError(ServiceBehaviour behaviour)
	{
		ErrorReporter.pdf(behaviour);
	}
}
