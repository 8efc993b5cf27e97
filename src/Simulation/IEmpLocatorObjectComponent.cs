/*
 * Exposes the GameObject that represents an EMP locator, read-only.
 */
using UnityEngine;

namespace Simulation
{
    public interface IEmpLocatorObjectComponent
    {
        GameObject empLocatorObject { get; }
    }
}
