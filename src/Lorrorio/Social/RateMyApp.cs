/*
 * Opens the app's store page for Google Play or Amazon builds, using the bundle identifier as the
 * product id.
 */
using System;

using UnityEngine;

using Lorrorio.Unity.BuildTools;

namespace Lorrorio.Social
{
	public static class RateMyApp
	{
		public static void ShowUI ()
		{
			string packageName = BuildInfo.BundleBuildIdentifier;
			string url = string.Empty;

			if (BuildInfo.AppStoreId == StoreId.GooglePlay) {
				url = string.Format ("market://details?id={0}", packageName);
			} else if (BuildInfo.AppStoreId == StoreId.Amazon) {
				// http://www.amazon.com/gp/mas/dl/android?p=<app identifier>
				url = string.Format ("http://www.amazon.com/gp/mas/dl/android?p={0}", packageName);
			}

			// Other stores leave url empty, so nothing opens; neither does an empty identifier.
			if (!String.IsNullOrEmpty (packageName) && !String.IsNullOrEmpty (url)) {
				Application.OpenURL (url);
			}
		}
	}
}
