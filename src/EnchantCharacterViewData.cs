/*
 * Serializable per-character view settings: a position and Y rotation set in the inspector, plus
 * runtime state for the loaded character object, its id, a shadow flag and a load count.
 */
using System;
using UnityEngine;

[System.Serializable]
public class EnchantCharacterViewData
{
	public Vector3		localPosition;
	public float		rotateY;
	private float		_initialRotateY;

	public float initialRotateY { get { return this._initialRotateY; } set { this._initialRotateY = value; } }
	
	/// <summary>
	/// Starts at -1 before any id is assigned.
	/// </summary>
	private	int	_currentId = -1;
	public int currentId { get { return this._currentId; } set { this._currentId = value; } }
	
	private GameObject _characterObj;
	public GameObject characterObj { get { return this._characterObj; } set { this._characterObj = value; } }
	
	private bool _hideShadow;
	public bool hideShadow { get { return this._hideShadow; } set { this._hideShadow = value; } }
	
	private int _loadCount;
	public int loadCount { get { return this._loadCount; } set { this._loadCount = value; } }
}
