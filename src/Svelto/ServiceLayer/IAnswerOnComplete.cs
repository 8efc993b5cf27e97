/*
 * Lets a request take a success-and-failure answer, plain or typed, and returns a request so
 * Execute can follow directly.
 */
namespace Svelto.ServiceLayer
{
    public interface IAnswerOnComplete
    {
        IServiceRequest SetAnswer(IServiceAnswer answer);
    }

    public interface IAnswerOnComplete<TSuccessParam>
    {
        IServiceRequest SetAnswer(IServiceAnswer<TSuccessParam> answer);
    }
}
