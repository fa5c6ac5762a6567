/// <summary>
/// Triggers a device vibration only when the game config's vibration value is 0.
/// </summary>
[UnityEngine.AddComponentMenu("Script/Common/VibrationManager")]
public class VibrationManager : UnityEngine.MonoBehaviour
{
	public static void Vibrate()
	{
		if (Monster.TManager<GameConfig>.Instance.vibration == 0)
		{
			UnityEngine.Handheld.Vibrate();
		}
	}
}
