// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (sign-in and billing services), which
// MonoGame lacks. Local profiles only: trial mode answers true (unpaid) unless a test sets it,
// the marketplace buys nothing and no profile may purchase.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>Unpaid unless a test's own call sets it to false.</summary>
        public static bool IsTrialMode { get; set; } = true;

        /// <summary>There is one local storage device, so the selector completes at once.</summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            IAsyncResult result = Task.FromResult(state);
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }

        /// <summary>Buys nothing: the game stays in trial mode.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// Signs in a local profile for each of the first paneCount pads that has none. Its
        /// gamertag is the user's login name, followed by the pad number from player two on.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            for (int i = 0; i < paneCount && i < 4; i++)
            {
                PlayerIndex index = (PlayerIndex)i;
                if (Gamer.SignedInGamers.Exists(g => g.PlayerIndex == index))
                    continue;
                string tag = i == 0 ? Environment.UserName : Environment.UserName + " " + (i + 1);
                Gamer.SignedInGamers.Add(new SignedInGamer(tag, index));
            }
        }
    }

    public class Gamer
    {
        public static readonly List<SignedInGamer> SignedInGamers = new List<SignedInGamer>();

        public string Gamertag { get; private set; }

        protected Gamer(string gamertag)
        {
            Gamertag = gamertag;
        }
    }

    public sealed class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; private set; }
        public GamerPrivileges Privileges { get; private set; }

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
            : base(gamertag)
        {
            PlayerIndex = playerIndex;
            Privileges = new GamerPrivileges();
        }
    }

    public sealed class GamerPrivileges
    {
        /// <summary>Local profiles have no billing account.</summary>
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }
}
