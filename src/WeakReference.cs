/*
 * Wraps a non-generic weak reference so that callers read its target cast to T without keeping it
 * alive.
 */
using System;

public class WeakReference<T> { 
    private System.WeakReference reference = new System.WeakReference(null); 
    public WeakReference(object target) { reference.Target = target; } 
    public T Target { get { return (T)reference.Target; } } 
    public bool IsAlive { get { return reference.IsAlive; } }
    public void Destroy() { reference = null; }
}
