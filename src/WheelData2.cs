/*
 * Returns a dispatcher that carries an int.
 */
using Svelto.ECS.Legacy;

interface WheelData2
{
    Dispatcher<int> GetEvent();
}
