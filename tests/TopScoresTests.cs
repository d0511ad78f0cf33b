/*
 * These tests cover TopScoreListContainer with lists numbered 0 to 2. They check ordering and the
 * size cap, binary save and load, pages of 13 ranks, filtering by gamer, and the best score per
 * gamertag. The last test goes through SaveGameClass: it opens, saves and reopens a storage file,
 * pumping Update between steps.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using SpynDoctor;
using Xunit;

namespace XnaAnimationCreator.Tests
{
    public class TopScoresTests
    {
        /// <summary>
        /// Adds the scores to list 0 in the order given, naming each entry "p" plus its index and
        /// using the index as the wave.
        /// </summary>
        private static TopScoreListContainer Lista(int maxSize, params int[] scores)
        {
            TopScoreListContainer c = new TopScoreListContainer(3, maxSize);
            for (int i = 0; i < scores.Length; i++)
                c.addEntry(0, new TopScoreEntry("p" + i, scores[i], i), null);
            return c;
        }

        [Fact]
        public void EntriesAreKeptHighestFirstAndTheLowestDropPastTheCap()
        {
            TopScoreListContainer c = Lista(3, 50, 200, 10, 100);
            int[] scores = new int[5];
            c.FillAllScoresIntArray(0, scores);
            // With a cap of 3, the entries 50, 200, 10 and 100 keep 200, 100 and 50, and 10 is
            // dropped. Array slots past the list stay 0.
            Assert.Equal(new[] { 200, 100, 50, 0, 0 }, scores);
            Assert.Equal(3, c.getFullListSize(0));
            Assert.Equal(0, c.getFullListSize(1));
        }

        [Fact]
        public void SavedListsReadBackExactlyAndTheStreamGoesOnAfterThem()
        {
            TopScoreListContainer c = Lista(2, 7, 9);
            TopScoreEntry hard = new TopScoreEntry("duro", 300, 4);
            // List 2 receives one entry, so the saved data holds more than one list.
            c.addEntry(2, hard, null);
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            c.save(w);
            // A trailing bool follows the lists, to show that loading reads exactly the bytes that
            // save wrote.
            w.Write(true);
            ms.Position = 0;
            BinaryReader r = new BinaryReader(ms);
            TopScoreListContainer leido = new TopScoreListContainer(r);
            Assert.True(r.ReadBoolean());
            Assert.Equal(ms.Length, ms.Position);
            TopScoreEntry[] page = new TopScoreEntry[13];
            leido.fillPageFromFullList(2, 0, page);
            Assert.True(page[0].Gamertag == "duro" && page[0].Score == 300 && page[0].Wave == 4);
            // The time stamp and culture survive the round trip along with the other fields.
            Assert.True(page[0].TimeStamp == hard.TimeStamp && page[0].Culture == hard.Culture && page[1] == null);
            leido.addEntry(0, new TopScoreEntry("x", 8, 1), null);
            int[] scores = new int[3];
            leido.FillAllScoresIntArray(0, scores);
            // The cap of 2 survives loading: adding 8 to [9, 7] gives [9, 8].
            Assert.Equal(new[] { 9, 8, 0 }, scores);
        }

        [Fact]
        public void PagesHoldThirteenRanksWithNullsPastTheEndAndFindTheGamertagPage()
        {
            int[] scores = new int[30];
            for (int i = 0; i < 30; i++)
                scores[i] = 1000 - i;
            TopScoreListContainer c = Lista(1000, scores);
            TopScoreEntry[] page = new TopScoreEntry[13];
            // Scores run from 1000 down to 971, so p25 is rank 25. That is on page 1 (ranks 13 to
            // 25), in slot 12.
            Assert.Equal(1, c.fillPageThatContainsGamertagFromFullList(0, page, "p25"));
            Assert.Equal("p25", page[12].Gamertag);
            c.fillPageFromFullList(0, 2, page);
            // Page 2 starts at rank 26, which scores 974.
            Assert.Equal(1000 - 26, page[0].Score);
            Assert.NotNull(page[3]);
            // Ranks 26 to 29 fill slots 0 to 3, and the rest are null.
            Assert.Null(page[4]);
            // An unknown gamertag returns page 0 and fills it.
            Assert.Equal(0, c.fillPageThatContainsGamertagFromFullList(0, page, "nadie"));
            Assert.Equal("p0", page[0].Gamertag);
        }

        [Fact]
        public void FilteredListHasOnlyTheGamersEntries()
        {
            SignedInGamer gamer = Gamer.SignedInGamers[PlayerIndex.One];
            TopScoreListContainer c = Lista(1000, 500, 400);
            c.addEntry(0, new TopScoreEntry(gamer.Gamertag, 450, 1), null);
            c.addEntry(0, new TopScoreEntry(gamer.Gamertag, 100, 1), null);
            TopScoreEntry[] page = new TopScoreEntry[13];
            Assert.Equal(2, c.getFilteredListSize(0, gamer));
            c.fillPageFromFilteredList(0, 0, page, gamer);
            Assert.True(page[0].Score == 450 && page[1].Score == 100 && page[2] == null);
            // Clears the page so that the next fill must write slot 0 itself.
            Array.Clear(page);
            Assert.Equal(0, c.fillPageThatContainsGamertagFromFilteredList(0, page, gamer));
            Assert.Equal(450, page[0].Score);
        }

        [Fact]
        public void MyMaxScoreIsTheBestOverAllListsOrMinusOne()
        {
            TopScoreListContainer c = Lista(1000, 50, 60);
            c.addEntry(1, new TopScoreEntry("p0", 70, 1), null);
            c.addEntry(2, new TopScoreEntry("p0", 20, 1), null);
            // p0 scores 50 in list 0, 70 in list 1 and 20 in list 2, so its best is 70.
            Assert.Equal(70, c.GetMyMaxScore("p0"));
            Assert.Equal(60, c.GetMyMaxScore("p1"));
            Assert.Equal(-1, c.GetMyMaxScore("nadie"));
        }

        [Fact]
        public void ScoresAndAMedalSavedThroughSaveGameClassLoadBackInOrder()
        {
            // Three SaveGameClass.Update calls are used after each open or save, before its result
            // is checked.
            Action frames = () => { for (int i = 0; i < 3; i++) SaveGameClass.Update(); };
            SaveGameClass.SyncManager = new OnlineDataSyncManager();
            SaveGameClass.StopDataSync();
            SaveGameClass.OpenGame(PlayerIndex.One);
            frames();
            SaveGameClass.SaveScore(2, new TopScoreEntry("me", int.MaxValue - 1, 2));
            // Scores near int.MaxValue must still sort, so "you" comes before "me".
            SaveGameClass.SaveScore(2, new TopScoreEntry("you", int.MaxValue, 5));
            SaveGameClass.MedalHard = true;
            SaveGameClass.SaveGame();
            frames();
            Assert.True(File.Exists(Path.Combine(Environment.GetEnvironmentVariable("XNA_STORAGE_DIR"), "StorageDemo", SaveGameClass.SAVE_FILE_NAME)));

            // As a new run: nothing in memory until the save is opened again.
            SaveGameClass.StopDataSync();
            // Clears the medal in memory, so that only reopening the save can set it again.
            SaveGameClass.MedalHard = false;
            SaveGameClass.OpenGame(PlayerIndex.One);
            frames();
            TopScoreEntry[] page = new TopScoreEntry[13];
            SaveGameClass.TopScores.fillPageFromFullList(2, 0, page);
            Assert.Equal(new[] { "you", "me" }, new[] { page[0].Gamertag, page[1].Gamertag });
            Assert.True(SaveGameClass.MedalHard);
        }
    }
}
