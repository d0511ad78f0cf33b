/*
 * Runs the tutorial map's per-frame game state. OnLoad resets counters, flags, the main character
 * and the wave data, and Update2, called from OnEachFrame, picks one mode per frame in a fixed
 * priority: game over, finish, shop, pause, combo help, then normal play. Each mode sets the HUD
 * sprite and reads the first player's pad to change mode, spend money or load another map. The
 * mode flags are fields shared with the other part of the class, and PauseCharacters is set when a
 * blocking mode opens and cleared when it closes. DrawAfter adds sound and music ON/OFF text while
 * the pause flag is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XnaAnimationCreator
{
    public partial class MapTUTORIAL : XNAMap
    {
        /// <summary>
        /// Called last by OnStartMap, after resolution, physics mode, limits and the clock are set.
        /// It holds no statements.
        /// </summary>
        public void Inicializacion2()
        {

        }

        /// <summary>
        /// Resets one play session. Update2 also calls it when Start is pressed on the game-over
        /// screen outside trial mode, so anything a restart needs must be reset here rather than in
        /// the constructor.
        /// </summary>
        public override void OnLoad()
        {
            // Scroll goes back to the origin and zoom to 1 before the character is placed.
            this.Scroll = new Point(0, 0);
            this.Zoom = 1.0;
            // Each session reads its wave file into a fresh WavesClass instead of the one left
            // from the previous run.
            _waves = new WavesClass();
            ComboMonitor.Visible = true;
            CharacterPool.KillAllButNoBilly();
            // Every HUD counter returns to zero and the three stat multipliers return to 1. The
            // shop raises Speed, Strenght and Power from this base in steps of 0.1.
            ComboMonitor.Muertos = 0;
            ComboMonitor.MoneyCount = 0;
            ComboMonitor.CorridaCount = 0;
            ComboMonitor.GranadasCount = 0;
            ComboMonitor.Score = 0;
            ComboMonitor.BeamsCount = 0;
            ComboMonitor.Speed = 1;
            ComboMonitor.Strenght = 1;
            ComboMonitor.Power = 1;
            // All mode flags are cleared so Update2 can start in normal play. The exception is
            // _comboHelp, set true below, which opens the help screen on the first frame.
            _finish = false;
            _gameOver = false;
            _bLol = false;
            _pause = false;
            this.PauseCharacters = false;
            this.Hud.Clear();
            // The cast requires the character stored as BILLYFLAME_1 to be a ChrBILLYFLAME; any
            // other type throws InvalidCastException.
            ChrBILLYFLAME Billy = (ChrBILLYFLAME)GetCharacterPrincipal();
            // The STARTPOS flag overrides the coordinates set in the constructor. Muerto is
            // cleared so the next Update2 does not go straight back into game over.
            Billy.Position = this.Flag(ids.STARTPOS).Position;
            Billy.Energy = 100;
            Billy.GotoAnim(ids.QUIETOCONSOCOTROCO, ids.START);
            Billy.Muerto = false;
            ComboMonitor.CharPrincipal = Billy;
            _showPropaganda = false;
            // While this is true, Update2 shows the combo help sprite and pauses characters until
            // LB is pressed.
            _comboHelp = true;

            // Each difficulty reads its own wave file. A Dificultad outside these three cases
            // reads no file, and the assignment inside each case leaves the value unchanged.
            switch (ComboMonitor.Dificultad)
            {
                case ComboMonitor.enumDificultad.Easy:
                    ComboMonitor.Dificultad = ComboMonitor.enumDificultad.Easy;
                    _waves.ReadFromFile("waves\\waveEasy.txt");
                    break;
                case ComboMonitor.enumDificultad.Medium:
                    ComboMonitor.Dificultad = ComboMonitor.enumDificultad.Medium;
                    _waves.ReadFromFile("waves\\waveMedium.txt");
                    break;
                case ComboMonitor.enumDificultad.Hard:
                    ComboMonitor.Dificultad = ComboMonitor.enumDificultad.Hard;
                    _waves.ReadFromFile("waves\\waveHard.txt");
                    break;
            }
            // The wave count restarts at 1 on every load, including restarts from the game-over
            // screen.
            ComboMonitor.Wave = 1;
            this.PlayCurWaveMusic();

            // The two elements are shown one at a time: trial mode shows buyitfor1, the full game
            // shows thankyou.
            Element("buyitfor1").Visible = Guide.IsTrialMode;
            Element("thankyou").Visible = !Guide.IsTrialMode;
        }

        /// <summary>
        /// OnClock forwards every tick here, including the repeating crear_enemigo clock from
        /// OnStartMap. With no statements, the ticks change nothing, so spawning is timed by the
        /// frame counter in Update2.
        /// </summary>
        public void OnClock2(Clock clock)
        {

        }

        /// <summary>
        /// Spawns one citizen at the CREADOR3 flag with its AI off, but only when
        /// CountTrackCharacters reads zero. While any tracked character remains, a call adds
        /// nothing.
        /// </summary>
        public void CrearEnemigos()
        {
            if (CountTrackCharacters == 0)
            {
                // The auto-named overload gives it the first free CITIZEN_n name. A null from
                // creation skips the placement.
                Character character1 = this.CrearCharacter(ids.CITIZEN);
                if (character1 != null)
                {
                    character1.Position = this.Flag(ids.CREADOR3).Position;
                    character1.AiActive = false;
                }
            }
        }

        /// <summary>
        /// Called once per frame from OnEachFrame. The spawn timer and the lol overlay run every
        /// frame, then exactly one mode branch runs.
        /// </summary>
        public void Update2(GameTime gameTime)
        {
            // From 60, the counter needs 61 decrements to reach -1, so CrearEnemigos runs on every
            // 62nd call. The field starts at 0, so the first spawn comes on the second call.
            if (_countCrearEnemigos < 0)
            {
                CrearEnemigos();
                _countCrearEnemigos = 60;
            }
            else
            {
                _countCrearEnemigos--;
            }

            ChrBILLYFLAME Billy = (ChrBILLYFLAME)GetCharacterPrincipal();

            // Game over latches here, and OnLoad is what clears it. Because it is checked first
            // below, it overrides every other mode.
            if (Billy.Muerto)
            {
                _gameOver = true;
            }

            // Billy.Lol is consumed once and turned into a 60-frame countdown. _lol drops to 59 in
            // this same call, so the lol sprite shows on 59 frames and the HUD is cleared on the
            // 60th.
            if (Billy.Lol)
            {
                _lol = 60;
                Billy.Lol = false;
                _bLol = true;
            }
            if (_bLol)
            {
                _lol--;
                if (_lol > 0)
                {
                    this.Hud.SetSprite("lol");
                }
                else
                {
                    _bLol = false;
                    this.Hud.Clear();
                }
            }
            // Y leaves for the main menu and Start restarts. In trial mode both go through the
            // propaganda map, with the choice recorded in NextAction; otherwise the menu loads
            // directly or OnLoad resets this map in place.
            if (_gameOver)
            {
                this.Hud.SetSprite("gameover");
                if (XNAInput.VP1.Y)
                {
                    if (Guide.IsTrialMode)
                    {
                        ComboMonitor.NextAction = ComboMonitor.enumNextAction.mainmenu;
                        XnaAnimationCreator.Juego.Get.LoadMap("propaganda");
                    }
                    else
                    {
                        XnaAnimationCreator.Juego.Get.LoadMap("MAINMENU");
                    }
                }
                if (XNAInput.VP1.Start)
                {
                    this.Hud.Clear();
                    if (Guide.IsTrialMode)
                    {
                        ComboMonitor.NextAction = ComboMonitor.enumNextAction.restart;
                        XnaAnimationCreator.Juego.Get.LoadMap("propaganda");
                    }
                    else
                    {
                        this.OnLoad();
                    }
                }
            }
            else
            if (_finish)
            {
                // On a finished run, Start opens the medals map, through propaganda in trial mode.
                if (XNAInput.VP1.Start)
                {
                    if (Guide.IsTrialMode)
                    {
                        ComboMonitor.NextAction = ComboMonitor.enumNextAction.medals;
                        XnaAnimationCreator.Juego.Get.LoadMap("propaganda");
                    }
                    else
                    {
                        XnaAnimationCreator.Juego.Get.LoadMap("MEDALS");
                    }
                }
            }
            else
            if (_shopVisible)
            {
                // Tab 0 sells consumables for 10, 100, 15 and 3 money. Each button is tested on
                // its own after the earlier deductions, so with 110 money, pressing A and B in one
                // frame buys both and leaves 0.
                if (_shopTab == 0)
                {
                    this.Hud.SetSprite("shop");
                    ComboMonitor.ShowSpeedPowerStrenght = false;
                    if (XNAInput.VP1.A && (ComboMonitor.MoneyCount >= 10))
                    {
                        ComboMonitor.MoneyCount -= 10;
                        ComboMonitor.CorridaCount++;
                    }
                    if (XNAInput.VP1.B && (ComboMonitor.MoneyCount >= 100))
                    {
                        ComboMonitor.MoneyCount -= 100;
                        // Energy goes to ScrollManager.Character rather than to the character from
                        // GetCharacterPrincipal, and no upper bound is applied here.
                        ScrollManager.Character.Energy += 25;
                    }
                    if (XNAInput.VP1.Y && (ComboMonitor.MoneyCount >= 15))
                    {
                        ComboMonitor.MoneyCount -= 15;
                        ComboMonitor.GranadasCount++;
                    }
                    if (XNAInput.VP1.X && (ComboMonitor.MoneyCount >= 3))
                    {
                        ComboMonitor.MoneyCount -= 3;
                        ComboMonitor.BeamsCount++;
                    }
                    if (XNAInput.VP1.RB)
                    {
                        _shopTab = 1;
                    }
                }
                else
                {
                    // Tab 1 raises a stat by 0.1 for 300 each. Only Speed has a ceiling: in
                    // doubles, 1 plus ten steps of 0.1 gives 2.000000000000001, so the tenth
                    // purchase is the last. Strenght and Power keep rising while money lasts.
                    this.Hud.SetSprite("shop2");
                    ComboMonitor.ShowSpeedPowerStrenght = true;
                    if (XNAInput.VP1.A && (ComboMonitor.Speed < 2) && (ComboMonitor.MoneyCount >= 300))
                    {
                        ComboMonitor.MoneyCount -= 300;
                        ComboMonitor.Speed = ComboMonitor.Speed + 0.1d;
                    }
                    if (XNAInput.VP1.B && (ComboMonitor.MoneyCount >= 300))
                    {
                        ComboMonitor.MoneyCount -= 300;
                        ComboMonitor.Strenght = ComboMonitor.Strenght + 0.1d;
                    }
                    if (XNAInput.VP1.X && (ComboMonitor.MoneyCount >= 300))
                    {
                        ComboMonitor.MoneyCount -= 300;
                        ComboMonitor.Power = ComboMonitor.Power + 0.1d;
                    }
                    if (XNAInput.VP1.RB)
                    {
                        _shopTab = 0;
                    }
                }
                // Start closes the shop from either tab, hides the stat readout and resumes
                // characters. _shopTab keeps its value, so the shop reopens on the last tab used.
                if (XNAInput.VP1.Start)
                {
                    ComboMonitor.ShowSpeedPowerStrenght = false;
                    _shopVisible = false;
                    this.Hud.Clear();
                    this.PauseCharacters = false;
                }
            }
            else
            if (_pause)
            {
                if (XNAInput.VP1.Start)
                {
                    this.PauseCharacters = false;
                    _pause = false;
                    this.Hud.Clear();
                }
                // Y quits to the main menu, through propaganda in trial mode.
                if (XNAInput.VP1.Y)
                {
                    this.Hud.Clear();
                    if (Guide.IsTrialMode)
                    {
                        ComboMonitor.NextAction = ComboMonitor.enumNextAction.mainmenu;
                        XnaAnimationCreator.Juego.Get.LoadMap("propaganda");
                    }
                    else
                    {
                        XnaAnimationCreator.Juego.Get.LoadMap("mainmenu");
                    }
                    _pause = false;
                }
                // A toggles sound effects and X toggles music, and DrawAfter shows the new states
                // while paused. Turning music back on restarts the track; turning it off stops
                // every sound.
                if (XNAInput.VP1.A)
                {
                    SoundManager.Instance.SoundEffectsOn = !SoundManager.Instance.SoundEffectsOn;
                }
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
            }
            else if (_comboHelp)
            {

                // The help sprite and the character pause are reapplied every frame until LB
                // dismisses the screen.
                this.Hud.SetSprite("comboshelptrial");
                this.PauseCharacters = true;
                if (XNAInput.VP1.LB)
                {
                    this.Hud.Clear();
                    this.PauseCharacters = false;
                    _comboHelp = false;
                }

            }
            else
            {
                // Normal play: Start, or the system guide overlay becoming visible, pauses the
                // game and cancels the lol overlay. Otherwise LB reopens combo help, but only
                // while characters are running.
                if (!_pause && (XNAInput.VP1.Start || Guide.IsVisible))
                {
                    _pause = true;
                    _bLol = false;
                    this.Hud.SetSprite("pause");
                    this.PauseCharacters = true;
                }
                else
                {
                    if (!PauseCharacters && XNAInput.VP1.LB)
                    {
                        _comboHelp = true;
                    }
                }
            }
        }

        /// <summary>
        /// Stops every sound, then starts the Cool track. The same track plays whatever the wave;
        /// both OnLoad and the pause menu's music toggle call it.
        /// </summary>
        private void PlayCurWaveMusic()
        {
            SoundManager.Instance.StopAll();
            SoundManager.Instance.PlayMusic("Cool");
        }

        /// <summary>
        /// Base drawing runs first so the labels land on top. The ON/OFF text sits at fixed pixel
        /// positions (x 830, rows 400 and 460) that match the 1280x720 mode set by OnStartMap.
        /// </summary>
        public override void DrawAfter(SpriteBatch spriteBatch)
        {
            base.DrawAfter(spriteBatch);
            if (_pause)
            {
                SpriteFont sf = XnaGeneral.Fonts["DIALOG"];
                if (SoundManager.Instance.SoundEffectsOn)
                {
                    spriteBatch.DrawString(sf, "ON", new Vector2(830, 400), Color.White);
                }
                else
                {
                    spriteBatch.DrawString(sf, "OFF", new Vector2(830, 400), Color.White);
                }
                if (SoundManager.Instance.MusicOn)
                {
                    spriteBatch.DrawString(sf, "ON", new Vector2(830, 460), Color.White);
                }
                else
                {
                    spriteBatch.DrawString(sf, "OFF", new Vector2(830, 460), Color.White);
                }
            }
        }
    }
}
