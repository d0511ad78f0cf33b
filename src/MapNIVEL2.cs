/*
 * Runs one wave-based fight level. OnLoad resets the shared ComboMonitor counters, puts the player
 * character at a start flag and reads a wave list chosen by difficulty. OnEachFrame emits
 * particles and calls Update2, which on a frame countdown calls VerificarSiCrearEnemigo. That
 * method spawns the current wave's characters and, once a wave is cleared, either opens the shop
 * for the next wave or sets the finish state. Update2 then handles exactly one screen state per
 * frame, in priority order: game over, finish, shop, pause, combo help, then normal play. The four
 * CrearCharacter overloads take characters from CharacterPool, name them and add them to the map.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace XnaAnimationCreator
{
    /// <summary>
    /// The lifecycle runs in this order: the constructor opens the map file and creates the player
    /// character, OnStartMap sets display and physics, and OnLoad resets all per-run state. After
    /// that, OnEachFrame drives everything else through Update2. The boolean fields below are the
    /// screen states that Update2 checks in its fixed order.
    /// </summary>
    public class MapNIVEL2 : XNAMap
    {
        /// <summary>
        /// Built here but replaced with a new instance in every OnLoad. A restart through OnLoad
        /// therefore reads the wave file again and begins at the first wave.
        /// </summary>
        private WavesClass _waves = new WavesClass();
        /// <summary>
        /// The wave being spawned. VerificarSiCrearEnemigo takes its characters one at a time and
        /// moves to the next wave when this one reports completed and no tracked characters remain.
        /// </summary>
        private Wave _currentWave;

        /// <summary>
        /// Set when a wave is cleared and more waves remain. Update2 then shows the shop until
        /// Start is pressed.
        /// </summary>
        private bool _shopVisible;
        /// <summary>
        /// Selects the shop page: 0 is the consumables page, and any other value is the
        /// stat-upgrade page. RB switches between them. OnLoad does not reset it, so a restart
        /// reopens the page last used.
        /// </summary>
        private int _shopTab;

        /// <summary>
        /// Set once the last wave is cleared. Update2 then waits for Start to save the score, award
        /// the medal and leave the map.
        /// </summary>
        private bool _finish;
        /// <summary>
        /// Set in Update2 whenever the player character reports Muerto. It takes priority over
        /// every other screen state.
        /// </summary>
        private bool _gameOver;
        /// <summary>
        /// True while the pause screen is up. DrawAfter reads it to draw the sound and music ON/OFF
        /// labels.
        /// </summary>
        private bool _pause;
        /// <summary>
        /// True while the combo help sprite is shown. OnLoad sets it, so each run starts paused on
        /// the help screen until LB is pressed.
        /// </summary>
        private bool _comboHelp;

        /// <summary>
        /// Frame countdown between spawn checks. Update2 calls VerificarSiCrearEnemigo only when
        /// this is below zero and then sets it to 60. Counting 60 down to -1 takes 61 frames, so
        /// the check runs once every 62 calls to Update2.
        /// </summary>
        private int _countVerific;

        /// <summary>
        /// Frames left to show the "lol" sprite. Update2 sets it to 60 when the player character
        /// raises its Lol flag.
        /// </summary>
        private int _lol;
        /// <summary>
        /// Marks the "lol" countdown as active. Pausing clears it so the sprite does not come back
        /// after the pause.
        /// </summary>
        private bool _bLol;

        /// <summary>
        /// Frames left to show the "giveemhell" banner. OnLoad sets 120, which shows the banner for
        /// 119 frames before the Hud is cleared; leaving the shop sets 60 on some waves.
        /// </summary>
        private int _giveEmHell;
        /// <summary>
        /// Frames left for the "killemall" banner. Leaving the shop sets 60 when the new wave
        /// number mod 3 is 2.
        /// </summary>
        private int _killEmAll;
        /// <summary>
        /// Frames left for the "turnemoff" banner. Leaving the shop sets 60 when the new wave
        /// number mod 3 is 0.
        /// </summary>
        private int _turnEmOff;

        /// <summary>
        /// Counts characters created by VerificarSiCrearEnemigo. OnLoad does not reset it.
        /// </summary>
        private int _count;

        //--------------- ids ------------------ ids ------------ ids --------------


        public void Inicializacion2()
        {
        }

        //--------------- LOAD -------------------- LOAD ------------------ LOAD ------



        public override void OnLoad()
        {
            // Stops all sound first so nothing from the previous map or run keeps playing.
            // PlayCurWaveMusic later starts the track for the first wave.
            SoundManager.Instance.StopAll();

            // Gives the run a fresh wave list, so a restart from game over starts again at the
            // first wave.
            _waves = new WavesClass();

            // CharacterPool.KillAllButNoBilly runs before the counters below are reset. The player
            // character is then reused and repositioned further down.
            ComboMonitor.Visible = true;
            CharacterPool.KillAllButNoBilly();

            // Starting values for the run: no kills, money or score, 5 uses each of CorridaCount
            // and GranadasCount, 10 beams, and all three stat multipliers at 1. The shop raises
            // these values later.
            ComboMonitor.Muertos = 0;
            ComboMonitor.MoneyCount = 0;
            ComboMonitor.CorridaCount = 5;
            ComboMonitor.GranadasCount = 5;
            ComboMonitor.Score = 0;
            ComboMonitor.BeamsCount = 10;
            ComboMonitor.Speed = 1;
            ComboMonitor.Strenght = 1;
            ComboMonitor.Power = 1;

            // Every screen state starts off except the combo help, so Update2 shows the help
            // first. Characters stay paused until the player leaves it with LB.
            _finish = false;
            _gameOver = false;
            _bLol = false;
            _pause = false;
            _shopVisible = false;
            _comboHelp = true;

            // Holds enemies and the player still while the combo help is on screen. The LB handler
            // in Update2 releases it.
            this.PauseCharacters = true;

            Hud.Clear();

            // The cast assumes the character stored as "BILLYFLAME_1" is a ChrBILLYFLAME; any
            // other type throws here. Energy and Muerto are reset so a restart after death does
            // not trigger game over at once.
            ChrBILLYFLAME chr = (ChrBILLYFLAME)GetCharacterPrincipal();
            chr.Position = Flag(ids.STARTPOS).Position;
            chr.Energy = 100;
            chr.GotoAnim(ids.QUIETOCONSOCOTROCO, ids.START);
            chr.Muerto = false;
            // Stores the player character on ComboMonitor, where code outside this map can reach
            // it.
            ComboMonitor.CharPrincipal = chr;

            // Shows the "giveemhell" banner for the opening of the first wave, since the shop path
            // that sets the banners for later waves has not run yet.
            _giveEmHell = 120;

            // Each case assigns Dificultad the value it already holds and then loads the matching
            // wave file. A value outside these three cases loads no file.
            switch (ComboMonitor.Dificultad)
            {
                case ComboMonitor.enumDificultad.Easy:
                    ComboMonitor.Dificultad = XnaAnimationCreator.ComboMonitor.enumDificultad.Easy;
                    _waves.ReadFromFile("waves\\waveEasy.txt");
                    break;
                case ComboMonitor.enumDificultad.Medium:
                    ComboMonitor.Dificultad = XnaAnimationCreator.ComboMonitor.enumDificultad.Medium;
                    _waves.ReadFromFile("waves\\waveMedium.txt");
                    break;
                case ComboMonitor.enumDificultad.Hard:
                    ComboMonitor.Dificultad = XnaAnimationCreator.ComboMonitor.enumDificultad.Hard;
                    _waves.ReadFromFile("waves\\waveHard.txt");
                    break;

            }

            // Takes the first wave and copies its number into ComboMonitor.Wave before starting
            // music, because PlayCurWaveMusic picks the track from that number.
            _currentWave = _waves.GetNextWave();
            ComboMonitor.Wave = _waves.CurrentWaveNumber;
            PlayCurWaveMusic();

            // Exactly one of these two map elements is visible, depending on whether the game runs
            // in trial mode.
            Element("buitfor1").Visible = Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode;
            Element("thankyou").Visible = !Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode;
        }

        /// <summary>
        /// Stops all sound and starts one track chosen by the wave number mod 4: 1 gives "Punch", 2
        /// "Kill", 3 "Cool" and 0 "Main Menu". For example, wave 5 gives 5 % 4 = 1, so "Punch"
        /// plays, and wave 8 plays "Main Menu". A negative wave number matches no case and leaves
        /// the music stopped.
        /// </summary>
        private void PlayCurWaveMusic()
        {
            SoundManager.Instance.StopAll();
            if (ComboMonitor.Wave % 4 == 3)
            {
                SoundManager.Instance.PlayMusic("Cool");
            }
            if (ComboMonitor.Wave % 4 == 2)
            {
                SoundManager.Instance.PlayMusic("Kill");
            }
            if (ComboMonitor.Wave % 4 == 1)
            {
                SoundManager.Instance.PlayMusic("Punch");
            }
            if (ComboMonitor.Wave % 4 == 0)
            {
                SoundManager.Instance.PlayMusic("Main Menu");
            }
        }

        /// <summary>
        /// Runs once per countdown cycle from Update2. While the current wave still has characters,
        /// it spawns one if the tracked-character count is under the difficulty cap: 8 on Easy, 10
        /// on Medium, 15 on Hard. When no tracked characters remain and the wave is complete, it
        /// advances to the next wave and opens the shop, or shows the finish sprite. Both outcomes
        /// pause the characters. In trial mode, reaching wave 4 leaves for the "propaganda" map.
        /// </summary>
        public void VerificarSiCrearEnemigo()
        {
            if (!_currentWave.IsCompleted())
            {
                if ((ComboMonitor.Dificultad == ComboMonitor.enumDificultad.Easy
                    && CountTrackCharacters < 8)
                    || (ComboMonitor.Dificultad == ComboMonitor.enumDificultad.Medium
                    && CountTrackCharacters < 10)
                    || (ComboMonitor.Dificultad == ComboMonitor.enumDificultad.Hard
                    && CountTrackCharacters < 15))
                {
                    // Each call spawns at most one character, so a wave fills up at one character
                    // per 62 frames while below the cap.
                    ids nombre = _currentWave.GetNextCharacter();

                    Character chr = null;
                    // Uses the auto-naming overload, so each spawn gets the first free name of the
                    // form type_N. A null result, such as for an id outside the switch, spawns
                    // nothing and does not count.
                    chr = CrearCharacter(nombre);
                    if (chr != null)
                    {
                        // Chooses one of three spawn flags. If the returned value is not 1, 2 or
                        // 3, the character keeps the position CharacterPool gave it.
                        int random = Rnd.GetInt(1, 3);

                        if (random == 1)
                        {
                            chr.Position = Flag(ids.CREADOR1).Position;
                        }
                        else if (random == 2)
                        {
                            chr.Position = Flag(ids.CREADOR2).Position;
                        }
                        else if (random == 3)
                        {
                            chr.Position = Flag(ids.CREADOR3).Position;
                        }
                        _count++;
                    }
                }
            }
            // The count must reach zero before advancing, so every spawned character of the wave
            // must be gone from tracking first. A wave that reports completed while enemies are
            // alive waits.
            if (CountTrackCharacters == 0 && _currentWave.IsCompleted())
            {
                if (_waves.IsTherMoreWaves())
                {
                    // Advancing updates ComboMonitor.Wave before the music changes, so the new
                    // wave's track plays during the shop.
                    _currentWave = _waves.GetNextWave();
                    ComboMonitor.Wave = _waves.CurrentWaveNumber;
                    PlayCurWaveMusic();
                    _shopVisible = true;

                }
                else
                {
                    // The finish sprite matches the difficulty, and Update2 keeps it until Start
                    // is pressed. A difficulty outside the three cases sets no sprite but still
                    // sets _finish.
                    switch (ComboMonitor.Dificultad)
                    {
                        case ComboMonitor.enumDificultad.Easy:
                            Hud.SetSprite("finish_easy");
                            break;
                        case ComboMonitor.enumDificultad.Medium:
                            Hud.SetSprite("finish_medium");
                            break;
                        case ComboMonitor.enumDificultad.Hard:
                            Hud.SetSprite("finish_hard");
                            break;
                    }
                    _finish = true;
                    
                }
                // Checked after either outcome, so in trial mode a cleared wave that brings
                // ComboMonitor.Wave to 4 or more leaves to the "propaganda" map. NextAction tells
                // that map to go to the main menu.
                if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                {
                    if (ComboMonitor.Wave >= 4)
                    {
                        ComboMonitor.NextAction = XnaAnimationCreator.ComboMonitor.enumNextAction.mainmenu;
                        Juego.Get.LoadMap("propaganda");
                    }
                }
                // Stops the characters for the shop or finish screen. Leaving the shop with Start
                // releases them again.
                this.PauseCharacters = true;
            }
        }

        //--------------- CLOCK ------------------ CLOCK ------------------ CLOCK -----

        public void OnClock2(Clock clock)
        {
        }

        /// <summary>
        /// Saves only when the player at XNAInput.PIndexOfVP1 is signed in to Xbox LIVE; otherwise
        /// nothing is written. The entry holds the gamertag, score and wave reached. It is filed
        /// under the difficulty's integer value, so each difficulty keeps its own table.
        /// </summary>
        public void SaveScore()
        {
            Microsoft.Xna.Framework.GamerServices.SignedInGamer signedInGamer = Microsoft.Xna.Framework.GamerServices.Gamer.SignedInGamers[XNAInput.PIndexOfVP1];
            if (signedInGamer != null && signedInGamer.IsSignedInToLive)
            {

                SpynDoctor.TopScoreEntry entry = new SpynDoctor.TopScoreEntry(signedInGamer.Gamertag, ComboMonitor.Score, ComboMonitor.Wave);

                SaveGameClass.SaveScore((int)ComboMonitor.Dificultad, entry);
            }
        }

        //--------------- UPDATES  ------------------ UPDATES ------------------ UPDATES ------------------ UPDATES ------------

        public void Update2(GameTime gameTime)
        {

            // Cleared every frame and set again only in the shop branch, so ShowingShop is true
            // only on frames where the shop is handled.
            ComboMonitor.ShowingShop = false;

            // Counts down once per frame and calls the spawn check when the counter drops below
            // zero. _countVerific is not reset in OnLoad, so the first check after a restart
            // follows the old countdown.
            if (_countVerific < 0)
            {
                VerificarSiCrearEnemigo();
                _countVerific = 60;
            }
            else
            {
                _countVerific--;
            }

            ChrBILLYFLAME chr = (ChrBILLYFLAME)GetCharacterPrincipal();

            // Death is sampled every frame, and _gameOver stays set until OnLoad clears it.
            if (chr.Muerto)
            {
                _gameOver = true;
            }

            // Lol is a one-shot flag on the player character. It is consumed here and turned into
            // a 60-frame countdown for the "lol" sprite.
            if (chr.Lol)
            {
                _lol = 60;
                chr.Lol = false;
                _bLol = true;
            }

            #region FUERONADA...
            // The three banner timers run in this order: killemall, turnemoff, giveemhell, then
            // lol. When several are active, the later SetSprite call wins, and the state branches
            // below can set a sprite over them in the same frame. Each timer shows its banner for
            // one frame fewer than its start value and clears the Hud on the frame it reaches
            // zero.
            if (_killEmAll > 0)
            {
                _killEmAll--;

                if (_killEmAll <= 0)
                {
                    Hud.Clear();
                }
                else
                {
                    Hud.SetSprite("killemall");
                }
            }

            if (_turnEmOff > 0)
            {
                _turnEmOff--;

                if (_turnEmOff <= 0)
                {
                    Hud.Clear();
                }
                else
                {
                    Hud.SetSprite("turnemoff");
                }
            }

            if (_giveEmHell > 0)
            {
                _giveEmHell--;

                if (_giveEmHell <= 0)
                {
                    Hud.Clear();
                }
                else
                {
                    Hud.SetSprite("giveemhell");
                }
            }

            // Sprite shows while _lol stays above zero after the decrement. Starting from 60, that
            // is 59 frames, and the Hud is cleared on the 60th.
            if (_bLol)
            {
                _lol--;
                if (_lol > 0)
                {
                    Hud.SetSprite("lol");
                }
                else
                {
                    _bLol = false;
                    Hud.Clear();
                }
            }
            #endregion

            // Only one of the state branches below runs each frame, chosen in a fixed order, so
            // game over overrides finish, shop, pause and help.
            if (_gameOver)
            {
                Hud.SetSprite("gameover");
                // Y saves the score and quits. In trial mode it goes to the "propaganda" map with
                // a main-menu follow-up; otherwise it goes to the main menu.
                if (XNAInput.VP1.Y)
                {
                    SaveScore();
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                    {
                        ComboMonitor.NextAction = XnaAnimationCreator.ComboMonitor.enumNextAction.mainmenu;
                        Juego.Get.LoadMap("propaganda");
                    }
                    else
                    {
                        Juego.Get.LoadMap("MAINMENU");
                    }
                }
                // Start saves and restarts. Outside trial mode it calls OnLoad in place, which
                // resets every counter and reloads the waves; in trial mode the restart goes
                // through the "propaganda" map.
                if (XNAInput.VP1.Start)
                {
                    SaveScore();
                    Hud.Clear();
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                    {
                        ComboMonitor.NextAction = XnaAnimationCreator.ComboMonitor.enumNextAction.restart;
                        Juego.Get.LoadMap("propaganda");
                    }
                    else
                    {
                        OnLoad();
                    }
                    
                }
            }
            else if (_finish)
            {
                // Start on the finish screen saves the score, marks the medal for the current
                // difficulty in SaveGameClass, and goes to the medals map, or to "propaganda" in
                // trial mode.
                if (XNAInput.VP1.Start)
                {
                    SaveScore();

                    switch (ComboMonitor.Dificultad)
                    {
                        case ComboMonitor.enumDificultad.Easy:
                            SaveGameClass.MedalEasy = true;
                            break;
                        case ComboMonitor.enumDificultad.Medium:
                            SaveGameClass.MedalMedium = true;
                            break;
                        case ComboMonitor.enumDificultad.Hard:
                            SaveGameClass.MedalHard = true;
                            break;
                    }
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                    {
                            ComboMonitor.NextAction = XnaAnimationCreator.ComboMonitor.enumNextAction.medals;
                            Juego.Get.LoadMap("propaganda");
                    }
                    else
                    {
                        Juego.Get.LoadMap("MEDALS");
                    }
                }
            }
            else if (_shopVisible)
            {
                // The shop sets its sprite every frame, which hides any banner set earlier in this
                // frame. Purchases check the money first and subtract the price before granting
                // the item.
                ComboMonitor.ShowingShop = true;
                if (_shopTab == 0)
                {
                    Hud.SetSprite("shop");
                    ComboMonitor.ShowSpeedPowerStrenght = false;
                    // Consumable page. A costs 50 for +5 CorridaCount, B 100 for +25 energy, Y 75
                    // for +5 grenades, and X 30 for +10 beams. For example, with 120 money,
                    // pressing X then A leaves 40 money. The checks are independent, so several
                    // buttons reported on one frame can all buy.
                    if (XNAInput.VP1.A)
                    {
                        if (ComboMonitor.MoneyCount >= 50)
                        {
                            ComboMonitor.MoneyCount -= 50;
                            ComboMonitor.CorridaCount += 5;
                        }
                    }
                    if (XNAInput.VP1.B)
                    {
                        if (ComboMonitor.MoneyCount >= 100)
                        {
                            // Energy is read from ScrollManager.Character, not the local player
                            // reference. The only limit is that energy be below 100 before adding
                            // 25.
                            if (ScrollManager.Character.Energy < 100)
                            {
                                ComboMonitor.MoneyCount -= 100;
                                ScrollManager.Character.Energy += 25;
                            }
                        }
                    }
                    if (XNAInput.VP1.Y)
                    {
                        if (ComboMonitor.MoneyCount >= 75)
                        {
                            ComboMonitor.MoneyCount -= 75;
                            ComboMonitor.GranadasCount += 5;
                        }
                    }
                    if (XNAInput.VP1.X)
                    {
                        if (ComboMonitor.MoneyCount >= 30)
                        {
                            ComboMonitor.MoneyCount -= 30;
                            ComboMonitor.BeamsCount += 10;
                        }
                    }
                    // RB switches to the stat page, which takes effect from the next frame because
                    // the other branch is in the else.
                    if (XNAInput.VP1.RB)
                    {
                        _shopTab = 1;
                    }
                }
                else
                {
                    Hud.SetSprite("shop2");
                    ComboMonitor.ShowSpeedPowerStrenght = true;
                    // Stat page. A raises Speed by 0.1 for 500, up to a limit of 2. B raises
                    // Strenght by 0.1 for 1000, up to 4. X raises Power by 0.1 for 300, up to 4. Y
                    // turns 100 money into 100 score. Each limit is checked before adding, so from
                    // the reset value of 1, roughly ten Speed purchases reach the limit.
                    if (XNAInput.VP1.A)
                    {
                        if (ComboMonitor.Speed < 2)
                        {
                            if (ComboMonitor.MoneyCount >= 500)
                            {
                                ComboMonitor.MoneyCount -= 500;
                                ComboMonitor.Speed += .1;
                            }
                        }
                    }
                    if (XNAInput.VP1.B)
                    {
                        if (ComboMonitor.MoneyCount >= 1000)
                        {
                            if (ComboMonitor.Strenght < 4)
                            {
                                ComboMonitor.MoneyCount -= 1000;
                                ComboMonitor.Strenght += .1;
                            }
                        }
                    }
                    if (XNAInput.VP1.X)
                    {
                        if (ComboMonitor.MoneyCount >= 300)
                        {
                            if (ComboMonitor.Power < 4)
                            {
                                ComboMonitor.MoneyCount -= 300;
                                ComboMonitor.Power += .1;
                            }
                        }
                    }
                    if (XNAInput.VP1.Y)
                    {
                        if (ComboMonitor.MoneyCount >= 100)
                        {
                            ComboMonitor.MoneyCount -= 100;
                            ComboMonitor.Score += 100;
                        }
                    }
                    if (XNAInput.VP1.RB)
                    {
                        _shopTab = 0;
                    }
                }
                // Leaving the shop sets a banner for the new wave by wave mod 3: 1 gives
                // giveemhell, 2 killemall, 0 turnemoff. For example, wave 4 gives 4 % 3 = 1, so
                // "giveemhell" shows for 59 frames. Characters are then released for the new wave.
                if (XNAInput.VP1.Start)
                {
                    ComboMonitor.ShowSpeedPowerStrenght = false;
                    _shopVisible = false;
                    Hud.Clear();
                    if (ComboMonitor.Wave % 3 == 2)
                    {
                        _killEmAll = 60;
                    }
                    if (ComboMonitor.Wave % 3 == 1)
                    {
                        _giveEmHell = 60;
                    }
                    if (ComboMonitor.Wave % 3 == 0)
                    {
                        _turnEmOff = 60;
                    }
                    // In trial mode, closing the shop also leaves for the "propaganda" map with a
                    // main-menu follow-up.
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                    {
                        ComboMonitor.NextAction = XnaAnimationCreator.ComboMonitor.enumNextAction.mainmenu;
                        Juego.Get.LoadMap("propaganda");
                    }
                    this.PauseCharacters = false;
                }
            }
            else if (_pause)
            {
                // Start resumes play and clears the pause sprite. The banners were zeroed when the
                // pause began, so none of them reappear.
                if (XNAInput.VP1.Start)
                {
                    this.PauseCharacters = false;
                    _pause = false;
                    Hud.Clear();
                }

                // Y quits to the main menu after saving the score. The map name differs in case
                // from the game-over path, so LoadMap must match names the same way for both.
                if (XNAInput.VP1.Y)
                {
                    Hud.Clear();
                    SaveScore();
                    if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
                    {
                        ComboMonitor.NextAction = XnaAnimationCreator.ComboMonitor.enumNextAction.mainmenu;
                        Juego.Get.LoadMap("propaganda");
                    }
                    else
                    {
                        Juego.Get.LoadMap("mainmenu");
                    }
                    _pause = false;
                }

                // X toggles music. Turning it on restarts the track for the current wave from the
                // start rather than resuming it.
                if (XNAInput.VP1.X)
                {
                    SoundManager.Instance.MusicOn = !SoundManager.Instance.MusicOn;
                    if (SoundManager.Instance.MusicOn)
                    {
                        PlayCurWaveMusic();
                    }
                    else
                    {
                        SoundManager.Instance.StopAll();
                    }
                }

                // A toggles sound effects. Only the flag changes here, and DrawAfter shows its
                // state on the pause screen.
                if (XNAInput.VP1.A)
                {
                    SoundManager.Instance.SoundEffectsOn = !SoundManager.Instance.SoundEffectsOn;
                }
            }
            else if (_comboHelp)
            {
                // The help sprite is set every frame until LB closes it and releases the
                // characters. The help can be reopened with LB during play.
                Hud.SetSprite("comboshelptrial");
                if (XNAInput.VP1.LB)
                {
                    Hud.Clear();
                    this.PauseCharacters = false;
                    _comboHelp = false;
                }
               
            }
            else
            {
                if (!_pause)
                {
                    // Pausing on Start or when the system Guide overlay is visible zeroes every
                    // banner timer and the lol countdown. That way no banner resumes or clears the
                    // pause sprite while paused.
                    if (XNAInput.VP1.Start || Microsoft.Xna.Framework.GamerServices.Guide.IsVisible)
                    {
                        _pause = true;
                        _bLol = false;
                        _killEmAll = 0;
                        _giveEmHell = 0;
                        _turnEmOff = 0;

                        Hud.SetSprite("pause");
                        this.PauseCharacters = true;
                    }
                }
                // Skipped on the frame a pause begins, because the block above sets
                // PauseCharacters. LB reopens the combo help, and a disconnected controller pauses
                // the game the same way Start does.
                if (!this.PauseCharacters)
                {
                    if (XNAInput.VP1.LB)
                    {
                        this.PauseCharacters = true;
                        _comboHelp = true;
                    }
                    else if (!XNAInput.VP1.IsConnected)
                    {
                        _pause = true;
                        _bLol = false;
                        _killEmAll = 0;
                        _giveEmHell = 0;
                        _turnEmOff = 0;

                        Hud.SetSprite("pause");
                        this.PauseCharacters = true;
                    }
                }
            }

        }

        /// <summary>
        /// Draws the map through the base class first, then, only while paused, writes ON or OFF
        /// for sound effects at (830, 400) and for music at (830, 460) in the "DIALOG" font. The
        /// labels sit at fixed screen positions.
        /// </summary>
        public override void DrawAfter(SpriteBatch spriteBatch)
        {
            base.DrawAfter(spriteBatch);

            if (_pause)
            {
                SpriteFont font = XnaGeneral.Fonts["DIALOG"];
                if (SoundManager.Instance.SoundEffectsOn)
                {
                    spriteBatch.DrawString(font, "ON", new Vector2(830, 400), Color.White);
                }
                else
                {
                    spriteBatch.DrawString(font, "OFF", new Vector2(830, 400), Color.White);
                }

                if (SoundManager.Instance.MusicOn)
                {
                    spriteBatch.DrawString(font, "ON", new Vector2(830, 460), Color.White);
                }
                else
                {
                    spriteBatch.DrawString(font, "OFF", new Vector2(830, 460), Color.White);
                }
            }
        }

        //----------------- OBLIGATORIOS ------------------  OBLIGATORIOS ------------------- OBLIGATORIOS ------------------------------

        public MapNIVEL2(Game game)
            : base(game, "Imagenes\\")
        {
            // Loads the map layout, then creates the player character under the name
            // "BILLYFLAME_1", which GetCharacterPrincipal and OnLoad look up. The physics mode set
            // here is replaced by OnStartMap.
            this.OpenMap("Maps\\NIVEL2.galveviaMap");

            this.ModoDeFisica = XNAMap.ModoDeFisicaEnum.Scum;

            // The named overload trims and upper-cases the name; "BILLYFLAME_1" is already in that
            // form. The fixed position here is replaced in OnLoad by the STARTPOS flag's position.
            Character chr = this.CrearCharacter(ids.BILLYFLAME, "BILLYFLAME_1");
            chr.PositionX = 1756;
            chr.PositionY = 1405;
            chr.HeightPos = MapaFlag.EnumHeightPos.Low;
        }

        //-------------------- PROYECTO -------------------  PROYECTO -------------------

        public override Character GetCharacterPrincipal()
        {
            // The key must match the name given in the constructor. Update2 and OnLoad cast the
            // result to ChrBILLYFLAME.
            return this.Characters["BILLYFLAME_1"];
        }
        //-------------------- PROYECTO -------------------  PROYECTO -------------------

        public override void OnStartMap()
        {
            // Sets a 1280x720 display and the platformer physics mode, then limits the map view to
            // the rectangle between the TOPLEFT and BOTTOMRIGHT flags.
            XnaDisplay.ChangeResolution(1280, 720);
            this.ModoDeFisica = XNAMap.ModoDeFisicaEnum.PlataformerSinMotor;

            this.Zoom = 1;
            this.SetLimits(ids.TOPLEFT, ids.BOTTOMRIGHT);

            // OnClock forwards ticks to OnClock2, which takes no action, so enemy creation runs
            // from the frame countdown in Update2, not from this clock.
            this.ClockAdd(new Clock("crear_enemigo", 1, true, 9999999));

            //---------------- ids -----------------

            Inicializacion2();
        }

        public override void OnMessage(object sender, string msg, double[] numParams, string[] strParams)
        {
            msg = msg.ToUpper().Trim();
        }

        public override void OnEachFrame(GameTime gameTime)
        {
            // Triggers both particle emitters every frame at their flags' current positions,
            // before the game logic in Update2 runs.
            this.Particles.Trigger("BasicSmokePlume",
                                    this.Flag(ids.HUMO).Position, 0.95);

            this.Particles.Trigger("campfire",
                        this.Flag(ids.HUMO2).Position, 0.95);

            Update2(gameTime);
        }

        public override void OnDialogCommand(string dialogFrom, string cmd)
        {
        }

        /// <summary>
        /// Forwards every clock tick, including "crear_enemigo", to OnClock2.
        /// </summary>
        public override void OnClock(Clock clock)
        {
            OnClock2(clock);
        }
        //------------------ FLAGS -------------  flags------------ FLAGS -----------------

        public override void FlagCollision(MapaFlag flag, Character Chr)
        {
            ids Flag = flag.FlagName;



        }
        public override void FlagOnTalk(MapaFlag flag, Character Chr, int time)
        {
            ids Flag = flag.FlagName;

        }
        public override void FlagOnAction(MapaFlag flag, Character Chr, int time)
        {
            ids Flag = flag.FlagName;
        }
        public override void FlagOnUseItem(MapaFlag flag, Character Chr, InventoryItem item, int time)
        {
            ids Flag = flag.FlagName;
        }
        public override void FlagOnLook(MapaFlag flag, Character Chr, int time)
        {
            ids Flag = flag.FlagName;
        }

        //------------- ELEMENTOS ------------- ELEMENTOS ------------------- ELEMENTOS ---------

        public override void ElementOnTalk(MapElement ele, Character Chr, int time)
        {
            if (ele.Nombre == "BUITFOR1")
            {

            }
            if (ele.Nombre == "THANKYOU")
            {

            }
        }

        public override void ElementOnAction(MapElement ele, Character Chr, int time)
        {
            if (ele.Nombre == "BUITFOR1")
            {

            }
            if (ele.Nombre == "THANKYOU")
            {

            }
        }

        public override void ElementOnLook(MapElement ele, Character Chr, int time)
        {
            if (ele.Nombre == "BUITFOR1")
            {

            }
            if (ele.Nombre == "THANKYOU")
            {

            }
        }

        public override void ElementOnUseItem(MapElement ele, Character Chr, InventoryItem item, int time)
        {
            if (ele.Nombre == "BUITFOR1")
            {

            }
            if (ele.Nombre == "THANKYOU")
            {

            }
        }

        public override void CharacterOnTalk(Character me, Character Chr, int time)
        {
            if (me.Nombre == "BILLYFLAME_1")
            {
            }
            
        }
        public override void CharacterOnAction(Character me, Character Chr, int time)
        {
            if (me.Nombre == "BILLYFLAME_1")
            {

            }
        }

        public override void CharacterOnUseItem(Character me, Character Chr, InventoryItem item, int time)
        {

            if (me.Nombre == "BILLYFLAME_1")
            {

            }
            
        }
        public override void CharacterOnLook(Character me, Character Chr, int time)
        {
            if (me.Nombre == "BILLYFLAME_1")
            {
            }
            
        }

        /// <summary>
        /// Named overload for characters without a parent. The name is trimmed and upper-cased, so
        /// " citizen_a" becomes "CITIZEN_A". Each listed id takes a character from CharacterPool;
        /// any other id leaves chr null. A null from the pool or an unlisted id returns null and
        /// adds nothing to the map.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre)
        {
            Character chr = null;
            Nombre = Nombre.Trim().ToUpper();
            Character Parent = null;

            switch (Clase)
            {
                case ids.BILLYFLAME:
                    chr = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.FLAMA:
                    chr = CharacterPool.GetCharacter(ids.FLAMA, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.BEAM:
                    chr = CharacterPool.GetCharacter(ids.BEAM, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.GRANADA:
                    chr = CharacterPool.GetCharacter(ids.GRANADA, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.ESTALACTITA:
                    chr = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.CITIZEN:
                    chr = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.ENERGYBAR:
                    chr = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.SANGRE:
                    chr = CharacterPool.GetCharacter(ids.SANGRE, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.MOTOQUERO:
                    chr = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.CORNUDO:
                    chr = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PANCHO:
                    chr = CharacterPool.GetCharacter(ids.PANCHO, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PENDEJO:
                    chr = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.GORDA:
                    chr = CharacterPool.GetCharacter(ids.GORDA, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.MOSTAZA:
                    chr = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PEDO:
                    chr = CharacterPool.GetCharacter(ids.PEDO, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PECERA:
                    chr = CharacterPool.GetCharacter(ids.PECERA, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.BONUS:
                    chr = CharacterPool.GetCharacter(ids.BONUS, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PARTECUERPO:
                    chr = CharacterPool.GetCharacter(ids.PARTECUERPO, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
            }
            if (chr != null)
            {
                // Parent is set to null after the pool call, so a pooled character keeps no parent
                // from an earlier use. Only non-null characters are added to the map.
                chr.ParentCharacter = null;
                this.AgregarCharacter(chr);
            }
            return chr;
        }

        /// <summary>
        /// Same as the unparented named overload, except that parentCharacter is passed to the pool
        /// and stored as ParentCharacter before the character is added.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre, Character parentCharacter)
        {
            Character chr = null;
            Nombre = Nombre.Trim().ToUpper();

            switch (Clase)
            {
                case ids.BILLYFLAME:
                    chr = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.FLAMA:
                    chr = CharacterPool.GetCharacter(ids.FLAMA, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.BEAM:
                    chr = CharacterPool.GetCharacter(ids.BEAM, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.GRANADA:
                    chr = CharacterPool.GetCharacter(ids.GRANADA, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.ESTALACTITA:
                    chr = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.CITIZEN:
                    chr = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.ENERGYBAR:
                    chr = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.SANGRE:
                    chr = CharacterPool.GetCharacter(ids.SANGRE, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.MOTOQUERO:
                    chr = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.CORNUDO:
                    chr = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PANCHO:
                    chr = CharacterPool.GetCharacter(ids.PANCHO, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PENDEJO:
                    chr = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.GORDA:
                    chr = CharacterPool.GetCharacter(ids.GORDA, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.MOSTAZA:
                    chr = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PEDO:
                    chr = CharacterPool.GetCharacter(ids.PEDO, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PECERA:
                    chr = CharacterPool.GetCharacter(ids.PECERA, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.BONUS:
                    chr = CharacterPool.GetCharacter(ids.BONUS, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PARTECUERPO:
                    chr = CharacterPool.GetCharacter(ids.PARTECUERPO, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
            }
            if (chr != null)
            {
                chr.ParentCharacter = parentCharacter;
                this.AgregarCharacter(chr);
            }
            return chr;
        }


        /// <summary>
        /// Auto-naming overload, used by VerificarSiCrearEnemigo. The name is the id's enum name,
        /// an underscore and the first suffix from 1 not already a key in Characters. For example,
        /// with FLAMA_1 and FLAMA_2 present, the new character is FLAMA_3. After FLAMA_1 is
        /// removed, the next gets FLAMA_1 again. Unlike the named overloads, this name is not
        /// upper-cased.
        /// </summary>
        public override Character CrearCharacter(ids Clase)
        {
            Character chr = null;
            string Nombre = Clase.ToString() + "_";
            int sufijo = 1;
            Character Parent = null;
            // The loop stops at the first free suffix, so it always ends as long as Characters is
            // finite. A name counts as taken only while its key is present.
            while (this.Characters.ContainsKey(Nombre + sufijo))
                sufijo++;
            Nombre = Nombre + sufijo;

            switch (Clase)
            {
                case ids.BILLYFLAME:
                    chr = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.FLAMA:
                    chr = CharacterPool.GetCharacter(ids.FLAMA, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.BEAM:
                    chr = CharacterPool.GetCharacter(ids.BEAM, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.GRANADA:
                    chr = CharacterPool.GetCharacter(ids.GRANADA, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.ESTALACTITA:
                    chr = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.CITIZEN:
                    chr = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.ENERGYBAR:
                    chr = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.SANGRE:
                    chr = CharacterPool.GetCharacter(ids.SANGRE, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.MOTOQUERO:
                    chr = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.CORNUDO:
                    chr = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PANCHO:
                    chr = CharacterPool.GetCharacter(ids.PANCHO, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PENDEJO:
                    chr = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.GORDA:
                    chr = CharacterPool.GetCharacter(ids.GORDA, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.MOSTAZA:
                    chr = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PEDO:
                    chr = CharacterPool.GetCharacter(ids.PEDO, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PECERA:
                    chr = CharacterPool.GetCharacter(ids.PECERA, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.BONUS:
                    chr = CharacterPool.GetCharacter(ids.BONUS, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PARTECUERPO:
                    chr = CharacterPool.GetCharacter(ids.PARTECUERPO, (Game1)this.ThisGame, this, Parent);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
            }
            // Clears any parent left from an earlier use of the pooled character before adding it
            // to the map.
            if (chr != null)
            {
                chr.ParentCharacter = null;
                this.AgregarCharacter(chr);
            }
            return chr;
        }
        /// <summary>
        /// Auto-naming overload with a parent. It picks the first free type_N name as the
        /// parentless version does, passes parentCharacter to the pool and stores it as
        /// ParentCharacter.
        /// </summary>
        public override Character CrearCharacter(ids Clase, Character parentCharacter)
        {
            Character chr = null;
            string Nombre = Clase.ToString() + "_";
            int sufijo = 1;
            while (this.Characters.ContainsKey(Nombre + sufijo))
                sufijo++;
            Nombre = Nombre + sufijo;

            switch (Clase)
            {
                case ids.BILLYFLAME:
                    chr = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.FLAMA:
                    chr = CharacterPool.GetCharacter(ids.FLAMA, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.BEAM:
                    chr = CharacterPool.GetCharacter(ids.BEAM, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.GRANADA:
                    chr = CharacterPool.GetCharacter(ids.GRANADA, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.ESTALACTITA:
                    chr = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.CITIZEN:
                    chr = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.ENERGYBAR:
                    chr = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.SANGRE:
                    chr = CharacterPool.GetCharacter(ids.SANGRE, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.MOTOQUERO:
                    chr = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.CORNUDO:
                    chr = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PANCHO:
                    chr = CharacterPool.GetCharacter(ids.PANCHO, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PENDEJO:
                    chr = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.GORDA:
                    chr = CharacterPool.GetCharacter(ids.GORDA, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.MOSTAZA:
                    chr = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PEDO:
                    chr = CharacterPool.GetCharacter(ids.PEDO, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PECERA:
                    chr = CharacterPool.GetCharacter(ids.PECERA, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.BONUS:
                    chr = CharacterPool.GetCharacter(ids.BONUS, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
                case ids.PARTECUERPO:
                    chr = CharacterPool.GetCharacter(ids.PARTECUERPO, (Game1)this.ThisGame, this, parentCharacter);
                    if (chr != null)
                        chr.Nombre = Nombre;
                    break;
            }
            // The parent is stored only after the pool returns a character. If the pool returns
            // null, nothing is added and null is returned.
            if (chr != null)
            {
                chr.ParentCharacter = parentCharacter;
                this.AgregarCharacter(chr);
            }
            return chr;
        }
    }
}
