/*
 * A menu map in which the first virtual pad moves a selector through five options and confirms
 * with A. OnEachFrame calls Update2 every frame. Update2 keeps the chosen index in _op and places
 * the SELECTOR element relative to the STARTMENUSELECTOR flag. On A, it sets
 * ComboMonitor.Dificultad, fills ranking data from the saved top scores and loads the next map. In
 * trial mode, two options only raise a locked state that shows a HUD sprite until A is pressed;
 * the CrearCharacter overloads map ids to pooled characters, name them and register them with
 * AgregarCharacter.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace XnaAnimationCreator
{
    /// <summary>
    /// The difficulty menu. This is where you choose the tutorial or the difficulty of the game.
    /// </summary>
    
    public class MapDIFICULTAD : XNAMap
    {
        /// <summary>
        /// Set when a trial-locked option is chosen. While it is true, Update2 shows only the
        /// locked sprite and ignores menu input.
        /// </summary>
        private bool _featureLocked = false;
        /// <summary>
        /// Selected option index, kept in 0..4 by wrapping in Update2: 0 tutorial, 1 Easy, 2
        /// Medium, 3 Hard, 4 back to MAINMENU.
        /// </summary>
        int _op = 0;

        /// <summary>
        /// Resets scroll to the origin and zoom to 1, and hides the ComboMonitor while this menu
        /// shows.
        /// </summary>
        public override void OnLoad()
        {
            Scroll = new Point(0, 0);
            Zoom = 1;
            ComboMonitor.Visible = false;
        }

        public void Inicializacion2()
        {

        }
      
        /// <summary>
        /// Passes the list index and ComboMonitor.AllRankings to TopScores.FillAllScoresIntArray.
        /// Update2 calls it with 0, 1 or 2 for Easy, Medium and Hard. When TopScores is null it
        /// does nothing, leaving AllRankings as it was.
        /// </summary>
        public void FillScoreAntesDeLlamarAMapa(int list)
        {
            if (SaveGameClass.TopScores != null)
                SaveGameClass.TopScores.FillAllScoresIntArray(list, ComboMonitor.AllRankings);
        }

        /// <summary>
        /// Runs once per frame from OnEachFrame. The locked state is handled first and returns
        /// early, so up, down and A never change the menu while the locked sprite is showing.
        /// </summary>
        public void Update2()
        {
            if (_featureLocked == true)
            {
                // The sprite is set again on every frame that the lock holds.
                Hud.SetSprite("FEATURELOCKED");
                // A dismisses the sprite: the HUD is cleared and the flag is dropped.
                if (XNAInput.VP1.A)
                {
                    Hud.Clear();
                    _featureLocked = false;
                }
                // Returning here keeps the A press that cleared the lock from also selecting an
                // option in the same frame.
                return;
            }
            // Both lookups run every frame. The SELECTOR element and the flag must exist in the
            // loaded map, because both are dereferenced below without a null check.
            MapElement Selector = Element("SELECTOR");
            MapaFlag flag = Flag(ids.STARTMENUSELECTOR);
           
            //Cambio de opciones
            if ((XNAInput.VP1.LSUp || XNAInput.VP1.Up))
            {
                // Up and down are each applied whenever their input is true, so pressing both in
                // one frame leaves _op unchanged.
                _op--;
            }

            if ((XNAInput.VP1.LSDown || XNAInput.VP1.Down))
            {
                _op++;
            }

            // Wraps around: moving up from 0 gives -1, which becomes 4, and moving down from 4
            // gives 5, which becomes 0.
            if (_op < 0) _op = 4;

            if (_op > 4) _op = 0;

            // Rows are 43 units apart starting at the flag's Y. With _op = 3, the selector sits at
            // flag.PositionY + 129.
            Selector.PositionY = flag.PositionY + (_op * 43);
            
            if (XNAInput.VP1.A)
            {
                // The tutorial option sets the difficulty and loads its map without touching
                // rankings or checking trial mode.
                if (_op == 0)
                {
                    ComboMonitor.Dificultad = ComboMonitor.enumDificultad.Tutorial;
                    Juego.Get.LoadMap("tutorial");
                }

                else if (_op == 1)
                {
                    // Guide.IsTrialMode comes from XNA GamerServices. In trial mode this option
                    // only sets _featureLocked, and the next frame shows the locked sprite.
                    if (!Guide.IsTrialMode)
                    {
                        ComboMonitor.Dificultad = ComboMonitor.enumDificultad.Easy;
                        // Rankings are filled before LoadMap. The list index follows the
                        // difficulty: 0 here, 1 for Medium and 2 for Hard.
                        FillScoreAntesDeLlamarAMapa(0);
                        Juego.Get.LoadMap("NIVEL2"); 
                    }
                    else _featureLocked = true; 
                }

                else if (_op == 2)
                {
                    if (!Guide.IsTrialMode)
                    {
                        ComboMonitor.Dificultad = ComboMonitor.enumDificultad.Medium;
                        FillScoreAntesDeLlamarAMapa(1);
                        Juego.Get.LoadMap("NIVEL2"); 
                    }
                    else _featureLocked = true;
                }

                else if (_op == 3)
                {
                    // Hard has no trial check, so it loads NIVEL2 in trial mode as well.
                    ComboMonitor.Dificultad = ComboMonitor.enumDificultad.Hard;
                    FillScoreAntesDeLlamarAMapa(2);
                    Juego.Get.LoadMap("NIVEL2");
                }

                else if (_op == 4)
                {
                    // Option 4 returns to MAINMENU without changing the difficulty.
                    Juego.Get.LoadMap("MAINMENU");
                }
            }
        }

        public MapDIFICULTAD(Game game)
            : base(game, @"Imagenes\")
        {
            // The constructor opens the DIFICULTAD map file and then sets the physics mode. The
            // Imagenes folder path is passed to the base constructor.
            OpenMap(@"Maps\DIFICULTAD.galveviaMap");
            ModoDeFisica = ModoDeFisicaEnum.Scum;
        }

        public override Character GetCharacterPrincipal()
        {
            // Returns null, so this menu has no principal character.
            return null;
        }

        public override void OnStartMap()
        {
            // Zoom is set to 1 again at map start, and the TOPLEFT and BOTTOMRIGHT ids are passed
            // to SetLimits.
            Zoom = 1;
            SetLimits(ids.TOPLEFT, ids.BOTTOMRIGHT);
        }

        public override void OnMessage(object sender, string msg, double[] numParams, string[] strParams)
        {
            msg = msg.ToUpper().Trim();

            
        }

        public override void OnEachFrame(GameTime gameTime)
        {
            // This is the only per-frame hook; all menu logic lives in Update2.
            Update2();
        }

        public override void OnDialogCommand(string dialogFrom, string cmd)
        {

            
        }

        public override void OnClock(Clock clock)
        {
            
        }

        #region Collition & Actions Related (User Actions)

        public override void FlagCollision(MapaFlag flag, Character Chr)
        {
            ids n = flag.FlagName;
       
        }

        public override void FlagOnTalk(MapaFlag flag, Character Chr, int time)
        {
            ids n = flag.FlagName;
        }

        public override void FlagOnAction(MapaFlag flag, Character Chr, int time)
        {
            ids n = flag.FlagName;
        }

        public override void FlagOnUseItem(MapaFlag flag, Character Chr, InventoryItem item, int time)
        {
            ids n = flag.FlagName;
        }

        public override void FlagOnLook(MapaFlag flag, Character Chr, int time)
        {
            ids n = flag.FlagName;
        }

        public override void ElementOnTalk(MapElement ele, Character Chr, int time)
        {

            // The SELECTOR case takes no action; the selector is moved from Update2, not through
            // element events. The same holds for the other element handlers below.
            switch (ele.Nombre)
            {
                case "SELECTOR":
                    break;
             
            }
        }

        public override void ElementOnAction(MapElement ele, Character Chr, int time)
        {

            switch (ele.Nombre)
            {

                case "SELECTOR":
                    
                    break;
                
                    
            }
        }

        public override void ElementOnLook(MapElement ele, Character Chr, int time)
        {

            switch (ele.Nombre)
            {

                case "SELECTOR":
                    
                    break;
                    
                    
                default:
                    break;
            }
        }

        public override void ElementOnUseItem(MapElement ele, Character Chr, InventoryItem item, int time)
        {

            switch (ele.Nombre)
            {

                case "SELECTOR":

                    break;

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
        #endregion

        #region Characters Related (Graphic Player Action)

        /// <summary>
        /// Fetches a pooled character for the class id, sets its Nombre to the trimmed, upper-cased
        /// name and registers it with no parent. Nombre must not be null, since Trim is called on
        /// it first.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre)
        {
            Character ret = null;
            // A name given as " beam " is stored as "BEAM".
            Nombre = Nombre.Trim().ToUpper();
            Character parentCharacter = null;
            // Each case passes its own id to CharacterPool.GetCharacter, so the case list only
            // decides which ids produce a character. NINGUNO, EXPLOTAR, CHOCOAIRE, ATAQUEPEDO,
            // CHORRO1 and any id without a case return null, and nothing is added.
            switch (Clase)
            {
                case ids.NINGUNO:
                    break;
                case ids.BILLYFLAME:
                    ret = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)ThisGame, this, parentCharacter);
                    // Nombre is set only when the pool returns an instance. A null from the pool
                    // falls through to the null return.
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.FLAMA:
                    ret = CharacterPool.GetCharacter(ids.FLAMA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.BEAM:
                    ret = CharacterPool.GetCharacter(ids.BEAM, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.GRANADA:
                    ret = CharacterPool.GetCharacter(ids.GRANADA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.ESTALACTITA:
                    ret = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.CITIZEN:
                    ret = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.ENERGYBAR:
                    ret = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.SANGRE:
                    ret = CharacterPool.GetCharacter(ids.SANGRE, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.MOTOQUERO:
                    ret = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.CORNUDO:
                    ret = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.PANCHO:
                    ret = CharacterPool.GetCharacter(ids.PANCHO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.PENDEJO:
                    ret = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.GORDA:
                    ret = CharacterPool.GetCharacter(ids.GORDA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.MOSTAZA:
                    ret = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.PEDO:
                    ret = CharacterPool.GetCharacter(ids.PEDO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.PECERA:
                    ret = CharacterPool.GetCharacter(ids.PECERA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.BONUS:
                    ret = CharacterPool.GetCharacter(ids.BONUS, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.EXPLOTAR:
                case ids.CHOCOAIRE:
                case ids.ATAQUEPEDO:
                case ids.CHORRO1:
                default:
                    break;
            }

            if (ret != null)
            {
                // ParentCharacter is set to null after retrieval, matching the null passed to the
                // pool.
                ret.ParentCharacter = null;
                // AgregarCharacter runs only for a non-null result, so no null is ever registered.
                AgregarCharacter(ret);
            }

            return ret;
        }

        /// <summary>
        /// Same mapping as the overload without a parent, except that parentCharacter goes both to
        /// the pool and onto the returned character's ParentCharacter.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre, Character parentCharacter)
        {
            Character ret = null;
            Nombre = Nombre.Trim().ToUpper();

            switch (Clase)
            {
                case ids.NINGUNO:
                    break;
                case ids.BILLYFLAME:
                    ret = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.FLAMA:
                    ret = CharacterPool.GetCharacter(ids.FLAMA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.BEAM:
                    ret = CharacterPool.GetCharacter(ids.BEAM, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.GRANADA:
                    ret = CharacterPool.GetCharacter(ids.GRANADA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.ESTALACTITA:
                    ret = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.CITIZEN:
                    ret = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.ENERGYBAR:
                    ret = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.SANGRE:
                    ret = CharacterPool.GetCharacter(ids.SANGRE, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.MOTOQUERO:
                    ret = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.CORNUDO:
                    ret = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.PANCHO:
                    ret = CharacterPool.GetCharacter(ids.PANCHO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.PENDEJO:
                    ret = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.GORDA:
                    ret = CharacterPool.GetCharacter(ids.GORDA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.MOSTAZA:
                    ret = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.PEDO:
                    ret = CharacterPool.GetCharacter(ids.PEDO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.PECERA:
                    ret = CharacterPool.GetCharacter(ids.PECERA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.BONUS:
                    ret = CharacterPool.GetCharacter(ids.BONUS, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = Nombre;
                    break;

                case ids.EXPLOTAR:
                case ids.CHOCOAIRE:
                case ids.ATAQUEPEDO:
                case ids.CHORRO1:
                default:
                    break;
            }

            if (ret != null)
            {
                // The given parent, which may be null, is set after the pool call and before
                // registration.
                ret.ParentCharacter = parentCharacter;
                AgregarCharacter(ret);
            }

            return ret;
        }

        /// <summary>
        /// Builds a unique Nombre from the enum name. If BEAM_1 and BEAM_2 are already in
        /// Characters, i stops at 3 and the name is BEAM_3; the first character of a kind gets _1.
        /// </summary>
        public override Character CrearCharacter(ids Clase)
        {
            Character ret = null;
            // Clase.ToString() gives the enum member name, so the key prefix is that name followed
            // by an underscore.
            string n = Clase.ToString() + "_";
            int i = 1;
            Character parentCharacter = null;
            while (Characters.ContainsKey(n + i)) i++;

            // The counter only checks current keys, so if BEAM_1 is no longer in Characters, that
            // name is chosen again.
            n = n + i.ToString();
            switch (Clase)
            {
                case ids.NINGUNO:
                    break;
                case ids.BILLYFLAME:
                    ret = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)ThisGame, this, parentCharacter);
                    // The generated name is used as built, with no Trim or ToUpper as in the named
                    // overloads.
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.FLAMA:
                    ret = CharacterPool.GetCharacter(ids.FLAMA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.BEAM:
                    ret = CharacterPool.GetCharacter(ids.BEAM, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.GRANADA:
                    ret = CharacterPool.GetCharacter(ids.GRANADA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.ESTALACTITA:
                    ret = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.CITIZEN:
                    ret = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.ENERGYBAR:
                    ret = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.SANGRE:
                    ret = CharacterPool.GetCharacter(ids.SANGRE, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.MOTOQUERO:
                    ret = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.CORNUDO:
                    ret = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.PANCHO:
                    ret = CharacterPool.GetCharacter(ids.PANCHO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.PENDEJO:
                    ret = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.GORDA:
                    ret = CharacterPool.GetCharacter(ids.GORDA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.MOSTAZA:
                    ret = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.PEDO:
                    ret = CharacterPool.GetCharacter(ids.PEDO, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.PECERA:
                    ret = CharacterPool.GetCharacter(ids.PECERA, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.BONUS:
                    ret = CharacterPool.GetCharacter(ids.BONUS, (Game1)ThisGame, this, parentCharacter);
                    if (ret != null) ret.Nombre = n;
                    break;

                case ids.EXPLOTAR:
                case ids.CHOCOAIRE:
                case ids.ATAQUEPEDO:
                case ids.CHORRO1:
                default:
                    break;
            }

            if (ret != null)
            {
                // Registered without a parent, like the named overload that takes no parent.
                ret.ParentCharacter = null;
                AgregarCharacter(ret);
            }

            return ret;
        }

        /// <summary>
        /// Combines the generated-name scheme with an explicit parent. The name is picked as in
        /// CrearCharacter(ids), and the parent is passed to the pool and set on the result.
        /// </summary>
        public override Character CrearCharacter(ids Clase, Character parentCharacter)
        {
            Character ret = null;
            string n = Clase.ToString() + "_";
            int i = 1;
            while (Characters.ContainsKey(n + i)) i++;

            n = n + i.ToString();

                switch (Clase)
                {
                    case ids.NINGUNO:
                        break;
                    case ids.BILLYFLAME:
                        ret = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.FLAMA:
                        ret = CharacterPool.GetCharacter(ids.FLAMA, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.BEAM:
                        ret = CharacterPool.GetCharacter(ids.BEAM, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.GRANADA:
                        ret = CharacterPool.GetCharacter(ids.GRANADA, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.ESTALACTITA:
                        ret = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.CITIZEN:
                        ret = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.ENERGYBAR:
                        ret = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.SANGRE:
                        ret = CharacterPool.GetCharacter(ids.SANGRE, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.MOTOQUERO:
                        ret = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.CORNUDO:
                        ret = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.PANCHO:
                        ret = CharacterPool.GetCharacter(ids.PANCHO, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.PENDEJO:
                        ret = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.GORDA:
                        ret = CharacterPool.GetCharacter(ids.GORDA, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.MOSTAZA:
                        ret = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.PEDO:
                        ret = CharacterPool.GetCharacter(ids.PEDO, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.PECERA:
                        ret = CharacterPool.GetCharacter(ids.PECERA, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    case ids.BONUS:
                        ret = CharacterPool.GetCharacter(ids.BONUS, (Game1)ThisGame, this, parentCharacter);
                        if (ret != null) ret.Nombre = n;
                        break;

                    // These ids have case labels but no body, so, like default, they yield null
                    // and nothing is registered.
                    case ids.EXPLOTAR:
                    case ids.CHOCOAIRE:
                    case ids.ATAQUEPEDO:
                    case ids.CHORRO1:
                    default:
                        break;
                }

                if (ret != null)
                {
                    ret.ParentCharacter = parentCharacter;
                    AgregarCharacter(ret);
                }

            return ret;
        } 
        #endregion
    }
}
