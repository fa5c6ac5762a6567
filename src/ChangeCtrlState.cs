using UnityEngine;

/// <summary>
/// The Chaos mode button that hands the played character to the AI or takes it back: a tap flips
/// the character's _controlLock (a locked character fights on its own, see AI.IsAutoPlay), and
/// OnChangeCtrl shows the state of the character now played (autoMark on while it is locked).
/// </summary>
public class ChangeCtrlState : MonoBehaviour
{
	public static ChangeCtrlState instance;

	public GameObject autoMark;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	void OnClick()
	{
		AI ai = LevelManager.instance != null ? LevelManager.instance.GetMyPlayerAI() : null;
		if (ai == null || ai.IsDead())
			return;
		ai._controlLock = !ai._controlLock;
		OnChangeCtrl();
	}

	public void OnChangeCtrl()
	{
		AI ai = LevelManager.instance != null ? LevelManager.instance.GetMyPlayerAI() : null;
		if (autoMark != null)
			autoMark.SetActive(ai != null && ai._controlLock);
	}
}
