/*
 * Serializable holder of one prop object with its delay, animation name and count.
 */
using UnityEngine;


[System.Serializable]
public class propAttackData {
	public GameObject propObj;
	public bool isSequnt = false;
	public float delay;
	public string aniName = string.Empty;
	public int count;
}
