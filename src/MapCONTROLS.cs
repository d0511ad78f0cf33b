/*
 * Runs a map that loads its layout from Maps\CONTROLS.galveviaMap, has no main character and
 * reacts to a single input: when XNAInput.VP1.B is true on a frame, it asks Juego.Get to load the
 * MAINMENU map. The base XNAMap drives it through overrides. The constructor opens the map file
 * and sets the physics mode. OnLoad and OnStartMap reset scroll, zoom and limits. OnEachFrame
 * forwards to Update2. Flag, element and character interaction callbacks do nothing here. The four
 * CrearCharacter overloads share one pattern: take a character of the requested kind from
 * CharacterPool, name it, set its parent and register it with AgregarCharacter, or return null for
 * kinds this map does not build.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using System.Xml.Serialization;

using System.IO.IsolatedStorage;


namespace XnaAnimationCreator
{
    public class MapCONTROLS : XNAMap
    {
        /// <summary>
        /// Puts the view at scroll (0,0) with zoom 1 and hides ComboMonitor, so that monitor is not
        /// shown while this map is loaded.
        /// </summary>
        public override void OnLoad()
        {
            Scroll = new Point(0, 0);
            Zoom = 1.0f;
            ComboMonitor.Visible = false;
        }
        public void Inicializacion2()
        {

        }
        /// <summary>
        /// Called once per frame from OnEachFrame, and it holds the only input this map reacts to.
        /// </summary>
        public void Update2()
        {
            // VP1.B is read as a boolean on each frame, and on any frame where it is true the
            // switch to MAINMENU is requested through the Juego.Get instance.
            if (XNAInput.VP1.B)
            {
                Juego.Get.LoadMap("MAINMENU");
            }

        }
        /// <summary>
        /// The map file is read here in the constructor rather than in OnLoad, so its content is in
        /// place as soon as the object exists; the Game and the folder string go to the XNAMap base
        /// first.
        /// </summary>
        public MapCONTROLS(Game game)
            : base(game, "Imagenes\\")
        {
            OpenMap("Maps\\CONTROLS.galveviaMap");
            // Set after OpenMap returns, so Scum is the physics mode in effect once construction
            // ends.
            ModoDeFisica = ModoDeFisicaEnum.Scum;
        }
        //////////////////////////////////////////////////////////////////////////////////////
        public override Character GetCharacterPrincipal()
        {
            // This map builds no character for the player, so every caller of
            // GetCharacterPrincipal gets null.
            return null;
        }
        //////////////////////////////////////////////////////////////////////////////////////
        public override void OnStartMap()
        {
            // Zoom is set again here, on top of OnLoad, so it is 1.0 after OnStartMap whatever it
            // was before; SetLimits then receives the TOPLEFT and BOTTOMRIGHT ids.
            Zoom = 1.0f;
            SetLimits(ids.TOPLEFT, ids.BOTTOMRIGHT);
        }
        public override void OnMessage(object sender, string msg, double[] numParams, string[] strParams)
        {
            msg = msg.ToUpper().Trim();




        }

        /// <summary>
        /// All frame work is delegated to Update2, and gameTime is not used.
        /// </summary>
        public override void OnEachFrame(GameTime gameTime)
        {
            Update2();
        }
        /// <summary>
        /// Dialog commands and clock ticks are ignored on this map.
        /// </summary>
        public override void OnDialogCommand(string dialogFrom, string cmd)
        {

        }
        public override void OnClock(Clock clock)
        {

        }
        /// <summary>
        /// The switch holds only a default branch, so every flag name ends there and touching a
        /// flag has no effect; the talk, action, use-item and look flag handlers below follow the
        /// same shape and do nothing either.
        /// </summary>
        public override void FlagCollision(MapaFlag flag, Character Chr)
        {
            ids name = flag.FlagName;
            switch (name)
            {
                default:
                    break;
            }
        }
        public override void FlagOnTalk(MapaFlag flag, Character Chr, int time)
        {
            ids name = flag.FlagName;
            switch (name)
            {
                default:
                    break;
            }
        }
        public override void FlagOnAction(MapaFlag flag, Character Chr, int time)
        {
            ids name = flag.FlagName;
            switch (name)
            {
                default:
                    break;
            }

        }
        public override void FlagOnUseItem(MapaFlag flag, Character Chr, InventoryItem item, int time)
        {
            ids name = flag.FlagName;
            switch (name)
            {
                default:
                    break;
            }

        }
        public override void FlagOnLook(MapaFlag flag, Character Chr, int time)
        {

            ids name = flag.FlagName;
            switch (name)
            {
                default:
                    break;
            }
        }
        /// <summary>
        /// The four element handlers and the four character handlers have empty bodies, so talking
        /// to, acting on, looking at or using items on anything on this map has no effect.
        /// </summary>
        public override void ElementOnTalk(MapElement ele, Character Chr, int time)
        {

        }
        public override void ElementOnAction(MapElement ele, Character Chr, int time)
        {

        }
        public override void ElementOnLook(MapElement ele, Character Chr, int time)
        {

        }
        public override void ElementOnUseItem(MapElement ele, Character Chr, InventoryItem item, int time)
        {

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
        /// Creates a character of kind Clase with the given name and no parent. Nombre is trimmed
        /// and uppercased first, so " beam " becomes "BEAM". A null Nombre throws
        /// NullReferenceException at Trim before any character is requested.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre)
        {
            // Stays null unless a case below obtains a character, and null is what the method
            // returns for kinds it does not build.
            Character Chr = null;
            Nombre = Nombre.Trim().ToUpper();
            // Always null in this overload; it is the parent value CharacterPool receives.
            Character parent = null;
            // Each supported kind makes the same call to CharacterPool.GetCharacter with ThisGame
            // and this map, differing only in the ids value passed.
            switch (Clase)
            {

                // NINGUNO yields no character.
                case ids.NINGUNO:
                    break;
                case ids.BILLYFLAME:
                    Chr = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, parent);
                    // The name is set only on a non-null result, so when the pool returns null for
                    // a kind the method does not dereference it and simply returns null.
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.FLAMA:
                    Chr = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.BEAM:
                    Chr = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;




                case ids.GRANADA:
                    Chr = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.ESTALACTITA:
                    Chr = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.CITIZEN:
                    Chr = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.ENERGYBAR:
                    Chr = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.SANGRE:
                    Chr = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.MOTOQUERO:
                    Chr = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.CORNUDO:

                    Chr = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.PANCHO:

                    Chr = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.PENDEJO:
                    Chr = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.GORDA:
                    Chr = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.MOSTAZA:
                    Chr = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.PEDO:
                    Chr = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.PECERA:
                    Chr = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;


                case ids.BONUS:

                    Chr = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;

                // These four kinds leave Chr null, so nothing is created or registered and the
                // method returns null.
                case ids.EXPLOTAR:
                    break;
                case ids.CHOCOAIRE:
                    break;
                case ids.ATAQUEPEDO:
                    break;
                case ids.CHORRO1:
                    break;






                // Any ids value without a case, such as TOPLEFT, also falls here and returns null.
                default:
                    break;
            }
            // Registration happens only for a character actually obtained, so a null result leaves
            // the map unchanged.
            if (Chr != null)
            {
                // ParentCharacter is overwritten with null here, whatever value the pooled object
                // carried.
                Chr.ParentCharacter = null;
                // The name is already assigned when AgregarCharacter receives the character.
                AgregarCharacter(Chr);
            }
            return Chr;
        }
        /// <summary>
        /// Same as the previous overload, except that parentCharacter is passed to the pool and
        /// stored as the parent. A null parentCharacter gives the same result as the two-argument
        /// version.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre, Character parentCharacter)
        {
            Character Chr = null;
            // Same normalisation as the parentless named overload: a null Nombre throws here, and
            // "  flama" becomes "FLAMA".
            Nombre = Nombre.Trim().ToUpper();
            switch (Clase)
            {

                case ids.NINGUNO:
                    break;
                case ids.BILLYFLAME:
                    // parentCharacter goes straight to the pool, in place of the null local used
                    // by the parentless overloads.
                    Chr = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.FLAMA:
                    Chr = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.BEAM:
                    Chr = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;



                case ids.GRANADA:
                    Chr = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.ESTALACTITA:
                    Chr = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.CITIZEN:
                    Chr = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.ENERGYBAR:
                    Chr = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.SANGRE:
                    Chr = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.MOTOQUERO:
                    Chr = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.CORNUDO:

                    Chr = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.PANCHO:

                    Chr = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.PENDEJO:
                    Chr = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.GORDA:
                    Chr = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.MOSTAZA:
                    Chr = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.PEDO:
                    Chr = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;
                case ids.PECERA:
                    Chr = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;


                case ids.BONUS:

                    Chr = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = Nombre;
                    break;

                // Unsupported kinds return null even when a parent is given; the parent object is
                // not touched.
                case ids.EXPLOTAR:
                    break;
                case ids.CHOCOAIRE:
                    break;
                case ids.ATAQUEPEDO:
                    break;
                case ids.CHORRO1:
                    break;





                default:
                    break;
            }
            if (Chr != null)
            {
                // Assigned after the pool call, so the stored parent is the argument no matter
                // what the pool did with it.
                Chr.ParentCharacter = parentCharacter;
                AgregarCharacter(Chr);
            }
            return Chr;
        }
        /// <summary>
        /// Creates an unparented character whose name is generated from its kind instead of
        /// supplied by the caller.
        /// </summary>
        public override Character CrearCharacter(ids Clase)
        {
            Character Chr = null;
            // Enum ToString gives the member name, so ids.BEAM starts the name as "BEAM_".
            string name = Clase.ToString() + "_";
            // Counts up from 1 to the first suffix that is not yet a key in Characters. With
            // BEAM_1 and BEAM_2 present, the loop stops at i = 3 and the name is BEAM_3. Gaps are
            // reused: if only BEAM_2 exists, the result is BEAM_1.
            int i = 1;
            while (Characters.ContainsKey(name + i))
            {
                i++;
            }
            name = name + i;
            Character parent = null;


            // The name is computed before the switch, so it is built even for kinds that yield no
            // character, and in that case it is discarded.
            switch (Clase)
            {

                case ids.NINGUNO:
                    break;
                case ids.BILLYFLAME:
                    Chr = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, parent);
                    // The generated name is used as it stands, without the Trim and ToUpper
                    // applied in the named overloads.
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.FLAMA:
                    Chr = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.BEAM:
                    Chr = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;




                case ids.GRANADA:
                    Chr = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.ESTALACTITA:

                    Chr = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.CITIZEN:

                    Chr = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.ENERGYBAR:

                    Chr = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.SANGRE:

                    Chr = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.MOTOQUERO:

                    Chr = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.CORNUDO:

                    Chr = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.PANCHO:

                    Chr = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.PENDEJO:

                    Chr = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.GORDA:
                    Chr = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.MOSTAZA:

                    Chr = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.PEDO:
                    Chr = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.PECERA:
                    Chr = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;


                case ids.BONUS:
                    Chr = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, parent);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;

                case ids.EXPLOTAR:
                    break;
                case ids.CHOCOAIRE:
                    break;
                case ids.ATAQUEPEDO:
                    break;
                case ids.CHORRO1:
                    break;





                default:
                    break;
            }
            // As in the other overloads, only a non-null character gets its parent set and is
            // added to the map.
            if (Chr != null)
            {
                Chr.ParentCharacter = null;
                AgregarCharacter(Chr);
            }
            return Chr;
        }
        /// <summary>
        /// Combines the generated KIND_n name with the given parentCharacter, which is both passed
        /// to the pool and stored on the result.
        /// </summary>
        public override Character CrearCharacter(ids Clase, Character parentCharacter)
        {
            Character Chr = null;
            string name = Clase.ToString() + "_";
            int i = 1;
            while (Characters.ContainsKey(name + i))
            {
                i++;
            }
            // For example, ids.GRANADA with no existing GRANADA_ keys gives GRANADA_1.
            name = name + i;

            switch (Clase)
            {

                case ids.NINGUNO:
                    break;
                case ids.BILLYFLAME:
                    Chr = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.FLAMA:
                    Chr = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.BEAM:
                    Chr = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;





                case ids.GRANADA:
                    Chr = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.ESTALACTITA:
                    Chr = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.CITIZEN:
                    Chr = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.ENERGYBAR:
                    Chr = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.SANGRE:
                    Chr = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.MOTOQUERO:
                    Chr = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.CORNUDO:
                    Chr = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.PANCHO:
                    Chr = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.PENDEJO:
                    Chr = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.GORDA:
                    Chr = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.MOSTAZA:
                    Chr = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.PEDO:
                    Chr = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;
                case ids.PECERA:
                    Chr = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;



                case ids.BONUS:
                    Chr = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, parentCharacter);
                    if (Chr != null)
                        Chr.Nombre = name;
                    break;

                // These kinds return null here too, even though a name was already generated for
                // them.
                case ids.EXPLOTAR:
                    break;
                case ids.CHOCOAIRE:
                    break;
                case ids.ATAQUEPEDO:
                    break;
                case ids.CHORRO1:
                    break;





                default:
                    break;
            }
            if (Chr != null)
            {
                // The parent passed in replaces whatever the pooled character carried before it is
                // registered with AgregarCharacter.
                Chr.ParentCharacter = parentCharacter;
                AgregarCharacter(Chr);
            }
            return Chr;
        }
    }
}
