/*
 * Wraps one boolean, set by the constructor and writable within the assembly.
 */
using Svelto.ECS;

sealed class FlagHolder
{
    internal bool flag;

    internal FlagHolder(bool flag)
    {
        this.flag = flag;
    }
}
