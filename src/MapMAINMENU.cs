/*
 * Runs the game's main menu as a map whose per-frame callback drives a small state machine for the
 * player assigned to VP1. OnLoad resets the view, HUD, state and music, and starts save-data sync.
 * Each frame, Update2 first handles the join prompt and the exit confirmation. It then either
 * moves the selector and sends the chosen entry to another map, or runs one of the modal screens:
 * sign-in advice, the global high-score notice or tell-a-friend. Two flags record whether the
 * sign-in check and the automatic OpenGame have run; Update2, the sign-out handler and the
 * change-device entry share and reset them, so the sequence repeats. The CrearCharacter overloads
 * take pooled characters by id, name them and add them to the map.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

using XnaAnimationCreator;

namespace XnaAnimationCreator
{
    /// <summary>
    /// Derives from XNAMap, which calls the overrides below; this map has no main character, and
    /// most interaction hooks do nothing.
    /// </summary>
    public class MapMAINMENU : XNAMap
    {
        /// <summary>
        /// Runs on each load of the menu map, so it resets scroll, zoom, HUD and state instead of
        /// keeping what the previous visit left behind.
        /// </summary>
        public override void OnLoad()
        {
            // SignedInGamer.SignedOut is a static event, so the _doOnce guard keeps repeated loads
            // of this map from attaching the handler more than once.
            if (!_doOnce)
            {
                SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(SignedInGamer_SignedOut);
                _doOnce = true;
            }
            Scroll = new Point(0, 0);
            Zoom = 1.0;
            Hud.Clear();
            // Sync starts unless the device prompt has already been shown and left no storage
            // device; before the first prompt it starts whatever Device holds.
            if (!_showedChooseDevice || SaveGameClass.Device != null)
            { 
                SaveGameClass.StartDataSync();
            }
            Scroll = new Point(0, 0);
            ComboMonitor.Visible = false;
            // A modal screen left open when the map was unloaded is dropped, so the menu reopens
            // on the selector.
            _state = enumState.normal;
            // Checking IsPlaying keeps the menu track running without a restart when coming back
            // from a sub-screen, and other music is stopped before it starts.
            if (!SoundManager.Instance.IsPlaying("Main Menu"))
            {
                SoundManager.Instance.StopAll();
                SoundManager.Instance.PlayMusic("Main Menu");
            }
            // Writes the save on each return to the menu once a player has joined and a storage
            // device has been chosen.
            if (XNAInput.VP1Asigned && SaveGameClass.Device != null)
                SaveGameClass.SaveGame();
        }

        /// <summary>
        /// Clearing this flag lets Update2 call OpenGame again in the normal state, once the
        /// sign-in check has passed and the Guide is closed.
        /// </summary>
        void SignedInGamer_SignedOut(object sender, SignedOutEventArgs e)
        {
            _showedChooseDevice = false;
        }

        public void Inicializacion2()
        {

        }


        /// <summary>
        /// normal is selector navigation; each other state shows a full-screen HUD sprite and waits
        /// for input before returning to normal.
        /// </summary>
        private enum enumState { normal, dialogTellAFriend, highScoreSign, suggestSignIn }
        private enumState _state =  enumState.normal;

        private enum nextAction { nothing, playGame, HighScores }

        /// <summary>
        /// True once the normal state has called OpenGame on its own; reset by sign-out and by the
        /// change-device entry.
        /// </summary>
        private bool _showedChooseDevice = false;

        /// <summary>
        /// True once the Live sign-in check has passed or been answered on the suggestSignIn
        /// screen; OpenGame is not attempted automatically before this.
        /// </summary>
        private bool _showedLogIn = false; 

        /// <summary>
        /// Per-frame menu logic, called from OnEachFrame. Until a player is assigned to VP1 it only
        /// shows the join prompt; after that, the exit confirmation takes priority over the state
        /// switch.
        /// </summary>
        public void Update2()
        {
            // The two title sprites are set every frame, so a change in Guide.IsTrialMode shows
            // without reloading the map.
            Element("LETRAS_FULL").Visible = Guide.IsTrialMode;
            Element("LETRAS_TRIAL").Visible = !Guide.IsTrialMode;
            
           
            // Called before the menu reads SaveGameClass.Opened and the other save state below.
            SaveGameClass.Update();
            if (XNAInput.VP1Asigned)
            {
                // Removes the join prompt set in the else branch once a player has joined; other
                // sprites are left in place.
                if (Hud.Sprite != null && Hud.Sprite.NombreDeSprite == "PRESSSTARTTOJOIN")
                { Hud.Clear(); }

                // While the confirmation is up, every frame shows AREYOUSURE and returns before
                // the state switch, so navigation is frozen. A confirms and B cancels; after a
                // cancel, the normal state clears the AREYOUSURE sprite on the next frame.
                if (_aboutToExit)
                {
                    Hud.SetSprite("AREYOUSURE");
                    if (XNAInput.VP1.A)
                    {

                        // In trial mode, exit goes through the propaganda map with NextAction set
                        // to exit. The full version saves first.
                        if (Guide.IsTrialMode)
                        {
                            ComboMonitor.NextAction = ComboMonitor.enumNextAction.exit;
                            Juego.Get.LoadMap("propaganda");
                        }
                        else
                        {
                            // XnaGeneral.Exit is set inside the callback, so the game keeps
                            // running until SaveAndExit invokes it.
                            SaveGameClass.SaveAndExit(delegate() { XnaGeneral.Exit = true; });
                        }
                    }
                    if (XNAInput.VP1.B)
                    {
                        _aboutToExit = false;
                    }
                    return;
                }
                switch (_state)
                {
                    case enumState.normal:
                        #region
                        // Opens the save once per sign-in cycle, and only after the sign-in check
                        // is done and the Guide overlay is closed.
                        if (!_showedChooseDevice && !SaveGameClass.Opened && _showedLogIn && !Guide.IsVisible)
                        {
                            _showedChooseDevice = true;
                            // Uses the same controller index as every sign-in check in this
                            // method.
                            SaveGameClass.OpenGame(XNAInput.PIndexOfVP1);
                        }
                        // A gamer signed in locally but not to Live is sent to the suggestSignIn
                        // screen. A Live gamer, or no signed-in gamer at that index, passes the
                        // check at once.
                        if (!_showedLogIn)
                        {
                            if ((Gamer.SignedInGamers[XNAInput.PIndexOfVP1] != null && Gamer.SignedInGamers[XNAInput.PIndexOfVP1].IsSignedInToLive)
                                || Gamer.SignedInGamers[XNAInput.PIndexOfVP1] == null)
                            {
                                _showedLogIn = true;
                            }
                            else
                            {
                                _state = enumState.suggestSignIn;
                                return;
                            }

                        }
                        // Clears the AREYOUSURE sprite left over after B cancelled the exit
                        // confirmation.
                        if (Hud.Sprite != null && Hud.Sprite.NombreDeSprite == "AREYOUSURE")
                        { Hud.Clear(); } 

                        MapElement selector = Element("SELECTOR");
                        MapaFlag menuFlag = Flag(ids.STARTMENUSELECTOR);                        
                        // Up and down are separate ifs, so pressing both in one frame leaves _op
                        // unchanged. Stick and d-pad count once together because of the ||.
                        if (XNAInput.VP1.LSUp || XNAInput.VP1.Up)
                        {
                            _op--;
                        }
                        if (XNAInput.VP1.LSDown || XNAInput.VP1.Down)
                        {
                            _op++;
                        }
                        // Wraps the selection around the list. The full version has entries 0 to 8
                        // and the trial version 0 to 9, because trial adds a buy entry at 8 ahead
                        // of exit at 9. In trial mode, up from 0 gives -1, which becomes 9; down
                        // from 9 gives 10, which becomes 0.
                        if (_op < 0)
                        {
                            if (Guide.IsTrialMode) _op = 9; else _op = 8;
                        }
                        if (!Guide.IsTrialMode && _op > 8)
                        { 
                            _op = 0;
                        }
                        if (Guide.IsTrialMode && _op > 9)
                        {
                            _op = 0;
                        }

                        // Entries are 43 units apart, starting at the STARTMENUSELECTOR flag; for
                        // example, _op 3 puts the selector 129 below the flag.
                        selector.PositionY = menuFlag.PositionY + _op * 43;
                        if (XNAInput.VP1.A)
                        {
                            // Every entry returns at once, so nothing else in Update2 runs on the
                            // frame a choice is made.
                            switch (_op)
                            {
                                //Play game
                                case 0:
                                    Juego.Get.LoadMap("DIFICULTAD");
                                    return;
                                //High Scores
                                case 1:
                                    // With no save open, the first A press only opens it; a second
                                    // press, once it is open, reaches the screen.
                                    if (!SaveGameClass.Opened)
                                    {
                                        SaveGameClass.OpenGame(XNAInput.PIndexOfVP1);
                                        return;
                                    }
                                    // The global high-score notice is shown until it has been
                                    // acknowledged and that acknowledgement is stored in the save
                                    // data; after that, this entry goes straight to the scores
                                    // map.
                                    if (!SaveGameClass.ShowHighScoreSignOnce)
                                    {
                                        _state = enumState.highScoreSign;
                                        return;
                                    }
                                    Juego.Get.LoadMap("SCORES");
                                    return;
                                //Medals
                                case 2:
                                    // Medals need an open save too, with the same two-press
                                    // behaviour as High Scores.
                                    if (!SaveGameClass.Opened)
                                    {
                                        SaveGameClass.OpenGame(XNAInput.PIndexOfVP1);
                                        return;
                                    }
                                    Juego.Get.LoadMap("MEDALS");
                                    return;
                                //Controls
                                case 3:
                                    Juego.Get.LoadMap("CONTROLS");
                                    return;
                                //Credits
                                case 4:
                                    Juego.Get.LoadMap("CREDITS");
                                    return;
                                //Other games
                                case 5:
                                    Juego.Get.LoadMap("VALLETRO");
                                    return;
                                //Change Storage Device
                                case 6:
                                    // Unassigning VP1 sends the menu back to PRESSSTARTTOJOIN.
                                    // Clearing both flags makes the sign-in check and OpenGame run
                                    // again for whichever player joins next.
                                    XNAInput.VP1Asigned = false;
                                    SaveGameClass.StopDataSync();
                                    SaveGameClass.ClearTopScoreAndDataSync();
                                    _showedChooseDevice = false;
                                    _showedLogIn = false;
                                    return;
                                //Tell a Friend!
                                case 7:
                                    // A Live gamer goes straight to the message screen. Otherwise
                                    // the sign-in overlay is shown first, and the loop waits until
                                    // the Guide reports it visible, so the next state finds it
                                    // open and waits for it to close.
                                    if (Gamer.SignedInGamers[XNAInput.PIndexOfVP1] != null && Gamer.SignedInGamers[XNAInput.PIndexOfVP1].IsSignedInToLive)
                                    {
                                        _state = enumState.dialogTellAFriend;                                        
                                    }
                                    else
                                    {
                                        Guide.ShowSignIn(1, false);
                                        while (!Guide.IsVisible);
                                        _state = enumState.dialogTellAFriend;
                                    }
                                    return;
                                //Buy Full Game!!
                                case 8:
                                    // In the full version this slot is the exit entry, because no
                                    // buy entry exists there and _op never reaches 9.
                                    if (Guide.IsTrialMode)
                                    {
                                        ComboMonitor.NextAction = ComboMonitor.enumNextAction.mainmenu;
                                        Juego.Get.LoadMap("propaganda");
                                    }
                                    else
                                    {
                                        _aboutToExit = true;
                                    }
                                    return;
                                //Exit
                                case 9:
                                    {
                                        _aboutToExit = true;
                                    }
                                    return;
                            }
                        }
                        #endregion
                        break;
                    // Does nothing while the Guide overlay, sign-in or compose, is still showing.
                    case enumState.dialogTellAFriend:
                        if (Guide.IsVisible)
                        {
                            break;
                        }
                        // If the player is still not on Live after the sign-in overlay closes, the
                        // screen is dropped and nothing is sent.
                        if (Gamer.SignedInGamers[XNAInput.PIndexOfVP1] != null && Gamer.SignedInGamers[XNAInput.PIndexOfVP1].IsSignedInToLive)
                        {
                            Hud.SetSprite("TELLAFRIEND");
                            // A sends the message with a null recipient list; B first fills the
                            // list with the gamer's friends from GetFriends.
                            if (XNAInput.VP1.A || XNAInput.VP1.B)
                            {
                                FriendCollection friends = null;
                                if (XNAInput.VP1.B)
                                {
                                    friends = Gamer.SignedInGamers[XNAInput.PIndexOfVP1].GetFriends();
                                }
                                // -1 marks that no score is known, either because TopScores is not
                                // loaded or because GetMyMaxScore returned -1; the message then
                                // leaves out the score.
                                int maxScore = -1;
                                if (SaveGameClass.TopScores != null)
                                {
                                    maxScore = SaveGameClass.TopScores.GetMyMaxScore(Gamer.SignedInGamers[XNAInput.PIndexOfVP1].Gamertag);
                                }
                                if (maxScore != -1)
                                {
                                    Guide.ShowComposeMessage(XNAInput.PIndexOfVP1,
                                    "I'm playing this cool indie game 'FIREBIES, The New Zombies', and I scored " + maxScore + " points. You should check it out. It is in the indie game section.",
                                    friends);
                                }
                                else
                                {
                                    Guide.ShowComposeMessage(XNAInput.PIndexOfVP1,
                                   "I'm playing this cool indie game 'FIREBIES, The New Zombies'. You should check it out. It is in the indie game section.",
                                   friends);
                                }
                                // Returns to normal right after the compose dialog opens; the
                                // normal state's OpenGame check waits for the Guide to close.
                                _state = enumState.normal;
                                Hud.Clear();
                            }
                        }
                        else
                        {
                            _state = enumState.normal;
                            Hud.Clear();
                        }
                        break;
                    case enumState.highScoreSign:
                        // The notice stays up until Start is pressed; A and B do nothing here.
                        Hud.SetSprite("GLOBAL_HS_ADVERTENCIA");
                        if (XNAInput.VP1.Start)
                        {
                            // The acknowledgement is saved before the scores map loads, which
                            // stops the notice from reappearing when the High Scores entry is
                            // chosen again.
                            SaveGameClass.ShowHighScoreSignOnce = true;
                            SaveGameClass.SaveGame();
                            SaveGameClass.Update();
                            _state = enumState.normal;
                            Hud.Clear();
                            Juego.Get.LoadMap("scores");
                        }
                        break;
                    case enumState.suggestSignIn:
                        // Shown to a player signed in locally but not to Live. Start opens the
                        // sign-in overlay and A skips it. Either one ends the check, so this
                        // screen does not return until the flags are reset. Start is also assumed
                        // if the gamer signs out while the screen is up.
                        Hud.SetSprite("RECOMMENDSIGNIN");
                        if (XNAInput.VP1.Start || Gamer.SignedInGamers[XNAInput.PIndexOfVP1] == null)
                        {
                            // Uses the same wait-for-visible loop as the Tell a Friend entry;
                            // afterwards, the normal state holds back OpenGame until the overlay
                            // closes.
                            Guide.ShowSignIn(1, false);
                            while (!Guide.IsVisible);
                            _showedLogIn = true;
                            _state = enumState.normal;
                            Hud.Clear();
                        }
                        if (XNAInput.VP1.A)
                        {
                            // A declines: the check is marked done without showing the overlay.
                            _showedLogIn = true;
                            _state = enumState.normal;
                            Hud.Clear();
                        }
                        break;
                }
            }
            else
                Hud.SetSprite("PRESSSTARTTOJOIN");
        }




        #region Constructor

        /// <summary>
        /// Set by OnLoad after the SignedOut handler is attached.
        /// </summary>
        bool _doOnce = false;
        /// <summary>
        /// Set by the exit entry and, in the full version, by entry 8; while true, Update2 handles
        /// only the confirmation.
        /// </summary>
        bool _aboutToExit = false;
        /// <summary>
        /// Loads the menu layout from its map file; the base constructor gets the image folder.
        /// </summary>
        public MapMAINMENU(Microsoft.Xna.Framework.Game game)
            : base(game, "Imagenes\\")
        {
            OpenMap("Maps\\MAINMENU.galveviaMap");
            ModoDeFisica = ModoDeFisicaEnum.Scum;
        }

        #endregion

        /// <summary>
        /// The menu has no main character; null is returned on every call.
        /// </summary>
        public override Character GetCharacterPrincipal()
        {
            return null;
        }

        /// <summary>
        /// Restores zoom and sets the map limits from the TOPLEFT and BOTTOMRIGHT ids.
        /// </summary>
        public override void OnStartMap()
        {
            Zoom = 1.0;
            SetLimits(ids.TOPLEFT, ids.BOTTOMRIGHT);
        }

        /// <summary>
        /// Index of the highlighted entry. OnLoad does not reset it, so it is kept across frames
        /// and across visits; see the wrap rules in Update2.
        /// </summary>
        private int _op = 0;
        public override void OnMessage(object sender, string msg, double[] numParams, string[] strParams)
        {
            msg = msg.ToUpper().Trim();
        }

        /// <summary>
        /// All per-frame menu handling happens in Update2.
        /// </summary>
        public override void OnEachFrame(GameTime gameTime)
        {

            Update2();
        }

        public override void OnDialogCommand(string dialogFrom, string cmd)
        {

        }

        public override void OnClock(Clock clock)
        {
            
        }

        public override void FlagCollision(MapaFlag flag, Character Chr)
        {
            ids id = flag.FlagName;
        }

        public override void FlagOnTalk(MapaFlag flag, Character Chr, int time)
        {
            ids id = flag.FlagName;
        }

        public override void FlagOnAction(MapaFlag flag, Character Chr, int time)
        {
            ids id = flag.FlagName;
        }

        public override void FlagOnUseItem(MapaFlag flag, Character Chr, InventoryItem item, int time)
        {
            ids id = flag.FlagName;
        }

        public override void FlagOnLook(MapaFlag flag, Character Chr, int time)
        {
            ids id = flag.FlagName;
        }

        public override void ElementOnTalk(MapElement ele, Character Chr, int time)
        {
            if (ele.Nombre == "SELECTOR")
            { 

            }
            else if (ele.Nombre == "LETRAS_FULL")
            {
            }
            else if (ele.Nombre == "LETRAS_TRIAL")
            {
            }
        }

        public override void ElementOnAction(MapElement ele, Character Chr, int time)
        {
            if (ele.Nombre == "SELECTOR")
            { 

            }
            else if (ele.Nombre == "LETRAS_FULL")
            {
            }
            else if (ele.Nombre == "LETRAS_TRIAL")
            {
            }
        }

        public override void ElementOnLook(MapElement ele, Character Chr, int time)
        {
            if (ele.Nombre == "SELECTOR")
            { 

            }
            else if (ele.Nombre == "LETRAS_FULL")
            {
            }
            else if (ele.Nombre == "LETRAS_TRIAL")
            {
            }
        }

        public override void ElementOnUseItem(MapElement ele, Character Chr, InventoryItem item, int time)
        {
            if (ele.Nombre == "SELECTOR")
            { 

            }
            else if (ele.Nombre == "LETRAS_FULL")
            {
            }
            else if (ele.Nombre == "LETRAS_TRIAL")
            {
            }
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
        /// Creates a pooled character of the given id with a caller-supplied name, trimmed and
        /// upper-cased, and no parent. Nombre must not be null, because Trim is called on it. Ids
        /// with an empty case, and ids with no case at all, leave c null; nothing is added and null
        /// is returned.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre)
        {
            Character c = null;
            Nombre = Nombre.Trim().ToUpper();
            Character ParentChr = null;
            switch (Clase)
            {
                
                 case ids.NINGUNO :break;
          case ids.BILLYFLAME : c = CharacterPool.GetCharacter(ids.BILLYFLAME,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.FLAMA : c = CharacterPool.GetCharacter(ids.FLAMA,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.BEAM : c = CharacterPool.GetCharacter(ids.BEAM,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.GRANADA : c = CharacterPool.GetCharacter(ids.GRANADA,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.EXPLOTAR :break;
          case ids.CHOCOAIRE :break;
          case ids.ESTALACTITA : c = CharacterPool.GetCharacter(ids.ESTALACTITA,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.CITIZEN : c = CharacterPool.GetCharacter(ids.CITIZEN,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.ENERGYBAR : c = CharacterPool.GetCharacter(ids.ENERGYBAR,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.SANGRE : c = CharacterPool.GetCharacter(ids.SANGRE,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.MOTOQUERO : c = CharacterPool.GetCharacter(ids.MOTOQUERO,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.CORNUDO : c = CharacterPool.GetCharacter(ids.CORNUDO,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PANCHO : c = CharacterPool.GetCharacter(ids.PANCHO,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PENDEJO : c = CharacterPool.GetCharacter(ids.PENDEJO,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.GORDA : c = CharacterPool.GetCharacter(ids.GORDA,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.MOSTAZA : c = CharacterPool.GetCharacter(ids.MOSTAZA,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PEDO : c = CharacterPool.GetCharacter(ids.PEDO,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PECERA : c = CharacterPool.GetCharacter(ids.PECERA,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.BONUS : c = CharacterPool.GetCharacter(ids.BONUS,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PARTECUERPO : c = CharacterPool.GetCharacter(ids.PARTECUERPO,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.ATAQUEPEDO :break;
          case ids.CHORRO1 :break;

                   
            }

            // Only a character actually obtained from the pool is detached from any parent and
            // added to the map.
            if (c != null)
            {
                c.ParentCharacter = null;
                AgregarCharacter(c);
            }
            return c;
        }

        /// <summary>
        /// Same as the named overload above, except the parent goes to the pool and is then stored
        /// as ParentCharacter.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre, Character parentCharacter)
        {
            Character c = null;
            // Nombre must not be null here either, because Trim is called on it.
            Nombre = Nombre.Trim().ToUpper();
            switch (Clase)
            {
                
                 case ids.NINGUNO :break;
          case ids.BILLYFLAME : c = CharacterPool.GetCharacter(ids.BILLYFLAME,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.FLAMA : c = CharacterPool.GetCharacter(ids.FLAMA,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.BEAM : c = CharacterPool.GetCharacter(ids.BEAM,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.GRANADA : c = CharacterPool.GetCharacter(ids.GRANADA,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.EXPLOTAR :break;
          case ids.CHOCOAIRE :break;
          case ids.ESTALACTITA : c = CharacterPool.GetCharacter(ids.ESTALACTITA,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.CITIZEN : c = CharacterPool.GetCharacter(ids.CITIZEN,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.ENERGYBAR : c = CharacterPool.GetCharacter(ids.ENERGYBAR,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.SANGRE : c = CharacterPool.GetCharacter(ids.SANGRE,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.MOTOQUERO : c = CharacterPool.GetCharacter(ids.MOTOQUERO,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.CORNUDO : c = CharacterPool.GetCharacter(ids.CORNUDO,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PANCHO : c = CharacterPool.GetCharacter(ids.PANCHO,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PENDEJO : c = CharacterPool.GetCharacter(ids.PENDEJO,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.GORDA : c = CharacterPool.GetCharacter(ids.GORDA,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.MOSTAZA : c = CharacterPool.GetCharacter(ids.MOSTAZA,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PEDO : c = CharacterPool.GetCharacter(ids.PEDO,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PECERA : c = CharacterPool.GetCharacter(ids.PECERA,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.BONUS : c = CharacterPool.GetCharacter(ids.BONUS,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PARTECUERPO : c = CharacterPool.GetCharacter(ids.PARTECUERPO,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.ATAQUEPEDO :break;
          case ids.CHORRO1 :break;
                   
            }

            if (c != null)
            {
                c.ParentCharacter = parentCharacter;
                AgregarCharacter(c);
            }
            return c;
        }

        /// <summary>
        /// Builds a name from the id text plus the lowest free counter, starting at 1. With BEAM_1
        /// and BEAM_2 already in Characters, the new name is BEAM_3; if BEAM_1 were gone, BEAM_1
        /// would be used again.
        /// </summary>
        public override Character CrearCharacter(ids Clase)
        {
            Character c = null;
            string Nombre;
            Nombre = Clase.ToString() + "_";
            int cont = 1;
            Character ParentChr = null;

            // The counter search runs before the switch, so it also runs for ids that create no
            // character.
            while (Characters.ContainsKey(Nombre + cont)){ cont++; }
            Nombre = Nombre + cont;
            
            switch (Clase)
            {
                
                 case ids.NINGUNO :break;
          case ids.BILLYFLAME : c = CharacterPool.GetCharacter(ids.BILLYFLAME,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.FLAMA : c = CharacterPool.GetCharacter(ids.FLAMA,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.BEAM : c = CharacterPool.GetCharacter(ids.BEAM,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.GRANADA : c = CharacterPool.GetCharacter(ids.GRANADA,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.EXPLOTAR :break;
          case ids.CHOCOAIRE :break;
          case ids.ESTALACTITA : c = CharacterPool.GetCharacter(ids.ESTALACTITA,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.CITIZEN : c = CharacterPool.GetCharacter(ids.CITIZEN,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.ENERGYBAR : c = CharacterPool.GetCharacter(ids.ENERGYBAR,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.SANGRE : c = CharacterPool.GetCharacter(ids.SANGRE,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.MOTOQUERO : c = CharacterPool.GetCharacter(ids.MOTOQUERO,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.CORNUDO : c = CharacterPool.GetCharacter(ids.CORNUDO,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PANCHO : c = CharacterPool.GetCharacter(ids.PANCHO,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PENDEJO : c = CharacterPool.GetCharacter(ids.PENDEJO,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.GORDA : c = CharacterPool.GetCharacter(ids.GORDA,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.MOSTAZA : c = CharacterPool.GetCharacter(ids.MOSTAZA,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PEDO : c = CharacterPool.GetCharacter(ids.PEDO,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PECERA : c = CharacterPool.GetCharacter(ids.PECERA,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.BONUS : c = CharacterPool.GetCharacter(ids.BONUS,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PARTECUERPO : c = CharacterPool.GetCharacter(ids.PARTECUERPO,(Game1)ThisGame,this,ParentChr);
            if (c != null) c.Nombre = Nombre; break;
          case ids.ATAQUEPEDO :break;
          case ids.CHORRO1 :break;

                   
            }

            if (c != null)
            {
                c.ParentCharacter = null;
                AgregarCharacter(c);
            }
            return c;
        }

        /// <summary>
        /// Names the character like the overload above, and hands the parent to the pool and stores
        /// it on the result.
        /// </summary>
        public override Character CrearCharacter(ids Clase, Character parentCharacter)
        {
            Character c = null;
            string Nombre;
            Nombre = Clase.ToString() + "_";
            int cont = 1;
            while (Characters.ContainsKey(Nombre + cont)){ cont++; }
            Nombre = Nombre + cont;
            switch (Clase)
            {
                
                 case ids.NINGUNO :break;
          case ids.BILLYFLAME : c = CharacterPool.GetCharacter(ids.BILLYFLAME,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.FLAMA : c = CharacterPool.GetCharacter(ids.FLAMA,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.BEAM : c = CharacterPool.GetCharacter(ids.BEAM,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.GRANADA : c = CharacterPool.GetCharacter(ids.GRANADA,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.EXPLOTAR :break;
          case ids.CHOCOAIRE :break;
          case ids.ESTALACTITA : c = CharacterPool.GetCharacter(ids.ESTALACTITA,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.CITIZEN : c = CharacterPool.GetCharacter(ids.CITIZEN,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.ENERGYBAR : c = CharacterPool.GetCharacter(ids.ENERGYBAR,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.SANGRE : c = CharacterPool.GetCharacter(ids.SANGRE,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.MOTOQUERO : c = CharacterPool.GetCharacter(ids.MOTOQUERO,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.CORNUDO : c = CharacterPool.GetCharacter(ids.CORNUDO,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PANCHO : c = CharacterPool.GetCharacter(ids.PANCHO,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PENDEJO : c = CharacterPool.GetCharacter(ids.PENDEJO,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.GORDA : c = CharacterPool.GetCharacter(ids.GORDA,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.MOSTAZA : c = CharacterPool.GetCharacter(ids.MOSTAZA,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PEDO : c = CharacterPool.GetCharacter(ids.PEDO,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PECERA : c = CharacterPool.GetCharacter(ids.PECERA,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.BONUS : c = CharacterPool.GetCharacter(ids.BONUS,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.PARTECUERPO : c = CharacterPool.GetCharacter(ids.PARTECUERPO,(Game1)ThisGame,this,parentCharacter);
            if (c != null) c.Nombre = Nombre; break;
          case ids.ATAQUEPEDO :break;
          case ids.CHORRO1 :break;
                   
            }

            // As in the other overloads, a null result from the pool is returned without being
            // added to the map.
            if (c != null)
            {
                c.ParentCharacter = parentCharacter;
                AgregarCharacter(c);
            }
            return c;
        }


    }
}
