/*
 * Shows a reward popup. Show turns on the panel's camera, fills the reward icon and name, plays a
 * sound, and hides the warning and the subtitle; ShowWithSubTitle can then turn those back on.
 * Closing, by the OK handler or by the escape key while the panel is enabled, turns the camera off
 * and sends the stored method name as a message to m_root, so the caller hears about the close.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/mission/MissionRewardPanel")]
public class MissionRewardPanel : MonoBehaviour, IEscapeListener
{
    public RewardIcon		m_rewardIcon;
    public UILabel			m_itemName;
	public Camera			m_mainCamera;
	public GameObject		m_root;
	public GameObject		m_msgWarnning;
	public UILabel			m_subTitle;

	[HideInInspector]
	public string m_method = string.Empty;

    public void Show( REWARD_TYPE type, int id, int cnt, string method )
    {
		m_method = method;
		m_mainCamera.gameObject.SetActive( true );
		
        // 보상 아이콘 설정
		m_rewardIcon.ShowSpriteIconWithTooltipData( type, id, cnt, TextAnchor.UpperRight, false );

        // set item size
        if ( type == REWARD_TYPE.CHARACTER || type == REWARD_TYPE.PET )
        {
            // Character and pet icons are shrunk to 80 percent. Every other type is set back to
            // full scale, so a reused panel does not keep an earlier shrink.
            CommonUtil.SetLocalScale(m_rewardIcon.gameObject, 0.8f, 0.8f);
        }
        else
        {
            CommonUtil.SetLocalScale(m_rewardIcon.gameObject, 1.0f, 1.0f);
        }

        // 보상 이름 설정
        m_itemName.text = GetRewardText( type, id, cnt );

        AudioManager.PlaySFX("mission_reward");

		m_msgWarnning.SetActive( false );

		if ( m_subTitle != null )
		{
			m_subTitle.cachedGameObject.SetActive( false );
		}
    }
	
	public void ShowWithSubTitle( REWARD_TYPE type, int id, int cnt, string method, bool isSendMsg, string subTitle = "" )
	{
        // Show runs first because it hides the warning and the subtitle; the lines below turn them
        // back on only when asked.
        Show(type, id, cnt, method);

		m_msgWarnning.SetActive( isSendMsg );

		if ( m_subTitle != null && string.IsNullOrEmpty( subTitle ) == false )
		{
			m_subTitle.text = subTitle;
			m_subTitle.cachedGameObject.SetActive( true );
		}
	}

	public bool OnEscapeMessage()
	{
		OnClickOk();

		return true;
	}
	
	/// <summary>
	/// Virtual, so a subclass can word the reward name differently; the base forwards to the shared
	/// helper.
	/// </summary>
	protected virtual string GetRewardText ( REWARD_TYPE type, int value, int qty )
	{
		return CommonUtil.GetRewardText( type, value, qty );
	}
	
	protected void OnClickOk()
	{
		m_mainCamera.gameObject.SetActive( false );

		// An empty method name skips the callback; otherwise SendMessage calls the method of that
		// name on m_root's components.
		if ( string.IsNullOrEmpty( m_method ) == false )
		{
			m_root.SendMessage( m_method );
		}
	}

	void OnEnable()
	{
		// The panel takes escape-key input only while enabled; OnDisable removes it again.
		LobbySceneBase.AddEscapeUI (this);
	}

	void OnDisable()
	{
		LobbySceneBase.RemoveEscapeUI (this);
	}
}
