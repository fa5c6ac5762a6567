using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a model: it gathers the materials of the model's renderers and runs the shader
/// processes on them (the lighting of MonsterShaderLight), telling every process when one starts
/// or ends.
/// </summary>
public class MonsterMaterial : MonoBehaviour
{
	public MonsterShaderLight lightProcess = new MonsterShaderLight();

	protected List<Material> materials_;
	protected readonly List<MonsterShaderProcess> processes_ = new List<MonsterShaderProcess>();

	/// <summary>Every material of the model's renderers, inactive parts included.</summary>
	public List<Material> Materials
	{
		get
		{
			if (materials_ == null)
			{
				materials_ = new List<Material>();
				foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
					if (r.materials != null)
						materials_.AddRange(r.materials);
			}
			return materials_;
		}
	}

	protected virtual void Start()
	{
		if (lightProcess != null)
			processes_.Add(lightProcess);
		foreach (MonsterShaderProcess process in processes_)
			process.Init(this);
		foreach (MonsterShaderProcess process in processes_.ToArray())
			process.Start();
	}

	protected virtual void Update()
	{
		foreach (MonsterShaderProcess process in processes_)
			process.Update();
	}

	/// <summary>A process started (0) or ended (1): every process hears of it.</summary>
	public void Notify(MonsterShaderProcess process, int state)
	{
		foreach (MonsterShaderProcess p in processes_.ToArray())
			p.Notify(process, state);
	}
}
