// Stands for XNA 4's Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in, Guide overlays, marketplace), which
// MonoGame lacks. Plain stand-in: one gamer signed in at player one (gamertag from XNA_GAMERTAG, else the user name),
// the game is never bought (trial), and the Guide shows nothing: sign-in and the marketplace count as visible until the
// game has seen them once, a compose message or message box not at all.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework.Storage;

[assembly: InternalsVisibleTo("XnaAnimationCreator.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon { Alert }

    public class SignedOutEventArgs : EventArgs
    {
    }

    public static class Guide
    {
        private static bool _visible = false;

        /// <summary>
        /// Unpaid. Only tests may set it.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>
        /// True from ShowSignIn or ShowMarketplace until the first read, so the callers' `while (!Guide.IsVisible);`
        /// ends and the overlay counts as closed from then on.
        /// </summary>
        public static bool IsVisible
        {
            get
            {
                bool visible = _visible;
                _visible = false;
                return visible;
            }
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            _visible = true;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            _visible = true;
        }

        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients)
        {
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return new CompletedResult(null, callback, state);
        }
    }

    public abstract class Gamer
    {
        private static readonly SignedInGamerCollection _signedInGamers = new SignedInGamerCollection();

        public string Gamertag { get; protected set; }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return _signedInGamers; }
        }
    }

    public class SignedInGamerCollection
    {
        private readonly SignedInGamer _playerOne = new SignedInGamer();

        public SignedInGamer this[PlayerIndex index]
        {
            get { return index == PlayerIndex.One ? _playerOne : null; }
        }
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get { return true; } }
        public bool AllowPurchaseContent { get { return true; } }
    }

    public class FriendCollection : ReadOnlyCollection<Gamer>
    {
        internal FriendCollection() : base(new List<Gamer>())
        {
        }
    }

    public class SignedInGamer : Gamer
    {
        private readonly GamerPrivileges _privileges = new GamerPrivileges();

        internal SignedInGamer()
        {
            string gamertag = Environment.GetEnvironmentVariable("XNA_GAMERTAG");
            Gamertag = string.IsNullOrEmpty(gamertag) ? Environment.UserName : gamertag;
        }

        public bool IsSignedInToLive { get { return true; } }
        public bool IsGuest { get { return false; } }

        public GamerPrivileges Privileges
        {
            get { return _privileges; }
        }

        public FriendCollection GetFriends()
        {
            return new FriendCollection();
        }

        /// <summary>
        /// Nobody signs out here, so it is never raised.
        /// </summary>
        public static event EventHandler<SignedOutEventArgs> SignedOut
        {
            add { }
            remove { }
        }
    }
}
