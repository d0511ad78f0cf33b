/*
 * Keeps one high-score container and four flags in static state and moves them to and from a
 * single save file on a user-chosen storage device. Callers only raise requests (SaveGame,
 * OpenGame, SaveScore, StartDataSync), and Update, called repeatedly, does the work: it asks for
 * sign-in or a storage device, then runs doSaveGame and doOpenGame. Scores that arrive before the
 * container is loaded are queued and merged once it exists. Loading a container (re)starts the
 * online sync manager, and signing out, clearing or reloading stops it and drops the container.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using SpynDoctor;
using Microsoft.Xna.Framework.Storage;
using System.IO;

namespace XnaAnimationCreator
{
    public class SaveGameClass
    {
        //SIRVE PARA GUARDAR EL PUNTAJE EN EL XBOX

        public const int ENTRY_COUNT = 1000;

        public const string SAVE_FILE_NAME = "FIREBIES_1_11.sav";

        public static StorageDevice Device
        {
            get { return _device; }
        }

        /// <summary>
        /// Pending result of StorageDevice.BeginShowSelector; while it is non-null Update starts no
        /// new selector, and it is reset to null once the selector's result is read.
        /// </summary>
        private static IAsyncResult _result = null;
        //Para saber si se quiere guardar o abrir el archivo
        private static bool _openRequest = false;
        private static bool _saveRequest = false;
        private static bool _opened = false;

        /// <summary>
        /// Player whose profile is used for the selector and the sync checks; Update overwrites it
        /// with XNAInput.PIndexOfVP1 whenever XNAInput.VP1Asigned is set.
        /// </summary>
        private static PlayerIndex _playerIndexRequest;

        private static StorageDevice _device = null;
        /// <summary>
        /// Makes the sign-in guide appear only once per request: the second time Update finds no
        /// signed-in gamer it drops both requests instead of asking again.
        /// </summary>
        private static bool _trySignIn = false;

        private static TopScoreListContainer _topScores = null;

        /// <summary>
        /// Subscribed once for the type, so any gamer signing out triggers the handler below.
        /// </summary>
        static SaveGameClass()
        {
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
        }

        /// <summary>
        /// Stopping sync discards the loaded scores, and clearing the device makes the next request
        /// show the storage selector again.
        /// </summary>
        private static void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            StopDataSync();
            _device = null;
        }

        public static TopScoreListContainer TopScores
        {
            get { return SaveGameClass._topScores; }
            set { SaveGameClass._topScores = value; }
        }
        public static OnlineDataSyncManager SyncManager {get;set;}

        public static bool Opened
        {
            get { return SaveGameClass._opened; }
            set { SaveGameClass._opened = value; }
        }

        public static bool MedalEasy = false;
        public static bool MedalMedium = false;
        public static bool MedalHard = false;

        public static bool ShowHighScoreSignOnce = false;
        public static bool ServerUnlock = false;

        public static void ClearTopScoreAndDataSync()
        {
            StopDataSync();
            _opened = false;
           
            SaveGameClass.TopScores = null;
            _device = null;
        }
        /// <summary>
        /// The write order here must match the read order in readInfoFromFile: score lists, the
        /// three medal flags, then ShowHighScoreSignOnce.
        /// </summary>
        private static void writeInfoInFile(System.IO.BinaryWriter w)
        {
            TopScores.save(w);
            w.Write(MedalEasy);
            w.Write(MedalMedium);
            w.Write(MedalHard);
            w.Write(ShowHighScoreSignOnce);
        }

        /// <summary>
        /// With no container loaded this only raises an open request; once Update loads the file,
        /// readInfoFromFile calls back here with the container present. The sync manager is started
        /// only when it is not already running, the game is not a trial, and the requesting player
        /// is signed in to Live with online sessions allowed.
        /// </summary>
        public static void  StartDataSync()
        {
            if (!XNAInput.VP1Asigned) return;
            if (TopScores != null)
            {
                if (SaveGameClass.SyncManager.Enabled) return;
                SignedInGamer sg = Gamer.SignedInGamers[SaveGameClass._playerIndexRequest];
                if (Guide.IsTrialMode || sg == null || !sg.IsSignedInToLive || !sg.Privileges.AllowOnlineSessions) return;
                SaveGameClass.SyncManager.start(Gamer.SignedInGamers[SaveGameClass._playerIndexRequest], TopScores);
            }
            else
            {
                SaveGameClass._openRequest = true;
            }
        }



        /// <summary>
        /// Pairs a score entry with its list index so SaveScore can hold it until the container is
        /// loaded.
        /// </summary>
        public struct structScoreToSave
        {
            public TopScoreEntry Entry;
            public int ListaToSave;
            public structScoreToSave(TopScoreEntry entry, int lista)
            {
                this.Entry = entry;
                this.ListaToSave = lista;
            }

        }

        private static List<structScoreToSave> _scoreToSave = new List<SaveGameClass.structScoreToSave>();

        public delegate void AfterSaveDelegate();
        /// <summary>
        /// When a device is already chosen, calling Update right away lets a connected device write
        /// the file within this call, before afterSave runs; without a device the callback runs
        /// with nothing saved.
        /// </summary>
        public static void SaveAndExit(AfterSaveDelegate afterSave)
        {
            if (Device != null && XNAInput.VP1Asigned)
            {
                SaveGameClass.SaveGame();
                SaveGameClass.Update();
            }
            if (afterSave != null)
                afterSave();
        }

        /// <summary>
        /// If no container is loaded yet, the entry is queued, and Update adds it and raises a save
        /// request once the container appears.
        /// </summary>
        public static void SaveScore(int list, TopScoreEntry entry)
        {
            if (SaveGameClass.TopScores != null)
            {
                SaveGameClass.TopScores.addEntry(list, entry, SyncManager);
                SaveGameClass._saveRequest = true;
            }
            else
            {
                _scoreToSave.Add(new SaveGameClass.structScoreToSave(entry, list));
            }
            
            
        }

        
        
        /// <summary>
        /// Leaves Opened false and the container null, so the next StartDataSync turns into an open
        /// request.
        /// </summary>
        public static void StopDataSync()
        {
            if (SyncManager != null && SyncManager.Enabled)
            {
                SyncManager.stop(null, false);
            }
            if (TopScores != null)
            {
                TopScores = null;
            }
            Opened = false;
        }
        /// <summary>
        /// A fresh container replaces any loaded one, with sync stopped first. Medals are OR-ed
        /// with the in-memory values, so a medal already earned is kept even if the file lacks it,
        /// while ShowHighScoreSignOnce is taken from the file as is.
        /// </summary>
        private static void readInfoFromFile(System.IO.BinaryReader r)
        {
            if (TopScores == null)
            {
                TopScores = new TopScoreListContainer(r);
                StartDataSync();
            }
            else
            {
                StopDataSync();
                TopScores = new TopScoreListContainer(r);
                StartDataSync();
            }
            MedalEasy = r.ReadBoolean() || MedalEasy;
            MedalMedium = r.ReadBoolean() || MedalMedium;
            MedalHard = r.ReadBoolean() || MedalHard;
            ShowHighScoreSignOnce = r.ReadBoolean();
        }

        /// <summary>
        /// Opens the container synchronously by blocking on the wait handle. CreateFile replaces
        /// any existing file, and a null container is first replaced by a new one with 3 lists so
        /// there is always something to write. Any exception disposes a container that was opened
        /// and returns false.
        /// </summary>
        private static bool doSaveGame(StorageDevice device)
        {
            StorageContainer container = null;
            try
            {
                IAsyncResult result = device.BeginOpenContainer("StorageDemo", null, null);

                // Wait for the WaitHandle to become signaled.
                result.AsyncWaitHandle.WaitOne();

                container = device.EndOpenContainer(result);

                // Close the wait handle.
                result.AsyncWaitHandle.Close();

                string filename = SAVE_FILE_NAME;
                    // Create the file.
                    Stream stream = container.CreateFile(filename);
                    System.IO.BinaryWriter w = new System.IO.BinaryWriter(stream);
                    if (TopScores == null)
                    {
                        TopScores = new TopScoreListContainer(3, ENTRY_COUNT);
                        StartDataSync();
                        
                    }
                    writeInfoInFile(w);
                    stream.Close();

                    // Dispose the container, to commit changes.
                    container.Dispose();
                    return true;
            }
            catch (Exception)
            {
                if (container != null && !container.IsDisposed)
                {
                    // Dispose the container, to commit changes.
                    container.Dispose();
                }
                return false;
            }
        }

        /// <summary>
        /// Only acts when a container is loaded. Each of lists 0, 1 and 2 gets ENTRY_COUNT entries;
        /// for example i = 3 gives name "Fake300" with score 300, so scores run from 0 to 99900.
        /// Three more entries then go to list 0 alone.
        /// </summary>
        public static void GenerarDatosPrueba()
        {
            if (TopScores != null)
            {
                TopScoreEntry entry;
                for (int i = 0; i < ENTRY_COUNT; i++)
                {
                    entry = new TopScoreEntry("Fake" + (i * 100), i * 100, 1);
                    TopScores.addEntry(0, entry, SaveGameClass.SyncManager);
                    TopScores.addEntry(1, entry, SaveGameClass.SyncManager);
                    TopScores.addEntry(2, entry, SaveGameClass.SyncManager);
                }
                entry = new TopScoreEntry("123456789012345", 999999999, 1);
                TopScores.addEntry(0, entry, SaveGameClass.SyncManager);
                entry = new TopScoreEntry("playerone", 11000, 2);
                TopScores.addEntry(0, entry, SaveGameClass.SyncManager);
                entry = new TopScoreEntry("playertwo", 30000, 3);
                TopScores.addEntry(0, entry, SaveGameClass.SyncManager);
            }
        }

        /// <summary>
        /// Returns doSaveGame's result when the file does not exist yet, so a first open creates
        /// the file from the current (or a new) container. Any exception disposes the container and
        /// returns false.
        /// </summary>
        private static bool doOpenGame(StorageDevice device)
        {
            StorageContainer container = null;
            try
            {
                // Open a storage container.
                IAsyncResult result = device.BeginOpenContainer("StorageDemo", null, null);

                // Wait for the WaitHandle to become signaled.
                result.AsyncWaitHandle.WaitOne();

                container = device.EndOpenContainer(result);

                // Close the wait handle.
                result.AsyncWaitHandle.Close();

                // Check to see whether the file exists
                string filename = SAVE_FILE_NAME;
                if (!container.FileExists(filename))
                {
                    container.Dispose();
                    //el xbox necesita esto para poder guardar el archivo las primeras veces
                    return SaveGameClass.doSaveGame(device);
                }
                // Open the file.
                Stream stream = container.OpenFile(filename, FileMode.Open);
                System.IO.BinaryReader r = new System.IO.BinaryReader(stream);
                readInfoFromFile(r);
                stream.Close();

                // Dispose the container, to commit changes.
                container.Dispose();
                return true;
            }
            catch (Exception)
            {
                if (container != null && !container.IsDisposed)
                {
                    container.Dispose();
                }
                return false;
            }
        }
        /// <summary>
        /// Pide guardar el archivo; el guardado se hace cuando se llama el método update que es el que hace realmente el trabajo
        /// </summary>
        public static void SaveGame()
        {
            _saveRequest = true;
            _trySignIn = false;
        }
        public static void OpenGame(PlayerIndex player)
        {
            _playerIndexRequest = player;
            _openRequest = true;
            _trySignIn = false;
        }
        /// <summary>
        /// Meant to be called repeatedly: a request may need several calls, one to start the
        /// selector or sign-in, more until the selector completes, and one to do the file work.
        /// </summary>
        public static void Update()
        {
            if (XNAInput.VP1Asigned)
            {
                _playerIndexRequest = XNAInput.PIndexOfVP1;
            }

            //Esto es por si guardo puntaje antes de terminar la operación de abrir el archivo
            if (TopScores != null && _scoreToSave.Count > 0)
            {
                foreach (structScoreToSave scoreToSave in _scoreToSave)
                {
                    TopScores.addEntry(scoreToSave.ListaToSave, scoreToSave.Entry, SyncManager);
                }
                _saveRequest = true;
                _scoreToSave.Clear();
            }


            if (_openRequest || _saveRequest)
            {
                // Nothing starts while the guide is on screen or a selector is already pending; an
                // existing connected device skips this and is handled in the last block.
                if (!Guide.IsVisible && _result == null)
                {
                    if (_device == null || !_device.IsConnected )
                    {
                        SignedInGamer signedInGamer = Gamer.SignedInGamers[_playerIndexRequest];
                        if (signedInGamer != null)
                        {
                            _result = StorageDevice.BeginShowSelector(_playerIndexRequest, null, null);
                            
                        }
                        else if (!_trySignIn)
                        {
                            _trySignIn = true;
                            // One pane, and the false argument asks for sign-in that is not
                            // restricted to online profiles.
                            Guide.ShowSignIn(1, false);
                        }
                        else
                        {
                            _saveRequest = false;
                            _openRequest = false;
                        }
                    }
                }
            }

            // Reached on a later call, once the selector finishes. A save runs before an open, so
            // when both are pending the file is written from memory and then read back.
            if (_result != null && _result.IsCompleted)
            {
                if (_openRequest || _saveRequest)
                {
                    SaveGameClass._opened = false;
                    _device = StorageDevice.EndShowSelector(_result);
                    _result = null;
                    if (_device != null)
                    {
                        if (_device.IsConnected)
                        {

                            if (_saveRequest)
                            {
                                if (doSaveGame(_device))
                                {
                                    _saveRequest = false;
                                    _opened = true;
                                }
                                else
                                {
                                    // Clearing the device makes the next request show the selector
                                    // again.
                                    _device = null;
                                }
                            }
                            if (_openRequest)
                            {
                                if (doOpenGame(_device))
                                {
                                    _openRequest = false;
                                    _opened = true;
                                }
                                else
                                {
                                    _device = null;
                                }
                            }
                        }
                    }
                    // Both requests are dropped even after a failure; the caller must ask again.
                    _openRequest = false;
                    _saveRequest = false;
                    return;
                }
            }

            // Fast path when a device is already chosen and connected; the return values of
            // doSaveGame and doOpenGame are not checked here, and Opened is set after any open.
            if (_device != null)
            {
                if (_device.IsConnected)
                {
                    if (_openRequest || _saveRequest)
                    {
                        if (_saveRequest)
                        {
                            doSaveGame(_device);
                            _saveRequest = false;
                        }
                        if (_openRequest)
                        {
                            doOpenGame(_device);
                            _openRequest = false;
                            _opened = true;
                        }
                        _saveRequest = false;
                        _openRequest = false;
                    }                   
                }
            }
        }
    }
}
