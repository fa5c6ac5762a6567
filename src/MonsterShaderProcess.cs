using UnityEngine;
using Monster;

/// <summary>
/// Base for a shader effect that drives every owner material whose shader name contains shaderName;
/// subclasses supply the update, enable, disable and reset steps.
/// </summary>
[System.Serializable]
public abstract class MonsterShaderProcess
{
    protected Shader shader;
    protected Transform target;
    protected LightSystem system;
    protected MonsterMaterial owner;
    // defintion about abstract method
    protected abstract void OnUpdate();
    protected abstract void OnEnable();
    protected abstract void OnDisable();
    protected abstract void OnReset();

    public bool active = true;
    public string shaderName = "Shader Forge/base_Character";
    protected System.Collections.Generic.List<Material> materials = new System.Collections.Generic.List<Material>();

    public bool IsActive
    {
        get
        {
            return active;
        }
    }

    /// <summary>
    /// Monster 셰이딩 구조 초기화
    /// </summary>
    /// <param name="owner">Monster프리팹이 가지고 있는 Mesh Renderer에서 가져올 Material</param>
    public virtual void Init(MonsterMaterial owner)
    {
        // Find the name of the Shader and use it. Find is a very heavy function so we will only do it at the moment we need it.
        shader = Shader.Find(shaderName);
        // Referring is done through TManager at initial processing.
        system = TManager<LightSystem>.Instance;
        this.owner = owner;
        target = owner.gameObject.transform;

        // This local list holds all of the owner's materials; the field keeps only the matching
        // subset, which every setter below writes to.
        System.Collections.Generic.List<Material> materials = owner.Materials;
        for (int i = 0; i < materials.Count; ++i)
        {
            Material material = materials[i];
            // Empty slots and materials without a shader are skipped so the name check never reads
            // a null.
            if (material == null || material.shader == null)
            {
                continue;
            }
            // Searching for a material that is the same as the shader plus shaderName variable.
            if (material.shader.name.Contains(shaderName))
            {
                // Contains matches any shader whose name includes shaderName, not only an exact
                // name.
                this.materials.Add(material);
            }
        }
    }

    /// <summary>
    /// The processing of MonsterRenerer immediately after activation of the Monster Prefab
    /// </summary>
    public void Start()
    {
        if (owner != null)
        {
            // The owner is told with state 0 before this process turns itself on.
            owner.Notify(this, 0);
        }
        Enable();
    }

    /// <summary>
    /// Processing of MonsterRenerer during Monster Prefab Deactivation
    /// </summary>
    public void Stop()
    {
        if (owner != null)
        {
            // The owner is told with state 1 before this process turns itself off.
            owner.Notify(this, 1);
        }
        Disable();
    }

    /// <summary>
    /// A notification about this process itself resets it; one from any other process disables this
    /// one.
    /// </summary>
    public virtual void Notify(MonsterShaderProcess process, int state)
    {
        if (this == process)
        {
            Reset();
        }
        else
        {
            Disable();
        }
    }

    public void Reset()
    {
        OnReset();
    }

    public void Update()
    {
        // Inactive processes do no work; active is also a public field, so it can be cleared
        // without OnDisable running.
        if (active)
        {
            OnUpdate();
        }
    }

    /// <summary>
    /// Enables custom Shader processing on Mesh Renderer.
    /// </summary>
    public void Enable()
    {
        active = true;
        OnEnable();
    }

    /// <summary>
    /// Disables custom Shader processing on Mesh Renderer.
    /// </summary>
    public void Disable()
    {
        // active is cleared before OnDisable runs.
        active = false;
        OnDisable();
    }

    /// <summary>
    /// The defined values in the Shader property can be manipulated to and applied to the material.
    /// </summary>
    /// <param name="id">Serial number of Shader defined property</param>
    public void SetMaterialConstFloat(int id, float value)
    {
        // With no matching material these setters do nothing; id comes from Shader.PropertyToID.
        for (int i = 0; i < materials.Count; ++i)
        {
            materials[i].SetFloat(id, value);
        }
    }

    public void SetMaterialConstColor(int id, Color value)
    {
        for (int i = 0; i < materials.Count; ++i)
        {
            materials[i].SetColor(id, value);
        }
    }
    public void SetMaterialConstVector(int id, Vector3 value)
    {
        for (int i = 0; i < materials.Count; ++i)
        {
            materials[i].SetVector(id, value);
        }
    }

    public void EnableKeyword(string keyword)
    {
        for (int i = 0; i < materials.Count; ++i)
        {
            materials[i].EnableKeyword(keyword);
        }
    }

    public void DisableKeyword(string keyword)
    {
        for (int i = 0; i < materials.Count; ++i)
        {
            materials[i].DisableKeyword(keyword);
        }
    }
}
