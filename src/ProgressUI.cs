using UnityEngine;

/// <summary>
/// The "please wait" overlay shown while a request or a platform call is under way. The overlay
/// object covers the screen (and so takes the taps) while it is active. Show and Hide are not
/// counted: one Hide ends any number of Shows.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/popup/ProgressUI")]
public class ProgressUI : MonoBehaviour
{
	/// <summary>The overlay; active exactly while shown.</summary>
	public GameObject overlay;

	private static ProgressUI _instance;

	public static ProgressUI instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = FindObjectOfType(typeof(ProgressUI)) as ProgressUI;
				if (null == _instance)
				{
					GameObject prefab = AssetBundleLoader.Load<GameObject>("ui/ProgressUI.prefab");
					GameObject newObject = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
					_instance = newObject.GetComponent<ProgressUI>();
				}
				// A new or found instance always starts hidden.
				_instance.overlay.SetActive(false);
			}
			return _instance;
		}
	}

	public void Show()
	{
		overlay.SetActive(true);
	}

	public void Hide()
	{
		overlay.SetActive(false);
	}

	private void OnDestroy()
	{
		if (_instance == this)
			_instance = null;
	}
}
