using Lorrorio.Unity.BuildTools;

namespace Lorrorio.ContentManager
{
	/// <summary>
	/// One kind of content and the service that serves it.
	/// </summary>
	public class ContentServiceInfo
	{
		public ServiceId ServiceId { get; private set; }
		public ConfiguredItem ConfiguredItem { get; private set; }

		public ContentServiceInfo(ServiceId serviceId, ConfiguredItem configuredItem)
		{
			ServiceId = serviceId;
			ConfiguredItem = configuredItem;
		}
	}
}
