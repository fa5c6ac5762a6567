namespace PatchSystem
{
	/// <summary>One file of the patch list: its name, hashes and sizes, and whether a good copy is already on the device.</summary>
	public class PatchFileInfo
	{
		public string file = string.Empty;
		public string hash = string.Empty;
		public string simple_hash = string.Empty;
		public long file_size;
		public long zip_size;
		public bool isExist;
	}
}
