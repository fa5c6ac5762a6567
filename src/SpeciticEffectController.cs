/*
 * Hides objects listed in obj, either a single one or a leading run of them.
 */
using UnityEngine;

[AddComponentMenu("Script/Animation/SpeciticEffectController")]
public class SpeciticEffectController : MonoBehaviour {

	public GameObject[] obj;

	/// <summary>
	/// Takes a 1-based index, so SetObjActive(2) deactivates obj[1]; it only ever deactivates.
	/// </summary>
	public void SetObjActive (int index) {
		if (this.obj.Length > index - 1) {
			if ( null != this.obj[index - 1]) {
				this.obj [index - 1].gameObject.SetActive (false);
			}
		}
	}

	public void SetObjCount(int count)
	{
		// Deactivates the first count entries, skipping null slots.
		for (int i = 0; i < count; ++i) {
			if ( null != this.obj[i]) {
				this.obj [i].gameObject.SetActive (false);
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
