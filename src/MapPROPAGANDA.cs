/*
 * Runs a screen that offers the full game for purchase; its layout comes from a map file and it
 * has no main character. Each frame, OnEachFrame calls Update2, a four-state machine kept in
 * _estado. From the offer, A opens either the Guide sign-in or the marketplace, depending on
 * whether player VP1's profile can buy. B leaves through DoNextAction, which loads the map named
 * by ComboMonitor.NextAction or saves and exits. Guide state is polled frame by frame rather than
 * awaited, and the four CrearCharacter overloads share one table of seventeen ids fetched from
 * CharacterPool.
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
    public class MapPROPAGANDA : XNAMap
    {
        /// <summary>
        /// These are the states of the purchase flow. In propaganda the offer is shown, logingIn
        /// waits for the sign-in Guide to close, buying waits on the marketplace Guide, and
        /// tryagain follows a sign-in that produced no usable profile.
        /// </summary>
        private enum enumState { propaganda, buying, tryagain, logingIn }
        /// <summary>
        /// It is never assigned in the constructor, so the flow starts at propaganda, the enum's
        /// first value.
        /// </summary>
        private enumState _estado;

        /// <summary>
        /// Puts the view at the origin with zoom 1 and hides the ComboMonitor overlay while this
        /// screen is loaded.
        /// </summary>
        public override void OnLoad()
        {
            this.Scroll = new Point(0, 0);
            this.Zoom = 1;

            ComboMonitor.Visible = false;        
        }

        public void Inicializacion2()
        {
        }

        /// <summary>
        /// Leaves the screen according to ComboMonitor.NextAction. Any value other than the four
        /// handled cases does nothing here, so the screen stays as it is.
        /// </summary>
        void DoNextAction()
        {
            switch (ComboMonitor.NextAction)
            {
                case ComboMonitor.enumNextAction.mainmenu:
                    Juego.Get.LoadMap("MAINMENU");
                    break;
                case ComboMonitor.enumNextAction.medals:
                    Juego.Get.LoadMap("medals");
                    break;
                case ComboMonitor.enumNextAction.restart:
                    // The restart choice goes back to the level the player came from.
                    Juego.Get.LoadMap(ComboMonitor.Dificultad == ComboMonitor.enumDificultad.Tutorial ? "tutorial" : "nivel2");
                    break;
                case ComboMonitor.enumNextAction.exit:
                    // The exit flag is raised only from the callback handed to SaveAndExit, so
                    // exiting waits until the save routine invokes it.
                    SaveGameClass.SaveAndExit(() =>
                        {
                            XnaGeneral.Exit = true;
                        });
                    break;
            }
        }

        /// <summary>
        /// Advances the purchase flow by one step. It is driven once per frame from OnEachFrame and
        /// reads VP1's buttons, the signed-in gamer for VP1's controller index and the Guide's
        /// visibility and trial state.
        /// </summary>
        public void Update2()
        {
            switch (this._estado)
            {
                // In this state B is tested before A, so if both are pressed on the same frame,
                // DoNextAction runs and the purchase branch is still evaluated afterwards.
                case enumState.propaganda:
                    //salir de la propaganda
                    if (XNAInput.VP1.B)
                    {
                        // Leaving uses the same route as a completed purchase in the buying state.
                        this.DoNextAction();
                    }

                    //comprar el juego
                    if (XNAInput.VP1.A)
                    {
                        // A profile can buy only when VP1's slot has a signed-in gamer who is on
                        // Live, is not a guest and has AllowPurchaseContent; failing any of these
                        // sends the player to sign-in first. The null test comes first, so the
                        // later member reads never run on a missing gamer.
                        if (Gamer.SignedInGamers[XNAInput.PIndexOfVP1] == null ||
                            !Gamer.SignedInGamers[XNAInput.PIndexOfVP1].IsSignedInToLive ||
                            Gamer.SignedInGamers[XNAInput.PIndexOfVP1].IsGuest ||
                            !Gamer.SignedInGamers[XNAInput.PIndexOfVP1].Privileges.AllowPurchaseContent)
                        {
                            // Opens one sign-in pane with onlineOnly false, so local profiles may
                            // be chosen.
                            Guide.ShowSignIn(1, false);
                            _estado = enumState.logingIn;
                            // Spins until the Guide reports visible. Without this wait, the
                            // logingIn branch could see IsVisible still false on the next frame
                            // and treat the sign-in as already closed.
                            while (!Guide.IsVisible)
                            {
                            }
                        }
                        else
                        {
                            // Opens the marketplace for the controller index mapped to VP1.
                            Guide.ShowMarketplace(XNAInput.PIndexOfVP1);
                            _estado = enumState.buying;
                            // Same wait as above, so the buying state does not read the Guide as
                            // closed before it has opened.
                            while (!Guide.IsVisible)
                            { }
                        }
                    }
                    break;

                // Nothing happens while the sign-in Guide is open. Once it closes, the same four
                // eligibility checks are repeated on whatever profile now sits in VP1's slot.
                case enumState.logingIn:
                    if (!Guide.IsVisible)
                    {
                        if (Gamer.SignedInGamers[XNAInput.PIndexOfVP1] == null ||
                            !Gamer.SignedInGamers[XNAInput.PIndexOfVP1].IsSignedInToLive ||
                            Gamer.SignedInGamers[XNAInput.PIndexOfVP1].IsGuest ||
                            !Gamer.SignedInGamers[XNAInput.PIndexOfVP1].Privileges.AllowPurchaseContent)
                        {
                            // Swaps the HUD to the "buygameneed" sprite; the tryagain state then
                            // waits for A or B.
                            Hud.SetSprite("buygameneed");
                            _estado = enumState.tryagain;
                        }
                        else
                        {
                            // Sign-in produced a profile that can buy, so the marketplace opens
                            // directly without returning to the offer first.
                            Guide.ShowMarketplace(XNAInput.PIndexOfVP1);
                            _estado = enumState.buying;
                            while (!Guide.IsVisible)
                            { }
                        }
                    }
                    break;
                // Both checks run on every frame in this state. IsTrialMode turning false leaves
                // the screen through DoNextAction, and the marketplace closing sends the flow back
                // to the offer.
                case enumState.buying:
                    //si no es trialmode salir de la propaganda
                    if (!Guide.IsTrialMode)
                    {
                        // The game is no longer in trial mode, so the purchase has gone through
                        // and the screen leaves the same way B does from the offer.
                        this.DoNextAction();
                    }

                    //salir de la zona en la que aparece la ventana del maketplace
                    if (!Guide.IsVisible)
                    {
                        // Closing the marketplace while still in trial mode returns to the offer,
                        // where A can reopen it.
                        _estado = enumState.propaganda;
                    }
                    break;

                // Reached only after a sign-in attempt ended with a profile that still fails the
                // eligibility checks.
                case enumState.tryagain:
                    if (XNAInput.VP1.B)
                    {
                        // Removes the "buygameneed" sprite before returning to the offer.
                        Hud.Clear();
                        _estado = enumState.propaganda;
                    }

                    if (XNAInput.VP1.A)
                    {
                        // The retry uses onlineOnly true, so only Live-enabled profiles can be
                        // picked this time. The spin that follows keeps logingIn from seeing the
                        // Guide as already closed.
                        Guide.ShowSignIn(1, true);
                        _estado = enumState.logingIn;
                        while (!Guide.IsVisible)
                        {
                        }
                    }
                    break;
            }
        }


        // CONSTRUCTOR
        public MapPROPAGANDA(Game game)
            : base(game, @"Imagenes\")
        {
            // Opens this screen's layout from its map file once the base constructor has run with
            // the image path prefix, then selects the Scum physics mode.
            this.OpenMap(@"Maps\PROPAGANDA.galveviaMap");
            this.ModoDeFisica = XNAMap.ModoDeFisicaEnum.Scum;
        }

        #region Overrides
        /// <summary>
        /// This screen declares no principal character, so callers get null.
        /// </summary>
        public override Character GetCharacterPrincipal()
        {
            return null;
        }

        /// <summary>
        /// Zoom is reset here as well as in OnLoad. The view is bounded by the map objects with the
        /// TOPLEFT and BOTTOMRIGHT ids.
        /// </summary>
        public override void OnStartMap()
        {
            this.Zoom = 1;

            this.SetLimits(ids.TOPLEFT, ids.BOTTOMRIGHT);
        }

        /// <summary>
        /// Normalizes the message to trimmed upper case and then returns, so no message changes
        /// anything on this screen.
        /// </summary>
        public override void OnMessage(object sender, string msg, double[] numParams, string[] strParams)
        {
            msg = msg.ToUpper().Trim();
            return;
        }

        /// <summary>
        /// The only per-frame work on this map is the purchase state machine.
        /// </summary>
        public override void OnEachFrame(GameTime gameTime)
        {
            this.Update2();
        }

        public override void OnDialogCommand(string dialogFrom, string cmd)
        {
        }

        public override void OnClock(Clock clock)
        {
        }

        /// <summary>
        /// Each flag handler reads the flag's id and takes no further action, so flags on this map
        /// trigger nothing.
        /// </summary>
        public override void FlagCollision(MapaFlag flag, Character Chr)
        {
            ids flagName = flag.FlagName;
        }

        public override void FlagOnTalk(MapaFlag flag, Character Chr, int time)
        {
            ids flagName = flag.FlagName;
        }

        public override void FlagOnAction(MapaFlag flag, Character Chr, int time)
        {
            ids flagName = flag.FlagName;
        }

        public override void FlagOnUseItem(MapaFlag flag, Character Chr, InventoryItem item, int time)
        {
            ids flagName = flag.FlagName;
        }

        public override void FlagOnLook(MapaFlag flag, Character Chr, int time)
        {
            ids flagName = flag.FlagName;
        }

        /// <summary>
        /// The element and character interaction handlers have empty bodies, so talking, acting,
        /// looking or using items on them has no effect here.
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

        // AGREGAR UN Character
        public override Character CrearCharacter(ids Clase, string Nombre)
        {
            //variables
            Character p = null;

            // Creates a character under a given name with no parent. The name is trimmed and
            // upper-cased first, so " bob " is stored as "BOB", and a null name throws here before
            // the pool is touched.
            Nombre = Nombre.Trim().ToUpper();

            //crear
            Character parentCharacter = null;

            // Each of the seventeen cases asks CharacterPool for that id with a null parent and
            // stamps the normalized name. Any other id matches no case and leaves p null.
            switch (Clase)
            {
                case ids.BILLYFLAME:
                    p = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, parentCharacter);
                    // The pool may hand back null, in which case no name is set and nothing is
                    // added to the map.
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.FLAMA:
                    p = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.BEAM:
                    p = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.GRANADA:
                    p = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.ESTALACTITA:
                    p = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.CITIZEN:
                    p = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.ENERGYBAR:
                    p = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.SANGRE:
                    p = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.MOTOQUERO:
                    p = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.CORNUDO:
                    p = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PANCHO:
                    p = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PENDEJO:
                    p = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.GORDA:
                    p = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.MOSTAZA:
                    p = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PEDO:
                    p = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PECERA:
                    p = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.BONUS:
                    p = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;
            }

            if(p!=null)
            {
                // The parent is cleared after the pool call, so the result has no parent whatever
                // the pool assigned.
                p.ParentCharacter = null;

                // Registers the character with this map. Only non-null results reach this step,
                // and the caller gets the same reference back.
                AgregarCharacter(p);
            }

            // A null result means either an id outside the table or a pool that returned nothing.
            return p;
        }

        /// <summary>
        /// Works like the named overload without a parent, but the given parent is passed to the
        /// pool and then set again on the result.
        /// </summary>
        public override Character CrearCharacter(ids Clase, string Nombre, Character parentCharacter)
        {
            //variables
            Character p = null;

            // The name is normalized the same way as in the parentless named overload.
            Nombre = Nombre.Trim().ToUpper();

            //crear
            switch (Clase)
            {
                case ids.BILLYFLAME:
                    p = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.FLAMA:
                    p = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.BEAM:
                    p = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.GRANADA:
                    p = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.ESTALACTITA:
                    p = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.CITIZEN:
                    p = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.ENERGYBAR:
                    p = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.SANGRE:
                    p = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.MOTOQUERO:
                    p = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.CORNUDO:
                    p = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PANCHO:
                    p = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PENDEJO:
                    p = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.GORDA:
                    p = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.MOSTAZA:
                    p = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PEDO:
                    p = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PECERA:
                    p = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.BONUS:
                    p = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;
            }

            if(p != null)
            {
                // Reassigns the parent after pooling, so the returned character carries the one
                // given here, including a null one.
                p.ParentCharacter = parentCharacter;

                // Registration happens only for a non-null result, after the name and parent are
                // both in place.
                AgregarCharacter(p);
            }

            return p;
        }

        /// <summary>
        /// Creates a character with a generated name and no parent.
        /// </summary>
        public override Character CrearCharacter(ids Clase)
        {
            //variables
            Character p = null;

            //nombre anonimo
            string Nombre = Clase + "_";
            // The name prefix is the enum member's name plus an underscore, and the serial search
            // starts at 1 and stops at the first free key. With BONUS_1 and BONUS_2 present a new
            // BONUS becomes BONUS_3, while if only BONUS_2 exists it takes BONUS_1.
            int serie = 1;
            while (Characters.ContainsKey(Nombre + serie)) //buscar un nombre anonimo que no exista
            {
                serie++;
            }
            Nombre = Nombre + serie;

            //crear
            Character parentCharacter = null;

            // Same seventeen-case table as the named overloads, here stamping the generated name.
            switch (Clase)
            {
                case ids.BILLYFLAME:
                    p = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.FLAMA:
                    p = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.BEAM:
                    p = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.GRANADA:
                    p = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.ESTALACTITA:
                    p = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.CITIZEN:
                    p = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.ENERGYBAR:
                    p = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.SANGRE:
                    p = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.MOTOQUERO:
                    p = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.CORNUDO:
                    p = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PANCHO:
                    p = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PENDEJO:
                    p = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.GORDA:
                    p = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.MOSTAZA:
                    p = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PEDO:
                    p = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PECERA:
                    p = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.BONUS:
                    p = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;
            }

            if (p != null)
            {
                // Cleared as in the named overload, since this variant takes no parent.
                p.ParentCharacter = null;
                AgregarCharacter(p);
            }

            return p;
        }

        /// <summary>
        /// Generates a name as in the parentless overload, hands the parent to the pool and
        /// reapplies it afterwards.
        /// </summary>
        public override Character CrearCharacter(ids Clase, Character parentCharacter)
        {
            //variables
            Character p = null;

            //nombre anonimo
            string Nombre = Clase + "_";
            // This is the same free-serial search as above. The name is picked before creation, so
            // a failed pool call leaves that serial free for the next request.
            int serie = 1;
            while (Characters.ContainsKey(Nombre + serie)) //buscar un nombre anonimo que no exista
            {
                serie++;
            }
            Nombre = Nombre + serie;

            //crear
            switch (Clase)
            {
                case ids.BILLYFLAME:
                    p = CharacterPool.GetCharacter(ids.BILLYFLAME, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.FLAMA:
                    p = CharacterPool.GetCharacter(ids.FLAMA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.BEAM:
                    p = CharacterPool.GetCharacter(ids.BEAM, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.GRANADA:
                    p = CharacterPool.GetCharacter(ids.GRANADA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.ESTALACTITA:
                    p = CharacterPool.GetCharacter(ids.ESTALACTITA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.CITIZEN:
                    p = CharacterPool.GetCharacter(ids.CITIZEN, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.ENERGYBAR:
                    p = CharacterPool.GetCharacter(ids.ENERGYBAR, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.SANGRE:
                    p = CharacterPool.GetCharacter(ids.SANGRE, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.MOTOQUERO:
                    p = CharacterPool.GetCharacter(ids.MOTOQUERO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.CORNUDO:
                    p = CharacterPool.GetCharacter(ids.CORNUDO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PANCHO:
                    p = CharacterPool.GetCharacter(ids.PANCHO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PENDEJO:
                    p = CharacterPool.GetCharacter(ids.PENDEJO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.GORDA:
                    p = CharacterPool.GetCharacter(ids.GORDA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.MOSTAZA:
                    p = CharacterPool.GetCharacter(ids.MOSTAZA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PEDO:
                    p = CharacterPool.GetCharacter(ids.PEDO, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.PECERA:
                    p = CharacterPool.GetCharacter(ids.PECERA, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;

                case ids.BONUS:
                    p = CharacterPool.GetCharacter(ids.BONUS, ThisGame, this, parentCharacter);
                    if (p != null)
                    {
                        p.Nombre = Nombre;
                    }
                    break;
            }

            if(p!=null)
            {
                // Set again after pooling, as in the named overload that takes a parent.
                p.ParentCharacter = parentCharacter;

                AgregarCharacter(p);
            }

            // Returns null for an id outside the table or an empty pool; otherwise it returns the
            // registered character.
            return p;
        }
        #endregion Overrides
    }
}
