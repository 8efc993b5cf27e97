/*
 * Three Materials, two Shaders and an int render queue, all read-only here.
 */
using UnityEngine;

interface IMaterialSet
{
    Material GetMaterialOne();
    Material GetMaterialTwo();
    Material GetMaterialThree();
    Shader GetShaderOne();
    Shader GetShaderTwo();
    int GetRenderQueue();
}
