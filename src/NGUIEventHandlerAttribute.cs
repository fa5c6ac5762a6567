using System;

/// <summary>
/// Marks a method that NGUI calls by name (a button's or widget's notify target), so it is not
/// taken for unused. It changes nothing at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class NGUIEventHandlerAttribute : Attribute
{
}
