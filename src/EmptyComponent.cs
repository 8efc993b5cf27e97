/*
 * A sealed EyeNode subclass that adds no members of its own.
 */
using UnityEngine;
using System;
using System.Text;
using Svelto.Factories;
using System.Collections.Generic;
using Svelto.IoC;

internal sealed class EmptyComponent : EyeNode
{
}
