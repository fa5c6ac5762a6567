using UnityEngine;

/// <summary>
/// A light of the map as the character shaders see it: its colour (of the Light beside it when
/// there is one) and the way it shines (the object's forward). It makes itself known to the
/// LightSystem while enabled; lightSetting is the level light setting it belongs to.
/// </summary>
public class MonsterLight : MonoBehaviour
{
	public Color color = Color.white;
	public float intensity = 1f;
	public int lightSetting;

	public Color LightColor()
	{
		Light light = GetComponent<Light>();
		return light != null ? light.color * light.intensity : color * intensity;
	}

	public Vector3 LightDirection()
	{
		return transform.forward;
	}

	protected virtual void OnEnable()
	{
		Monster.TManager<LightSystem>.Instance.Add(this);
	}

	protected virtual void OnDisable()
	{
		LightSystem system = Object.FindObjectOfType<LightSystem>();
		if (system != null)
			system.Remove(this);
	}
}
