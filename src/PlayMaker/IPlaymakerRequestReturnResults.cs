/*
 * Return results that can be reset to defaults.
 */
namespace PlayMaker
{
    public interface IPlaymakerRequestReturnResults
    {
        void SetDefaultReturnResults();
    }
}
