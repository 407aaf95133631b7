// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (Unity engine): the sign-in service, where no user signs in and every report fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		}

		static readonly ILocalUser user = new LocalUser();
		public static ILocalUser localUser { get { return user; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (callback != null) callback(false);
		}
		public static void ReportScore(long score, string board, Action<bool> callback) {
			if (callback != null) callback(false);
		}
		public static void LoadAchievements(Action<IAchievement[]> callback) {
			if (callback != null) callback(new IAchievement[0]);
		}
	}
}
