/*
 * Marker attribute with no data; it may be repeated and is not inherited.
 */
using System;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
public class ScanUnusedResourceAttr : Attribute, IResourceFindAttr
{
}
