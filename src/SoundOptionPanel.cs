/*
 * Despite its name, mirrors the graphics options frame, quality and springCamera between
 * GameConfig and checkbox groups. Start checks the box at each stored value, and each handler
 * stores its 1-based idx minus one, e.g. the second frame box stores 1.
 */
using UnityEngine;

/// <summary>
/// 컨피그 창 중 그래픽 항목(프레임, 퀄리티, 카메라)을 보여주는 유아이.
/// </summary>
[AddComponentMenu("Script/UI/newLobby/config/SoundOptionPanel")]
public class SoundOptionPanel : MonoBehaviour 
{
	public UICustomCheckbox[] _checkboxesFrameRate = null;
	public UICustomCheckbox[] _checkboxesQuality = null;
	public UICustomCheckbox[] _checkboxesSpringCamera = null;

	void Start ()
	{
		this._checkboxesFrameRate[Monster.TManager<GameConfig>.Instance.frame].isChecked = true;
		this._checkboxesQuality[Monster.TManager<GameConfig>.Instance.quality].isChecked = true;
		this._checkboxesSpringCamera[Monster.TManager<GameConfig>.Instance.springCamera].isChecked = true;
	}		

	void OnSelectFrame(int idx)
	{
		Monster.TManager<GameConfig>.Instance.frame = idx-1;
	}
	
	void OnSelectQuality(int idx)
	{
		Monster.TManager<GameConfig>.Instance.quality = idx-1;
	}

	void OnSelectSpringCamera(int idx)
	{
		Monster.TManager<GameConfig>.Instance.springCamera = idx-1;
	}
}
