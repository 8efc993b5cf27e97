/*
 * Declares a request that runs, takes results and returns its input parameters, either untyped or
 * as a class type of the caller's choice.
 */
namespace PlayMaker
{
    public interface IPlayMakerDataRequest
    {
        void Execute();
        void AssignResults<T>(T results) where T : class, IPlaymakerRequestReturnResults;
        IPlaymakerRequestInputParameters GetInputParameters();
        T GetInputParameters<T>() where T : class, IPlaymakerRequestInputParameters;
    }
}
