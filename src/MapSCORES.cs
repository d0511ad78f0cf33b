/*
 * Runs a high score screen that shows one of three score lists, 13 rows per page, and lets the
 * first player's pad move through it. OnLoad and Update2 first check that SaveGameClass.TopScores
 * exists and go back to the main menu when it does not. OnLoad then sets up one paging state per
 * list in _sli. Each frame, Update2 turns RB, LB, A, Y, X and B into page, list, filter and jump
 * changes. After each change it calls FillList, which recounts the active list, keeps the page in
 * range and refills the shared _pagina buffer that DrawAfter draws. The remaining CrearCharacter
 * overloads create characters through CharacterPool and register them with AgregarCharacter.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;
using System.Globalization;

namespace XnaAnimationCreator
{
    public class MapSCORES : XNAMap
    {
        /// <summary>
        /// Rows per page. It sets the size of _pagina, the rank offset in DrawAfter (page 2, row 0
        /// is rank 2*13+0+1 = 27) and the divisor that gives each list's last page index.
        /// </summary>
        public const int PAGE_SIZE = 13;

        /// <summary>
        /// Index of the list on screen, kept in 0..2 by the A handler in Update2. It selects the
        /// entry in _sli and is passed as the list number to every TopScores call. FillList shows
        /// EASY, MEDIUM or HARD for 0, 1 or 2.
        /// </summary>
        private int _curList;
        /// <summary>
        /// One paging state per list, so switching lists with A brings back that list's own page
        /// and friend filter. ScoreListInfo is a struct, so the code changes fields through
        /// _sli[index]. Copying an element into a local and changing the copy would leave the array
        /// as it was.
        /// </summary>
        ScoreListInfo[] _sli = new ScoreListInfo[3];
        /// <summary>
        /// The rows of the page being shown. FillList and the X handler pass this buffer to
        /// TopScores, and DrawAfter reads it. Slots that are null are not drawn.
        /// </summary>
        SpynDoctor.TopScoreEntry[] _pagina = new SpynDoctor.TopScoreEntry[PAGE_SIZE];


        
        public MapSCORES(Game game)
            : base(game, @"Imagenes\")
        {
            OpenMap(@"Maps\SCORES.galveviaMap");
            this.ModoDeFisica = ModoDeFisicaEnum.Scum;
        }
        /// <summary>
        /// This screen has no principal character, so callers of this override get null.
        /// </summary>
        public override Character GetCharacterPrincipal()
        {
            return null;
        }
        /// <summary>
        /// Called when the map is loaded. Without TopScores it leaves for the main menu. Otherwise
        /// it resets the view and the state of all three lists, then fills the first page of list
        /// 0.
        /// </summary>
        public override void OnLoad()
        {

            if (SaveGameClass.TopScores == null)
            {
                // XNA does not allow a message box to open while the Guide is already visible. In
                // that case the method just returns without redirecting. Update2 runs the same
                // check every frame, so the redirect and alert happen once the Guide closes.
                if (!Guide.IsVisible)
                {
                    LoadMainMenu();
                    Guide.BeginShowMessageBox(
                                "Alert",
                                "You should login, to see the high scores",
                                new string[] { "OK" },
                                0,
                                MessageBoxIcon.Alert,
                                null,
                                new object());
                }
                return;
            }

            Scroll = new Point(0, 0);
            Zoom = 1;

            _curList = 0;
            SaveGameClass.StartDataSync();

            ComboMonitor.Visible = false;

            // Every list starts unfiltered on page 0, with its count taken from the full list. For
            // example, 27 records give CantidadPaginas = floor(27/13) = 2, so the pages are 0, 1
            // and 2.
            for (int i = 0; i < _sli.Length; i++)
            {
                _sli[i].MeAndMyFriends = false;
                _sli[i].NumeroPagina = 0;
                _sli[i].TotalRecords = SaveGameClass.TopScores.getFullListSize(i);
                // This holds the index of the last page, not a count. DrawAfter adds 1 to both
                // numbers, so 27 records show as "1/3" on the first page.
                _sli[i].CantidadPaginas = (int)Math.Floor((double)_sli[i].TotalRecords / (double)PAGE_SIZE);
            }
            // Fills _pagina for list 0 so the first frame already has rows to draw.
            this.FillList();
        }

        public override void OnStartMap()
        {
            // Sets zoom back to 1 when the map starts, as OnLoad does, then passes the TOPLEFT and
            // BOTTOMRIGHT ids to SetLimits.
            Zoom = 1;
            SetLimits(ids.TOPLEFT, ids.BOTTOMRIGHT);
        }

        public void Inicializacion2()
        {
        }
        public override void OnMessage(Object sender, String msg, double[] numParams, String[] strParams)
        {
            msg = msg.ToUpper().Trim();
        }
        /// <summary>
        /// Turns a score entry's culture name into the country text for the last column. DrawAfter
        /// calls it once for each drawn row on every frame. A culture name the CultureInfo
        /// constructor does not recognise makes it throw, and nothing here catches the exception.
        /// </summary>
        private String GetPaisFromCulture(string cultureName)
        {
            String pais;
            CultureInfo ci = new CultureInfo(cultureName);
            pais = ci.EnglishName;
            // Keeps only the text inside the parentheses of the culture's English name, or the
            // whole name when it has none. For example, "English (United States)" becomes
            // "United States".
            pais = pais.Substring(Math.Max(0, pais.IndexOf('('))).Replace(")", "").Replace("(", "").Trim();
            return pais;
        }
        /// <summary>
        /// Draws the page indicator and up to PAGE_SIZE rows from _pagina. Nothing is drawn while
        /// TopScores is null, which covers the frames before Update2 redirects to the main menu.
        /// </summary>
        public override void DrawAfter(SpriteBatch spriteBatch)
        {
            if (SaveGameClass.TopScores != null)
            {
                SpriteFont fontDefWhite = XnaGeneral.Fonts["ARIAL"];
                SpriteFont ctextFont = XnaGeneral.Fonts["DIALOG"];

                // Page indicator in the form current/last, both counted from 1. NumeroPagina 1
                // with CantidadPaginas 2 draws "2/3".
                spriteBatch.DrawString(ctextFont, (_sli[_curList].NumeroPagina + 1).ToString() + "/" + (_sli[_curList].CantidadPaginas + 1).ToString(), new Vector2(904, 90), Color.Orange);
                for (int i = 0; i < _pagina.Length; i++)
                {
                    // delta shifts every column sideways and delta2 is the y of the first row.
                    // Rows are 30 pixels apart, so row 0 sits at y 200 and row 12 at y 200 + 12*30
                    // = 560.
                    int delta = 0;
                    int delta2 = 200;

                    // Slots that are null are skipped, so a page holding fewer than 13 entries
                    // draws fewer rows.
                    if (_pagina[i] != null)
                    {
                        SpynDoctor.TopScoreEntry se = _pagina[i];
                        Color txtColor;
                        // The signed-in gamer for the first player is checked for null before the
                        // gamertag compare, because nobody may be signed in at that index. Rows
                        // whose gamertag matches are drawn in red and all others in black.
                        if (Gamer.SignedInGamers[XNAInput.PIndexOfVP1] != null && Gamer.SignedInGamers[XNAInput.PIndexOfVP1].Gamertag == se.Gamertag)
                        {
                            txtColor = Color.Red;
                        }
                        else
                        {
                            txtColor = Color.Black;
                        }

                        // The rank is the row index plus the rows of earlier pages, counted from
                        // 1. Page 2, row 4 gives 4 + 2*13 + 1 = 31. The rank is the position in
                        // whichever list is active, full or filtered.
                        spriteBatch.DrawString(fontDefWhite, (i + (_sli[_curList].NumeroPagina * PAGE_SIZE) + 1).ToString(), new Vector2(126 + delta, delta2 + i * 30), txtColor);
                        spriteBatch.DrawString(fontDefWhite, se.Gamertag, new Vector2(215 + delta, delta2 + i * 30), txtColor);
                        spriteBatch.DrawString(fontDefWhite, se.Score.ToString(), new Vector2(490 + delta, delta2 + i * 30), txtColor);
                        spriteBatch.DrawString(fontDefWhite, se.Wave.ToString(), new Vector2(670 + delta, delta2 + i * 30), txtColor);
                        // The date text follows the current thread culture, not the culture stored
                        // in the entry.
                        spriteBatch.DrawString(fontDefWhite, se.TimeStamp.ToShortDateString(), new Vector2(760 + delta, delta2 + i * 30), txtColor);
                        spriteBatch.DrawString(fontDefWhite, GetPaisFromCulture(se.Culture), new Vector2(942 + delta, delta2 + i * 30), txtColor);
                    }
                }
            }
        }

        private bool CanFilterByFriends()
        {
            return false;
        }

        /// <summary>
        /// Refreshes everything for the current list. It sets which labels are visible, takes the
        /// record count from the full or filtered list, works out the last page index, clamps
        /// NumeroPagina into 0..last, and has TopScores fill _pagina for that page. Every input
        /// handler in Update2 calls it after changing the state.
        /// </summary>
        private void FillList()
        {
            Element("EASY").Visible = _curList == 0;
            Element("MEDIUM").Visible = _curList == 1;
            Element("HARD").Visible = _curList == 2;
            // These defaults are overwritten just below according to the filter, and only one of
            // ALL and MEANDMYFRIENDS ends up visible.
            Element("ALL").Visible = true;
            Element("MEANDMYFRIENDS").Visible = false;
            // The filtered list is used only when MeAndMyFriends is set and a gamer is signed in
            // at the first player's index. If that player signs out, the full list is used while
            // the flag stays set. The same test is repeated below so that the count and the page
            // come from the same list.
            if (!this._sli[_curList].MeAndMyFriends || Gamer.SignedInGamers[XNAInput.PIndexOfVP1] == null)
            {
                _sli[_curList].TotalRecords = SaveGameClass.TopScores.getFullListSize(_curList);
                Element("MEANDMYFRIENDS").Visible = false;
                Element("ALL").Visible = true;
            }
            else
            {
                Element("MEANDMYFRIENDS").Visible = true;
                Element("ALL").Visible = false;
                // The filtered count is asked for with the signed-in gamer object, not just the
                // gamertag.
                _sli[_curList].TotalRecords = SaveGameClass.TopScores.getFilteredListSize(_curList, Gamer.SignedInGamers[XNAInput.PIndexOfVP1]);
            }
            _sli[_curList].CantidadPaginas = (int)Math.Floor((double)_sli[_curList].TotalRecords / (double)PAGE_SIZE);
            // Esto evita que se este mostrando una página que no existe
            if (_sli[_curList].NumeroPagina > _sli[_curList].CantidadPaginas)
            {
                _sli[_curList].NumeroPagina = _sli[_curList].CantidadPaginas;
            }
            // LB on page 0 leaves -1 here, and this resets it to 0. Together with the check above,
            // RB on the last page (3 with a last index of 2) falls back to 2, so paging stops at
            // both ends instead of wrapping.
            if (_sli[_curList].NumeroPagina < 0)
            {
                _sli[_curList].NumeroPagina = 0;
            }
            // Same test as at the top of the method, so the page is filled from the list that was
            // just counted and clamped.
            if (!this._sli[_curList].MeAndMyFriends || Gamer.SignedInGamers[XNAInput.PIndexOfVP1] == null)
            {
                SaveGameClass.TopScores.fillPageFromFullList(_curList, _sli[_curList].NumeroPagina, _pagina);
            }
            else
            {
                SaveGameClass.TopScores.fillPageFromFilteredList(_curList, _sli[_curList].NumeroPagina, _pagina, Gamer.SignedInGamers[XNAInput.PIndexOfVP1]);
            }
        }

        /// <summary>
        /// Empties the current page buffer with a new PAGE_SIZE array, then asks the game to load
        /// the MAINMENU map.
        /// </summary>
        public void LoadMainMenu()
        {
            _pagina = new SpynDoctor.TopScoreEntry[PAGE_SIZE];
            Juego.Get.LoadMap("MAINMENU");
        }
        /// <summary>
        /// Per-frame input handler for the first player's pad. It repeats the OnLoad guard first,
        /// so the screen leaves as soon as TopScores is missing. The button checks run one after
        /// another in the same frame, so several can act before B is checked last.
        /// </summary>
        public void Update2()
        {
            if (SaveGameClass.TopScores == null)
            {
                if (!Guide.IsVisible)
                {
                    LoadMainMenu();
                    Guide.BeginShowMessageBox(
                                "Alert",
                                "You should login, to see the high scores",
                                new string[] { "OK" },
                                0,
                                MessageBoxIcon.Alert,
                                null,
                                new object());
                }
                return;
            }
            // RB and LB only move the page number by one. FillList then clamps it, so going past
            // either end has no effect.
            if (XNAInput.VP1.RB)
            {
                _sli[_curList].NumeroPagina++;
                FillList();
            }
            if (XNAInput.VP1.LB)
            {
                _sli[_curList].NumeroPagina--;
                FillList();
            }
            // Cycles the list 0 → 1 → 2 → 0. Each list keeps its own page and filter in _sli, so
            // coming back to a list shows the page it was left on.
            if (XNAInput.VP1.A)
            {
                _curList++;
                if (_curList > 2)
                {
                    _curList = 0;
                }
                FillList();
            }
            // Y flips the friend filter, but only while a gamer is signed in. Turning the filter
            // on moves to page 0, because the old page number belongs to the longer full list.
            // Turning it off keeps the page, and FillList clamps it if needed.
            if (XNAInput.VP1.Y && Gamer.SignedInGamers[XNAInput.PIndexOfVP1] != null)
            {
                _sli[_curList].MeAndMyFriends = !_sli[_curList].MeAndMyFriends;
                if (_sli[_curList].MeAndMyFriends && Gamer.SignedInGamers[XNAInput.PIndexOfVP1] != null)
                {
                    _sli[_curList].NumeroPagina = 0;
                }
                FillList();
            }
            // X jumps to the page holding the player's own entry. The page number returned by
            // TopScores becomes NumeroPagina. FillList then recounts, clamps and refills _pagina
            // for that same page. The filtered call takes the gamer object, and the full-list call
            // takes the gamertag string.
            if (XNAInput.VP1.X && Gamer.SignedInGamers[XNAInput.PIndexOfVP1] != null)
            {
                if (_sli[_curList].MeAndMyFriends)
                {
                    _sli[_curList].NumeroPagina = SaveGameClass.TopScores.fillPageThatContainsGamertagFromFilteredList(_curList, _pagina, Gamer.SignedInGamers[XNAInput.PIndexOfVP1]);
                }
                else
                {
                    _sli[_curList].NumeroPagina = SaveGameClass.TopScores.fillPageThatContainsGamertagFromFullList(_curList, _pagina, Gamer.SignedInGamers[XNAInput.PIndexOfVP1].Gamertag);
                }
                FillList();
            }
            // B leaves for the main menu. It is checked after the other buttons, so any paging
            // done earlier in the same frame has already run.
            if (XNAInput.VP1.B)
            {
                LoadMainMenu();
            }
        }

        public override void OnEachFrame(GameTime gameTime)
        {
            // All input and navigation on this screen is driven from here, once per frame.
            Update2();
        }
        public override void OnDialogCommand(String dialogFrom, String cmd)
        {
        }
        public override void OnClock(Clock clock)
        {
        }
        public override void FlagCollision(MapaFlag flag, Character Chr)
        {
            ids fn = flag.FlagName;
        }
        public override void FlagOnTalk(MapaFlag flag, Character Chr, int time)
        {
            ids fn = flag.FlagName;
        }
        public override void FlagOnAction(MapaFlag flag, Character Chr, int time)
        {
            ids fn = flag.FlagName;
        }
        public override void FlagOnUseItem(MapaFlag flag, Character Chr, InventoryItem item, int time)
        {
            ids fn = flag.FlagName;
        }
        public override void FlagOnLook(MapaFlag flag, Character Chr, int time)
        {
            ids fn = flag.FlagName;
        }
        public override void ElementOnTalk(MapElement ele, Character Chr, int time)
        {
            bool demo = (ele.Nombre == "EASY");
            bool movies = (ele.Nombre == "HARD");
            bool about = (ele.Nombre == "MEANDMYFRIENDS");
            bool player2 = (ele.Nombre == "ALL");
            bool start = (ele.Nombre == "MEDIUM");
        }
        public override void ElementOnAction(MapElement ele, Character Chr, int time)
        {
            bool demo = (ele.Nombre == "EASY");
            bool movies = (ele.Nombre == "HARD");
            bool about = (ele.Nombre == "MEANDMYFRIENDS");
            bool player2 = (ele.Nombre == "ALL");
            bool start = (ele.Nombre == "MEDIUM");
        }
        public override void ElementOnLook(MapElement ele, Character Chr, int time)
        {
            bool demo = (ele.Nombre == "EASY");
            bool movies = (ele.Nombre == "HARD");
            bool about = (ele.Nombre == "MEANDMYFRIENDS");
            bool player2 = (ele.Nombre == "ALL");
            bool start = (ele.Nombre == "MEDIUM");
        }
        public override void ElementOnUseItem(MapElement ele, Character Chr, InventoryItem item, int time)
        {
            bool demo = (ele.Nombre == "EASY");
            bool movies = (ele.Nombre == "HARD");
            bool about = (ele.Nombre == "MEANDMYFRIENDS");
            bool player2 = (ele.Nombre == "ALL");
            bool start = (ele.Nombre == "MEDIUM");
        }

        public override void CharacterOnTalk(Character me, Character Chr, int time)
        {
        }
        public override void CharacterOnAction(Character me, Character Chr, int time)
        {
        }
        public override void CharacterOnUseItem(Character me, Character Chr, InventoryItem item, int time)
        {
        }
        public override void CharacterOnLook(Character me, Character Chr, int time)
        {
        }

        /// <summary>
        /// Paging state of one score list. NumeroPagina is the zero-based page on show.
        /// TotalRecords is the size of the active list, full or filtered. MeAndMyFriends selects
        /// the filtered list. CantidadPaginas is the last page index, floor(TotalRecords /
        /// PAGE_SIZE).
        /// </summary>
        private struct ScoreListInfo
        {
            public int NumeroPagina;
            public int TotalRecords;
            public bool MeAndMyFriends;
            public int CantidadPaginas;
        }
        /// <summary>
        /// Creates a character of the given id with an explicit name and no parent. The name is
        /// trimmed and upper-cased, so " beam1 " becomes "BEAM1". A null name makes Trim throw. Ids
        /// with no case here, and the four cases that only break, leave newCharacter null, so
        /// nothing is added and null is returned.
        /// </summary>
        public override Character CrearCharacter(ids Clase, String Nombre)
        {
            Character newCharacter = null;
            Nombre = Nombre.Trim().ToUpper();
            Character parentCharacter = null;
            switch (Clase)
            {
                case ids.BILLYFLAME:
                    {
                        // Each case passes the id, this game and this map to CharacterPool with a
                        // null parent. The name is applied only when the pool returns a character.
                        newCharacter = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.FLAMA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.BEAM:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.GRANADA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.ESTALACTITA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.CITIZEN:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.ENERGYBAR:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.SANGRE:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.MOTOQUERO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.CORNUDO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PANCHO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PENDEJO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.GORDA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.MOSTAZA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PEDO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PECERA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.BONUS:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                // These ids are listed but create nothing, so the method returns null for them.
                case ids.EXPLOTAR:
                    break;
                case ids.CHOCOAIRE:
                    break;
                case ids.ATAQUEPEDO:
                    break;
                case ids.CHORRO1:
                    break;
            }
            // Only a character actually created is registered. Its ParentCharacter is cleared
            // before AgregarCharacter adds it to the map.
            if (newCharacter != null)
            {
                newCharacter.ParentCharacter = null;
                AgregarCharacter(newCharacter);
            }
            return newCharacter;
        }
        /// <summary>
        /// Same as the named overload, but the parent is passed to CharacterPool and then stored in
        /// ParentCharacter after creation. A null parent gives the same result as the overload
        /// without one.
        /// </summary>
        public override Character CrearCharacter(ids Clase, String Nombre, Character parentCharacter)
        {
            Character newCharacter = null;
            Nombre = Nombre.Trim().ToUpper();
            switch (Clase)
            {
                case ids.BILLYFLAME:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.FLAMA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.BEAM:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.GRANADA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.ESTALACTITA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.CITIZEN:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.ENERGYBAR:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.SANGRE:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.MOTOQUERO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.CORNUDO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PANCHO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PENDEJO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.GORDA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.MOSTAZA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PEDO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PECERA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.BONUS:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.EXPLOTAR:
                    break;
                case ids.CHOCOAIRE:
                    break;
                case ids.ATAQUEPEDO:
                    break;
                case ids.CHORRO1:
                    break;
            }
            if (newCharacter != null)
            {
                // The parent is assigned again here, after the pool call, so the created character
                // ends up with this parent whatever the pool set.
                newCharacter.ParentCharacter = parentCharacter;
                AgregarCharacter(newCharacter);
            }
            return newCharacter;
        }
        /// <summary>
        /// Creates a character with a generated name and no parent. The name is the id text plus
        /// "_" plus the smallest number from 1 not already used as a key in Characters. With
        /// GORDA_1 and GORDA_2 present the new name is GORDA_3. With only GORDA_2 present it is
        /// GORDA_1, so gaps are reused.
        /// </summary>
        public override Character CrearCharacter(ids Clase)
        {
            Character newCharacter = null;
            String Nombre = Clase.ToString() + "_";
            int i = 1;
            Character parentCharacter = null;
            while (Characters.ContainsKey(Nombre + i.ToString())) i++;
            // The free number is found before the switch, so ids that create nothing still run the
            // search but add no entry.
            Nombre += i.ToString();
            switch (Clase)
            {
                case ids.BILLYFLAME:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.FLAMA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.BEAM:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.GRANADA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.ESTALACTITA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.CITIZEN:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.ENERGYBAR:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.SANGRE:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.MOTOQUERO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.CORNUDO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PANCHO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PENDEJO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.GORDA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.MOSTAZA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PEDO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PECERA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.BONUS:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.EXPLOTAR:
                    break;
                case ids.CHOCOAIRE:
                    break;
                case ids.ATAQUEPEDO:
                    break;
                case ids.CHORRO1:
                    break;
            }
            if (newCharacter != null)
            {
                // As in the named overload, the new character is registered without a parent.
                newCharacter.ParentCharacter = null;
                AgregarCharacter(newCharacter);
            }
            return newCharacter;
        }
        /// <summary>
        /// Generated-name variant that also takes a parent. It picks the name the same way as the
        /// overload above, and passes the parent both to CharacterPool and to ParentCharacter.
        /// </summary>
        public override Character CrearCharacter(ids Clase, Character parentCharacter)
        {
            Character newCharacter = null;
            String Nombre = Clase.ToString() + "_";
            int i = 1;
            while (Characters.ContainsKey(Nombre + i.ToString())) i++;
            Nombre += i.ToString();
            switch (Clase)
            {
                case ids.BILLYFLAME:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.FLAMA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.BEAM:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.GRANADA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.ESTALACTITA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.CITIZEN:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.ENERGYBAR:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.SANGRE:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.MOTOQUERO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.CORNUDO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PANCHO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PENDEJO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.GORDA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.MOSTAZA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PEDO:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.PECERA:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.BONUS:
                    {
                        newCharacter = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, parentCharacter);
                        if (newCharacter != null) newCharacter.Nombre = Nombre;
                    }
                    break;
                case ids.EXPLOTAR:
                    break;
                case ids.CHOCOAIRE:
                    break;
                case ids.ATAQUEPEDO:
                    break;
                case ids.CHORRO1:
                    break;
            }
            if (newCharacter != null)
            {
                // The given parent, which may be null, is stored before AgregarCharacter registers
                // the character.
                newCharacter.ParentCharacter = parentCharacter;
                AgregarCharacter(newCharacter);
            }
            return newCharacter;
        }
    }
}
