using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;
namespace GooglePlayGames.Native
{
    /// <summary>
    /// AppState client for Google Play Games on an unsupported platform. This
    /// implementation throws exceptions when called explicitly.
    /// </summary>
    internal class UnsupportedAppStateClient : AppStateClient
    {
        private readonly string mMessage;

        internal UnsupportedAppStateClient(string message)
        {
            // The message is checked once here, so every later call throws with it.
            mMessage = Misc.CheckNotNull(message);
        }

        /// <summary>
        /// Both calls always throw NotImplementedException and never invoke the listener.
        /// </summary>
        public void LoadState(int slot, OnStateLoadedListener listener)
        {
            throw new NotImplementedException(mMessage);
        }

        public void UpdateState(int slot, byte[] data,
            OnStateLoadedListener listener)
        {
            throw new NotImplementedException(mMessage);
        }
    }
}
