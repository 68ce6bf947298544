// Stand-in for UnityEngine's Social (no Unity here): a local user with no platform behind it; each call prints what it was given.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public string userName { get { return "local"; } }
			public string id { get { return "0"; } }
			public void Authenticate(Action<bool> callback)
			{
				Host.Print("Social.localUser.Authenticate");
				authenticated = true;
				if (callback != null) callback(true);
			}
		}

		public static ILocalUser localUser { get; } = new LocalUser();

		// Succeeds only once the local user has authenticated.
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Host.Print("Social.ReportProgress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (callback != null) callback(localUser.authenticated);
		}

		public static void ShowAchievementsUI() { Host.Print("Social.ShowAchievementsUI"); }
	}
}
