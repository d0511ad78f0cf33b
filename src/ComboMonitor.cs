/*
 * Keeps the game's heads-up state in static fields and draws it: the combo counter, score, money,
 * kill count, wave, ranking, skill counts and energy bars. Gameplay code reports each impact
 * through GotHit, which grows the current combo and places the hit character in one of five enemy
 * bar slots. Update, called every frame, counts down the combo sign and those slots, and pays out
 * the combo when the sign expires. Property setters clamp values and refresh cached strings that
 * Draw prints, so on-screen text changes only when a setter runs. Draw loads its font, sprite
 * palette and icon sprites on its first call, and DrawSprite depends on that palette.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace XnaAnimationCreator {
    public static class ComboMonitor {
        public enum enumDificultad { Easy, Medium, Hard, Tutorial }
        public enum enumNextAction { restart, mainmenu, medals, exit }
        /// <summary>
        /// Tutorial makes Draw show the training sprite instead of the skill icons, refills the
        /// skills every frame, and stops Score from recomputing the ranking.
        /// </summary>
        public static enumDificultad Dificultad = enumDificultad.Easy;

        private static String[] _combosTutorialTrial = {
              "Hit: X  Shoot: Y  Grandade B  Jump: A  Zoom: RB",
	      "DblJump: A,A  Grab: Fwd,X  Run: Fwd,Fwd  SuperRun: Fwd,Fwr,X",
	      "Combo 1: X,X,X",
	      "Combo 2: X,X,X,Y",
	      "Combo 3: X,X,X,A,X",
	      "Combo 4:X,X,X,A,X,A",
	      "Combo 5: X,X,Dwn Hold + X",
	      "More Combos in Full Version"};

        /// <summary>
        /// Score table read by GetRanking, one entry per save-game slot; AllRankings hands out this
        /// same array, so callers fill it in place rather than replacing it.
        /// </summary>
        static int[] _allRankings = new int[SaveGameClass.ENTRY_COUNT];
        public static int[] AllRankings {
            get { return _allRankings; }
        }

        static double _lastHit;
        static int _count;

        static int _muertos = 0;
        static double _speed = 1;
        static enumNextAction _nextAction = enumNextAction.mainmenu;
        static double _strenght = 1;
        static double _power = 1;

        static int _corridaCount = 5;
        static int _granadasCount = 5;
        static int _beamsCount = 5;
        static int _moneyCount = 0;
        static int _score = 0;
        static int _wave = 0;

        /// <summary>
        /// Skill icon positions; Draw prints each count 110 pixels to the right of its icon.
        /// </summary>
        static Vector2 _posGranada = new Vector2(100, 250);
        static Vector2 _posBeam = new Vector2(100, 200);
        static Vector2 _posCorrida = new Vector2(100, 150);

        static Vector2 _posMoney = new Vector2(100, 300);
        static Vector2 _posScore = new Vector2(900, 70);
        static Vector2 _posWave = new Vector2(700, 70);

        static double _maxLapse = 1.3;
        /// <summary>
        /// Seconds the combo sign stays up after the latest hit; each GotHit resets the countdown
        /// to this value.
        /// </summary>
        static double _lapseCartelVisible = 1.3;
        static bool _cartelVisible = false;
        /// <summary>
        /// Countdown in seconds: Update subtracts elapsed time, GotHit resets it and GiveMeMoreTime
        /// adds to it.
        /// </summary>
        static double _displayingCartel = 0;
        /// <summary>
        /// Hits in the current combo; Update sets it back to zero once the combo is paid out.
        /// </summary>
        static int _comboCount = 0;

        /// <summary>
        /// Holds the GameTime from the latest Update, so GotHit can timestamp hits between frames.
        /// </summary>
        static GameTime _gameTime = new GameTime();

        static PaletaDeSpritesClass _paletaSprites = null;

        static Vector2 _posToDraw = new Vector2(900, 100);

        /// <summary>
        /// Maps a character's ClassName to the sequence the shared energy bar shows; a character
        /// whose class has no entry gets no bar in either GotHit or Draw.
        /// </summary>
        static Dictionary<ids, ids> _energyBars = new Dictionary<ids, ids>(IDSEqualityComparer.Default);
        /// <summary>
        /// A single bar object serves every bar: Draw sets its sequence, position and energy right
        /// before each of its Draw calls.
        /// </summary>
        static CEnergyBar _energyBar = null;
        static Point _posCharPrincipalBar = new Point(200, 100);
        static Point _posCharEnemysBar = new Point(1000, 400);
        /// <summary>
        /// Vertical gap between enemy bars: slot i is drawn at Y = 400 + i*50, so slot 4 lands at
        /// 600.
        /// </summary>
        static double _sepYEnemyBars = 50;
        public static Character CharPrincipal=null;

        /// <summary>
        /// Pairs a recently hit character with the seconds its bar has left on screen.
        /// </summary>
        public struct SDiplayEnemyBar
        {
            public Character character;
            public double timeLeft;
        }
        /// <summary>
        /// Five slots of recently hit enemies; a slot is free when its character is null, and its
        /// index sets the row of its bar.
        /// </summary>
        static SDiplayEnemyBar[] _displayEnemyEnergy = new SDiplayEnemyBar[5];
        static double _timeToDisplayEnergy = 3;
        /// <summary>
        /// When set, Draw prints Speed, Strenght and Power below the money position in 50-pixel
        /// steps.
        /// </summary>
        static bool _showSpeedPowerStrenght = false;

        static bool _visible = true;
        static int _ranking = 1;

        static SpriteFont _font = null;
        static String _sGranada = "";
        static String _sBeam = "";
        static String _sCorrida = "";
        static String _sScore = "";
        static String _sWave = "";
        static String _skills = "";
        static String _sMoney = "";
        static String _sRank = "";
        static SpriteClass _spriteBeam = null;
        static SpriteClass _spriteGranada = null;
        static SpriteClass _spriteCorrida = null;
        static SpriteClass _spriteInterface = null;
        static SpriteClass _spriteNotInTrial = null;
        static SpriteClass _spriteTrainingLevel = null;

        /// <summary>
        /// Returns the 1-based position of the first entry the score strictly beats. With entries
        /// 500, 300, 100, a score of 350 gives 2, a score of 300 gives 3 because a tie does not
        /// beat an entry, and 50 beats none, so the loop ends with i equal to the length and
        /// returns 4.
        /// </summary>
        static int GetRanking(int score) {
            int i = 0;
            for (i = 0; i < _allRankings.Length; i++) {
                if (score > _allRankings[i]) {
                    return (i + 1);
                }
            }
            return (i + 1);
        }
        public static enumNextAction NextAction {
            get { return _nextAction; }
            set { _nextAction = value; }
        }
        public static double Speed {
            get { return _speed; }
            set { _speed = value; }
        }
        public static double Strenght {
            get { return _strenght; }
            set { _strenght = value; }
        }
        public static double Power {
            get { return _power; }
            set { _power = value; }
        }
        public static int Muertos {
            get { return _muertos; }
            // Every set adds 100 to Score through its setter, whatever the new count, so the
            // ranking and score text are refreshed too.
            set { _muertos = value; _skills = _muertos.ToString(); Score += 100; }
        }
        public static int CorridaCount {
            get { return _corridaCount; }
            // Negative values clamp to zero; Draw prints only the string cached here, which is
            // rebuilt on each set.
            set { _corridaCount = value; if (_corridaCount < 0) { _corridaCount = 0; } _sCorrida = _corridaCount.ToString(); }
        }
        public static int GranadasCount {
            get { return _granadasCount; }
            set { _granadasCount = value; if (_granadasCount < 0) { _granadasCount = 0; } _sGranada = _granadasCount.ToString(); }
        }
        public static int BeamsCount {
            get { return _beamsCount; }
            set { _beamsCount = value; if (_beamsCount < 0) { _beamsCount = 0; } _sBeam = _beamsCount.ToString(); }
        }
        public static int MoneyCount {
            get { return _moneyCount; }
            // The money text is cached with a leading "$", so 25 is shown as $25.
            set { _moneyCount = value; if (_moneyCount < 0) { _moneyCount = 0; } _sMoney = "$" + _moneyCount; }
        }
        public static int Score {
            get { return _score; }
            // In trial mode neither the ranking nor its text changes. Otherwise the ranking comes
            // from the table unless the difficulty is Tutorial, where the previous Ranking is kept
            // but still written into the cached text.
            set { _score = value; _sScore = _score.ToString(); if (!Guide.IsTrialMode) { if (Dificultad != enumDificultad.Tutorial) { Ranking = GetRanking(_score); } _sRank = Ranking.ToString(); } }  //if not training
        }
        public static int Wave {
            get { return _wave; }
            set { _wave = value; _sWave = _wave.ToString(); }
        }
        public static int Ranking {
            get { return _ranking; }
            set { _ranking = value; }
        }
        public static bool Visible {
            get { return _visible; }
            set { _visible = value; }
        }
        public static bool ShowSpeedPowerStrenght {
            get { return _showSpeedPowerStrenght; }
            set { _showSpeedPowerStrenght = value; }
        }

        public static CEnergyBar EnergyBar {
            get { return _energyBar; }
            set { _energyBar = value; }
        }

        public static Dictionary<ids, ids> SecEnergyParaClase {
            get { return _energyBars; }
        }

        /// <summary>
        /// Extends the running countdown of the combo sign; the next GotHit replaces it with the
        /// full lapse again.
        /// </summary>
        public static void GiveMeMoreTime(double time) {
            _displayingCartel += time;
        }
        /// <summary>
        /// Counts one hit toward the current combo and restarts the sign countdown, so hits less
        /// than 1.3 seconds apart keep growing one combo. A character whose class has no bar
        /// sequence only adds to the combo.
        /// </summary>
        public static void GotHit(Character chr) {
            chr.PlaySound("Impacto");
            _comboCount++;
            _lastHit = _gameTime.TotalGameTime.TotalSeconds;
            _cartelVisible = true;
            _displayingCartel = _lapseCartelVisible;

            bool encontro = false;
            int i, j, k;
            if (_energyBars.ContainsKey(chr.ClassName)) {
                //si es uno de los que se ve en la lista, actualizo el timeLeft de ese
                for (i = 0; i < 5; i++) {
                    // Characters are matched by reference, so a second hit on the same enemy only
                    // refreshes its timer and keeps its row.
                    if (_displayEnemyEnergy[i].character == chr) {
                        _displayEnemyEnergy[i].timeLeft = _timeToDisplayEnergy;
                        encontro = true;
                        break;
                    }
                }
                //si no esta en la lista, agrego el nuevo chr, si hay lugar
                if (!encontro) {
                    bool hizolugar = false;
                    for (j = 0; j < 5; j++) {
                        if (_displayEnemyEnergy[j].character == null) {
                            _displayEnemyEnergy[j].character = chr;
                            _displayEnemyEnergy[j].timeLeft = _timeToDisplayEnergy;
                            hizolugar = true;
                            break;
                        }
                    }
                    //si no hay lugar, me saco el ultimo, lo sobre escribo, y lo muevo al inicio de la lista..
                    if (!hizolugar) {
                        // With all five slots taken, copying entries 0..3 into 1..4 drops slot 4
                        // and pushes each shown enemy down one row; slot 0 is then overwritten
                        // with the new character.
                        for (k = 4; k >= 1; k--) {
                            _displayEnemyEnergy[k] = _displayEnemyEnergy[k - 1];
                        }
                        _displayEnemyEnergy[0].character = chr;
                        _displayEnemyEnergy[0].timeLeft = _timeToDisplayEnergy;
                    }
                }
            }
        }

        /// <summary>
        /// Must run every frame before Draw, because it advances both countdowns and stores
        /// gameTime for GotHit.
        /// </summary>
        public static void Update(GameTime gameTime) {
            int i;
            _gameTime = gameTime;
            _displayingCartel -= gameTime.ElapsedGameTime.TotalSeconds;

            // Pays out once the countdown passes zero: score and money each rise by the square of
            // the hit count, so a 4-hit combo gives 16 and one hit gives 1. Clearing the
            // visibility flag keeps the payout from repeating on later frames.
            if ((_displayingCartel < 0) && (_cartelVisible)) {
                _cartelVisible = false;
                Score += _comboCount * _comboCount;
                MoneyCount += _comboCount * _comboCount;
                _comboCount = 0;
            }
            // Every slot counts down, including empty ones; a slot whose time goes negative is
            // cleared, and GotHit's search for a null character can then reuse it.
            for (i = 0; i < 5; i++) {
                _displayEnemyEnergy[i].timeLeft -= gameTime.ElapsedGameTime.TotalSeconds;
                if (_displayEnemyEnergy[i].timeLeft < 0) {
                    _displayEnemyEnergy[i].character = null;
                }
            }
        }

        /// <summary>
        /// Looks the sprite up by name on every call and draws its source rectangle from the
        /// palette texture; the palette is loaded only in Draw, so Draw must have run once before
        /// this is called.
        /// </summary>
        public static void DrawSprite(Vector2 pos, string nombre, SpriteBatch spriteBatch) {
            SpriteClass sprite = _paletaSprites.BuscarSpritePorNombre(nombre);
            Textura texturaSprite = _paletaSprites.Imagenes.GetTextura(sprite.NombreDeImagen);
            spriteBatch.Draw(texturaSprite.Textura2D, pos, sprite.SourceRect, new Color(new Vector3(255, 255, 255)));

        }

        /// <summary>
        /// Same drawing as the overload above, but takes a sprite already looked up, as Draw caches
        /// for its fixed icons.
        /// </summary>
        public static void DrawSprite(Vector2 pos, SpriteClass sprite, SpriteBatch spriteBatch) {
            Textura texturaSprite = _paletaSprites.Imagenes.GetTextura(sprite.NombreDeImagen);
            spriteBatch.Draw(texturaSprite.Textura2D, pos, sprite.SourceRect, new Color(new Vector3(255, 255, 255)));
        }

        public static void Draw(SpriteBatch spriteBatch) {
            if (_font == null) {
                // The font is fetched before the visibility check, so it is ready even while the
                // overlay is hidden.
                _font = XnaGeneral.Fonts["ARIAL"];
            }
            if (!Visible) {
                return;
            }
            bool esTutorialTrial = Dificultad == enumDificultad.Tutorial;
            
            if (_paletaSprites == null) {
                // The palette and the six icon sprites below are looked up once and kept in static
                // fields for all later frames.
                _paletaSprites = XnaGeneral.AbrirObtenerPaleta("didascalias.jppal", @"imagenes\");
            }
            if (_spriteInterface == null) {
                _spriteInterface = _paletaSprites.BuscarSpritePorNombre("interface");
            }
            if (_spriteCorrida == null) {
                _spriteCorrida = _paletaSprites.BuscarSpritePorNombre("corrida");
            }
            if (_spriteGranada == null) {
                _spriteGranada = _paletaSprites.BuscarSpritePorNombre("granada");
            }
            if (_spriteBeam == null) {
                _spriteBeam = _paletaSprites.BuscarSpritePorNombre("beam");
            }
            if (_spriteNotInTrial == null) {
                _spriteNotInTrial = _paletaSprites.BuscarSpritePorNombre("notintrial");
            }
            if (_spriteTrainingLevel == null) {
                _spriteTrainingLevel = _paletaSprites.BuscarSpritePorNombre("traininglevel");
            }

            // Nothing about bars is drawn without a bar object; the player's bar also needs
            // CharPrincipal and a sequence for its class, while the enemy bars further down need
            // only the bar object.
            if (_energyBar != null) {
                //si no es trial y tengo player seteo la barra del player
                if ((CharPrincipal != null)) {
                    if (_energyBars.ContainsKey(CharPrincipal.ClassName)) {
                        EnergyBar.Secuencia = _energyBars[CharPrincipal.ClassName];
                        EnergyBar.Position = _posCharPrincipalBar;
                        EnergyBar.Energy = CharPrincipal.Energy;
                        EnergyBar.Draw(spriteBatch);

                        //si no es trial dibujo barras del player y sus skills                
                        if (!esTutorialTrial) {
                            DrawSprite(new Vector2(800, 55), _spriteInterface, spriteBatch);
                            DrawSprite(_posBeam, _spriteBeam, spriteBatch);
                            DrawSprite(_posGranada, _spriteGranada, spriteBatch);
                            DrawSprite(_posCorrida, _spriteCorrida, spriteBatch);

                            spriteBatch.DrawString(_font, _sGranada, new Vector2(_posGranada.X + 110, _posGranada.Y), Color.White);
                            spriteBatch.DrawString(_font, _sBeam, new Vector2(_posBeam.X + 110, _posBeam.Y + 10), Color.White);
                            spriteBatch.DrawString(_font, _sCorrida, new Vector2(_posCorrida.X + 110, _posCorrida.Y + 10), Color.White);
                            spriteBatch.DrawString(_font, _sMoney, new Vector2(1072, 175), Color.White);
                            spriteBatch.DrawString(_font, _skills, new Vector2(1115, 71), Color.White);
                            spriteBatch.DrawString(_font, _sScore, new Vector2(908, 70), Color.White);
                            spriteBatch.DrawString(_font, _sWave, new Vector2(1139, 117), Color.White);
                            // In trial mode a sprite takes the place of the rank number, matching
                            // Score, which leaves the rank text unchanged in trial mode.
                            if (Guide.IsTrialMode) {
                                DrawSprite(new Vector2(994, 120), _spriteNotInTrial, spriteBatch);
                            } else {
                                spriteBatch.DrawString(_font, _sRank, new Vector2(994, 117), Color.White);
                            }
                            if (ShowSpeedPowerStrenght) {
                                spriteBatch.DrawString(_font, "Speed    " + Speed, new Vector2(_posMoney.X, _posMoney.Y + 50), Color.White);
                                spriteBatch.DrawString(_font, "Strenght " + Strenght, new Vector2(_posMoney.X, _posMoney.Y + 100), Color.White);
                                spriteBatch.DrawString(_font, "Power    " + Power, new Vector2(_posMoney.X, _posMoney.Y + 150), Color.White);
                            }
                        }//fin barras de player y skills
                        else {//es la version trial
                            DrawSprite(new Vector2(900, 72), _spriteTrainingLevel, spriteBatch);
                            // Refills the three skill counts every frame in Tutorial so they never
                            // run out there; going through the setters also refreshes their text.
                            CorridaCount = 1000;
                            GranadasCount = 1000;
                            BeamsCount = 1000;

                        }
                    }
                }

                //dibujo barras de minimo 1, maximo 5 chars que fueron impactados recientemente.
                for (int i = 0; i < 5; i++) {
                    if (_displayEnemyEnergy[i].character != null) {
                        if (_energyBars.ContainsKey(_displayEnemyEnergy[i].character.ClassName)) {
                            EnergyBar.Secuencia = _energyBars[_displayEnemyEnergy[i].character.ClassName];
                            // Row comes from the slot index: slot 2 is drawn at X 1000, Y 400 +
                            // 2*50 = 500.
                            EnergyBar.Position = new Point(_posCharEnemysBar.X, (int)(_posCharEnemysBar.Y + i * _sepYEnemyBars));
                            EnergyBar.Energy = _displayEnemyEnergy[i].character.Energy;
                            EnergyBar.Draw(spriteBatch);
                        }
                    }
                }
            }//fin energybar

            if (_cartelVisible) {
                // The sign sprite depends on combo size: 1 shows FAIL, 2 to 3 UPS, 4 to 6 WOW, and
                // more than 6 outstanding. Below 7 the count is a single digit, so its text is
                // used directly as a sprite name.
                string combo = _comboCount.ToString();
                if (_comboCount == 1) {
                    DrawSprite(_posToDraw, "FAIL_COMBO", spriteBatch);
                    DrawSprite(_posToDraw + new Vector2(0, 200), "X", spriteBatch);
                    DrawSprite(_posToDraw + new Vector2(60, 200), "1", spriteBatch);
                } else if (_comboCount <= 3) {
                    DrawSprite(_posToDraw, "UPS_COMBO", spriteBatch);
                    DrawSprite(_posToDraw + new Vector2(0, 200), "X", spriteBatch);
                    DrawSprite(_posToDraw + new Vector2(60, 200), combo, spriteBatch);
                } else if (_comboCount <= 6) {
                    DrawSprite(_posToDraw, "WOW_COMBO", spriteBatch);
                    DrawSprite(_posToDraw + new Vector2(0, 200), "X", spriteBatch);
                    DrawSprite(_posToDraw + new Vector2(60, 200), combo, spriteBatch);
                } else {
                    DrawSprite(_posToDraw + new Vector2(-100, 0), "outstanding", spriteBatch);
                    DrawSprite(_posToDraw + new Vector2(0, 200), "X", spriteBatch);
                    // Each digit is drawn as its own sprite, 40 pixels apart and starting 80 to
                    // the right; a 12-hit combo draws "1" at X 980 and "2" at X 1020.
                    for (int i = 0; i < combo.Length; i++) {
                        DrawSprite(_posToDraw + new Vector2(80 + i * 40, 200), combo[i].ToString(), spriteBatch);
                    }
                }
            }

        }
        public static bool ShowingShop = false;

    }
}
