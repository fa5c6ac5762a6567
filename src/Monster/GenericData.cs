namespace Monster
{
	/// <summary>
	/// One shared, lazily loaded instance per table class: the first use of instance reads the
	/// table's file. Destroy drops the instance, so the next use reads the file again.
	/// </summary>
	public abstract class GenericData<T> : DataTable where T : GenericData<T>, new()
	{
		private static T s_instance;

		public static T instance
		{
			get
			{
				if (s_instance == null)
				{
					T table = new T();
					s_instance = table;
					table.Load();
				}
				return s_instance;
			}
		}

		protected override void Destroy()
		{
			if (ReferenceEquals(s_instance, this))
			{
				s_instance = null;
			}
		}
	}
}
