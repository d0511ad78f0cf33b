/*
 * Drives a map loaded from Maps\CREDITS.galveviaMap, keeps a fixed view of it, and loads the
 * MAINMENU map when XNAInput.VP1.B reads true. The constructor opens the map file and sets the
 * physics mode. OnLoad and OnStartMap set scroll, zoom and limits. OnEachFrame passes each frame
 * to Update2, which polls the input. The four CrearCharacter overloads share one pattern: draw a
 * character for one of seventeen ids from CharacterPool, name it, set its parent, and register it
 * with the base map through AgregarCharacter.
 */
namespace XnaAnimationCreator
{
    using Microsoft.Xna.Framework;
    using System;

    /// <summary>
    /// Supplies this map's overrides of the XNAMap hooks; the base class holds the state these
    /// methods read and set, such as Scroll, Zoom, Characters and ThisGame.
    /// </summary>
    public class MapCREDITS : XNAMap
    {
        /// <summary>
        /// Resets the view to the origin at zoom 1.0 and sets ComboMonitor.Visible to false;
        /// nothing in this class sets it back to true.
        /// </summary>
        public override void OnLoad()
        {
            // Scroll is set to (0, 0) so the view starts at the origin rather than at any earlier
            // offset.
            base.Scroll = new Point(0, 0);
            // A zoom of 1.0 is the unscaled factor; OnStartMap assigns the same value again.
            base.Zoom = 1.0;
            ComboMonitor.Visible = false;
        }

        public void Inicializacion2()
        {
        }

        /// <summary>
        /// Called from OnEachFrame, so the button is polled once per frame; there is no edge
        /// detection, so each frame on which VP1.B reads true makes another LoadMap call for as
        /// long as this map keeps receiving frames.
        /// </summary>
        public void Update2()
        {
            // Only VP1's B is checked here; no other input is read in this class.
            if (XNAInput.VP1.B)
            {
                // The target map is chosen by the literal name MAINMENU and requested through the
                // Juego.Get accessor.
                Juego.Get.LoadMap("MAINMENU");
            }
        }

