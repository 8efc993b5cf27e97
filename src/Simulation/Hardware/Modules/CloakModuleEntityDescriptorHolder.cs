using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Modules
{
    /// <summary>
    /// The cloak module's holder: its entity (NodeEntityDescriptor5) is made of the components on
    /// its object, this one included, which holds the cloak's materials and shaders, the quality
    /// level up to which the cheaper material is used, and the two objects shown while cloaked and
    /// while visible.
    /// </summary>
    class CloakModuleEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder, IMaterialSet, IGameObjectPair
    {
        public Material materialOne, materialTwo, materialThree;
        public Shader shaderOne, shaderTwo;
        public int renderQueue;
        public GameObject cloakedObject, visibleObject;

        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] a)
        {
            return new NodeEntityDescriptor5(gameObject.GetComponents<MonoBehaviour>());
        }

        public Material GetMaterialOne() { return materialOne; }
        public Material GetMaterialTwo() { return materialTwo; }
        public Material GetMaterialThree() { return materialThree; }
        public Shader GetShaderOne() { return shaderOne; }
        public Shader GetShaderTwo() { return shaderTwo; }
        public int GetRenderQueue() { return renderQueue; }
        public GameObject GetFirstObject() { return cloakedObject; }
        public GameObject GetSecondObject() { return visibleObject; }
    }
}
