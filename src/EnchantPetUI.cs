/*
 * Base component for per-mode pet enchant panels; by default it does nothing, accepts every
 * material and selects none.
 */
using UnityEngine;

[AddComponentMenu("Script/UI/newLobby/enchant/pet/EnchantPet")]
public class EnchantPetUI : MonoBehaviour
{
	public virtual void OnBack() {
		Clear();
	}
    public virtual void Clear() { }
    public virtual void SetData(PetData data) { }
    public virtual bool isSelectedMaterial(long csn) { return false; }
    public virtual bool MaterialCondition(PetData data) { return true; }
}
