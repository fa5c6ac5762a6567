using UnityEngine;
using Monster;

/// <summary>How far the character shaders go on this device: with SpecMode.NONE the lights are not followed.</summary>
public class ShaderManager : TManager<ShaderManager>
{
	public SpecMode Spec = SpecMode.HIGH;
}
