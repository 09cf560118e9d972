/*
 * Brightens or darkens the camera image. Start disables the component if image effects or the
 * shader are unsupported. The material property builds a material from that shader on first use.
 * OnRenderImage passes brightness to it and blits source to destination, and OnDisable destroys
 * the material.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Color Adjustments/Brightness")]
public class Brightness : MonoBehaviour
{
    [Range(0.5f, 2.0f)]
    public float brightness = 1.0f;
    public Shader shaderDerp;

    private Material m_Material;

    void Start()
    {
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        if (!shaderDerp || !shaderDerp.isSupported)
        {
            enabled = false;
        }
    }

    Material material
    {
        get
        {
            // After OnDisable destroys the material, this check passes again, so a fresh one is
            // built when rendering resumes.
            if (m_Material == null)
            {
                m_Material = new Material(shaderDerp);
                // HideAndDontSave keeps the material out of scene saves, so OnDisable must destroy
                // it explicitly.
                m_Material.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_Material;
        }
    }

    void OnDisable()
    {
        if (m_Material)
        {
            DestroyImmediate(m_Material);
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetFloat("_Brightness", brightness);
        Graphics.Blit(source, destination, material);
    }
}
