// Stand-in for the parts of the Google Play Games plugin that UnsupportedAppStateClient names
// (not the plugin): the app state client's interface and the null check.
using System;

namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener { }

	public interface AppStateClient
	{
		void LoadState(int slot, OnStateLoadedListener listener);
		void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class Misc
	{
		public static T CheckNotNull<T>(T value)
		{
			if (value == null) throw new ArgumentNullException();
			return value;
		}
	}
}
