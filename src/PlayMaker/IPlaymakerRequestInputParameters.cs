/*
 * Input parameters for a request that can be cleared.
 */
namespace PlayMaker
{
    public interface IPlaymakerRequestInputParameters
    {
        void Clear();
    }
}
