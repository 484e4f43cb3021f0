/*
 * When cutout shaders are supported, swaps the renderer's material shader for the assigned one, or
 * else for a soft-edge unlit cutout shader. Then it disables itself.
 */
using UnityEngine;

public class ApplySafeTransparentDiffuseShader : MonoBehaviour
{
	public Shader qualityShader;

	public void Awake()
	{
		if (QualitySettingsHelper.IsCutoutShaderSupported)
		{
			if (renderer != null && renderer.material != null)
			{
				if (qualityShader != null)
				{
					renderer.material.shader = qualityShader;
				}

				// use the unlit version by default
				else
				{
					Shader shader = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
					renderer.material.shader = shader;
				}
			}
		}

		enabled = false;
	}
}
