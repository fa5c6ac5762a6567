/*
 * Switches between the normal raid camera and the target-based zoom camera. It activates one
 * camera object and deactivates the other, and records the chosen type. `Awake` stores the
 * component in a static instance so other code can request a switch.
 */
using UnityEngine;

[AddComponentMenu("Script/Camera/CameraManager")]
public class CameraManager : MonoBehaviour
{
	public GameObject m_originCam;		//기존 카메라
	public GameObject m_targetBaseCam;	//목표기준 줌인 카메라

	RaidCameraType m_currCamType;
	public RaidCameraType currCamType
	{
		get{ return m_currCamType; }
		set{ m_currCamType = value; }
	}

	public static CameraManager instance;

	void Awake()
	{
		instance	= this;
	}

	/// <summary>
	/// 카메라 변경
	/// </summary>
	/// <param name="a_camType">카메라 타입</param>
	public void CameraChange( RaidCameraType a_camType )
	{
		// The type is recorded before the switch, so any other value changes currCamType but
		// leaves both cameras as they are.
		currCamType = a_camType;
		switch( a_camType )
		{
		case RaidCameraType.eRCT_ORIGIN:
			{
				m_originCam.gameObject.SetActive( true );
				m_targetBaseCam.gameObject.SetActive( false );

				PlayerTargetCamera targetCam = m_originCam.GetComponentInChildren<PlayerTargetCamera>();
				if( targetCam && null == targetCam.targetObject )
				{
				}
			}
			break;

		case RaidCameraType.eRCT_TARGETBASE:
			{
				m_originCam.gameObject.SetActive( false );
				m_targetBaseCam.gameObject.SetActive( true );

				RaidCamera sub = m_targetBaseCam.GetComponentInChildren<RaidCamera>();
				if( sub )
				{
				}
			}
			break;
		}
	}
}
