/*
 * Lets a request take a failure-only answer and returns a request.
 */
namespace Svelto.ServiceLayer
{
    public interface IAnswerOnFail
    {
        IServiceRequest SetAnswer(IServiceFailedAnswer answer);
    }
}
