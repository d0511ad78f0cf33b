/*
 * Runs the MEDALS map. The constructor opens the map file, and OnLoad resets scroll and zoom,
 * hides the combo monitor and shows each of the three medal elements only when its SaveGameClass
 * flag is set. OnEachFrame hands control to Update2, which goes to MAINMENU when the first
 * player's B input is set. The talk, look, action, item and flag hooks do nothing beyond reading
 * values into locals, and no principal character is returned. The four CrearCharacter overloads
 * share one shape: choose a name, take an instance of the requested class from CharacterPool for
 * this map, set its name and parent, then pass it to AgregarCharacter.
 */
using System; 

using Microsoft.Xna.Framework; 
using Microsoft.Xna.Framework.Graphics; 
using Microsoft.Xna.Framework.Input; 
using Microsoft.Xna.Framework.GamerServices; 

namespace XnaAnimationCreator
{
    public class MapMEDALS : XNAMap
	{ 
		//----------------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------------
		public MapMEDALS(Microsoft.Xna.Framework.Game game)
            : base(game, "Imagenes\\") 
		{
            // OnLoad later looks up MEDALLA_EASY, MEDALLA_MEDIUM and MEDALLA_HARD by name, so the
            // map file opened here has to define all three elements.
            OpenMap("Maps\\MEDALS.galveviaMap");
            ModoDeFisica = ModoDeFisicaEnum.Scum; 
		} 

        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        public override Character GetCharacterPrincipal()
        {
            // This map has no principal character, so every caller of GetCharacterPrincipal on it
            // receives null and must handle that case.
            return null;

        }

		public override void OnStartMap()
		{ 
			Zoom = 1; 
            // Each start of the map sets zoom back to 1 and applies the limits given by the
            // TOPLEFT and BOTTOMRIGHT ids.
            SetLimits(ids.TOPLEFT, ids.BOTTOMRIGHT); 
		}

        public override void OnMessage(object sender, string msg, double[] numParams, string[] strParams)
		{
			msg = msg.ToUpper().Trim();
		}

		public override void OnEachFrame(GameTime gameTime)
		{
            // All per-frame logic of this map is in Update2, so its input check runs once per game
            // frame.
            Update2(); 
		}

        public override void OnDialogCommand(string dialogFrom, string cmd)
		{ 
		}

		public override void OnClock(Clock clock)
		{ 
		} 

		//----------------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------------
        public override void FlagCollision(MapaFlag flag, Character Chr)
		{
			//evitar warnings 
			ids nombre = flag.FlagName;
		}

        public override void FlagOnTalk(MapaFlag flag, Character Chr, int time)
		{
			//evitar warnings 
			ids nombre = flag.FlagName;
		}

		public override void FlagOnAction(MapaFlag flag, Character Chr, int time)
		{
			//evitar warnings 
			ids nombre = flag.FlagName;
		}

        public override void FlagOnUseItem(MapaFlag flag, Character Chr, InventoryItem item, int time)
		{
			//evitar warnings 
			ids nombre = flag.FlagName;
		}

		public override void FlagOnLook(MapaFlag flag, Character Chr, int time)
		{
			//evitar warnings 
			ids nombre = flag.FlagName;
		}

		//----------------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------------
		public override void ElementOnTalk(MapElement ele, Character Chr, int time)
		{
			bool cat1 = (ele.Nombre == "MEDALLA_EASY");
			bool cat2 = (ele.Nombre == "MEDALLA_MEDIUM");
			bool cat3 = (ele.Nombre == "MEDALLA_HARD");
		}

		public override void ElementOnAction(MapElement ele, Character Chr, int time)
		{
			bool cat1 = (ele.Nombre == "MEDALLA_EASY");
			bool cat2 = (ele.Nombre == "MEDALLA_MEDIUM");
			bool cat3 = (ele.Nombre == "MEDALLA_HARD");
		}

