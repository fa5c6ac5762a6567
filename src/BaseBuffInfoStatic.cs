using System;

/// <summary>
/// Settings of a buff that its paramString holds as JSON (BuffData.randomBuffData_Each); each
/// buff type that has some derives its own kind.
/// </summary>
[Serializable]
public class BaseBuffInfoStatic
{
}
