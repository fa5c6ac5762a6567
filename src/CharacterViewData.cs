using UnityEngine;

/// <summary>
/// One slot of LobbyCharacterView: where and how its model stands (position, rotation, scale,
/// layer, shadow) and which character, skin and enchant level it shows now.
/// currentId_ stays at -1 until a character is loaded.
/// </summary>
[System.Serializable]
public class CharacterViewData
{
	public Vector3		localPosition;
	public float		rotateX;
	public float		rotateY;
	public float		rotateZ;
	public float		scale = 1f;
	public int			layer = -1;
	public bool			hideShadow;

	[System.NonSerialized] public float			initialRotateY;
	[System.NonSerialized] public GameObject	characterObj_;
	[System.NonSerialized] public int			currentId_ = -1;
	[System.NonSerialized] public int			skinIdx_;
	[System.NonSerialized] public int			enchantLv;

	/// <summary>The Animation of the loaded model (null while the slot is empty).</summary>
	public Animation characterAnim
	{
		get { return null != characterObj_ ? characterObj_.GetComponentInChildren<Animation>() : null; }
	}
}
