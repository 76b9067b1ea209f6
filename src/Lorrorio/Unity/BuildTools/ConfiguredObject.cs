namespace Lorrorio.Unity.BuildTools
{
	/// <summary>
	/// Item definition
	/// </summary>
	public enum ConfiguredItem
	{
		/// <summary>
		/// Passed to ILoader.Load with a ConfiguredItemStorageId saying where to load from.
		/// </summary>
		app,
		bundle,
		configuration,
		data,
		media,
		service,
		server
	}

	/// <summary>
	/// Storage container id
	/// </summary>
	public enum ConfiguredItemStorageId
	{
		project,
		resource,
		streaming,
		persistent,
		remote,
		cache,
		anywhere
	}
}
