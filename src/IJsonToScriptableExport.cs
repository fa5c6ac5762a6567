/// <summary>
/// Marks an asset class that holds exported table data (Monster.DataObject), the target type of the
/// JSON-to-asset export.
/// </summary>
public interface IJsonToScriptableExport
{
}
