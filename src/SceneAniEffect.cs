/*
 * Spawns an effect prefab as a child of this object, plays its particle system, and can hide it
 * again after a delay. Load clears the existing children and instantiates the given prefab or the
 * inspector one. Play loads the effect and activates it, and for a positive delay starts
 * DestroyRoutine, which destroys the instance and deactivates this object.
 */
using System.Collections;
using UnityEngine;

public class SceneAniEffect : SceneAniObject
{
    public GameObject m_prefab;	//이펙트	

    private GameObject createdObject;

    public override void Load()
    {
        if (m_prefab != null)
            Load(m_prefab);
    }

    public void Load(GameObject prefab)
    {
        // Both clean-up steps run before the null check, so Load(null) just empties the object.
        NgObject.RemoveAllChildObject(this.gameObject, false);

        if (createdObject != null)
        {
            Destroy(createdObject);
        }

        if (prefab != null)
        {
            createdObject = (GameObject)Instantiate(prefab);
            NcEffectBehaviour.PreloadTexture(createdObject);
            createdObject.transform.parent = this.gameObject.transform;
            createdObject.transform.localPosition = Vector3.zero;
            createdObject.transform.localRotation = prefab.transform.rotation;
            createdObject.transform.localScale = Vector3.one;
            NgObject.ChangeLayerWithChild(createdObject, this.gameObject.layer);
            NgObject.SetActiveRecursively(createdObject, true);
        }
    }

    /// <summary>
    /// 이펙트 사운드 표현
    /// </summary>
    public void Play(GameObject prefab, float delay = 0.0f)
    {
        // Cancels a pending hide from an earlier Play so it cannot destroy the effect spawned now;
        // coroutines started by name can be stopped by that name.
        StopCoroutine("DestroyRoutine");

        if (prefab != null)
        {
            Load(prefab);
        }
        else if (m_prefab != null)
        {
            Load(m_prefab);
        }
        else
        {
            Debug.LogError("Effect prefab has null.");
            return;
        }

        this.gameObject.SetActive(true);

        ParticleSystem ps = createdObject.particleSystem;
        if (ps != null)
        {
            ps.Play();
        }

        // A delay of zero or less keeps the effect alive and the object active until something
        // else removes them.
        if(delay > 0.0f)
            StartCoroutine("DestroyRoutine", delay);
    }

    private IEnumerator DestroyRoutine(float destroyTime)
    {
        yield return new WaitForSeconds(destroyTime);

        if (createdObject != null)
        {
            Destroy(createdObject);
            createdObject = null;
        }
        this.gameObject.SetActive(false);
    }

    void OnAnimationEnd()
    {
    }
}
