/*
 * Read-write progress, step and elapsed values alongside an int Dispatcher typed with this
 * interface.
 */
using Svelto.ECS.Legacy;

interface IProgressTracker
{
    Dispatcher<IProgressTracker, int> GetProgressDispatcher();
    float GetProgress();
    void SetProgress(float value);
    int GetStep();
    void SetStep(int value);
    float GetElapsed();
    void SetElapsed(float value);
}
