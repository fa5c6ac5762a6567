/*
 * Every 0.2 seconds, rebuilds a list of CharacterMaterial objects near the camera's view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Script/Camera/CharacterViewCamera")]
[RequireComponent(typeof(Camera))]
public class CharacterViewCamera : MonoBehaviour
{
	public MonsterLight	light;
	
	Camera cam;
	List<CharacterMaterial>	visibleList = new List<CharacterMaterial>();
	List<MonsterLight>		prevLightList = new List<MonsterLight>();
	
	void Start()
	{
		cam = GetComponent<Camera>();
		StartCoroutine("CoroutineUpdate");
	}
	
	IEnumerator CoroutineUpdate()
	{
		WaitForSeconds delay = new WaitForSeconds(0.2f);
		while(true)
		{
			visibleList.Clear();
			prevLightList.Clear();
			
			// View-projection matrix; each object's pivot is transformed into clip space.
			Matrix4x4 vp = cam.projectionMatrix * cam.worldToCameraMatrix;
			
			CharacterMaterial[] list = GameObject.FindObjectsOfType<CharacterMaterial>();
			for(int i=0; i<list.Length; ++i)
			{
				Transform tm = list[i].transform;
				// Column 3 of the local-to-world matrix is the world position, with w set to 1.
				Vector4 pos = tm.localToWorldMatrix.GetColumn(3);
				Vector4 result = vp * (pos);
				// No perspective divide is done, so an object counts as visible when every raw
				// clip coordinate lies within ±2.
				if(Mathf.Abs(result.x) > 2f || Mathf.Abs(result.y) > 2f || Mathf.Abs(result.z) > 2f)
				{
					continue;
				}
				else
				{
					visibleList.Add(list[i]);
				}
			}
			yield return delay;
		}
	}
}