		public override void ElementOnLook(MapElement ele, Character Chr, int time)
		{
			bool cat1 = (ele.Nombre == "MEDALLA_EASY");
			bool cat2 = (ele.Nombre == "MEDALLA_MEDIUM");
			bool cat3 = (ele.Nombre == "MEDALLA_HARD");
		}

        public override void ElementOnUseItem(MapElement ele, Character Chr, InventoryItem item, int time)
		{
            bool cat1 = (ele.Nombre == "MEDALLA_EASY");
            bool cat2 = (ele.Nombre == "MEDALLA_MEDIUM");
            bool cat3 = (ele.Nombre == "MEDALLA_HARD");
		}

		//----------------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------------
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

		//----------------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------------
        public override Character CrearCharacter(ids Clase, string Nombre)
        {
            Character chr;
            // Names are trimmed and uppercased first, so " billy " and "BILLY" both become BILLY.
            // A null Nombre throws NullReferenceException here, before anything is taken from the
            // pool.
            Nombre = Nombre.Trim().ToUpper();

            chr = null;

            // Each listed case asks CharacterPool for that class with this map and a null parent,
            // then names the result. ids.NINGUNO, and any class not listed, leaves chr null, so
            // nothing is added and null is returned.
            switch (Clase)
            {
                case ids.NINGUNO:
                break;
                case ids.BILLYFLAME:
                    // The cast to Game1 throws InvalidCastException if ThisGame is any other Game,
                    // even though the constructor accepts a plain Game.
                    chr = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)ThisGame, this, null);
                    // The name is set only when the pool returned an instance. A null result falls
                    // through to the check after the switch and is returned as null.
                    if (chr != null) chr.Nombre = Nombre;
                break;
                case ids.FLAMA:
                    chr = CharacterPool.GetCharacter(ids.FLAMA, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.BEAM:
                    chr = CharacterPool.GetCharacter(ids.BEAM, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.GRANADA:
                    chr = CharacterPool.GetCharacter(ids.GRANADA, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.ESTALACTITA:
                    chr = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.CITIZEN:
                    chr = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;
                
                case ids.ENERGYBAR:
                    chr = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.SANGRE:
                    chr = CharacterPool.GetCharacter(ids.SANGRE, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.MOTOQUERO:
                    chr = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.CORNUDO:
                    chr = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.PANCHO:
                    chr = CharacterPool.GetCharacter(ids.PANCHO, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.PENDEJO:
                    chr = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.GORDA:
                    chr = CharacterPool.GetCharacter(ids.GORDA, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.MOSTAZA:
                    chr = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;
                
                case ids.PEDO:
                    chr = CharacterPool.GetCharacter(ids.PEDO, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.PECERA:
                    chr = CharacterPool.GetCharacter(ids.PECERA, (Game1)ThisGame, this, null);
                    if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.BONUS:
                chr = CharacterPool.GetCharacter(ids.BONUS, (Game1)ThisGame, this, null);
                if (chr != null) chr.Nombre = Nombre;
                break;

            }
        
            // Only a non-null result is passed to AgregarCharacter. ParentCharacter is set to null
            // here, in line with the null parent given to the pool.
            if (chr != null)
            {
                chr.ParentCharacter = null;
                AgregarCharacter(chr);
            }

            return chr; 
        }

        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        public override Character CrearCharacter(ids Clase, string Nombre, Character parentCharacter)
        {
            Character chr;
            // This uses the same trimming, uppercasing and null-name behaviour as the two-argument
            // overload.
            Nombre = Nombre.Trim().ToUpper();

            chr = null;

            // The cases match the two-argument overload, except that parentCharacter goes to the
            // pool. It may itself be null, which gives the same result as that overload.
            switch (Clase)
            {
                case ids.NINGUNO:
                break;
                case ids.BILLYFLAME:
                chr = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;
                case ids.FLAMA:
                chr = CharacterPool.GetCharacter(ids.FLAMA, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.BEAM:
                chr = CharacterPool.GetCharacter(ids.BEAM, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.GRANADA:
                chr = CharacterPool.GetCharacter(ids.GRANADA, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.ESTALACTITA:
                chr = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.CITIZEN:
                chr = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.ENERGYBAR:
                chr = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.SANGRE:
                chr = CharacterPool.GetCharacter(ids.SANGRE, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.MOTOQUERO:
                chr = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.CORNUDO:
                chr = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.PANCHO:
                chr = CharacterPool.GetCharacter(ids.PANCHO, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.PENDEJO:
                chr = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.GORDA:
                chr = CharacterPool.GetCharacter(ids.GORDA, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.MOSTAZA:
                chr = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;
                
                case ids.PEDO:
                chr = CharacterPool.GetCharacter(ids.PEDO, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.PECERA:
                chr = CharacterPool.GetCharacter(ids.PECERA, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;

                case ids.BONUS:
                chr = CharacterPool.GetCharacter(ids.BONUS, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = Nombre;
                break;
            }
        
            if (chr != null)
            {
                // The parent is assigned again after the pool returns, so the character carries
                // the given parent whatever value the pooled instance held.
                chr.ParentCharacter = parentCharacter;
                AgregarCharacter(chr);
            }
        
            return chr; 
        }

        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        public override Character CrearCharacter(ids Clase)
        {
            Character chr; 
            string nombre; 
            int cont; 
            Character parentCharacter; 

            chr = null; 
            // The automatic name starts from the enum's own text, not a trimmed or uppercased
            // string: ids.FLAMA gives "FLAMA_".
            nombre = Clase + "_"; 
            cont = 1; 
            // parentCharacter is fixed at null, so each character is requested from the pool
            // without a parent, and ParentCharacter is cleared again after the switch.
            parentCharacter = null; 

            // This counts up from 1 until Characters has no such key. With FLAMA_1 and FLAMA_2
            // present the result is FLAMA_3. If only FLAMA_2 exists, FLAMA_1 is chosen, so freed
            // numbers are reused.
            while (Characters.ContainsKey(nombre + cont))
                cont++; 

            nombre = nombre + cont;

            // The name is fixed before the switch, so an unmatched class such as ids.NINGUNO still
            // runs the search but returns null without adding anything.
            switch (Clase)
            {
                case ids.NINGUNO:
                break;
                case ids.BILLYFLAME:
                    // Each case takes the instance from CharacterPool and gives it the generated
                    // name, so two calls for the same class get different names only if the first
                    // was added to Characters in between.
                    chr = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;
                case ids.FLAMA:
                    chr = CharacterPool.GetCharacter(ids.FLAMA, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.BEAM:
                    chr = CharacterPool.GetCharacter(ids.BEAM, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.GRANADA:
                    chr = CharacterPool.GetCharacter(ids.GRANADA, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.ESTALACTITA:
                    chr = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.CITIZEN:
                    chr = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.ENERGYBAR:
                    chr = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.SANGRE:
                    chr = CharacterPool.GetCharacter(ids.SANGRE, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.MOTOQUERO:
                    chr = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.CORNUDO:
                    chr = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.PANCHO:
                    chr = CharacterPool.GetCharacter(ids.PANCHO, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.PENDEJO:
                    chr = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.GORDA:
                    chr = CharacterPool.GetCharacter(ids.GORDA, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.MOSTAZA:
                    chr = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.PEDO:
                    chr = CharacterPool.GetCharacter(ids.PEDO, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.PECERA:
                    chr = CharacterPool.GetCharacter(ids.PECERA, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.BONUS:
                chr = CharacterPool.GetCharacter(ids.BONUS, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = nombre;
                break;
            }

            // The name was free when tested against Characters. The character is passed to
            // AgregarCharacter only if the pool returned one.
            if (chr != null)
            {
                chr.ParentCharacter = null;
                AgregarCharacter(chr);
            }

            return chr;

        }

        //----------------------------------------------------------------------------------------------
        //----------------------------------------------------------------------------------------------
        public override Character CrearCharacter(ids Clase, Character parentCharacter)
        {
            Character chr;
            string nombre;
            int cont;

            chr = null;
            // This uses the same automatic naming as CrearCharacter(ids): the first free Clase_N,
            // counting N from 1.
            nombre = Clase + "_";
            cont = 1;
        
            while (Characters.ContainsKey(nombre + cont))
                cont++;

            nombre = nombre + cont;

            // The cases match CrearCharacter(ids) except that the caller's parentCharacter is
            // passed to the pool.
            switch (Clase)
            {
                case ids.NINGUNO:
                break;
                case ids.BILLYFLAME:
                    chr = CharacterPool.GetCharacter(ids.BILLYFLAME, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;
                case ids.FLAMA:
                    chr = CharacterPool.GetCharacter(ids.FLAMA, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;
                
                case ids.BEAM:
                    chr = CharacterPool.GetCharacter(ids.BEAM, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.GRANADA:
                    chr = CharacterPool.GetCharacter(ids.GRANADA, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.ESTALACTITA:
                    chr = CharacterPool.GetCharacter(ids.ESTALACTITA, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.CITIZEN:
                    chr = CharacterPool.GetCharacter(ids.CITIZEN, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.ENERGYBAR:
                    chr = CharacterPool.GetCharacter(ids.ENERGYBAR, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.SANGRE:
                    chr = CharacterPool.GetCharacter(ids.SANGRE, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.MOTOQUERO:
                    chr = CharacterPool.GetCharacter(ids.MOTOQUERO, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.CORNUDO:
                    chr = CharacterPool.GetCharacter(ids.CORNUDO, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.PANCHO:
                    chr = CharacterPool.GetCharacter(ids.PANCHO, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.PENDEJO:
                    chr = CharacterPool.GetCharacter(ids.PENDEJO, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.GORDA:
                    chr = CharacterPool.GetCharacter(ids.GORDA, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.MOSTAZA:
                    chr = CharacterPool.GetCharacter(ids.MOSTAZA, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.PEDO:
                    chr = CharacterPool.GetCharacter(ids.PEDO, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.PECERA:
                    chr = CharacterPool.GetCharacter(ids.PECERA, (Game1)ThisGame, this, parentCharacter);
                    if (chr != null) chr.Nombre = nombre;
                break;

                case ids.BONUS:
                chr = CharacterPool.GetCharacter(ids.BONUS, (Game1)ThisGame, this, parentCharacter);
                if (chr != null) chr.Nombre = nombre;
                break;
            }

            if ( chr != null )
            {
                // The parent is reassigned after the pool call, as in the three-argument overload,
                // so the returned character carries exactly the parent given here.
                chr.ParentCharacter = parentCharacter;
                AgregarCharacter(chr);
            }

            return chr;  

        }

		//for keyframe support 
		public override void OnLoad()
		{ 
			// Scroll goes back to the origin and zoom to 1 on every load, so each visit starts
			// from the same view.
			Scroll = new Point(0, 0); 
            Zoom = 1; 

            // The combo monitor is hidden while this map is shown.
            ComboMonitor.Visible = false;

            // Each medal element copies its save flag. MedalMedium true shows MEDALLA_MEDIUM and
            // false hides it. Each element is looked up by name through Element.
            this.Element("MEDALLA_EASY").Visible = SaveGameClass.MedalEasy; 
            this.Element("MEDALLA_MEDIUM").Visible = SaveGameClass.MedalMedium; 
            this.Element("MEDALLA_HARD").Visible = SaveGameClass.MedalHard; 
		} 

		//----------------------------------------------------------------------------------------------
		//----------------------------------------------------------------------------------------------
		public void Inicializacion2()
		{ 

		} 

		//********************************************************************************************* 
		// 
		//********************************************************************************************* 
		public void Update2()
		{ 
            // XNAInput.VP1.B is read on each frame through OnEachFrame, and on any frame where it
            // is true LoadMap("MAINMENU") is requested.
            if (XNAInput.VP1.B)
                Juego.Get.LoadMap("MAINMENU");  
		} 
	} 
} 
