/// <summary>
/// Marks the attributes that name a table's JSON source and the asset it is exported to
/// (Monster.JsonExportAttr, Monster.JsonExportFolderAttr), so the export tool can find them on a class.
/// </summary>
public interface IJsonExportAttr
{
}
