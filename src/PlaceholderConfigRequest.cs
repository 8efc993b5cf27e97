using Svelto.ServiceLayer;

/// <summary>
/// Answers at once with the client's configuration; it holds no values, so a new one is as good
/// as a stored one.
/// </summary>
internal sealed class PlaceholderConfigRequest : GetConfigRequest
{
    IServiceAnswer<PlaceholderComponent> answer;

    public IServiceRequest SetAnswer(IServiceAnswer<PlaceholderComponent> serviceAnswer)
    {
        answer = serviceAnswer;
        return this;
    }

    public void Execute()
    {
        if (answer != null && answer.succeed != null)
        {
            answer.succeed(new PlaceholderComponent());
        }
    }
}
