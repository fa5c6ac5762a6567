using System.Collections.Generic;
using UnityEngine;
using Monster;


/// <summary>
/// Feeds scene light direction, colour and ambient light into the matched character materials, and
/// blends the edge-light colour and range toward the nearest lights whenever they change.
/// </summary>
[System.Serializable]
public class MonsterShaderLight : MonsterShaderProcess
{
    /// <summary>
    /// Light Position (X) position of sliding projection
    /// </summary>
    protected int _LightPosition;
    /// <summary>
    /// Light Color 
    /// </summary>
    protected int _LightColor;
    /// <summary>
    /// Color Strength
    /// </summary>
    protected int _LightIntencity;
    /// <summary>
    /// Strength of the line at the intersection of objects (Transparency)
    /// </summary>
    protected int _Falloff_range;
    /// <summary>
    /// Shadow color (decision of rim lighting)
    /// </summary>
    protected int _Falloff_Color;
    /// <summary>
    /// surrounding environment
    /// </summary>
    protected int _Ambient_Color;

    /// <summary>
    /// Reflection (Specular) light color
    /// </summary>
    protected int _Specular_Color;


    protected float smoothFallOffRange;
    protected Color smoothFallOffColor;

    protected bool bLerp = true;
    protected float smoothTime = 1.0f;
    protected float multiplySmooth = 5f;

    protected MonsterLight curLight;
    protected MonsterLight prevLight;

    protected int prevAdjencyFlags;
    protected List<MonsterLight> _adjencyLights = new List<MonsterLight>();


    public float defaultFallOffRange = 3.0f;
    public Color defaultFallOffColor = new Color(0.11764f, 0.11764f, 0.11764f);

    public override void Init(MonsterMaterial material)
    {
        base.Init(material);
        // Queries the Shader to convert Properties to indexes
        // this index is used when transferring the value to the material.
        _LightPosition = Shader.PropertyToID("_LightPosition");
        _LightColor = Shader.PropertyToID("_LightColor");
        _LightIntencity = Shader.PropertyToID("_LightIntencity");
        _Falloff_range = Shader.PropertyToID("_Falloff_range");
        _Falloff_Color = Shader.PropertyToID("_Falloff_Color");
        _Ambient_Color = Shader.PropertyToID("_Ambient_Color");
        _Specular_Color = Shader.PropertyToID("_Specular_Color");

        // Blending starts from the same defaults written to the materials just below, so the first
        // blend has no jump.
        smoothFallOffRange = defaultFallOffRange;
        smoothFallOffColor = defaultFallOffColor;

        // Setting default value
        SetMaterialConstColor(_Ambient_Color, RenderSettings.ambientLight);
        SetMaterialConstColor(_Falloff_Color, defaultFallOffColor);
        SetMaterialConstFloat(_Falloff_range, defaultFallOffRange);

        // A light assigned through Light before Init is kept; only a missing one falls back to the
        // global light.
        if(curLight == null)
        {
            curLight = system.GlobalLight();
        }
    }

    /// <summary>
    /// Setting null makes the next LightUpdate fall back to the global light.
    /// </summary>
    public MonsterLight Light
    {
        get
        {
            return curLight;
        }
        set
        {
            curLight = value;
        }
    }

    /// <summary>
    /// This does not call the base version, so notifications from other processes never disable
    /// this one; state 0 is ignored.
    /// </summary>
    public override void Notify(MonsterShaderProcess process, int state)
    {
        // Reset when a process announces its end
        // 0 -> Start, 1 -> End
        if (state == 1)
        {
            Reset();
        }
    }

    protected override void OnReset()
    {
        bLerp = true;
        smoothTime = 0f;
        // Reset variables for notifying that Environment light was changed.
        prevAdjencyFlags = 0;
        // Clearing the previous light and flags makes the next LightUpdate see a change and
        // restart the blend.
        prevLight = null;
    }

    protected override void OnEnable()
    {
        bLerp = true;
        smoothTime = 0f;
    }

