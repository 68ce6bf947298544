// Stand-in for UnityEngine's Social (no Unity here): a local user with no platform behind it; each call prints what it was given.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; }
		}

		public static ILocalUser localUser { get; } = new LocalUser();

		// Succeeds only once the local user has authenticated.
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Host.Print("Social.ReportProgress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (callback != null) callback(localUser.authenticated);
		}
	}
}
