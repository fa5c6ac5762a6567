/*
 * Displays one reward icon as a child object and opens a reward tooltip for it. Every Show method
 * first destroys the current child. It then loads and instantiates a texture or sprite icon prefab
 * through setRewardIconObject, lets that prefab's component draw the reward, centres the child and
 * stores it in m_ActiveIcon. The tooltip variants also keep the quantity, alignment and optional
 * sub-data. OnClickShowTooltip passes these to TooltipUI together with the stored type and id.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/common/RewardIcon")]
public class RewardIcon : MonoBehaviour
{
	/// <summary>
	/// When true, OnEnable redraws the sprite icon from the serialized _rewardType and _rewardId.
	/// </summary>
	public bool showEnable = false;

	public REWARD_TYPE _rewardType;
	public int _rewardId;
	/// <summary>
	/// Texture icons get this depth only when it is above zero, otherwise they keep the prefab's
	/// own depth. Sprite icons always receive it as passed.
	/// </summary>
	public int _depth;
	public float _tooltipOffsetY;
	public TextAnchor _alignment = TextAnchor.UpperRight;
	
	public GameObject m_ActiveIcon;

	private int _qty;
    private IRewardSubData _reward_subData = null;

	public REWARD_TYPE RewardType { get { return _rewardType; } }
	public int RewardID { get { return _rewardId; } }

	public void ShowTextureIcon(REWARD_TYPE type, int id)
	{
		// The old child is destroyed before the load, so a failed load leaves no icon at all.
		// Unity's Destroy takes effect at the end of the frame.
		DestoryIcon();

		GameObject prefab = setRewardIconObject("ui/TextureRewardIcon.prefab");
		if (null != prefab)
		{
			TextureRewardIcon icon = prefab.GetComponent<TextureRewardIcon>();
			if (null != icon)
			{
				_rewardType = type;
				_rewardId = id;

				icon.ShowIcon(type, id);

				if (_depth > 0)
				{
					icon.rewardTexture.depth = _depth;
				}

				prefab.transform.localPosition = Vector3.zero;
				m_ActiveIcon = prefab;
			}
			else
			{
				Debug.LogWarning("icon has null.");
			}

			this.transform.LayerChildren(gameObject.layer);
		}
	}

	public void ShowTextureIconWithTooltipData(REWARD_TYPE type, int id, int qty, TextAnchor alignment)
	{
		ShowTextureIcon(type, id);

		_qty = qty;
		_alignment = alignment;
	}

	public void ShowTextureIconWithPath(string path)
	{
		// Unlike ShowTextureIcon, this leaves _rewardType and _rewardId unchanged; the tooltip
		// overload below sets them afterwards.
		DestoryIcon();

		GameObject prefab = setRewardIconObject("ui/TextureRewardIcon.prefab");
		if (null != prefab)
		{
			TextureRewardIcon icon = prefab.GetComponent<TextureRewardIcon>();
			if (null != icon)
			{
				icon.ShowIcon(path);

				if (_depth > 0)
				{
					icon.rewardTexture.depth = _depth;
				}

				prefab.transform.localPosition = Vector3.zero;
				m_ActiveIcon = prefab;
			}
			else
			{
				Debug.LogWarning("icon has null.");
			}

			this.transform.LayerChildren(gameObject.layer);
		}
	}

	public virtual void ShowTextureIconWithTooltipData(REWARD_TYPE type, int id, int qty, TextAnchor alignment, string path)
	{
		ShowTextureIconWithPath(path);

		_rewardType = type;
		_rewardId = id;
		_qty = qty;
		_alignment = alignment;
	}

	public void ShowSpriteIcon(REWARD_TYPE type, int id, bool isFront = false)
	{
		DestoryIcon();

		GameObject prefab = setRewardIconObject("ui/SpriteRewardIcon.prefab");
		if (null != prefab)
		{
            SpriteRewardIcon icon = prefab.GetComponent<SpriteRewardIcon>();
			if (null != icon)
			{
				_rewardType = type;
				_rewardId = id;

				icon.ShowIcon(type, id, _depth, isFront);

                prefab.transform.localPosition = Vector3.zero;
				m_ActiveIcon = prefab;
			}
			else
			{
				Debug.LogWarning("icon has null.");
			}

			this.transform.LayerChildren(gameObject.layer);
		}
	}

	/// <summary>The tooltip opens to the upper right.</summary>
	public void ShowSpriteIconWithTooltipData(REWARD_TYPE type, int id, int qty)
	{
		ShowSpriteIconWithTooltipData(type, id, qty, TextAnchor.UpperRight);
	}

	public virtual void ShowSpriteIconWithTooltipData(REWARD_TYPE type, int id, int qty, TextAnchor alignment, bool isFront = false, IRewardSubData subData = null)
	{
		ShowSpriteIcon(type, id, isFront);

		_qty = qty;
		_alignment = alignment;
        _reward_subData = subData;
	}

	public void ShowSpriteIconWithImgName(string imgName, bool isFront = false)
	{
		// The stored type and id that OnClickShowTooltip reads are not updated by this method.
		DestoryIcon();

		GameObject prefab = setRewardIconObject("ui/SpriteRewardIcon.prefab");
		if (null != prefab)
		{
			SpriteRewardIcon icon = prefab.GetComponent<SpriteRewardIcon>();
			if (null != icon)
			{
				icon.ShowIconWithImgName(imgName, _depth, isFront);

				prefab.transform.localPosition = Vector3.zero;
				m_ActiveIcon = prefab;
			}
			else
			{
				Debug.LogWarning("icon has null.");
			}

			this.transform.LayerChildren(gameObject.layer);
		}
	}
    
	public void SetDepth(int depth)
	{
		_depth = depth;
	}

	public void DestoryIcon()
	{
		if (null != m_ActiveIcon)
		{
			Destroy(m_ActiveIcon);
		}
	}

	void OnEnable()
	{
		if (showEnable)
		{
			ShowSpriteIcon(_rewardType, _rewardId, false);
		}
	}

	private GameObject setRewardIconObject(string path)
	{
		GameObject prefab = AssetBundleLoader.Load<GameObject>(path);
		if (null != prefab)
		{
			GameObject copyIcon = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			if (null != copyIcon)
			{
				// Assigning transform.parent keeps the world transform, so the local scale is
				// reset to one afterwards. Callers zero the local position themselves.
				copyIcon.transform.parent = this.transform;
				copyIcon.transform.localScale = Vector3.one;

				NGUITools.SetLayer(copyIcon, gameObject.layer);

				return copyIcon;
			}
			else
			{
				Debug.LogWarning("Instantiate obj has null.");
			}
		}
		else
		{
			Debug.LogWarning("Loaded prefab has null. Please check prefab path.");
		}

		// A null return makes every Show method skip configuration and layering.
		return null;
	}

	public void OnClickShowTooltip()
	{
		// The tooltip is placed at this object's world position, raised by _tooltipOffsetY.
		Vector3 pos = this.transform.position;
        TooltipUI.ShowRewardToolTip(_rewardType, _rewardId, _qty, pos.x, pos.y + _tooltipOffsetY, _alignment, false, _reward_subData);
	}
}