    protected override void OnDisable()
    {
        // Update skips OnUpdate while inactive, so no blending runs until Enable.
        bLerp = false;
        smoothTime = 0f;
    }
    public void LightUpdate()
    {
        if (system == null)
        {
            return;
        }

        // Repeats the fallback from Init in case the global light was missing then.
        if (curLight == null)
        {
            curLight = system.GlobalLight();
        }

        if (curLight != null)
        {
            // Passing the direction which the light of global light shines.
            // (Further away if the negative(-) sign is removed.)
            // Convert vector3 for the material setter
            SetMaterialConstVector(_LightPosition, -curLight.LightDirection());
            SetMaterialConstColor(_LightColor, curLight.LightColor());
        }

        // The list is reused every update, so it is emptied before the search fills it.
        _adjencyLights.Clear();
        int adjencyFlags = 0;

        SetMaterialConstColor(_Ambient_Color, RenderSettings.ambientLight);

        // Find Nearest Light(CharacterLight or ProjectLight) 
        // This is processed simply if there are many points of light
        MonsterLight nearestLight = system.FindNearestLight(target.position, ref _adjencyLights, ref adjencyFlags);

        // change lights
        if (prevAdjencyFlags != adjencyFlags || prevLight != nearestLight)
        {
            // Initialize smoothing timer
            // restart smooth
            smoothTime = 0f;
            // Either a different nearest light or a different set of adjacent lights restarts the
            // blend from the current blended values, not from the defaults.
            bLerp = true;

            prevAdjencyFlags = adjencyFlags;
            prevLight = nearestLight;

        }

        // With multiplySmooth 5 at 60 frames per second, smoothTime grows by about 0.083 per frame
        // and reaches 1 after about 12 frames, roughly 0.2 seconds. After that the materials keep
        // the last blended values until the next change.
        smoothTime += Time.deltaTime * multiplySmooth;

        // Each step lerps from the already blended value with a growing t, so most of the gap
        // closes well before smoothTime reaches 1.
        if (smoothTime < 1.0f && bLerp)
        {
            if (nearestLight != null)
            {
                // CharacterLight is subclass of MonsterLight
                CharacterLight light = nearestLight as CharacterLight;
                // This range is used when the nearest light is not a CharacterLight and no
                // adjacent CharacterLight adds a range.
                float defaultRange = 3.0f;
                int count = 0;
                if (light != null)
                {
                    defaultRange = light.FallOffRange;
                    count++;
                }

                // Additional work needed when there are several Lights.
                if (_adjencyLights.Count > 0)
                {
                    int lightCount = 1 + _adjencyLights.Count;
                    float multiply = 1f / lightCount;
                    // Every light gets equal weight: the nearest light plus 3 adjacent ones gives
                    // lightCount 4, and each colour is multiplied by 0.25.
                    Color targetColor = nearestLight.LightColor() * multiply;

                    for (int i = 0; i < _adjencyLights.Count; ++i)
                    {
                        targetColor += _adjencyLights[i].LightColor() * multiply;
                        light = _adjencyLights[i] as CharacterLight;
                        if (light != null)
                        {
                            defaultRange = (count > 0 ? defaultRange : 0f) + light.FallOffRange;
                            count++;
                        }
                    }

                    // The range is averaged only over CharacterLights; when there are none, count
                    // stays 0 and the range stays 3.0.
                    if (count > 0)
                    {
                        defaultRange /= count;
                    }

                    // Alpha is fixed at 1 regardless of the averaged light alphas.
                    targetColor.a = 1f;
                    smoothFallOffRange = Mathf.Lerp(smoothFallOffRange, defaultRange, smoothTime);
                    smoothFallOffColor = Color.Lerp(smoothFallOffColor, targetColor, smoothTime);
                }
                else
                {
                    smoothFallOffRange = Mathf.Lerp(smoothFallOffRange, defaultRange, smoothTime);
                    smoothFallOffColor = Color.Lerp(smoothFallOffColor, nearestLight.LightColor(), smoothTime);

                }

            }
            else
            {
                // Default Processing
                smoothFallOffRange = Mathf.Lerp(smoothFallOffRange, defaultFallOffRange, smoothTime);
                smoothFallOffColor = Color.Lerp(smoothFallOffColor, defaultFallOffColor, smoothTime);
            }

            for (int i = 0; i < materials.Count; ++i)
            {
                SetMaterialConstColor(_Falloff_Color, smoothFallOffColor);
                SetMaterialConstFloat(_Falloff_range, smoothFallOffRange);
            }


        }
    }

    protected override void OnUpdate()
    {
        ShaderManager manager = TManager<ShaderManager>.Instance;

        // Without a ShaderManager the lights still update; only SpecMode.NONE skips them, leaving
        // the last values on the materials.
        if (manager != null)
        {
            // If not in specification mode, skip light processing
            if (manager.Spec == SpecMode.NONE)
            {
                return;
            }
        }

        LightUpdate();
    }
}
