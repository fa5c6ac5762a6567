/*
 * Applies camera cutscene effects triggered by animation signals. OnSignal fetches CutSceneData by
 * index from a CommonCutscene component, loaded from an asset bundle on first use. It then applies
 * a background swap, zoom or colour change only for the single AI that currently owns the
 * cutscene. Ownership can pass to the owner's transformAI or previousAI, and Reset restores the
 * layers, background and zoom and releases it. BuffDelayData separately holds a buff together with
 * a csn, remaining time and flags.
 */
using UnityEngine;

[System.Serializable]
public class CutSceneData : System.ICloneable
{
	public CUTSCENE_EVENT_TYPE type;
	public string name = string.Empty;
	public float duration = 1.0f;
	public Color changeColor = Color.black;

	public CutSceneData() { }

	/// <summary>
	/// Color is a struct, so the clone's colour is independent of the source.
	/// </summary>
	public object Clone()
	{
		CutSceneData data = new CutSceneData()
		{
			type = type,
			duration = duration,
			changeColor = changeColor
		};

		return data;
	}
}

#region CutSceneController-class

public class CutSceneController
{
	private static CutSceneController _Instance = null;
	/// <summary>
	/// A plain object created on first access; after Clear, the next access builds a fresh one.
	/// </summary>
	public static CutSceneController Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new CutSceneController();
			}

			return _Instance;
		}
	}

	/// <summary>
	/// Lets callers such as ResetWithAI check for an instance without creating one.
	/// </summary>
	public static bool IsCreate { get { return !(_Instance == null); } }

	public CutSceneController() { }

	private CommonCutscene _commonCutscene = null;
	private CameraController cameraController
	{
		get
		{
			if (LevelManager.instance != null)
			{
				return LevelManager.instance.cameraController;
			}

			return null;
		}
	}

	private CommonCutscene commonCutscene
	{
		get
		{
			if (_commonCutscene == null)
			{
				LoadData();
			}

			return _commonCutscene;
		}
	}

	private bool m_useNextSkill = false;
	public bool UseNextSkill
	{
		set { m_useNextSkill = value; }
		get { return m_useNextSkill; }
	}

	private AI m_useAI = null;

	/// <summary>
	/// Resets only when this AI owns the cutscene and UseNextSkill is not set.
	/// </summary>
	public static void ResetWithAI(AI ai)
	{
		if (IsCreate)
		{
			if (Instance.IsNowCutSceneAI(ai))
			{
				if (!Instance.UseNextSkill)
				{
					Instance.Reset();
				}
			}
		}
	}

	public void LoadData()
	{
		if (_commonCutscene == null)
		{
			GameObject cutSceneResources = AssetBundleLoader.Load<GameObject>("common/common_cutscene.prefab");
			_commonCutscene = cutSceneResources.GetComponent<CommonCutscene>();
		}
	}

	public void OnSignal(int index, AI ai)
	{
		// No cutscenes in party play or costume preview, and summons, enemies and mobs never
		// trigger them.
		if (SharedData.IsPartyPlayMode() || SharedData.IsCostumePreview())
		{
			return;
		}

		if (ai == null || ai.IsSummonPlayer() || ai.IsEnemy() || ai.IsMob())
		{
			return;
		}

		CutSceneData cutSceneData = commonCutscene.GetCutSceneData(index);

		if (cutSceneData != null)
		{
			// The first signalling AI takes ownership; a later AI only takes over if it is the
			// owner's transformAI or previousAI, so signals from any other AI fail the check below
			// and are ignored.
			if (m_useAI == null)
			{
				m_useAI = ai;
			}
			else if (m_useAI.transformAI == ai)
			{
				m_useAI = ai;
			}
			else if (m_useAI.previousAI == ai)
			{
				m_useAI = ai;
			}

			if (IsNowCutSceneAI(ai))
			{
				if (cutSceneData.type == CUTSCENE_EVENT_TYPE.CHANGE_BACKGROUND)
				{
					SetChangeBackground(true, cutSceneData.changeColor);
				}
				else if (cutSceneData.type == CUTSCENE_EVENT_TYPE.RETURN_BACKGROUND)
				{
					SetChangeBackground(false);
				}
				else if (cutSceneData.type == CUTSCENE_EVENT_TYPE.ZOOM_IN)
				{
					SetZoomCamera(true);
				}
				else if (cutSceneData.type == CUTSCENE_EVENT_TYPE.ZOOM_OUT)
				{
					SetZoomCamera(false);
				}
				else if (cutSceneData.type == CUTSCENE_EVENT_TYPE.CHANGE_COLOR)
				{
					SetChangeColor(cutSceneData);
				}
			}
		}
		else
		{
			Debug.LogError("cutSceneData has null.");
		}
	}

	public bool IsView()
	{
		return (m_useAI != null);
	}

	public bool IsNowCutSceneAI(AI ai)
	{
		return (m_useAI == ai);
	}

	/// <summary>
	/// Same hand-over as OnSignal, but the direction depends on IsTransform: to transformAI before
	/// the transform, back to previousAI after it.
	/// </summary>
	public void SetAI(AI ai)
	{
		if (m_useAI == null)
		{
			m_useAI = ai;
		}
		else if (!m_useAI.IsTransform && m_useAI.transformAI == ai)
		{
			m_useAI = ai;
		}
		else if (m_useAI.IsTransform && m_useAI.previousAI == ai)
		{
			m_useAI = ai;
		}
	}

	public void Reset()
	{
		if (m_useAI != null)
		{
			SetChangeBackground(false);
			SetZoomCamera(false);
			// Releasing ownership lets the next signalling AI take the cutscene.
			m_useAI = null;
		}
	}

	/// <summary>
	/// Drops the singleton and the loaded data; camera state is not restored here.
	/// </summary>
	public void Clear()
	{
		_Instance = null;
		_commonCutscene = null;
	}

	private void SetChangeBackground(bool isOn, Color changeColor = default(Color))
	{
		if (cameraController != null)
		{
			Camera camera = cameraController.GetCamera();

			if (camera != null)
			{
				if (isOn)
				{
					// Clearing the bit 1 << layer for Terrain and Default hides those layers, so
					// the solid backgroundColor shows behind what remains.
					camera.cullingMask &= ~(1 << LayerMask.NameToLayer("Terrain"));
					camera.cullingMask &= ~(1 << LayerMask.NameToLayer("Default"));
					camera.backgroundColor = changeColor;
				}
				else
				{
					// Re-adds both layers and stops any running colour fade before setting the
					// background to black.
					camera.cullingMask |= 1 << LayerMask.NameToLayer("Terrain");
					camera.cullingMask |= 1 << LayerMask.NameToLayer("Default");
                    cameraController.StopChangeColor();
					camera.backgroundColor = Color.black;
				}
			}
			else
			{
				Debug.LogError("camera has null.");
			}
		}
	}

	private void SetZoomCamera(bool isZoom)
	{
		if (cameraController != null)
		{
			cameraController.SetSkillCamera(isZoom);
		}
	}

	private void SetChangeColor(CutSceneData cutSceneData)
	{
		if (cutSceneData == null)
		{
			Debug.LogError("cutSceneData has null.");
			return;
		}

		if (cameraController != null)
		{
			// duration is passed on with the colour for the camera's colour change.
			cameraController.SetBackgroundColor(cutSceneData.changeColor, cutSceneData.duration);
		}
	}
}

#endregion

/// <summary>
/// csn and remainTime are held in TorraLor wrappers and accessed only through the properties.
/// </summary>
public class BuffDelayData
{
	/// <summary>
	/// Held as a plain reference, unlike the two wrapped values below.
	/// </summary>
	private BuffData buffData_;
	private TORRALOR.TorraLorLong csn_ = new TORRALOR.TorraLorLong();
	private TORRALOR.TorraLorFloat remainTime_ = new TORRALOR.TorraLorFloat();
	public bool isTag;
	public BuffManager.OnBuffFail onBuffFail;
	public bool isEnfoce;

	public long csn
	{
		get { return csn_.get(); }
		set { csn_.set(value); }
	}

	public float remainTime
	{
		get { return remainTime_.get(); }
		set { remainTime_.set(value); }
	}

	public BuffData buffData
	{
		get { return buffData_; }
		set { buffData_ = value; }
	}
}
