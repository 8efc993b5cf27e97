using System;

namespace PlayMaker
{
	/// <summary>
	/// A state machine's question to the game: the handler reads the input parameters, assigns the
	/// results and executes the request, which hands the results to the node's receiver. Results of
	/// another type than the request's are not assigned, and the receiver then gets the defaults.
	/// </summary>
	public abstract class PlayMakerDataRequestBase<TInput, TResult> : IPlayMakerDataRequest
		where TInput : class, IPlaymakerRequestInputParameters
		where TResult : class, IPlaymakerRequestReturnResults, new()
	{
		readonly TInput _input;
		readonly Action<TResult> _responseReceiver;
		TResult _results;

		protected PlayMakerDataRequestBase(TInput input, Action<TResult> responseReceiver)
		{
			_input = input;
			_responseReceiver = responseReceiver;
		}

		public void Execute()
		{
			if (_results == null)
			{
				_results = new TResult();
				_results.SetDefaultReturnResults();
			}
			if (_responseReceiver != null)
				_responseReceiver(_results);
		}

		public void AssignResults<T>(T results) where T : class, IPlaymakerRequestReturnResults
		{
			_results = results as TResult;
		}

		public IPlaymakerRequestInputParameters GetInputParameters()
		{
			return _input;
		}

		public T GetInputParameters<T>() where T : class, IPlaymakerRequestInputParameters
		{
			return _input as T;
		}
	}
}
