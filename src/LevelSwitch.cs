/*
 * Controls a level switch whose child SphereCollider stays disabled until the switch opens.
 * Opening plays an "open" animation and a child effect when present, and can pass a receiver to
 * the collider's RegenTrigger. reset disables the collider again.
 */
using UnityEngine;

[AddComponentMenu("Script/Level/LevelSwitch")]
public class LevelSwitch : MonoBehaviour {
	SphereCollider collider_;
	Animation animation_;
	CustomEffectComponent effect_;
	
	void Awake() {
		collider_ = GetComponentInChildren<SphereCollider>();
		// Awake and OpenSwitch assume a child SphereCollider exists; only reset checks for null.
		collider_.enabled = false;
		
		effect_ = GetComponentInChildren<CustomEffectComponent>();
		if (null != effect_) {
			Vector3 pos = effect_.transform.localPosition;
			// Sets only the effect's local height to 0.2, keeping its x and z.
			pos.y = 0.2f;
			effect_.transform.localPosition = pos;
		}
		
		animation_ = GetComponentInChildren<Animation>();
	}
	
	void OpenSwitch() {
		collider_.enabled = true;
		if (null != animation_ && null != animation_["open"]) {
			animation_.Play("open");
		}
		
		if (null != effect_) {
			effect_.Play();
		}
	}
	
	void OpenSwitchWithReceiver(GameObject receiver) {
		OpenSwitch();
		
		if (null != receiver) {
			// The receiver goes to a RegenTrigger on the collider's own object, if there is one.
			RegenTrigger trigger = collider_.gameObject.GetComponent<RegenTrigger>();
			if (null != trigger) {
				trigger.SetReceiver(receiver);
			}
		}
	}
	
	public void reset() {
		if (null != collider_) {
			collider_.enabled = false;
			RegenTrigger trigger = collider_.gameObject.GetComponent<RegenTrigger>();
			if (null != trigger) {
				// Re-enables the trigger while the collider is disabled, so it is enabled for the
				// next opening.
				trigger.Enabled = true;
			}
		}
	}
}
