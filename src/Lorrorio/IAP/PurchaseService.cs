/*
 * Picks one purchase service for the current platform and app store on first read of Instance and
 * caches it statically for later reads.
 */
using Lorrorio.Unity.BuildTools;
using UnityEngine;

namespace Lorrorio.IAP
{
	public class PurchaseService
	{
		private static IPurchaseService _instance;

		public PurchaseService()
		{
		}

		public static IPurchaseService Instance {
			get {
				if (_instance == null) {
					StoreId store = BuildInfo.AppStoreId;
					switch (Application.platform) {
					case RuntimePlatform.OSXEditor:
					case RuntimePlatform.WindowsEditor:
						_instance = new MockPurchaseService ();
						break;
					case RuntimePlatform.Android:
						if (store == StoreId.GooglePlay) {
							_instance = new GooglePurchaseService ();
						} else if (store == StoreId.Amazon) {
							_instance = new AmazonPurchaseService ();
						}
						break;
					case RuntimePlatform.IPhonePlayer:
						_instance = new ApplePurchaseService ();
						break;
					}
				}
				// Null when no case matches, such as another Android store or platform; selection
				// is retried on each read.
				return _instance;
			}
		}
	}
}
