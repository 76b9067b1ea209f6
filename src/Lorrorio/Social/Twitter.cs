using UnityEngine;
using System;

namespace Lorrorio.Social
{
	public abstract class Twitter
	{
		private const string kAddress = "http://twitter.com/intent/tweet";

		protected Twitter()
		{
		}

		/// <summary>
		/// Will launch a web page with the Twitter Intent prefilled with a tweet.
		/// </summary>
		/// <param name="text">The text of the tweet.</param>
		/// <param name="linkUrl">A URL associated with the Tweet for analytics purposes.</param>
		/// <param name="related">Related accounts to recommend to the user.</param>
		/// <param name="language">The language of the Tweet button text.</param>
		public static void Tweet(string text, string linkUrl, string related, string language)
		{
			// Each value is URL-escaped so spaces, '&' and '#' in the tweet don't break the query
			// string.
			string tweetUrl = kAddress + "?text=" + WWW.EscapeURL(text) + "&lang=" + WWW.EscapeURL(language);

			// url and related are added only when non-empty, so the intent page never receives
			// blank parameters.
			if (!String.IsNullOrEmpty(linkUrl))
			{
				tweetUrl += "&url=" +  WWW.EscapeURL(linkUrl);
			}
			
			if (!String.IsNullOrEmpty(related))
			{
				tweetUrl += "&related=" +  WWW.EscapeURL(related);
			}
			
			Application.OpenURL(tweetUrl);
		}
	}
}
