/*
 * Ordeal list toggle. In Awake it hides every title and name, lets OrdealTableManager switch on
 * the entries it fills, and falls back to one localized white entry when that fails. Start then
 * collapses the list and keeps the panel only in Ordeal mode outside the bonus stage.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/game/OrdealList")]
public class OrdealList : MonoBehaviour
{
    public GameObject _listObj;

    public UISprite[] _title;
    public UILabel[] _labelName;

    void Awake()
    {
        _listObj.SetActive(true);

        // _labelName is indexed by _title's length, so it needs at least as many entries.
        for (int i = 0; i < _title.Length; ++i)
        {
            _title[i].gameObject.SetActive(false);
            _labelName[i].gameObject.SetActive(false);
        }

        // 기본 설정을 마친 후 stageid -> stagelevel 값으로 enfore가 필요한 항목을 켜준다
        if(!OrdealTableManager.Instance.SetOrdealText(_title, _labelName))
        {
            _title[0].gameObject.SetActive(true);
            _labelName[0].gameObject.SetActive(true);
            _title[0].color = new Color(1, 1, 1);
            // [ffffff] and [-] are NGUI color markup that tint the text white and then restore the
            // previous color.
            _labelName[0].text = string.Format("{0}{1}[-]", "[ffffff]", Localization.Localize("ORDEAL_MAP_7"));
        }
    }

    void Start()
    {
        _listObj.SetActive(false);

        if (SharedData.GetGameMode() == GameMode.Ordeal && SharedData.stageIndex != CommonData.OrdealBonus_stage)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    [NGUIEventHandler]
    void OnClickList()
    {
        _listObj.SetActive(!_listObj.activeSelf);
    }

    [NGUIEventHandler]
    void OnClickOpenList()
    {
        // Despite its name, this handler always closes the list.
        _listObj.SetActive(false);
    }

}
