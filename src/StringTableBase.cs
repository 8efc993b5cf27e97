/// <summary>
/// Base of a string table: one instance of each table, made on first use.
/// </summary>
internal abstract class StringTableBase<T> where T : StringTableBase<T>, new()
{
	static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
				_instance = new T();
			return _instance;
		}
	}

	/// <summary>
	/// The key of the language that the texts are in.
	/// </summary>
	public string language
	{
		get { return Localization.language; }
	}

	public string GetString(string key)
	{
		return Localization.Get(key);
	}

	/// <summary>
	/// The text of the key, with each occurrence of search in it replaced.
	/// </summary>
	public string GetReplaceString(string key, string search, string replacement)
	{
		return GetString(key).Replace(search, replacement);
	}
}
