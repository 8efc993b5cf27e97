/*
 * Exposes the transform of an EMP locator as a read-only property.
 */
using UnityEngine;

namespace Simulation
{
    public interface IEmpLocatorTransformComponent
    {
        Transform empLocatorTransform { get; }
    }
}
