/*
 * Request whose Execute always answers true through the success callback. The injected float is
 * ignored and no failure is ever reported.
 */
using Svelto.ServiceLayer;

sealed class FloatRequestWithBoolAnswer : FloatRequestBase, IServiceRequest<float>, IAnswerOnComplete<bool>, IServiceRequest
{
	public void Inject(float value)
	{
	}

	public IServiceRequest SetAnswer(IServiceAnswer<bool> answer)
	{
		_answer = answer;
		return this;
	}

	public void Execute()
	{
		if (_answer != null && _answer.succeed != null)
		{
			_answer.succeed(true);
		}
	}

	IServiceAnswer<bool> _answer;
}
