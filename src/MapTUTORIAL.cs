/*
 * Sets up the tutorial map and creates its characters. The constructor opens the map file and
 * creates the main character as BILLYFLAME_1, the key GetCharacterPrincipal looks up. OnStartMap
 * then fixes resolution, physics mode, limits and a repeating clock, and OnEachFrame triggers two
 * particle effects before handing each frame to Update2 in the gameplay part. The fields are the
 * mode flags and counters that OnLoad resets and Update2 reads and changes. Four CrearCharacter
 * overloads turn an ids value into a pooled character, name it, set its parent and add it to the
 * map.
 */
using System;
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
        /// OnLoad replaces this instance with a new one before the difficulty's wave file is read
        /// into it.
        /// </summary>
        WavesClass _waves = new WavesClass();

        private int _count;

        private Wave _currentWave;

        /// <summary>
        /// While set, Update2 runs the shop branch and skips every mode below it. _shopTab 0
        /// selects the consumables page; any other value selects the stat page.
        /// </summary>
        private bool _shopVisible;
        private int _shopTab;
        /// <summary>
        /// Checked after game over and before the shop; while set, Start leads to the medals map.
        /// </summary>
        private bool _finish;

        /// <summary>
        /// Set when the main character's Muerto flag is seen, and it outranks every other mode in
        /// Update2.
        /// </summary>
        private bool _gameOver;
        /// <summary>
        /// Set from normal play by Start or the guide overlay. DrawAfter reads it to decide whether
        /// to draw the sound and music labels.
        /// </summary>
        private bool _pause;

        /// <summary>
        /// OnLoad sets this true, so each session opens on the combo help screen.
        /// </summary>
        private bool _comboHelp;

        /// <summary>
        /// Frame countdown to the next CrearEnemigos call. It starts at 0 and is reset to 60 after
        /// each call.
        /// </summary>
        private int _countCrearEnemigos;

        private bool _showPropaganda;

        /// <summary>
        /// _lol counts the frames left for the lol sprite, and _bLol says whether that countdown is
        /// running. Pausing clears _bLol, which drops the overlay.
        /// </summary>
        private int _lol;
        private bool _bLol;


        /// <summary>
        /// Loads the map layout and creates the main character once. Everything that must reset
        /// between sessions is left to OnLoad.
        /// </summary>
        public MapTUTORIAL(Microsoft.Xna.Framework.Game game)
            : base(game, "Imagenes\\")
        {
            OpenMap("Maps\\TUTORIAL.galveviaMap");
            // This physics mode lasts only until OnStartMap switches to PlataformerSinMotor.
            this.ModoDeFisica = XNAMap.ModoDeFisicaEnum.Scum;
            // The name must stay BILLYFLAME_1: GetCharacterPrincipal fetches the character by this
            // key, and OnLoad and Update2 cast it to ChrBILLYFLAME. The string overload trims and
            // upper-cases names, which leaves this key unchanged.
            Character NewCharacter = this.CrearCharacter(ids.BILLYFLAME, "BILLYFLAME_1");
            // These coordinates hold only until OnLoad moves the character to the STARTPOS flag.
            NewCharacter.PositionX = 1756d;
            NewCharacter.PositionY = 1405d;
            NewCharacter.HeightPos = MapaFlag.EnumHeightPos.Low;
        }

        /// <summary>
        /// Looks the main character up by name in Characters. Every caller in these files depends
        /// on the name given in the constructor.
        /// </summary>
        public override Character GetCharacterPrincipal()
        {
            return this.Characters["BILLYFLAME_1"];
        }

        public override void OnStartMap()
        {
            // The pause labels in DrawAfter use pixel positions that assume this 1280x720
            // resolution.
            XnaDisplay.ChangeResolution(1280, 720);
            // Replaces the Scum mode chosen in the constructor.
            this.ModoDeFisica = XNAMap.ModoDeFisicaEnum.PlataformerSinMotor;
            this.Zoom = 1d;
            // The limits are taken from the positions of the TOPLEFT and BOTTOMRIGHT flags.
            this.SetLimits(ids.TOPLEFT, ids.BOTTOMRIGHT);
            // Its ticks reach OnClock, which passes them on to OnClock2.
            this.ClockAdd(new Clock("crear_enemigo", 1d, true, 9999999));

            Inicializacion2();
        }

        /// <summary>
        /// Normalizes the text to trimmed upper case in a local copy, but nothing is matched
        /// against it afterward. A null msg would throw NullReferenceException at ToUpper.
        /// </summary>
        public override void OnMessage(object sender, string msg, double[] numParams, string[] strParams)
        {
            msg = msg.ToUpper().Trim();
        }

        public override void OnEachFrame(GameTime gameTime)
        {
            // Both effects are triggered on every frame at the current positions of the HUMO and
            // HUMO2 flags, so they sit wherever the map file places those flags.
            this.Particles.Trigger("BasicSmokePlume", this.Flag(ids.HUMO).Position, 0.95);

            this.Particles.Trigger("campfire", this.Flag(ids.HUMO2).Position, 0.95);

            // All game-state handling happens in Update2, after the particles are triggered.
            this.Update2(gameTime);

        }

        /// <summary>
        /// Dialog commands are accepted and ignored.
        /// </summary>
        public override void OnDialogCommand(string dialogFrom, string cmd)
        {
        }

        /// <summary>
        /// Passes each clock tick unchanged to OnClock2 in the gameplay part.
        /// </summary>
        public override void OnClock(Clock clock)
        {
            this.OnClock2(clock);
        }

        /// <summary>
        /// The flag name is read and switched on, but the switch has no cases, so colliding with
        /// any flag does nothing here.
        /// </summary>
        public override void FlagCollision(MapaFlag flag, Character Chr)
        {
            ids flagName = flag.FlagName;
            switch (flagName)
            {
            }
        }

        /// <summary>
        /// No flag name has a case, so talking to a flag has no effect.
        /// </summary>
        public override void FlagOnTalk(MapaFlag flag, Character Chr, int time)
        {
            ids flagName = flag.FlagName;
            switch (flagName)
            {
            }
        }

        /// <summary>
        /// Action on any flag falls through the empty switch.
        /// </summary>
        public override void FlagOnAction(MapaFlag flag, Character Chr, int time)
        {
            ids flagName = flag.FlagName;
            switch (flagName)
            {
            }
        }

        /// <summary>
        /// Using an item on a flag is read the same way and also matches no case.
        /// </summary>
        public override void FlagOnUseItem(MapaFlag flag, Character Chr, InventoryItem item, int time)
        {
            ids flagName = flag.FlagName;
            switch (flagName)
            {
            }
        }

        /// <summary>
        /// Looking at a flag matches no case either.
        /// </summary>
        public override void FlagOnLook(MapaFlag flag, Character Chr, int time)
        {
            ids flagName = flag.FlagName;
            switch (flagName)
            {
            }
        }

        /// <summary>
        /// The names compared are those of the two elements whose visibility OnLoad sets, in upper
        /// case. Both branches are empty, so talking to them has no effect.
        /// </summary>
        public override void ElementOnTalk(MapElement ele, Character Chr, int time)
        {
            string Nombre = ele.Nombre;
            if (Nombre == "BUYITFOR1")
            {
            }
            if (Nombre == "THANKYOU")
            {
            }
        }

        /// <summary>
        /// Action on either element reaches an empty branch.
        /// </summary>
        public override void ElementOnAction(MapElement ele, Character Chr, int time)
        {
            string Nombre = ele.Nombre;
            if (Nombre == "BUYITFOR1")
            {
            }
            if (Nombre == "THANKYOU")
            {
            }
        }

        /// <summary>
        /// Looking at either element reaches an empty branch.
        /// </summary>
        public override void ElementOnLook(MapElement ele, Character Chr, int time)
        {
            string Nombre = ele.Nombre;
            if (Nombre == "BUYITFOR1")
            {
            }
            if (Nombre == "THANKYOU")
            {
            }
        }

        /// <summary>
        /// Using an item on either element reaches an empty branch.
        /// </summary>
        public override void ElementOnUseItem(MapElement ele, Character Chr, InventoryItem item, int time)
        {
            string Nombre = ele.Nombre;
            if (Nombre == "BUYITFOR1")
            {
            }
            if (Nombre == "THANKYOU")
            {
            }
        }

        /// <summary>
        /// Only the main character's name is tested, and its branch is empty.
        /// </summary>
        public override void CharacterOnTalk(Character me, Character Chr, int time)
        {
            string Nombre = me.Nombre;
            if (Nombre == "BILLYFLAME_1")
            {
            }
        }

        /// <summary>
        /// Action on the main character matches its name but does nothing.
        /// </summary>
        public override void CharacterOnAction(Character me, Character Chr, int time)
        {
            string Nombre = me.Nombre;
            if (Nombre == "BILLYFLAME_1")
            {
            }
        }

        /// <summary>
        /// Using an item on the main character matches its name but does nothing.
        /// </summary>
        public override void CharacterOnUseItem(Character me, Character Chr, InventoryItem item, int time)
        {
            string Nombre = me.Nombre;
            if (Nombre == "BILLYFLAME_1")
            {
            }
        }

        /// <summary>
        /// Looking at the main character matches its name but does nothing.
        /// </summary>
        public override void CharacterOnLook(Character me, Character Chr, int time)
        {
            string Nombre = me.Nombre;
            if (Nombre == "BILLYFLAME_1")
            {
            }
        }



        /// <summary>
        /// Creates a named character of type Clase with no parent. The name is trimmed and
        /// upper-cased, so " billy " becomes "BILLY", and a null Nombre throws
        /// NullReferenceException. The instance comes from CharacterPool, gets the name, has
        /// ParentCharacter cleared and is added to the map. A Clase with no case, or a null from
        /// the pool, returns null and adds nothing. The name is used as given even if Characters
        /// already holds it.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre)
        {
            Character NewCharacter = null;
            Nombre = Nombre.Trim().ToUpper();
            // Every type in this overload gets a null parent from the pool.
            Character parentCharacter = null;
            switch (Clase)
            {
                // The cases differ only in the ids value passed to the pool; each guards against a
                // null return before naming.
                case ids.BILLYFLAME:
                    NewCharacter = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.FLAMA:
                    NewCharacter = CharacterPool.GetCharacter(ids.FLAMA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.BEAM:
                    NewCharacter = CharacterPool.GetCharacter(ids.BEAM, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.GRANADA:
                    NewCharacter = CharacterPool.GetCharacter(ids.GRANADA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.ESTALACTITA:
                    NewCharacter = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                // CITIZEN is the type CrearEnemigos spawns, through the auto-named overload below.
                case ids.CITIZEN:
                    NewCharacter = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.ENERGYBAR:
                    NewCharacter = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.SANGRE:
                    NewCharacter = CharacterPool.GetCharacter(ids.SANGRE, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.MOTOQUERO:
                    NewCharacter = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.CORNUDO:
                    NewCharacter = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PANCHO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PANCHO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PENDEJO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.GORDA:
                    NewCharacter = CharacterPool.GetCharacter(ids.GORDA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.MOSTAZA:
                    NewCharacter = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PEDO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PEDO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PECERA:
                    NewCharacter = CharacterPool.GetCharacter(ids.PECERA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.BONUS:
                    NewCharacter = CharacterPool.GetCharacter(ids.BONUS, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PARTECUERPO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PARTECUERPO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
            }           
            // The name is set before AgregarCharacter, so the character enters the map under its
            // final name.
            if (NewCharacter != null)
            {
                // ParentCharacter is cleared again after creation, so this overload always yields
                // a parentless character.
                NewCharacter.ParentCharacter = null;
                this.AgregarCharacter(NewCharacter);
            }
            return NewCharacter;
        }

        /// <summary>
        /// Works like the two-argument version but links the new character to parentCharacter,
        /// passing it to the pool and storing it in ParentCharacter. A null parent gives the same
        /// result as the parentless overload.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre, Character parentCharacter)
        {
            Character NewCharacter = null;
            // The same trim and upper-case step applies here, and a null Nombre throws here too.
            Nombre = Nombre.Trim().ToUpper();
            // The 18 handled types are the same in all four overloads, so adding a type means
            // adding a case to each one.
            switch (Clase)
            {
                case ids.BILLYFLAME:
                    NewCharacter = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.FLAMA:
                    NewCharacter = CharacterPool.GetCharacter(ids.FLAMA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.BEAM:
                    NewCharacter = CharacterPool.GetCharacter(ids.BEAM, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.GRANADA:
                    NewCharacter = CharacterPool.GetCharacter(ids.GRANADA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.ESTALACTITA:
                    NewCharacter = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.CITIZEN:
                    NewCharacter = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.ENERGYBAR:
                    NewCharacter = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.SANGRE:
                    NewCharacter = CharacterPool.GetCharacter(ids.SANGRE, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.MOTOQUERO:
                    NewCharacter = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.CORNUDO:
                    NewCharacter = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PANCHO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PANCHO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PENDEJO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.GORDA:
                    NewCharacter = CharacterPool.GetCharacter(ids.GORDA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.MOSTAZA:
                    NewCharacter = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PEDO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PEDO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PECERA:
                    NewCharacter = CharacterPool.GetCharacter(ids.PECERA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.BONUS:
                    NewCharacter = CharacterPool.GetCharacter(ids.BONUS, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PARTECUERPO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PARTECUERPO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
            }
            if (NewCharacter != null)
            {
                // The parent is stored only once the pool has returned an instance.
                NewCharacter.ParentCharacter = parentCharacter;
                this.AgregarCharacter(NewCharacter);
            }
            // A null return means either an unhandled type or no instance from the pool; callers
            // must check, as CrearEnemigos does.
            return NewCharacter;
        }

        /// <summary>
        /// Creates a parentless character under a generated name: the enum name of Clase, an
        /// underscore, and the smallest number from 1 not already a key in Characters. With
        /// CITIZEN_1 and CITIZEN_2 present, the loop tries 1 and 2 and picks CITIZEN_3. If
        /// CITIZEN_1 later leaves Characters while CITIZEN_2 stays, the next call reuses CITIZEN_1.
        /// </summary>
        public override Character CrearCharacter(ids Clase)
        {
            Character NewCharacter = null;

            // Unlike the named overloads, this name is not trimmed or upper-cased, so it keeps the
            // enum's own spelling.
            string Nombre = Clase.ToString() + "_";
            int i = 1;
            while (this.Characters.ContainsKey(Nombre + i.ToString()))
            {
                i++;
            }
            Nombre = Nombre + i.ToString();

            // The pool receives a null parent, and ParentCharacter is cleared again after
            // creation.
            Character parentCharacter = null;
            switch (Clase)
            {
                // The main character type can also be made here. Because BILLYFLAME_1 already
                // exists, it would get a name such as BILLYFLAME_2, and GetCharacterPrincipal
                // would not return it.
                case ids.BILLYFLAME:
                    NewCharacter = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.FLAMA:
                    NewCharacter = CharacterPool.GetCharacter(ids.FLAMA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.BEAM:
                    NewCharacter = CharacterPool.GetCharacter(ids.BEAM, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.GRANADA:
                    NewCharacter = CharacterPool.GetCharacter(ids.GRANADA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.ESTALACTITA:
                    NewCharacter = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                // CrearEnemigos reaches this case, so its citizens are named CITIZEN_ followed by
                // the first free number.
                case ids.CITIZEN:
                    NewCharacter = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.ENERGYBAR:
                    NewCharacter = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.SANGRE:
                    NewCharacter = CharacterPool.GetCharacter(ids.SANGRE, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.MOTOQUERO:
                    NewCharacter = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.CORNUDO:
                    NewCharacter = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PANCHO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PANCHO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PENDEJO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.GORDA:
                    NewCharacter = CharacterPool.GetCharacter(ids.GORDA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.MOSTAZA:
                    NewCharacter = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PEDO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PEDO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PECERA:
                    NewCharacter = CharacterPool.GetCharacter(ids.PECERA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.BONUS:
                    NewCharacter = CharacterPool.GetCharacter(ids.BONUS, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PARTECUERPO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PARTECUERPO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
            }
            // The generated name was free when checked, so, provided the pool hands back an
            // instance, the character is added under a key not yet in Characters.
            if (NewCharacter != null)
            {
                NewCharacter.ParentCharacter = null;
                this.AgregarCharacter(NewCharacter);
            }
            return NewCharacter;
        }

        /// <summary>
        /// Combines the generated naming of the previous overload with a parent link. The name is
        /// the first free Clase_n, and parentCharacter goes both to the pool and to
        /// ParentCharacter.
        /// </summary>
        public override Character CrearCharacter(ids Clase, Character parentCharacter)
        {
            Character NewCharacter = null;

            string Nombre = Clase.ToString() + "_";
            int i = 1;
            // Same free-name search as the parentless version, starting again from 1 on every
            // call.
            while (this.Characters.ContainsKey(Nombre + i.ToString()))
            {
                i++;
            }
            Nombre = Nombre + i.ToString();

            // parentCharacter is not checked for null; a null parent yields a parentless
            // character.
            switch (Clase)
            {
                case ids.BILLYFLAME:
                    NewCharacter = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.FLAMA:
                    NewCharacter = CharacterPool.GetCharacter(ids.FLAMA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.BEAM:
                    NewCharacter = CharacterPool.GetCharacter(ids.BEAM, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.GRANADA:
                    NewCharacter = CharacterPool.GetCharacter(ids.GRANADA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.ESTALACTITA:
                    NewCharacter = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.CITIZEN:
                    NewCharacter = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.ENERGYBAR:
                    NewCharacter = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.SANGRE:
                    NewCharacter = CharacterPool.GetCharacter(ids.SANGRE, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.MOTOQUERO:
                    NewCharacter = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.CORNUDO:
                    NewCharacter = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PANCHO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PANCHO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PENDEJO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.GORDA:
                    NewCharacter = CharacterPool.GetCharacter(ids.GORDA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.MOSTAZA:
                    NewCharacter = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PEDO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PEDO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.PECERA:
                    NewCharacter = CharacterPool.GetCharacter(ids.PECERA, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                case ids.BONUS:
                    NewCharacter = CharacterPool.GetCharacter(ids.BONUS, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
                // Any ids value not listed in the switch leaves NewCharacter null.
                case ids.PARTECUERPO:
                    NewCharacter = CharacterPool.GetCharacter(ids.PARTECUERPO, (Game1)ThisGame, this, parentCharacter);
                    if (NewCharacter != null) NewCharacter.Nombre = Nombre;
                    break;
            }
            if (NewCharacter != null)
            {
                // ParentCharacter is set only when an instance came back; a null result leaves
                // nothing to link.
                NewCharacter.ParentCharacter = parentCharacter;
                this.AgregarCharacter(NewCharacter);
            }
            // Callers must check for null before using the result.
            return NewCharacter;
        }

    }
}
