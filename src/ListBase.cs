/*
 * Base for grid lists: Start sets mStarted, then has the subclass build its list.
 */
using UnityEngine;

public abstract class ListBase : MonoBehaviour
{
    public UICustomGrid grid;
    public GameObject prefab;
    protected bool mStarted;

    protected abstract void RefreshList();

    // Use this for initialization
    protected virtual void Start()
    {
        mStarted = true;
        RefreshList();
    }
}
