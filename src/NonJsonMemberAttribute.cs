using System;

/// <summary>
/// Marks a field or property that is not part of a packet's JSON (values derived from other
/// fields, or caches). LitJson's JsonMapper from NuGet does not read this mark: it fills only
/// members named in the JSON and writable, which these are not.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class NonJsonMemberAttribute : Attribute
{
}
