/*
 * Base for camera image effects that also run in edit mode. Subclasses fill in CheckResources and
 * get a material for a shader from CheckShaderAndCreateMaterial.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof(Camera))]
public class PostEffectsBase : MonoBehaviour 
{	
	protected void CheckResources () 
	{

	}

	protected void NotSupported ()
	{
		enabled = false;
	}
	
	protected void Start ()
	{
		CheckResources();
	}

	protected Material CheckShaderAndCreateMaterial (Shader shader, Material material) {
		if (shader == null) {
			return null;
		}
        // Reuses the caller's material when it already uses this shader, so callers must keep and
        // pass back the returned material or a new one is created each call.
        if (shader.isSupported && material && material.shader == shader)
            return material;

        if (!shader.isSupported) {
			return null;
		}
		else {
		    material = new Material(shader);
		    // DontSave keeps this runtime-made material out of the saved scene.
		    material.hideFlags = HideFlags.DontSave;
			if (material)
				return material;
			else 
				return null;
		}
	}

	
}
