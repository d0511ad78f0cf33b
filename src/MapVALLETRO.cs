/*
 * Defines one game map on top of XNAMap, loaded from "Maps\\VALLETRO.galveviaMap" with images
 * taken from "Imagenes\\" and the physics mode set to Scum. OnLoad and OnStartMap reset the view
 * to scroll (0,0) and zoom 1, and OnStartMap bounds the view with SetLimits. Each frame
 * OnEachFrame calls Update2, which sends the game to "MAINMENU" when VP1.B reads true. The four
 * CrearCharacter overloads share one path: take a character from CharacterPool for a supported id,
 * name it (a given name normalised to upper case, or a generated "Clase_N"), set its
 * ParentCharacter, and register it with AgregarCharacter. The flag, element, character, dialog and
 * clock hooks either have empty bodies or only read the flag's name, so they leave the map
 * unchanged.
 */
using System;
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator {
    /// <summary>
    /// Every behaviour that differs from XNAMap is in the overrides below; the base constructor
    /// receives the game and the image folder.
    /// </summary>
    public class MapVALLETRO : XNAMap {
        /// <summary>
        /// Runs whenever the base class calls OnLoad. It puts the view at the origin with zoom 1
        /// whatever a previous visit left, and hides ComboMonitor on this map.
        /// </summary>
        public override void OnLoad() {
            Scroll = new Point(0, 0);
            Zoom = 1;
            ComboMonitor.Visible = false;
        }



        /// <summary>
        /// The body is empty, so a call to this method has no effect.
        /// </summary>
        public void Inicializacion2() {
        }

        /// <summary>
        /// Polled once per frame through OnEachFrame. The check repeats on each frame where B reads
        /// true; XNAInput decides whether B means held or newly pressed.
        /// </summary>
        public void Update2() {
            if (XNAInput.VP1.B) {
                // The map change goes through the shared Juego.Get instance, and this map names
                // its target by the string "MAINMENU".
                Juego.Get.LoadMap("MAINMENU");
            }
        }


        /// <summary>
        /// Fixed setup: the game and the image folder go to the base constructor, then the map file
        /// is opened.
        /// </summary>
        public MapVALLETRO(Game game)
            : base(game, "Imagenes\\") {
                OpenMap("Maps\\VALLETRO.galveviaMap");
                // Assigned after OpenMap returns, so the mode ends as Scum whatever OpenMap may
                // have set.
                ModoDeFisica = ModoDeFisicaEnum.Scum;
        }

        /// <summary>
        /// Always returns null, so any caller that asks this map for its main character must handle
        /// null.
        /// </summary>
        public override Character GetCharacterPrincipal() {
            return null;
        }

        /// <summary>
        /// Zoom is set to 1 again here, on top of OnLoad. SetLimits receives the two corner ids
        /// TOPLEFT and BOTTOMRIGHT as the bounds of the view.
        /// </summary>
        public override void OnStartMap() {
            Zoom = 1;
            SetLimits(ids.TOPLEFT, ids.BOTTOMRIGHT);
        }

        /// <summary>
        /// A null msg would throw NullReferenceException at ToUpper. The normalised text is kept
        /// only in the local parameter and no branch follows, so the caller sees no change and no
        /// message triggers anything on this map.
        /// </summary>
        public override void OnMessage(object sender, string msg, double[] numParams, string[] strParams) {
            msg = msg.ToUpper().Trim();
        }

        /// <summary>
        /// gameTime is not passed on; all per-frame logic for this map is in Update2.
        /// </summary>
        public override void OnEachFrame(GameTime gameTime) {
            Update2();
        }

        /// <summary>
        /// Dialog commands are accepted and ignored on this map.
        /// </summary>
        public override void OnDialogCommand(string dialogFrom, string cmd) {
        }

        /// <summary>
        /// Clock ticks are accepted and ignored on this map.
        /// </summary>
        public override void OnClock(Clock clock) {
        }

        /// <summary>
        /// Each flag handler reads flag.FlagName into an ids value and then returns, so flag events
        /// do nothing here. A null flag would throw when FlagName is read.
        /// </summary>
        public override void FlagCollision(MapaFlag flag, Character Chr) {
            ids flagId = flag.FlagName;
        }

        /// <summary>
        /// Talking at a flag has no effect beyond reading its name.
        /// </summary>
        public override void FlagOnTalk(MapaFlag flag, Character Chr, int time) {
            ids flagId = flag.FlagName;
        }

        /// <summary>
        /// Acting on a flag has no effect beyond reading its name.
        /// </summary>
        public override void FlagOnAction(MapaFlag flag, Character Chr, int time) {
            ids flagId = flag.FlagName;

        }

        /// <summary>
        /// Using an item on a flag has no effect, and the item is not consumed here.
        /// </summary>
        public override void FlagOnUseItem(MapaFlag flag, Character Chr, InventoryItem item, int time) {
            ids flagId = flag.FlagName;
        }

        /// <summary>
        /// Looking at a flag has no effect beyond reading its name.
        /// </summary>
        public override void FlagOnLook(MapaFlag flag, Character Chr, int time) {
            ids flagId = flag.FlagName;
        }

        /// <summary>
        /// The element and character interaction hooks below all have empty bodies, so talk,
        /// action, item use and look on map elements or characters change nothing on this map.
        /// </summary>
        public override void ElementOnTalk(MapElement ele, Character Chr, int time) {
        }

        public override void ElementOnAction(MapElement ele, Character Chr, int time) {
        }

        public override void ElementOnLook(MapElement ele, Character Chr, int time) {
        }

        public override void ElementOnUseItem(MapElement ele, Character Chr, InventoryItem item, int time) {
        }

        /// <summary>
        /// Character-to-character talk is ignored, as are the action, item and look hooks that
        /// follow.
        /// </summary>
        public override void CharacterOnTalk(Character me, Character Chr, int time) {
        }

        public override void CharacterOnAction(Character me, Character Chr, int time) {
        }

        public override void CharacterOnUseItem(Character me, Character Chr, InventoryItem item, int time) {
        }

        public override void CharacterOnLook(Character me, Character Chr, int time) {
        }

        /// <summary>
        /// Creates a character with no parent under a caller-chosen name. Only the 17 ids that have
        /// a pool call below produce a character. EXPLOTAR, CHOCOAIRE, ATAQUEPEDO, CHORRO1 and any
        /// id with no case leave ret null, and then nothing is registered.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre) {
            Character ret = null;
            // Normalises the name before it is stored, for example "  billy " becomes "BILLY". A
            // null Nombre throws NullReferenceException here, before the pool is touched. Nothing
            // here checks whether the name is already taken in Characters.
            Nombre = Nombre.Trim().ToUpper();
            Character ParentCharacter = null;
            // In each case the same id is passed to CharacterPool.GetCharacter, together with the
            // game, this map as owner and a null parent.
            switch (Clase) {
                case ids.BILLYFLAME:
                    ret = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, ParentCharacter);
                    // The pool may return null. The name is written only when a character came
                    // back, so a null result flows through to the final return.
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.FLAMA:
                    ret = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.BEAM:
                    ret = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.GRANADA:
                    ret = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.ESTALACTITA:
                    ret = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.CITIZEN:
                    ret = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.ENERGYBAR:
                    ret = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.SANGRE:
                    ret = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.MOTOQUERO:
                    ret = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.CORNUDO:
                    ret = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PANCHO:
                    ret = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PENDEJO:
                    ret = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.GORDA:
                    ret = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.MOSTAZA:
                    ret = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PEDO:
                    ret = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PECERA:
                    ret = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.BONUS:
                    ret = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                // These four ids have a case with no body, so they fall through to the end with
                // ret still null and the method returns null.
                case ids.EXPLOTAR:
                    break;
                case ids.CHOCOAIRE:
                    break;
                case ids.ATAQUEPEDO:
                    break;
                case ids.CHORRO1:
                    break;
            }
            // Only a character that was really obtained is registered. A null result skips both
            // the parent reset and AgregarCharacter.
            if (ret != null) {
                // Cleared after the pool call, so the returned character ends with no parent
                // whatever GetCharacter assigned.
                ret.ParentCharacter = null;
                // Registers the character with this map; the caller gets the same instance.
                AgregarCharacter(ret);
            }
            // Null means either an unsupported id or an empty result from the pool, so callers
            // must check it before use.
            return ret;
        }

        /// <summary>
        /// Same as the overload above, but the given parent is passed to the pool and set again
        /// afterwards. A null parentCharacter makes it behave exactly like the overload without a
        /// parent.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre, Character parentCharacter) {
            Character ret = null;
            // Same normalisation as before: the name is trimmed, then upper-cased, and a null name
            // throws here.
            Nombre = Nombre.Trim().ToUpper();
            // Copied so that each case passes the caller's parent to GetCharacter.
            Character ParentCharacter = parentCharacter;
            switch (Clase) {
                case ids.BILLYFLAME:
                    ret = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.FLAMA:
                    ret = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.BEAM:
                    ret = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.GRANADA:
                    ret = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.ESTALACTITA:
                    ret = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.CITIZEN:
                    ret = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.ENERGYBAR:
                    ret = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.SANGRE:
                    ret = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.MOTOQUERO:
                    ret = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.CORNUDO:
                    ret = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PANCHO:
                    ret = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PENDEJO:
                    ret = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.GORDA:
                    ret = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.MOSTAZA:
                    ret = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PEDO:
                    ret = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PECERA:
                    ret = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.BONUS:
                    ret = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                // These ids get no character here either, and the parent argument is ignored for
                // them.
                case ids.EXPLOTAR:
                    break;
                case ids.CHOCOAIRE:
                    break;
                case ids.ATAQUEPEDO:
                    break;
                case ids.CHORRO1:
                    break;
            }
            if (ret != null) {
                // Set to the caller's parent after the pool call, so the final value is
                // parentCharacter even if GetCharacter set something else.
                ret.ParentCharacter = parentCharacter;
                AgregarCharacter(ret);
            }
            return ret;
        }

        /// <summary>
        /// Creates a parentless character under a generated name in place of a caller-supplied one.
        /// The supported and unsupported ids are the same as in the other overloads.
        /// </summary>
        public override Character CrearCharacter(ids Clase) {
            Character ret = null;
            // The prefix is the enum member name as ToString returns it, with no upper-casing
            // applied, followed by an underscore.
            string Nombre = Clase.ToString() + "_";
            int numero = 1;
            Character ParentCharacter = null;
            // Finds the smallest n from 1 upward for which "prefix + n" is not a key of
            // Characters. With BEAM_1 and BEAM_2 present the result is BEAM_3; with only BEAM_2
            // present it is BEAM_1. The name is chosen before the pool is asked, and nothing is
            // registered for an unsupported id, so no number is used up in that case.
            while (Characters.ContainsKey(Nombre + numero)) {
                numero++;
            }
            // Appends the free number found above, giving for example "BEAM_3".
            Nombre += numero;
            switch (Clase) {
                case ids.BILLYFLAME:
                    // The generated name is written only when the pool returns a character, just
                    // as in the named overloads.
                    ret = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.FLAMA:
                    ret = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.BEAM:
                    ret = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.GRANADA:
                    ret = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.ESTALACTITA:
                    ret = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.CITIZEN:
                    ret = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.ENERGYBAR:
                    ret = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.SANGRE:
                    ret = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.MOTOQUERO:
                    ret = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.CORNUDO:
                    ret = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PANCHO:
                    ret = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PENDEJO:
                    ret = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.GORDA:
                    ret = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.MOSTAZA:
                    ret = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PEDO:
                    ret = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PECERA:
                    ret = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.BONUS:
                    ret = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, ParentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                // These ids reach the end with ret null, so the generated name is discarded.
                case ids.EXPLOTAR:
                    break;
                case ids.CHOCOAIRE:
                    break;
                case ids.ATAQUEPEDO:
                    break;
                case ids.CHORRO1:
                    break;
            }
            // A successful result is made parentless and registered. Once registered, the next
            // call for the same id will see this name and pick the following number, provided
            // AgregarCharacter stores the character in Characters under that name.
            if (ret != null) {
                ret.ParentCharacter = null;
                AgregarCharacter(ret);
            }
            return ret;
        }

        /// <summary>
        /// Combines the generated name of the overload above with a caller-supplied parent, which
        /// goes to the pool and is set again after it.
        /// </summary>
        public override Character CrearCharacter(ids Clase, Character parentCharacter) {
            Character ret = null;
            string Nombre = Clase.ToString() + "_";
            int numero = 1;
            // Same free-number search as the parentless generated-name overload. The search only
            // reads Characters and does not reserve the name, so the name is first occupied when
            // AgregarCharacter runs.
            while (Characters.ContainsKey(Nombre + numero)) {
                numero++;
            }
            Nombre += numero;
            switch (Clase) {
                case ids.BILLYFLAME:
                    // Here the parameter parentCharacter is passed straight to the pool, with no
                    // local copy.
                    ret = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.FLAMA:
                    ret = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.BEAM:
                    ret = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.GRANADA:
                    ret = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.ESTALACTITA:
                    ret = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.CITIZEN:
                    ret = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.ENERGYBAR:
                    ret = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.SANGRE:
                    ret = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.MOTOQUERO:
                    ret = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.CORNUDO:
                    ret = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PANCHO:
                    ret = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PENDEJO:
                    ret = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.GORDA:
                    ret = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.MOSTAZA:
                    ret = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PEDO:
                    ret = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.PECERA:
                    ret = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                case ids.BONUS:
                    ret = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, parentCharacter);
                    if (ret != null) {
                        ret.Nombre = Nombre;
                    }
                    break;
                // Unsupported ids return null without touching Characters, whatever parent is
                // given.
                case ids.EXPLOTAR:
                    break;
                case ids.CHOCOAIRE:
                    break;
                case ids.ATAQUEPEDO:
                    break;
                case ids.CHORRO1:
                    break;
            }
            if (ret != null) {
                // The parent is assigned again after the pool call, so the returned character's
                // ParentCharacter equals the argument, including null.
                ret.ParentCharacter = parentCharacter;
                AgregarCharacter(ret);
            }
            return ret;
        }

    }
}
