/*
 * Every frame, writes value to the named float property of material. It skips the write when the
 * material is missing or lacks that property.
 */
using UnityEngine;

class SetMaterialFloatParameter : MonoBehaviour 
{
   public Material material; 
   public string parameter;
   public float value;

   void Update () 
   {
        if (this.material != null && this.material.HasProperty(this.parameter))
        {
            this.material.SetFloat (this.parameter, this.value);
        }
   }
}
