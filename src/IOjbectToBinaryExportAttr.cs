/// <summary>
/// Marks the attributes that name the binary file a class is exported to (ObjectToBinaryExportAttr), so
/// the export tool can find them on a class.
/// </summary>
public interface IOjbectToBinaryExportAttr
{
}
