/*
 * Returns two GameObjects through separate getters, with no way to set them here.
 */
using UnityEngine;

interface IEffectObjects
{
    GameObject GetEffectObjectOne();
    GameObject GetEffectObjectTwo();
}
