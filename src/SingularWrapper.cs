/*
 * Global manager that holds a SingularSDK reference and only logs when it wakes.
 */
using UnityEngine;
using Monster;

[GlobalManager]
public class SingularWrapper : TManager<SingularWrapper>
{
    public SingularSDK sdk;
    protected override void OnAwake()
    {
        Debug.Log(string.Format("Start Singular"));
    }
}
