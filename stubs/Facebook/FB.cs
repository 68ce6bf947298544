// Stand-in for the Facebook SDK the meat table's share posts through (no Facebook here): nothing is sent; a post is logged
// and answered at once as not posted, since the stand-in never logs in.
using System;

namespace Facebook
{
	public static class FB
	{
		/// Logs the photo it would post and calls done(false).
		public static void PostPicture(byte[] png, string message, Action<bool> done)
		{
			UnityEngine.Debug.Log("Facebook stand-in: not logged in, did not post " + png.Length + "-byte picture \"" + message + "\"");
			if (done != null) done(false);
		}
	}
}
