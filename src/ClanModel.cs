/*
 * Pairs an Animator with a shoot animation name string.
 */
using UnityEngine;

internal interface ClanModel
{
    Animator animator { get; }
    string shootAnimationName { get; }
}
