/*
 * Exposes the runtime type of a provided result.
 */
using System;
namespace PlayMaker
{
    public interface IPlaymakerDataprovidedResult
    {
        Type ReturnType { get; }
    }
}
