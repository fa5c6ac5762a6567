using System;

/// <summary>
/// Marks a manager class that lives for the whole run (a singleton kept across scene loads). It is
/// a label only: the managers create themselves on first access.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class GlobalManagerAttribute : Attribute
{
}