        /// <summary>
        /// The map file is opened during construction, so "Maps\CREDITS.galveviaMap" must be readable
        /// when the object is created. Images are looked up under the "Imagenes\" folder given to
        /// the base class.
        /// </summary>
        public MapCREDITS(Microsoft.Xna.Framework.Game game) : 
                base(game, @"Imagenes\")
        {
            base.OpenMap(@"Maps\CREDITS.galveviaMap");
            // Set after OpenMap returns, so Scum is the mode the map holds once construction ends,
            // even if opening the file assigned a different one.
            base.ModoDeFisica = XNAMap.ModoDeFisicaEnum.Scum;
        }

        /// <summary>
        /// Returns null, so this map has no principal character, and any caller of this hook has to
        /// handle a null result.
        /// </summary>
        public override Character GetCharacterPrincipal()
        {
            return null;
        }

        /// <summary>
        /// Zoom is set to 1.0 here as well as in OnLoad, so it is 1.0 after either hook, whichever
        /// ran last.
        /// </summary>
        public override void OnStartMap()
        {
            base.Zoom = 1.0;
            // SetLimits receives two ids, TOPLEFT then BOTTOMRIGHT, in that order, rather than
            // coordinates.
            base.SetLimits(ids.TOPLEFT, ids.BOTTOMRIGHT);
        }

        public override void OnMessage(object sender, string msg, double[] numParams, string[] strParams)
        {
            // The normalised text stays in the local parameter; the caller's string is unchanged,
            // since strings are immutable and the parameter is not passed by ref.
            msg = msg.ToUpper().Trim();
        }

        public override void OnEachFrame(GameTime gameTime)
        {
            // All per-frame logic is in Update2; gameTime is not passed on, so that logic does not
            // depend on elapsed time.
            this.Update2();
        }

        public override void OnDialogCommand(string dialogFrom, string cmd)
        {
        }

        public override void OnClock(Clock clock)
        {
        }

        public override void FlagCollision(MapaFlag flag, Character Chr)
        {
            ids iDFlag = flag.FlagName;
        }

        public override void FlagOnTalk(MapaFlag flag, Character Chr, int time)
        {
            ids iDFlag = flag.FlagName;
        }

        public override void FlagOnAction(MapaFlag flag, Character Chr, int time)
        {
            ids iDFlag = flag.FlagName;
        }

        public override void FlagOnUseItem(MapaFlag flag, Character Chr, InventoryItem item, int time)
        {
            ids iDFlag = flag.FlagName;
        }

        public override void FlagOnLook(MapaFlag flag, Character Chr, int time)
        {
            ids iDFlag = flag.FlagName;
        }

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
        /// Creates a character for one of seventeen ids through CharacterPool, with a caller-given
        /// name and no parent, then adds it to the map. Any other id leaves objC null, so nothing
        /// is added and null is returned; a null from the pool ends the same way.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre)
        {
            Character objC = null;
            // Nombre must not be null, since Trim is called on it first; trimming and then
            // upper-casing turns " billy " into "BILLY", so names that differ only in case or
            // surrounding spaces end up equal.
            Nombre = Nombre.Trim().ToUpper();
            // Every case passes its own label to GetCharacter, together with the cast game, this
            // map and a null parent; the cast to Game1 throws InvalidCastException if ThisGame
            // holds any other game type.
            switch (Clase)
            {
                case ids.BILLYFLAME:
                    objC = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)base.ThisGame, this, null);
                    // The pool may return null, so the name is only set on a real character; the
                    // same guard follows the GetCharacter call in every case.
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.FLAMA:
                    objC = CharacterPool.GetCharacter(ids.FLAMA, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.BEAM:
                    objC = CharacterPool.GetCharacter(ids.BEAM, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.GRANADA:
                    objC = CharacterPool.GetCharacter(ids.GRANADA, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.ESTALACTITA:
                    objC = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.CITIZEN:
                    objC = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.ENERGYBAR:
                    objC = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.SANGRE:
                    objC = CharacterPool.GetCharacter(ids.SANGRE, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.MOTOQUERO:
                    objC = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)base.ThisGame, this,null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.CORNUDO:
                    objC = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.PANCHO:
                    objC = CharacterPool.GetCharacter(ids.PANCHO, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.PENDEJO:
                    objC = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.GORDA:
                    objC = CharacterPool.GetCharacter(ids.GORDA, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.MOSTAZA:
                    objC = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.PEDO:
                    objC = CharacterPool.GetCharacter(ids.PEDO, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;

                case ids.PECERA:
                    objC = CharacterPool.GetCharacter(ids.PECERA, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;
                
                case ids.BONUS:
                    objC = CharacterPool.GetCharacter(ids.BONUS, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = Nombre;
                    }
                    break;
            }
            // Registration runs once after the switch for every case, and is skipped both for
            // unlisted ids and for a null from the pool.
            if (objC != null)
            {
                // ParentCharacter is set to null whatever the pool put there, so a character
                // returned by this overload never carries a parent.
                objC.ParentCharacter = null;
                // The name and parent are set before AgregarCharacter is called, so the base class
                // sees the final upper-cased name when it registers the character.
                base.AgregarCharacter(objC);
            }
            // The caller gets the same object that was registered, or null when nothing was
            // created.
            return objC;
        }

        /// <summary>
        /// Works like the name-only overload, except that parentCharacter goes both to
        /// CharacterPool.GetCharacter and, after the switch, to the ParentCharacter property.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre, Character parentCharacter)
        {
            Character objC = null;
            // As in the other named overload, a null Nombre throws here before any character is
            // drawn from the pool.
            Nombre = Nombre.Trim().ToUpper();
            switch (Clase)
            {
            case ids.BILLYFLAME:
                // The parent goes into the pool call here and is assigned again after the switch,
                // so the property holds parentCharacter whatever the pool set.
                objC = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.FLAMA:
                objC = CharacterPool.GetCharacter(ids.FLAMA, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.BEAM:
                objC = CharacterPool.GetCharacter(ids.BEAM, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.GRANADA:
                objC = CharacterPool.GetCharacter(ids.GRANADA, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.ESTALACTITA:
                objC = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.CITIZEN:
                objC = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.ENERGYBAR:
                objC = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.SANGRE:
                objC = CharacterPool.GetCharacter(ids.SANGRE, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.MOTOQUERO:
                objC = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.CORNUDO:
                objC = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.PANCHO:
                objC = CharacterPool.GetCharacter(ids.PANCHO, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.PENDEJO:
                objC = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.GORDA:
                objC = CharacterPool.GetCharacter(ids.GORDA, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.MOSTAZA:
                objC = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.PEDO:
                objC = CharacterPool.GetCharacter(ids.PEDO, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.PECERA:
                objC = CharacterPool.GetCharacter(ids.PECERA, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;

            case ids.BONUS:
                objC = CharacterPool.GetCharacter(ids.BONUS, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = Nombre;
                }
                break;
            }
            if (objC != null)
            {
                // Assigned for every created character before AgregarCharacter runs, so the parent
                // is in place when the base map registers it; a null parentCharacter leaves it
                // with no parent.
                objC.ParentCharacter = parentCharacter;
                base.AgregarCharacter(objC);
            }
            return objC;
        }

        /// <summary>
        /// Creates a parentless character with a generated name of the form ID_n, where n is the
        /// smallest number from 1 up that is not yet a key in base.Characters.
        /// </summary>
        public override Character CrearCharacter(ids Clase)
        {
            Character objC = null;
            // Clase.ToString() gives the enum member's name, so for ids.GRANADA the prefix is
            // "GRANADA_".
            string str = Clase.ToString() + "_";
            int num = 1;
            // Linear search for a free suffix: with GRANADA_1 and GRANADA_2 present the loop stops
            // at num = 3, and with only GRANADA_2 present it stops at 1, filling the gap; each
            // check builds a fresh string from str + num.
            while (base.Characters.ContainsKey(str + num))
            {
                num++;
            }
            // The free name is chosen before the switch, so it is computed even for an id the
            // switch does not handle, and is then discarded along with the null result.
            str = str + num;
            // The case list matches the named overloads, with the generated name in place of a
            // caller-given one.
            switch (Clase)
            {
                case ids.BILLYFLAME:
                    objC = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.FLAMA:
                    objC = CharacterPool.GetCharacter(ids.FLAMA, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.BEAM:
                    objC = CharacterPool.GetCharacter(ids.BEAM, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.GRANADA:
                    objC = CharacterPool.GetCharacter(ids.GRANADA, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.ESTALACTITA:
                    objC = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.CITIZEN:
                    objC = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.ENERGYBAR:
                    objC = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.SANGRE:
                    objC = CharacterPool.GetCharacter(ids.SANGRE, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.MOTOQUERO:
                    objC = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.CORNUDO:
                    objC = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.PANCHO:
                    objC = CharacterPool.GetCharacter(ids.PANCHO, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.PENDEJO:
                    objC = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.GORDA:
                    objC = CharacterPool.GetCharacter(ids.GORDA, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.MOSTAZA:
                    objC = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.PEDO:
                    objC = CharacterPool.GetCharacter(ids.PEDO, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.PECERA:
                    objC = CharacterPool.GetCharacter(ids.PECERA, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;

                case ids.BONUS:
                    objC = CharacterPool.GetCharacter(ids.BONUS, (Game1)base.ThisGame, this, null);
                    if (objC != null)
                    {
                        objC.Nombre = str;
                    }
                    break;
            }
            if (objC != null)
            {
                // As in the first overload, the parent is forced to null before registration, so
                // the generated name and the null parent are both in place when AgregarCharacter
                // runs.
                objC.ParentCharacter = null;
                base.AgregarCharacter(objC);
            }
            // Returns the registered character, or null for an unlisted id or a null from the
            // pool.
            return objC;
        }

        /// <summary>
        /// Combines the generated ID_n name of the previous overload with the parent handling of
        /// the named parent overload.
        /// </summary>
        public override Character CrearCharacter(ids Clase, Character parentCharacter)
        {
            Character objC = null;
            string str = Clase.ToString() + "_";
            int num = 1;
            // The suffix search runs before the pool call, and the new character is only added
            // after the switch, so it is not in Characters yet and cannot block its own name.
            while (base.Characters.ContainsKey(str + num))
            {
                num++;
            }
            str = str + num;
            switch (Clase)
            {
            case ids.BILLYFLAME:
                // The pool call receives parentCharacter, as in the named parent overload; every
                // case below follows the same pattern.
                objC = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.FLAMA:
                objC = CharacterPool.GetCharacter(ids.FLAMA, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.BEAM:
                objC = CharacterPool.GetCharacter(ids.BEAM, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.GRANADA:
                objC = CharacterPool.GetCharacter(ids.GRANADA, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.ESTALACTITA:
                objC = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.CITIZEN:
                objC = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.ENERGYBAR:
                objC = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.SANGRE:
                objC = CharacterPool.GetCharacter(ids.SANGRE, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.MOTOQUERO:
                objC = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.CORNUDO:
                objC = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.PANCHO:
                objC = CharacterPool.GetCharacter(ids.PANCHO, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.PENDEJO:
                objC = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.GORDA:
                objC = CharacterPool.GetCharacter(ids.GORDA, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.MOSTAZA:
                objC = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.PEDO:
                objC = CharacterPool.GetCharacter(ids.PEDO, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.PECERA:
                objC = CharacterPool.GetCharacter(ids.PECERA, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;

            case ids.BONUS:
                objC = CharacterPool.GetCharacter(ids.BONUS, (Game1)base.ThisGame, this, parentCharacter);
                if (objC != null)
                {
                    objC.Nombre = str;
                }
                break;
            }
            if (objC != null)
            {
                // The parent and the generated name are both set before AgregarCharacter; a null
                // parentCharacter leaves the character with no parent.
                objC.ParentCharacter = parentCharacter;
                base.AgregarCharacter(objC);
            }
            // Returns the registered character, or null when the id is not in the switch or the
            // pool returned nothing.
            return objC;
        }
    }
}
