/// <summary>
/// Marks the attributes that tag the classes taking part in the unused-resource scan
/// (ScanUnusedResourceAttr).
/// </summary>
public interface IResourceFindAttr
{
}
