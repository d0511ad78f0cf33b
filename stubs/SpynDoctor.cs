// Stands for the outside SpynDoctor top-score library, written from its callers: TopScoreEntry and TopScoreListContainer
// keep the local high-score lists and save them; OnlineDataSyncManager, which traded scores with other consoles over
// LIVE, is a plain stand-in that never runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;

namespace SpynDoctor
{
    public class TopScoreEntry
    {
        public TopScoreEntry(string gamertag, int score, int wave)
        {
            Gamertag = gamertag;
            Score = score;
            Wave = wave;
            TimeStamp = DateTime.Now;
            // MapSCORES shows the country of a specific culture, so a neutral or invariant one is made specific.
            CultureInfo ci = CultureInfo.CurrentCulture;
            if (ci.IsNeutralCulture || ci.Name.Length == 0)
                ci = CultureInfo.CreateSpecificCulture(ci.Name);
            Culture = ci.IsNeutralCulture || ci.Name.Length == 0 ? "en-US" : ci.Name;
        }

        internal TopScoreEntry(BinaryReader r)
        {
            Gamertag = r.ReadString();
            Score = r.ReadInt32();
            Wave = r.ReadInt32();
            TimeStamp = DateTime.FromBinary(r.ReadInt64());
            Culture = r.ReadString();
        }

        internal void save(BinaryWriter w)
        {
            w.Write(Gamertag);
            w.Write(Score);
            w.Write(Wave);
            w.Write(TimeStamp.ToBinary());
            w.Write(Culture);
        }

        public string Gamertag { get; private set; }
        public int Score { get; private set; }
        public int Wave { get; private set; }
        public DateTime TimeStamp { get; private set; }
        public string Culture { get; private set; }
    }

    /// <summary>
    /// One list per difficulty, highest score first, at most listMaxSize entries each. Pages are as long as the buffer
    /// given (13 on the scores screen).
    /// </summary>
    public class TopScoreListContainer
    {
        private readonly int _maxSize;
        private readonly List<TopScoreEntry>[] _lists;

        public TopScoreListContainer(int listCount, int listMaxSize)
        {
            _maxSize = listMaxSize;
            _lists = new List<TopScoreEntry>[listCount];
            for (int i = 0; i < listCount; i++)
                _lists[i] = new List<TopScoreEntry>();
        }

        /// <summary>
        /// Reads exactly what save wrote; the caller goes on reading after it.
        /// </summary>
        public TopScoreListContainer(BinaryReader r)
            : this(r.ReadInt32(), r.ReadInt32())
        {
            foreach (List<TopScoreEntry> list in _lists)
                for (int n = r.ReadInt32(); n > 0; n--)
                    list.Add(new TopScoreEntry(r));
        }

        public void save(BinaryWriter w)
        {
            w.Write(_lists.Length);
            w.Write(_maxSize);
            foreach (List<TopScoreEntry> list in _lists)
            {
                w.Write(list.Count);
                foreach (TopScoreEntry entry in list)
                    entry.save(w);
            }
        }

        /// <summary>
        /// An equal score goes after the ones already there. syncManager is not used: nothing is traded online.
        /// </summary>
        public void addEntry(int list, TopScoreEntry entry, OnlineDataSyncManager syncManager)
        {
            List<TopScoreEntry> l = _lists[list];
            int i = l.FindIndex(e => e.Score < entry.Score);
            l.Insert(i < 0 ? l.Count : i, entry);
            if (l.Count > _maxSize)
                l.RemoveAt(_maxSize);
        }

        public int getFullListSize(int list)
        {
            return _lists[list].Count;
        }

        public int getFilteredListSize(int list, SignedInGamer gamer)
        {
            return filteredList(list, gamer).Count;
        }

        public void fillPageFromFullList(int list, int page, TopScoreEntry[] buffer)
        {
            fillPage(_lists[list], page, buffer);
        }

        public void fillPageFromFilteredList(int list, int page, TopScoreEntry[] buffer, SignedInGamer gamer)
        {
            fillPage(filteredList(list, gamer), page, buffer);
        }

        public int fillPageThatContainsGamertagFromFullList(int list, TopScoreEntry[] buffer, string gamertag)
        {
            return fillPageThatContains(_lists[list], buffer, gamertag);
        }

        public int fillPageThatContainsGamertagFromFilteredList(int list, TopScoreEntry[] buffer, SignedInGamer gamer)
        {
            return fillPageThatContains(filteredList(list, gamer), buffer, gamer.Gamertag);
        }

        /// <summary>
        /// Best score of the gamertag over all lists, -1 if it has none.
        /// </summary>
        public int GetMyMaxScore(string gamertag)
        {
            int max = -1;
            foreach (List<TopScoreEntry> list in _lists)
            {
                TopScoreEntry entry = list.Find(e => e.Gamertag == gamertag);
                if (entry != null && entry.Score > max)
                    max = entry.Score;
            }
            return max;
        }

        /// <summary>
        /// Highest first; slots past the end of the list get 0.
        /// </summary>
        public void FillAllScoresIntArray(int list, int[] scores)
        {
            List<TopScoreEntry> l = _lists[list];
            for (int i = 0; i < scores.Length; i++)
                scores[i] = i < l.Count ? l[i].Score : 0;
        }

        /// <summary>
        /// The gamer's and the gamer's friends' entries, in list order.
        /// </summary>
        private List<TopScoreEntry> filteredList(int list, SignedInGamer gamer)
        {
            List<string> gamertags = new List<string> { gamer.Gamertag };
            foreach (Gamer friend in gamer.GetFriends())
                gamertags.Add(friend.Gamertag);
            return _lists[list].FindAll(e => gamertags.Contains(e.Gamertag));
        }

        private static void fillPage(List<TopScoreEntry> list, int page, TopScoreEntry[] buffer)
        {
            for (int i = 0; i < buffer.Length; i++)
            {
                int n = page * buffer.Length + i;
                buffer[i] = n < list.Count ? list[n] : null;
            }
        }

        /// <summary>
        /// Returns the page holding the gamertag's best entry, or 0 if it has none.
        /// </summary>
        private static int fillPageThatContains(List<TopScoreEntry> list, TopScoreEntry[] buffer, string gamertag)
        {
            int page = Math.Max(list.FindIndex(e => e.Gamertag == gamertag), 0) / buffer.Length;
            fillPage(list, page, buffer);
            return page;
        }
    }

    public delegate void AfterStopDelegate();

    /// <summary>
    /// Stand-in: no scores are traded with other consoles, so it is never running.
    /// </summary>
    public class OnlineDataSyncManager
    {
        public bool Enabled { get { return false; } }

        public void start(SignedInGamer host, TopScoreListContainer target)
        {
        }

        public void stop(AfterStopDelegate afterStop, bool gameExiting)
        {
            if (afterStop != null)
                afterStop();
        }
    }
}
