/*
 * Holds one 2D game map: it loads the map from a sectioned text file, keeps its elements, layers,
 * flags, floor segments, tile grids and characters, and draws and updates them. OpenMap resets the
 * state, parses the file into those collections, and then builds an integer zone grid, from either
 * the floor segments or a named tile grid, which BusquedaDeCaminoFactory hands to the path
 * searcher. Update runs elements, flag-proximity callbacks, characters and the game manager, and
 * calls OnStartMap on its first call. Draw walks the layers from highest ZOrder down, interleaving
 * characters, tile grids, elements and particles. Scroll and Zoom drive the conversions between
 * screen and map points that hit tests and interaction dispatch use, while empty virtual hooks let
 * subclasses react to clicks, collisions, messages and clocks.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.IO;
using System.Globalization;
using System.Linq;
using Microsoft.Xna.Framework.Input; 


namespace XnaAnimationCreator
{
    /// <summary>
    /// Most behaviour specific to a given map comes from subclasses overriding the empty virtual
    /// hooks, while this class supplies loading, drawing, updating and the geometric queries.
    /// </summary>
    public class XNAMap
    {

        #region EVENTOS
        public delegate void MapDrawDelegate(SpriteBatch spriteBatch);
        /// <summary>
        /// Selects which family of hooks InterfaceInteractionAtPoint calls: OnAction, OnLook,
        /// OnTalk or OnUseItem.
        /// </summary>
        public enum TipoDeInteraccionEnum { Action, Look, Talk, UseItem }
        #endregion
        #region ENUMERATIVOS
        #region ModoDeFisicaEnum+ModoDeFisica
        public enum ModoDeFisicaEnum
        {
            Box2D,
            Farseer,
            Box2DScum,
            PlataformerSinMotor,
            Scum,
            TileGridCollision,
            PlataformerSinMotorTileGrid
        }
        /// <summary>
        /// Starts as Scum and changes only through the ModoDeFisica property.
        /// </summary>
        private ModoDeFisicaEnum _modoDeFisica = ModoDeFisicaEnum.Scum;
        #endregion
        #region CapasFMB
        public enum CapasFMB
        {
            Front = 1,
            Middle,
            Back
        }
        #endregion
        #region ItemActivo
        /// <summary>
        /// Duresas and Flags are derived from Pisos, so their values are 2 and 3.
        /// </summary>
        public enum ItemActivo
        {
            Elementos = 0,
            Pisos = 1,
            Duresas = Pisos + 1,
            Flags = Duresas + 1
        }
        #endregion
        #region CargandoMapa
        /// <summary>
        /// Parser state for OpenMap: a header line switches it, and the lines that follow are read
        /// under that state until the next header. ListaDeImagenes and SinEstado have no handling
        /// case, so lines read in those states have no effect.
        /// </summary>
        public enum CargandoMapa
        {
            SinEstado,
            MapInfo,
            ListaDeImagenes,
            MapElements,
            ListaDeCapas,
            Pisos_Segmentos,
            ListaDeFlags,
            TileGrids
        }
        #endregion        
        #region PathSearchStyleEnum
        /// <summary>
        /// Decides both how OpenMap builds the zone grid and which rectangle
        /// BusquedaDeCaminoFactory pairs with it: the bounding box of the floor segments, or a tile
        /// grid chosen by name.
        /// </summary>
        public enum PathSearchStyleEnum
        {
            byPisos,
            byTileGrid
        }
        #endregion
        #endregion

        /// <summary>
        /// The background fields are written by SetBackGroundImage and read by DrawBackGround. DX
        /// and DY multiply the scroll offset, so a value below 1 makes the background scroll slower
        /// than the map.
        /// </summary>
        private string _backGroundImg = "";
        private Point _backGroundImgOffset = new Point(0, 0);
        private double _backGoundImgDX = 0;
        private double _backGoundImgDY = 0;
        private SpriteClass _backGoundSprite = null;
        private bool _repeatX = false;
        private bool _repeatY = false;
        private GameTime _lastGameTime = new GameTime();
        /// <summary>
        /// Holds the last 100 per-update frame rates, newest at index 0. Update shifts them one
        /// slot each call and stores their mean in _fps.
        /// </summary>
        private double[] _fpss = new double[100];
        private double _fps;
        /// <summary>
        /// Counts the live characters whose KeepCount is set. AgregarCharacter raises it and
        /// MurioCharacter lowers it.
        /// </summary>
        private int _countTrackCharacters = 0;
        private XNAHud _hud;
        public Dictionary<Character, CEnergyBar> EnergyBars
        {
            get { return _energyBars; }
            set { _energyBars = value; }
        }
        private Dictionary<Character, CEnergyBar> _energyBars = new Dictionary<Character, CEnergyBar>();

        /// <summary>
        /// OpenMap replaces this collection with a new one on every load, so references taken
        /// before a load keep pointing at the old grids.
        /// </summary>
        private TileGridCollection _tileGrid = new TileGridCollection();



        public bool PauseCharacters
        {
            get { return _pauseCharacters; }
            set { _pauseCharacters = value; }
        }
        /// <summary>
        /// When true, Update skips character and GameManager updates. Element updates,
        /// flag-collision checks, OnEachFrame and the FPS tracking still run.
        /// </summary>
        private bool _pauseCharacters = false;


        public XNAHud Hud
        {
            get { return _hud; }
            set { _hud = value; }
        }
        public int CountTrackCharacters
        {
            get { return _countTrackCharacters; }
            // Clamps to zero, so an extra decrement leaves the count at 0 instead of going
            // negative.
            set { _countTrackCharacters = value; if (_countTrackCharacters < 0) _countTrackCharacters = 0; }
        }

        

        /// <summary>
        /// The sprite is looked up once, here, in the palette current at call time. Call this after
        /// the palette holding that sprite is loaded; if the lookup gives null, DrawBackGround
        /// draws nothing.
        /// </summary>
        public void SetBackGroundImage(string backGroundImg, Point offsetImg, double Dx, double Dy, bool repeatX, bool repeatY)
        {
            _backGroundImg = backGroundImg;
            _backGroundImgOffset = offsetImg;
            _backGoundImgDX = Dx;
            _backGoundImgDY = Dy;

            _backGoundSprite = m_PaletaSprites.BuscarSpritePorNombre(_backGroundImg);
            _repeatX = repeatX;
            _repeatY = repeatY;
            
        }

        public ModoDeFisicaEnum ModoDeFisica
        {
            get
            {
                return _modoDeFisica;
            }
            set
            {
                _modoDeFisica = value;
            }
        }
        /// <summary>
        /// The setter pushes the new palette into every loaded element so they resolve their
        /// sprites from it. Assigning the backing field directly skips this step.
        /// </summary>
        public PaletaDeSpritesClass PaletaSprites
        {
            get { return m_PaletaSprites; }
            set { m_PaletaSprites = value;
            foreach (MapElement mpElement in MapElements)
            {
                mpElement.PaletaDeSprites = m_PaletaSprites;
            }
            }
        }

        /// <summary>
        /// Stays 0 until the first Update finishes, which lets Update fire OnStartMap exactly once.
        /// </summary>
        private int CountUpdates { get { return m_countUpdates; } }
        private int m_countUpdates = 0;
        private PaletaDeSpritesClass m_PaletaSprites = null;

        public TileGridCollection TileGrids
        {
            get { return _tileGrid; }
            set { _tileGrid = value; }
        }

        private GameManagerClass m_gameManager = null;
        private double _countInsertSorted = 0;

        /// <summary>
        /// Keyed by each character's Nombre with the default case-sensitive comparer. Adding a
        /// second character with the same name throws in AgregarCharacter.
        /// </summary>
        protected Dictionary<string, Character> Characters { get; set; }
        /// <summary>
        /// Clears the caller's list and fills it with the current characters. The caller can then
        /// iterate the copy while characters are added to or removed from the map.
        /// </summary>
        public void GetCharacters(ref List<Character> characters)
        {
            characters.Clear();
            foreach (Character chr in Characters.Values)
            {
                characters.Add(chr);
            }
        }
        public bool PlataformerCollision { get; set; }
        public string SpriteFolder { get; set; }
        public bool CargarPisosEnCollisiones { get; set; }
        public Point ScreenCenter { get { return XnaDisplay.ScreenCenter; } }

        public ScrollManagerClass ScrollManager { get; set; }
        public Particles Particles { get; } = new Particles();
        
        public Game ThisGame { get; set; }

        
        

        private Piso m_Pisos = new Piso();
        public Piso Pisos
        {
            get { return m_Pisos; }
            set { m_Pisos = value; }
        }
        
        /// <summary>
        /// Returns null in this class. InterfaceInteractionAtPoint passes its result to the hooks
        /// as the acting character, so that argument is null unless a subclass overrides this.
        /// </summary>
        public virtual Character GetCharacterPrincipal() { return null; }

        /// <summary>
        /// Case-insensitive linear search that returns the first match and throws when there is
        /// none. SelectElementForName does the same search but returns null instead.
        /// </summary>
        public MapElement Element(string nombre)
        {
            foreach (MapElement element in MapElements)
            {
                if (string.Compare(element.Nombre, nombre, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return element;
                }
            }
            throw new Exception("El ELEMENTO de nombre '" + nombre + "' no existe en este mapa");
        }
        /// <summary>
        /// The name must match exactly, case included, because Characters uses the default
        /// comparer.
        /// </summary>
        public Character Char(string nombre)
        {
            
            if (Characters.ContainsKey(nombre)) return Characters[nombre];
            throw new Exception("El CHARACTER de nombre '" + nombre + "' no existe en este mapa");
        }

        /// <summary>
        /// Lookup goes through the IDSEqualityComparer that the constructor and OpenMap give
        /// MapFlags. A missing key throws.
        /// </summary>
        public MapaFlag Flag(ids nombre)
        {

            if (MapFlags.ContainsKey(nombre)) return MapFlags[nombre];
            throw new Exception("El FLAG de nombre '" + nombre + "' no existe en este mapa");
        }
        
        public List<MapElement> MapElements { get; set; } 

        public Dictionary<ids, MapaFlag>  MapFlags { get; set; }
        
        /// <summary>
        /// The constructor creates this dictionary without a comparer, so layer names are
        /// case-sensitive. OpenMap only clears it, and its case-insensitive branch runs only if
        /// Capas was set to null beforehand.
        /// </summary>
        public Dictionary<string, MapCapa> Capas { get; set; }

        
        

        /// <summary>
        /// Returns the first element with that Id, or null. OpenMap depends on this to attach owned
        /// floor segments.
        /// </summary>
        public MapElement GetElementById(int id)
        {
            foreach (MapElement element in MapElements)
            {
                if (element.Id == id) return element;
            }
            return null;
        }

        
        /// <summary>
        /// The map point is the screen point shifted by Scroll alone, so Zoom takes no part. For
        /// example, Scroll (100,50) and click (10,20) give (110,70). The first visible flag, in
        /// dictionary order, whose centre lies strictly within its Radio wins.
        /// </summary>
        public MapaFlag GetFlagAtScreenPoint(Point punto)
        {
            Point PuntoConScroll = new Point(m_scroll.X + punto.X, m_scroll.Y + punto.Y); ;
            foreach (MapaFlag Flag in MapFlags.Values)
            {
                if (Flag.Visible && Linea.GetDistance(Flag.Position, PuntoConScroll) < Flag.Radio && Flag.Visible)
                {
                    return Flag;
                }
            }
            return null;
        }
        
        
        
        public Character GetCharacterAtScreenPoint(Point punto)
        {
            Point PuntoConScroll = new Point(m_scroll.X + punto.X, m_scroll.Y + punto.Y);
            // Ascending ZOrder puts first the character that Draw paints last, which is the one on
            // top, so overlapping characters resolve to the visible one.
            var chrOrdenados = (from element in this.Characters.Values orderby element.ZOrder select element);
            foreach (Character Chr in chrOrdenados)
            {
                if (Chr.DoesPointIntersectBoundBox(PuntoConScroll))
                {
                    return Chr;
                }
            }
            return null;

        }
        
        public MapElement GetElementAtScreenPoint(Point punto)
        {
            Point PuntoConScroll = new Point(m_scroll.X + punto.X, m_scroll.Y + punto.Y);

            // Layers and the elements within each layer are checked in ascending ZOrder, the
            // reverse of Draw's painting order, so the frontmost hit wins. Elements with an empty
            // Nombre are never returned, which keeps unnamed decoration from being clicked.
            var CapasOrdenadas = (from capa in Capas.Values orderby capa.ZOrder select capa);

            IEnumerable<MapElement> _elements;
            foreach (MapCapa cp in CapasOrdenadas)
            {
                var Elementosordenados = (from element in MapElements orderby element.ZOrder select element);
                _elements = from x in Elementosordenados 
                            where cp.NombreCapa == x.Capa
                            select x;

                foreach (MapElement element in _elements)
                {
                    if (element.Visible && element.Nombre != "" && element.HitTest(new Vector2(PuntoConScroll.X, PuntoConScroll.Y)))
                    {
                        return element;
                    }
                }
            }
            return null;

        }
        public bool IsZoomIn { get { return ScrollManager.IsPanIn; } }
        public void ZoomIn(Point panPoint, double TargetZoom, double speed, bool linear)
        {
            ScrollManager.PanIn(panPoint, TargetZoom, speed, linear);
        }
        public void ZoomOut(double TargetZoom, double speed)
        {
            ScrollManager.PanOut(TargetZoom, speed);
        }
        
        /// <summary>
        /// Finds the target map by name through XnaGeneral.GetMap and calls its OnMessage with this
        /// map as sender. The single number and string are wrapped in one-element arrays.
        /// </summary>
        public void SendMessageToMap(string map, string msg, double numParam, string strParam)
        {
            XNAMap mp = XnaGeneral.GetMap(map);
            mp.OnMessage(this, msg, new double[] { numParam }, new string[] { strParam });
        }

        public void SendMessageToMap(string map, string msg, double[] numParams, string[] strParams)
        {
            XNAMap mp = XnaGeneral.GetMap(map);
            mp.OnMessage(this, msg, numParams, strParams);
        }

        /// <summary>
        /// Sends 0 and an empty string as the parameters.
        /// </summary>
        public void SendMessageToMap(string map, string msg)
        {
            SendMessageToMap(map, msg, 0, "");
        }

        public double DetectionDistance { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public string Nombre { get; set; }

        /// <summary>
        /// Fixed table that OpenMap fills with the layers in descending ZOrder. A map with more
        /// than 100 layers makes that fill loop throw IndexOutOfRangeException.
        /// </summary>
        private MapCapa[] _capas = new MapCapa[100];



        private Point m_scroll = new Point(0, 0);
        /// <summary>
        /// The setter copies the value into every character, so characters draw with the same
        /// scroll as the map. ScrollX and ScrollY change only the map's own field and leave the
        /// characters untouched.
        /// </summary>
        public Point Scroll 
        { 
            get 
            {
                return m_scroll;
            }
            set 
            { 
                m_scroll = value;
                if (m_scroll.X > 1000000) 
                {
                    m_scroll = value; 
                }
                foreach (Character chr in Characters.Values)
                {
                    chr.Scroll = value;
                }
            } 
        }
        public int ScrollX
        {
            get
            {
                return m_scroll.X;
            }
            set
            {
                m_scroll.X = value;
                if (m_scroll.X > 1000000)
                {
                    m_scroll.X = value;
                }
            }
        }
        public int ScrollY
        {
            get
            {
                return m_scroll.Y;
            }
            set
            {
                m_scroll.Y = value;
            }
        }
        private double m_zoom = 1;
        /// <summary>
        /// Propagates to every character as a float. The null check matters because the constructor
        /// sets Zoom before Characters exists.
        /// </summary>
        public double Zoom
        {
            get
            {
                return m_zoom;
            }
            set
            {
                m_zoom = value;
                if (Characters != null)
                {
                    foreach (Character chr in Characters.Values)
                    {
                        chr.Zoom = (float)m_zoom;
                    }
                }
            }
        }
        /// <summary>
        /// Links the manager back to this map and registers every existing character with it, while
        /// AgregarCharacter registers characters added later. Assigning null throws at the
        /// back-link.
        /// </summary>
        public GameManagerClass GameManager
        {
            get { return m_gameManager; }
            set
            {
                m_gameManager = value;
                m_gameManager.Mapa = this;
                if (Characters != null)
                {
                    foreach (Character chr in Characters.Values)
                    {
                        chr.GameManager = value;
                        GameManager.AddCharacter(chr);
                    }
                }
            }
        }

        public TextToDrawCollection Texts { get; set; }
        /// <summary>
        /// Texts are keyed by name, which is what RemoveText and ExistText use later. totalSeconds
        /// is handed to TextToDraw as its lifetime.
        /// </summary>
        public void DrawText(string name, string text, double x, double y, double totalSeconds, Color color)
        {
            Texts.Add(new TextToDraw(name, text, new Vector2((float)x, (float)y), totalSeconds, color));
        }
        public void DrawText(string name, string text, double x, double y, double totalSeconds, Color color, string fontName)
        {
            TextToDraw txt = new TextToDraw(name, text, new Vector2((float)x, (float)y), totalSeconds, color);
            txt.FontName = fontName;
            Texts.Add(txt);
        }
        public void DrawText(string name, List<string> text, double x, double y, double totalSeconds, Color color, string fontName,TextToDraw.DeletingDelegate onTimeExpired)
        {
            TextToDraw txt = new TextToDraw(name, text, new Vector2((float)x, (float)y), totalSeconds, color, onTimeExpired);
            txt.FontName = fontName;
            Texts.Add(txt);
        }
        public void RemoveText(string name)
        {
            Texts.Remove(name);
        }
        public bool ExistText(string name)
        {
            return Texts.Exist(name);
        }

        /// <summary>
        /// Zooms about the screen centre C: screen = C - (C + Scroll - map) * Zoom. With
        /// C=(400,300), Scroll=(100,0), map=(600,300) and Zoom 2, x = 400 - (400+100-600)*2 = 600
        /// and y = 300. At Zoom 1 the result is simply map minus Scroll. Any exception yields
        /// (0,0).
        /// </summary>
        public static Vector2 ConvertirCoordenadasVirtualesAReales(Vector2 Position, Point ScreenCenter, Point Scroll, double Zoom)
        {

            try
            {
                return new Vector2(Convert.ToSingle(ScreenCenter.X - ((ScreenCenter.X + Scroll.X - Position.X) * Zoom)),
                                 Convert.ToSingle(ScreenCenter.Y - ((ScreenCenter.Y + Scroll.Y - Position.Y) * Zoom)));
            }
            catch (Exception p) { }
            return new Vector2(0, 0);

        }
        /// <summary>
        /// Same formula as the Vector2 overload, for integer map points.
        /// </summary>
        public static Vector2 ConvertirCoordenadasVirtualesAReales(Point Position, Point ScreenCenter, Point Scroll, double Zoom)
        {
            try
            {
                return new Vector2(Convert.ToSingle(ScreenCenter.X - ((ScreenCenter.X + Scroll.X - Position.X) * Zoom)),
                                 Convert.ToSingle(ScreenCenter.Y - ((ScreenCenter.Y + Scroll.Y - Position.Y) * Zoom)));
            }
            catch (Exception p) { }
            return new Vector2(0, 0);

        }
        /// <summary>
        /// Inverse of the conversion above: map = (screen - C) / Zoom + Scroll + C. Screen x 600
        /// with C 400, Zoom 2 and Scroll 100 gives 100 + 100 + 400 = 600, matching the forward
        /// example. Convert.ToInt32 rounds to nearest, with ties going to even.
        /// </summary>
        public static Point ConvertirCoordenadasRealesAVirtuales(Point Real, Point ScreenCenter, Point Scroll, double Zoom)
        {
            return new Point(Convert.ToInt32(((Real.X - ScreenCenter.X) / Zoom) + Scroll.X + ScreenCenter.X),
                             Convert.ToInt32(((Real.Y - ScreenCenter.Y) / Zoom) + Scroll.Y + ScreenCenter.Y));
        }
        public Point GetMapPointAtScreenPoint(Point punto)
        {
            return ConvertirCoordenadasRealesAVirtuales(punto, XnaDisplay.ScreenCenter, this.Scroll, this.Zoom);
        }
        /// <summary>
        /// The float screen position is truncated toward zero by the int casts.
        /// </summary>
        public Point GetScreenPointAtMapPoint(Point punto)
        {
            Vector2 res = ConvertirCoordenadasVirtualesAReales(new Vector2(punto.X,punto.Y), XnaDisplay.ScreenCenter, this.Scroll, this.Zoom);
            return new Point((int)res.X, (int)res.Y);
        }
        public void CargarDialogo(string dialogo)
        {

        }

        /// <summary>
        /// Order matters here: Zoom is set before Characters is created and relies on the setter's
        /// null check. The game must actually be a Game1, or the cast for the texture list throws.
        /// Textures are looked up under spriteFolder.
        /// </summary>
        public XNAMap(Game game, string spriteFolder)
        {
            CargarPisosEnCollisiones = false;
            MapFlags = new Dictionary<ids, MapaFlag>(IDSEqualityComparer.Default);
            Capas = new Dictionary<string, MapCapa>();
            MapElements = new List<MapElement>();
            DetectionDistance = 10;
            Zoom = 1;
            ThisGame = game;
            SpriteFolder = spriteFolder;
            m_PaletaSprites = new PaletaDeSpritesClass();
            m_PaletaSprites.Imagenes = new ListaDeTexturas((Game1)game, spriteFolder);
            Characters = new Dictionary<string, Character>();
            m_scroll = new Point(0, 0);
            Nombre = "";
            Height = 5000;
            Width = 5000;
            PlataformerCollision = true;
            ScrollManager = new ScrollManagerClass(this, null, 1f);
            Texts = new TextToDrawCollection();
            Hud = new XNAHud(this);
        }


        /// <summary>
        /// Both flags must already be in MapFlags, since the indexer throws on a missing key.
        /// Nothing happens when there is no ScrollManager.
        /// </summary>
        public void SetLimits(ids flagTopLeft, ids flagBottomRight)
        {
            if (ScrollManager != null)
            {
                ScrollManager.SetLimits(MapFlags[flagTopLeft].Position, MapFlags[flagBottomRight].Position);
            }
        }
        /// <summary>
        /// Empty hooks for subclasses. Update calls the two-argument FlagCollision on every update
        /// for each character inside a flag's radius, so an override runs repeatedly while the
        /// character stays there. It runs while Characters is being enumerated, so it must not add
        /// or remove characters.
        /// </summary>
        public virtual void FlagCollision(MapaFlag flag, Character chr) { }
        public virtual void FlagCollision(MapaFlag flag,HitPoint hit, Character chr) { }
        public virtual void FlagOnTalk(MapaFlag flag, Character chr, int time) { }
        public virtual void FlagOnAction(MapaFlag flag, Character chr, int time) { }
        public virtual void FlagOnUseItem(MapaFlag flag, Character chr, InventoryItem item, int time) { }
        public virtual void FlagOnLook(MapaFlag flag, Character chr, int time) { }
        public virtual void ElementOnTalk(MapElement ele, Character chr, int time) { }
        public virtual void ElementOnAction(MapElement ele, Character chr, int time) { }
        public virtual void ElementOnLook(MapElement ele, Character chr, int time) { }
        public virtual void ElementOnUseItem(MapElement ele, Character chr, InventoryItem item, int time) { }

        /// <summary>
        /// me is the character that was clicked and chr is the one GetCharacterPrincipal returns.
        /// InterfaceInteractionAtPoint always passes 1 as time.
        /// </summary>
        public virtual void CharacterOnTalk(Character me, Character chr, int time) { }
        public virtual void CharacterOnAction(Character me, Character chr, int time) { }
        public virtual void CharacterOnUseItem(Character me, Character chr, InventoryItem item, int time) { }
        public virtual void CharacterOnLook(Character me, Character chr, int time) { }

        public double GetDistance(Point p1, Point p2)
        {
            return Linea.GetDistance(p1, p2);
        }
        /// <summary>
        /// Hit priority is characters, then flags, then elements, and only the first kind found
        /// gets a hook call; if nothing is hit, nothing happens. The inventory item reaches only
        /// the UseItem hooks.
        /// </summary>
        public void InterfaceInteractionAtPoint(Point point, TipoDeInteraccionEnum tipoInteraccion, InventoryItem item)
        {
            Character chr = this.GetCharacterAtScreenPoint(point);
            if (chr != null)
            {
                switch (tipoInteraccion)
                {
                    case TipoDeInteraccionEnum.Action: this.CharacterOnAction(chr, this.GetCharacterPrincipal(), 1); break;
                    case TipoDeInteraccionEnum.Look: this.CharacterOnLook(chr, this.GetCharacterPrincipal(), 1); break;
                    case TipoDeInteraccionEnum.Talk: this.CharacterOnTalk(chr, this.GetCharacterPrincipal(), 1); break;
                    case TipoDeInteraccionEnum.UseItem: this.CharacterOnUseItem(chr, this.GetCharacterPrincipal(), item, 1); break;
                }
                
            }
            else 
            {
                MapaFlag mpFlag = this.GetFlagAtScreenPoint(point);

                if (mpFlag != null)
                {
                    switch (tipoInteraccion)
                    {
                        case TipoDeInteraccionEnum.Action: this.FlagOnAction(mpFlag, this.GetCharacterPrincipal(), 1); break;
                        case TipoDeInteraccionEnum.Look: this.FlagOnLook(mpFlag, this.GetCharacterPrincipal(), 1); break;
                        case TipoDeInteraccionEnum.Talk: this.FlagOnTalk(mpFlag, this.GetCharacterPrincipal(), 1); break;
                        case TipoDeInteraccionEnum.UseItem: this.FlagOnUseItem(mpFlag, this.GetCharacterPrincipal(), item, 1); break;
                    }
                }
                else
                {
                    MapElement mpElement = this.GetElementAtScreenPoint(point);
                    if (mpElement != null)
                    {
                        switch (tipoInteraccion)
                        {
                            case TipoDeInteraccionEnum.Action: this.ElementOnAction(mpElement, this.GetCharacterPrincipal(), 1); break;
                            case TipoDeInteraccionEnum.Look: this.ElementOnLook(mpElement, this.GetCharacterPrincipal(), 1); break;
                            case TipoDeInteraccionEnum.Talk: this.ElementOnTalk(mpElement, this.GetCharacterPrincipal(), 1); break;
                            case TipoDeInteraccionEnum.UseItem: this.ElementOnUseItem(mpElement, this.GetCharacterPrincipal(), item, 1); break;
                        }
                    }
                    
                }
                
            }

        }

        /// <summary>
        /// Returns the first element in list order, not the nearest, that is on the given layer and
        /// lies within DetectionDistance (10 by default) of the point. The point is compared
        /// directly with element positions, so it must already be in map coordinates.
        /// </summary>
        public MapElement SelectElementForPosition(Point position, string NombreCapaSeleccionada)
        {
            MapElement Elemento = null;
            foreach (MapElement element in this.MapElements)
            {
                if (element.Capa == NombreCapaSeleccionada && DetectionDistance >= Convert.ToDouble(Linea.GetDistance(position, element.Position)))
                {
                    Elemento = element;
                    break;
                }
            }
            return Elemento;
        }

        public string SaveMap(string FileName)
        {
            return "";
        }


        #region LOAD

        public string OpenMap(string FileName)
        {
            // Backslashes become forward slashes before the existence check and the open.
            FileName = FileName.Replace('\\', '/');
            if (!File.Exists(FileName)) throw new Exception("El mapa " + FileName + " no existe");
            
            // Clear empties the elements, flags, map-level floor segments and palette. The
            // defaults are then set again, and characters, texts and clocks are left as they are.
            this.Clear();
            m_scroll = new Point(0, 0);
            DetectionDistance = 10;
            Zoom = 1;
            Nombre = "";
            Height = 5000;
            Width = 5000;

            Imagen img = new Imagen();
            if (PaletaSprites == null) PaletaSprites = new PaletaDeSpritesClass();
            else PaletaSprites.Clear();
            MapElement mpElement = new MapElement(this);
            Piso.Segmento pos = new Piso.Segmento();
            MapCapa capa = new MapCapa();
            MapaFlag mpFlag = new MapaFlag();
            // Layers, flags and tile grids are emptied next, so nothing from a previous map
            // survives into the parse.
            if (Capas != null) Capas.Clear();
            else Capas = new Dictionary<string, MapCapa>(System.StringComparer.OrdinalIgnoreCase);
            if (MapFlags != null) MapFlags.Clear();
            else MapFlags = new Dictionary<ids, MapaFlag>(IDSEqualityComparer.Default);
            _tileGrid = new TileGridCollection();
                

            TextReader sr = new StreamReader(FileName);
            // The first line is read and discarded as a header.
            string dummyVariable = sr.ReadLine();
            char[] delimitador = new char[1]; delimitador[0] = '=';

            CargandoMapa Carga = CargandoMapa.SinEstado;
            int OwnerId = -1;
            
            string s;
            while ((s = sr.ReadLine()) != null)
            {
                // The whole line is upper-cased before it is split on '=', so every value comes
                // back upper-case too: "Nombre=Castle" stores "CASTLE". A value that itself
                // contains '=' is cut at that character.
                string[] palabras = s.ToUpper().Split(delimitador);

                // A header line switches the state and starts fresh accumulator objects. The
                // header then falls through to the second switch, where it matches no key.
                switch (palabras[0])
                {
                    case "#MAP_INFO": Carga = CargandoMapa.MapInfo; break;
                    case "#LISTA_DE_IMAGENES": Carga = CargandoMapa.ListaDeImagenes; img = new Imagen(); break;
                    case "#LISTA_DE_CAPAS": Carga = CargandoMapa.ListaDeCapas; capa = new MapCapa(); break;
                    case "#LISTA_DE_FLAGS": Carga = CargandoMapa.ListaDeFlags; mpFlag = new MapaFlag(); break;
                    case "#MAPELEMENTS": Carga = CargandoMapa.MapElements; mpElement = new MapElement(this); break;
                    case "#PISOS.SEGMENTOS": Carga = CargandoMapa.Pisos_Segmentos; pos = new Piso.Segmento(); break; //carga antigua
                    case "#TILEGRIDS": Carga = CargandoMapa.TileGrids; break;
                }
                switch (Carga)
                {
                    // Integers are parsed with the current culture and doubles with
                    // InvariantCulture, so decimals in the file must use a dot.
                    case CargandoMapa.MapInfo:
                        switch (palabras[0])
                        {
                            case "NOMBRE": Nombre = palabras[1].Trim(); break;
                            case "HEIGHT": Height = int.Parse(palabras[1]); break;
                            case "WIDTH": Width = int.Parse(palabras[1]); break;
                            case "SCROLLX": ScrollX = int.Parse(palabras[1]); break;
                            case "SCROLLY": ScrollY = int.Parse(palabras[1]); break;
                            case "ZOOM": Zoom = double.Parse(palabras[1], CultureInfo.InvariantCulture); break;
                            // Assigns the field directly, bypassing the PaletaSprites setter.
                            // Elements already loaded keep the earlier palette, while elements
                            // read after this line receive the new one.
                            case "PALETADESPRITESFILENAME": this.m_PaletaSprites = XnaGeneral.AbrirObtenerPaleta(palabras[1], SpriteFolder); break;
                            case "MAPGRIDTLFLAG": MapGridTLFlag = palabras[1].Trim(); break;
                            case "MAPGRIDBRFLAG": MapGridBRFlag = palabras[1].Trim(); break;
                            case "SIZEXMAPGRID": SizeXMapGrid = Convert.ToInt32(palabras[1].Trim()); break;
                            case "SIZEYMAPGRID": SizeYMapGrid = Convert.ToInt32(palabras[1].Trim()); break;
                            // Any value other than BYPISOS selects the tile-grid style.
                            case "PATHSEARCHSTYLE": PathSearchStyle = (palabras[1].Trim() == "BYPISOS" ? PathSearchStyleEnum.byPisos : PathSearchStyleEnum.byTileGrid); break;
                            case "PATHSEARCHTILEGRIDNAME": PathSearchTileGridName = palabras[1].Trim(); break;
                            case "CARGARPISOSENCOLLISIONES": CargarPisosEnCollisiones = bool.Parse(palabras[1]); break;
                            // The script reader consumes its lines from the shared reader, so
                            // those lines never reach this loop.
                            case "<SCRIPT>": ScriptInfoClass i = new ScriptInfoClass();i.ReadInfoFromFile(sr); break;
                        }
                        break;
                    // Properties accumulate in the current layer until ADD stores it under its
                    // NombreCapa and starts a new one. A repeated layer name throws on Add.
                    case CargandoMapa.ListaDeCapas:
                        switch (palabras[0])
                        {
                            case "NOMBRECAPA": capa.NombreCapa = palabras[1].Trim(); break;
                            case "CAPATENUE": capa.CapaTenue = bool.Parse(palabras[1]); break;
                            case "CAPAVISIBLE": capa.CapaVisible = bool.Parse(palabras[1]); break;
                            case "ZOOMBYSPEED": capa.ZoomBySpeed = bool.Parse(palabras[1]); break;
                            case "SPEED": capa.Speed = double.Parse(palabras[1], CultureInfo.InvariantCulture); break;
                            case "ZORDER": capa.ZOrder = double.Parse(palabras[1], CultureInfo.InvariantCulture); break;
                            case "ADD": Capas.Add(capa.NombreCapa, capa); capa = new MapCapa(); break;
                        }
                        break;
                    case CargandoMapa.ListaDeFlags:
                        // FLAGNAME starts a new flag, which then reads its own remaining lines
                        // from the reader. A repeated flag id throws on Add.
                        if (palabras[0] == "FLAGNAME")
                        {
                            mpFlag = new MapaFlag();
                            mpFlag.FlagName = TraductorClass.GetIds(palabras[1]);
                            mpFlag.ReadInfoFromFile(sr);
                            MapFlags.Add(mpFlag.FlagName, mpFlag);
                        }
                        break;
                    case CargandoMapa.MapElements:
                        // The palette is set before ReadInfoFromFile so the element can resolve
                        // its sprite while it reads.
                        if (palabras[0] == "NOMBRESPRITE" || palabras[0] == "NOMBREIMAGEN")
                        {
                            mpElement = new MapElement(this);
                            mpElement.PaletaDeSprites = this.m_PaletaSprites;
                            mpElement.NombreSprite = palabras[1];
                            mpElement.ReadInfoFromFile(sr);
                            MapElements.Add(mpElement);
                        }
                        break;
                    // Coordinates and flags accumulate into the current segment until ADD stores
                    // it. OwnerId is not reset after ADD, so once set it applies to every
                    // following segment until another OWNERID line appears. An owner id must match
                    // an element that was already loaded, or GetElementById returns null and the
                    // Add throws.
                    case CargandoMapa.Pisos_Segmentos:
                        switch (palabras[0])
                        {
                            case "P1X": pos.P1 = new Point(int.Parse(palabras[1]), pos.P1.Y); break;
                            case "P1Y": pos.P1 = new Point(pos.P1.X, int.Parse(palabras[1])); break;
                            case "P2X": pos.P2 = new Point(int.Parse(palabras[1]), pos.P2.Y); break;
                            case "P2Y": pos.P2 = new Point(pos.P2.X, int.Parse(palabras[1])); break;
                            case "FLAGHORIZONTAL": pos.FlagHorizontal = (Piso.TraspasableHorizontalmente)int.Parse(palabras[1]); break;
                            case "FLAGVERTICAL": pos.FlagVertical = (Piso.TraspasableVerticalmente)int.Parse(palabras[1]); break;
                            case "LINKEADOALANTERIOR": pos.LinkeadoAlAnterior = bool.Parse(palabras[1]); break;
                            case "OWNERID": OwnerId = int.Parse(palabras[1]); break;
                            case "NAME": pos.Name = palabras[1]; break;
                            case "ISPATH":pos.IsPath = bool.Parse(palabras[1]); break;
                            case "ENABLED": pos.Enabled = bool.Parse(palabras[1]);break;
                            case "ADD":
                                if (OwnerId == -1) Pisos.Segmentos.Add(pos);
                                else GetElementById(OwnerId).Pisos.Segmentos.Add(pos);
                                pos = new Piso.Segmento();
                                break;
                        }
                        break;
                    case CargandoMapa.TileGrids:

                        // Any line containing <TILEGRID> starts a grid, which reads the rest of
                        // its data itself. This is why the reader is cast to StreamReader.
                        if (s.ToUpper().Contains("<TILEGRID>"))
                        {
                            TileGrid tg = new TileGrid(this);
                            tg.ReadInfoFromFile((StreamReader)sr);
                            TileGrids.Add(tg);
                        }
                        break;
                }
            }
            sr.Close();

            // The zone grid is built only after the whole file is read, because it needs every
            // segment or the named tile grid. With byPisos it covers the segments' bounding box at
            // SizeXMapGrid by SizeYMapGrid (100 by 50 unless the file sets them). With byTileGrid
            // the sizes are overwritten by the grid's tile counts, and the named grid must exist.
            if (PathSearchStyle == PathSearchStyleEnum.byPisos)
            {
                _mapGrid = GetMapMatrix(GetBoundingBoxOfPisos(), this._sizeXMapGrid, this._sizeYMapGrid);
            }
            else
            {
                TileGrid tileGridPath = _tileGrid[PathSearchTileGridName];
                _sizeXMapGrid = tileGridPath.CantTilesX;
                _sizeYMapGrid = tileGridPath.CantTilesY;
                _mapGrid = GetMapMatrix(tileGridPath);
            }
            // Refreshes the segments' bounding boxes, which PisosQueColisionanConBoundBox reads.
            ActualizarBoundBoxPisos();

            // Clears the layer table and refills it in descending ZOrder, the same order Draw
            // uses.
            for (int i = 0; i < _capas.Length; i++) _capas[i] = null;
            var capasOrdenadas = from c in this.Capas.Values orderby c.ZOrder descending select c;
            int cont = 0;
            foreach (MapCapa cp in capasOrdenadas)
            {
                _capas[cont] = cp;
                cont++;
            }
            return "";
        }
        
        #endregion
        /// <summary>
        /// Covers only the map-level segments, not the ones owned by elements.
        /// </summary>
        public void ActualizarBoundBoxPisos()
        {
            foreach (Piso.Segmento seg in this.Pisos.Segmentos)
            {
                seg.ActualizarBoundBoxAnLineInfo();
            }
        }

        /// <summary>
        /// The factory hooks return null here and are meant to be overridden by subclasses.
        /// </summary>
        public virtual Character CrearCharacter(ids Clase, string Nombre)
        {
            return null; 
        }
        public virtual Character CrearCharacter(ids Clase)
        {
            return null;
        }

        public virtual Character CrearCharacter(ids Clase, string Nombre, Character parentCharacter)
        {
            return null;
        }
        public virtual Character CrearCharacter(ids Clase, Character parentCharacter)
        {
            return null;
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate name before any counting or subscription happens.
        /// The die subscription is what later removes the character through MurioCharacter.
        /// </summary>
        public virtual void AgregarCharacter(Character chr)
        {
            this.Characters.Add(chr.Nombre, chr);
            if (chr.KeepCount) CountTrackCharacters++;
            chr.MeDieEvent += new Character.CharacterDieDelegate(MurioCharacter);
            if (GameManager != null) GameManager.AddCharacter(chr);
            _countInsertSorted += 0.0000001d;
        }
        public virtual void OnLoad()
        {

        }

        /// <summary>
        /// Removes the character only if it is still registered, then detaches itself from the die
        /// event. Unlike SomeoneDie, it does not call OnCharacterDie.
        /// </summary>
        private void MurioCharacter(Character chr)
        {
            if (this.Characters.ContainsKey(chr.Nombre))
            {
                this.Characters.Remove(chr.Nombre);
                if (chr.KeepCount) CountTrackCharacters--;
                chr.MeDieEvent -= MurioCharacter;
            }

        }

        /// <summary>
        /// Offset is (scroll - offset) * factor. For example, scroll 500, offset 100 and DX -0.5
        /// give XX = -200; with repeatX and a width of 300, -200 % 300 stays -200 because C# keeps
        /// the sign, and a second copy is drawn at 100 when 100 is under the screen width. XX = 250
        /// instead draws copies at 250, -50 and 550, at most one on each side.
        /// </summary>
        public void DrawBackGround(SpriteBatch spriteBatch)
        {
            if (_backGoundSprite != null)
            {
                Textura txt = this.m_PaletaSprites.Imagenes.GetTextura(_backGoundSprite.NombreDeImagen);
                if (txt != null)
                {
                    double XX = ((m_scroll.X - _backGroundImgOffset.X) * _backGoundImgDX);
                    double YY = (((m_scroll.Y - _backGroundImgOffset.Y) * _backGoundImgDY));
                    if (_repeatX) XX %= _backGoundSprite.SourceRect.Width;
                    spriteBatch.Draw(txt.Textura2D, new Vector2((float)XX, (float)YY), this._backGoundSprite.SourceRect, new Color(new Vector3(255, 255, 255)));

                    if (_repeatX && XX > 0)
                    {
                        spriteBatch.Draw(txt.Textura2D, new Vector2((float)XX - _backGoundSprite.SourceRect.Width, (float)YY), this._backGoundSprite.SourceRect, new Color(new Vector3(255, 255, 255)));
                    }
                    if (_repeatX && XX + _backGoundSprite.SourceRect.Width < XnaDisplay.ScreenWidth)
                    {
                        spriteBatch.Draw(txt.Textura2D, new Vector2((float)XX + _backGoundSprite.SourceRect.Width, (float)YY), this._backGoundSprite.SourceRect, new Color(new Vector3(255, 255, 255)));
                    }
                    
                }
            }
        }

        public virtual void DrawBefore(SpriteBatch spriteBatch) { }
        public virtual void DrawAfter(SpriteBatch spriteBatch) { }
        /// <summary>
        /// Expects the caller to have begun spriteBatch, and leaves it begun. Layers run from
        /// highest ZOrder down, starting the band at 2. In each pass, characters whose ZOrder lies
        /// between the previous layer and this one are drawn first, so this layer's tile grids and
        /// elements cover them. With layers at 1.5 and 0.5, a character at 1.0 is drawn in the 0.5
        /// pass, under that layer.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {

            
            DrawBefore(spriteBatch);
            DrawBackGround(spriteBatch);
            double Parallax = 1;
            var capasOrdenadas = from c in this.Capas.Values orderby c.ZOrder descending select c;
            double ultZOrder = 2; // Partiendo siempre de 2 porque quedan en el zorder de la mitad
            foreach (MapCapa capa in capasOrdenadas)
            {
                //ordeno por zorder
                var chrOrdenados = from chr in Characters.Values where chr.ZOrder <= ultZOrder && chr.ZOrder >= capa.ZOrder orderby chr.ZOrder descending select chr;
                foreach (Character chr in chrOrdenados)
                {
                    if (!chr.Grabbed) chr.Draw(spriteBatch);
                }

                // The layer's Speed becomes the parallax factor for its tile grids and elements.
                Parallax = capa.Speed;

                var tilGrids = from t in this.TileGrids.Cast<TileGrid>() where t.NombreDeCapa == capa.NombreCapa orderby t.ZOrder descending select t;
                foreach (TileGrid t in tilGrids)
                {
                    t.DrawTileGrid(spriteBatch, Scroll, Zoom, Parallax, ScreenCenter, capa.ZoomBySpeed);
                }
                var mapElements = from e in MapElements where e.Capa == capa.NombreCapa orderby e.ZOrder descending select e;
                foreach (MapElement mpElement in mapElements)
                {
                    if (mpElement.Visible && mpElement.Capa == capa.NombreCapa)
                    {
                        Point p = new Point(0, 0);
                        Point pp = mpElement.Position;
                        DrawMapElementBitmap(spriteBatch, Scroll, mpElement, Zoom, Parallax, ScreenCenter, capa.ZoomBySpeed);
                    }
                }
                // Particles draw outside the sprite batch, so the batch is ended, the particles
                // for this layer's ZOrder band are drawn, and the batch is restarted in Immediate
                // mode.
                spriteBatch.End();
                Particles.Draw(Scroll, Zoom, capa.ZOrder, ultZOrder);
                spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                ultZOrder = capa.ZOrder;
            }
            // Characters below the last layer come next, then particles for the band down to 0,
            // then the overlay parts: combos, energy bars, HUD and DrawAfter, which sit on top of
            // everything.
            var chrOrden = from chr in Characters.Values where chr.ZOrder < ultZOrder orderby chr.ZOrder descending select chr;
            foreach (Character chr in chrOrden)
            {
                if (!chr.Grabbed) chr.Draw(spriteBatch);
            }
            if (ultZOrder > 0)
            {
                spriteBatch.End();
                Particles.Draw(Scroll, Zoom, 0, ultZOrder);
                spriteBatch.Begin();
            }
            ComboMonitor.Draw(spriteBatch);
            foreach (CEnergyBar bar in EnergyBars.Values)
            {
                bar.Draw(spriteBatch);
            }
            Hud.Draw(spriteBatch);
            DrawAfter(spriteBatch);
        }
        
        
        /// <summary>
        /// With ZoomByParallax, Zoom already includes Parallax, so both the position and the scale
        /// use Zoom*Parallax²; without it, the position uses Zoom*Parallax and the scale uses Zoom.
        /// For Zoom 1 and Parallax 0.5 that is 0.25 for both, versus 0.5 and 1. A Parallax below 1
        /// also makes the element follow scroll more slowly.
        /// </summary>
        public void DrawMapElementBitmap(SpriteBatch spriteBatch, Point Scroll, MapElement element, double Zoom, double Parallax, Point ScreenCenter, bool ZoomByParallax)
        {
            if (ZoomByParallax) Zoom = Zoom * Parallax;
            SpriteClass Sprite = null;
            if (element.TipoDeContenido == MapElement.TipoDeContenidoEnum.Sprite)
            {
                Sprite = element.Sprite;
            }
            else if (element.TipoDeContenido == MapElement.TipoDeContenidoEnum.AnimacionSprite)
            {
                // The frame is taken before stepping, so the sprite drawn now is the frame from
                // before GotoNext. The element keeps its own frame in AnimFrame, which is copied
                // into the animation before stepping and read back after.
                Sprite = element.SpriteAnimation.GetCurrentFrameSprite();
                if (element.PlayAnim)
                {
                    element.SpriteAnimation.Loop = !element.StopAnimInTheLastFrame;
                    element.SpriteAnimation.CurrentFrame = element.AnimFrame;
                    if (!element.SpriteAnimation.GotoNext(element.AnimSpeed))
                    {
                        if (element.StopAnimInTheLastFrame)
                        {
                            element.PlayAnim = false;
                        }
                    }
                    // An element that stops with AnimVisibleWhenStop off is hidden from the next
                    // draw on; the current draw still shows it.
                    if (!element.AnimVisibleWhenStop && !element.PlayAnim) element.Visible = false;
                    element.AnimFrame = element.SpriteAnimation.CurrentFrame;
                }


            }
            if (Sprite != null)
            {
                Textura txt = this.m_PaletaSprites.Imagenes.GetTextura(Sprite.NombreDeImagen);
                if (txt != null)
                {
                    // Additive elements end the shared batch, draw with additive blending, and
                    // restart it as Immediate NonPremultiplied, so the caller's batch must be
                    // active on entry.
                    if (element.DrawInAdditive)
                    {
                        spriteBatch.End();
                        spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Additive);
                    }
                    
                    Vector2 Posicion = ConvertirCoordenadasVirtualesAReales(element.Position, ScreenCenter, Scroll, Zoom * Parallax);
                    float Zum = (float)Zoom;
                    var flpm = SpriteEffects.None;
                    if (element.FlipHorizontal)
                    {
                        flpm = SpriteEffects.FlipHorizontally;
                    }
                    if (ZoomByParallax) Zum = Zum * (float)Parallax;
                    // The angle is converted from degrees to radians. The origin (0,0) pivots
                    // rotation and scale at the element's top-left. In Immediate mode the
                    // layerDepth argument does not change the order.
                    spriteBatch.Draw(txt.Textura2D, 
                                    new Vector2(Posicion.X, Posicion.Y), 
                                    Sprite.SourceRect,
                                    new Color(new Vector4(255, 255, 255, (float)element.Opacity)), 
                                    (float)(element.AngleGrad * Math.PI / 180d),
                                    new Vector2(0, 0), 
                                    new Vector2((float)element.ScaleX * Zum, (float)element.ScaleY * Zum),
                                    flpm, 
                                    (float)element.ZOrder);
                    
                    
                    if (element.DrawInAdditive)
                    {
                        spriteBatch.End();
                        spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                    }
                    
                }
            }
        }
        public virtual void OnDialogCommand(string dialogFrom, string cmd)
        {
            
        }
        /// <summary>
        /// Sets Scroll to the flag's position minus the screen centre. In the screen formula, C +
        /// Scroll - P then becomes 0, so the flag lands at the centre at any Zoom. Returns false
        /// and changes nothing when the flag is missing.
        /// </summary>
        public bool GotoFlag(ids flagName)
        {
            if (MapFlags.ContainsKey(flagName))
            {
                MapaFlag mFlag = MapFlags[flagName];
                this.Scroll = new Point(mFlag.Position.X - ScreenCenter.X, mFlag.Position.Y - ScreenCenter.Y);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Vertical segments are skipped because they have no y = a*x + b form. For each segment
        /// spanning Start.X, the y at that x decides: Bottom is the nearest one with greater Y and
        /// Top the nearest with smaller Y. Start (50,100) with segments at y 150 and 130 ends with
        /// BottomY 130. A segment exactly at Start.Y counts as neither.
        /// </summary>
        public void FindBottomAndTopLevel(Point Start, out int BottomY, out Piso.Segmento BottomSeg, out bool FoundBottom, out int TopY, out Piso.Segmento TopSeg, out bool FoundTop)
        {
            BottomY = 99999999;
            TopY = -999999999;
            TopSeg = null;
            BottomSeg = null;
            FoundBottom = false;
            FoundTop = false;
            foreach (Piso.Segmento seg in this.Pisos.Segmentos)
            {
                if (seg.P1.X == seg.P2.X) continue;
                if ((seg.P1.X > seg.P2.X && Start.X >= seg.P2.X && Start.X <= seg.P1.X) ||
                   (seg.P1.X < seg.P2.X && Start.X >= seg.P1.X && Start.X <= seg.P2.X))
                {
                    double a, b;
                    
                    if (Linea.GetLineFunction(seg.P1, seg.P2, out a, out b))
                    {
                        int NuevoY = Convert.ToInt32(a * Start.X + b);
                        int NUevaYDistance = (Start.Y - NuevoY);
                        if (NUevaYDistance < 0 && NUevaYDistance > Start.Y - BottomY)
                        {
                            BottomY = NuevoY;
                            BottomSeg = seg;
                            FoundBottom = true;
                        }
                        if (NUevaYDistance > 0 && NUevaYDistance < Start.Y - TopY)
                        {
                            TopY = NuevoY;
                            TopSeg = seg;
                            FoundTop = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors FindBottomAndTopLevel on the other axis, skipping horizontal segments. Vertical
        /// segments take P1.X directly because the line function cannot express them, and others
        /// solve x = (y - b) / a. Right is the nearest segment with greater X and Left the nearest
        /// with smaller X.
        /// </summary>
        public void FindLeftAndRightSegment(Point Start, out int LeftX, out Piso.Segmento LeftSeg, out bool FoundLeft, out int RightX, out Piso.Segmento RightSeg, out bool FoundRight)
        {


            RightX = 999999999;
            LeftX = -999999999;
            LeftSeg = null;
            RightSeg = null;
            FoundLeft = false;
            FoundRight = false;
            foreach (Piso.Segmento seg in this.Pisos.Segmentos)
            {
                if (seg.P1.Y == seg.P2.Y) continue;
                if ((seg.P1.Y > seg.P2.Y && Start.Y >= seg.P2.Y && Start.Y <= seg.P1.Y) ||
                   (seg.P1.Y < seg.P2.Y && Start.Y >= seg.P1.Y && Start.Y <= seg.P2.Y))
                {
                    double a, b;
                    if (seg.P1.X == seg.P2.X)
                    {
                        //vertical
                        int NuevaXDistance = Start.X - seg.P1.X;
                        if (NuevaXDistance < 0 && NuevaXDistance > Start.X - RightX)
                        {
                            RightX = seg.P1.X;
                            RightSeg = seg;
                            FoundRight = true;
                        }
                        if (NuevaXDistance > 0 && NuevaXDistance < Start.X - LeftX)
                        {
                            LeftX = seg.P1.X;
                            LeftSeg = seg;
                            FoundLeft = true;
                        }
                    }
                    else if (Linea.GetLineFunction(seg.P1, seg.P2, out a, out b))
                    {
                        int NuevoX = Convert.ToInt32((Start.Y - b) / a);
                        int NuevaXDistance = Start.X - NuevoX;
                        if (NuevaXDistance < 0 && NuevaXDistance > Start.X - RightX)
                        {
                            RightX = NuevoX;
                            RightSeg = seg;
                            FoundRight = true;
                        }
                        if (NuevaXDistance > 0 && NuevaXDistance < Start.X - LeftX)
                        {
                            LeftX = NuevoX;
                            LeftSeg = seg;
                            FoundLeft = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Element-owned segments are tested first, shifted by the element's position and with no
        /// IsPath or Enabled filter. Map-level segments are tested after, excluding IsPath and
        /// disabled ones. The first hit in that order is returned, not the nearest. For an element
        /// hit, segmento is the element's segment in its own local coordinates.
        /// </summary>
        public bool DoesLineIntersectSegment(Point inicio, Point fin, out Piso.Segmento segmento, out double X, out double Y)
        {
            
            
            X = 0; 
            Y = 0;
            segmento = null;

            foreach (MapElement element in MapElements)
            {
                foreach (Piso.Segmento segs in element.Pisos.Segmentos)
                {
                    if (Linea.DoesLinesIntersectAndReturnIntersection(inicio, fin, new Point((int)(segs.P1.X + element.Position.X), (int)(segs.P1.Y + element.Position.Y)), new Point((int)(segs.P2.X + element.Position.X), (int)(segs.P2.Y + element.Position.Y)), out X, out Y))
                    {
                        segmento = segs;
                        return true;
                    }
                }
                
            }
            foreach (Piso.Segmento segs in this.Pisos.Segmentos)
            {
                if (!segs.IsPath && segs.Enabled && Linea.DoesLinesIntersectAndReturnIntersection(inicio, fin, segs.P1, segs.P2, out X, out Y))
                {
                    segmento = segs;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Grids are tested in collection order and the first one reporting a collision wins.
        /// </summary>
        public bool DoesLineIntersectWithTileGrid(Point inicio, Point fin, out TileGrid.Tile tile, out double X, out double Y)
        {


            X = 0;
            Y = 0;

            tile = new TileGrid.Tile();
            foreach (TileGrid tg in this.TileGrids)
            {
                if (tg.DoesPointCollideWithTraject(inicio, fin, out tile, out X, out Y))
                {
                    return true;
                }
            }

            return false;
        }

        public MapElement SelectElementForName(string Name)
        {
            // An empty name returns null at once, so elements with empty names are never found.
            if (Name == "") return null;
            foreach (MapElement element in this.MapElements)
            {
                if (string.Compare(element.Nombre, Name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return element;
                }
            }
            return null;
        }
        /// <summary>
        /// Renaming to a name already used by another element, in any case, is refused. An empty
        /// name is always accepted, since ExistElementWithThisName returns false for it.
        /// </summary>
        public bool ChangeElementName(MapElement element, string NewName)
        {
            if (!ExistElementWithThisName(NewName, element))
            {
                element.Nombre = NewName;
                return true;
            }
            else return false;
        }
        public bool ExistElementWithThisName(string Name, MapElement element)
        {
            if (Name == "") return false;
            foreach (MapElement MpElem in this.MapElements)
            {
                if (string.Compare(MpElem.Nombre, Name, StringComparison.OrdinalIgnoreCase) == 0 && element != MpElem)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Zoom is reset through the property and reaches the characters, while scroll is reset
        /// through the field and does not. Layers and tile grids are not touched here.
        /// </summary>
        public void Clear()
        {
            this.MapElements.Clear();
            this.MapFlags.Clear();
            this.m_Pisos.Segmentos.Clear();
            DetectionDistance = 10;
            Zoom = 1;
            m_scroll = new Point(0, 0);
            Nombre = "";
            Height = 5000;
            Width = 5000;

            this.m_PaletaSprites.Clear();
        }
        protected virtual void Initilize()
        {

        }
        

        /// <summary>
        /// Called by Update after the characters and game manager, on every call including the
        /// first, right after OnStartMap.
        /// </summary>
        public virtual void OnEachFrame(GameTime gameTime)
        {
             
        }
        public virtual void OnStartMap()
        {
        }
        
        

        public virtual void OnMessage(object sender, string msg, double[] numParams, string[] strParams)
        {
        }

        public virtual void OnCharacterDie(Character Char)
        {
        }
        
        /// <summary>
        /// Element updates and flag checks come first; flags use an inclusive radius. Characters
        /// are copied into a list first, so that updates which remove characters through the die
        /// handler do not change the dictionary being iterated, which would throw.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            foreach (MapElement element in MapElements)
            {
                element.Update(gameTime);
            }
            List<Character> charactersEnUso = new List<Character>();
            foreach(Character chr in this.Characters.Values)
            {
                charactersEnUso.Add(chr);
                foreach (MapaFlag mapFlag in this.MapFlags.Values)
                {
                    if (GetDistance(chr.Position, mapFlag.Position) <= mapFlag.Radio)
                    {
                        FlagCollision(mapFlag, chr);
                    }
                }
            }
            if (!PauseCharacters)
            {
	            foreach (Character chr in charactersEnUso)
	            {
	                chr.Update(gameTime);
	            }
                if (GameManager != null)
                {
                    GameManager.Update(gameTime);
                }
            }
            // OnStartMap fires on the first Update only, after that first round of updates.
            if (CountUpdates == 0) OnStartMap();
            OnEachFrame(gameTime);
            m_countUpdates++;
            ComboMonitor.Update(gameTime);
            _lastGameTime = gameTime;
            {
                double daverage = 0;
                // Shifts the history one slot while summing slots 1 to 99, then stores the new
                // rate 1000/ms at slot 0 and averages over 100. A steady 16.67 ms gives 60, but
                // the empty slots keep the average low at first: after one update it is 0.6.
                for (int i = 99; i >= 1; i--)
                {
                    _fpss[i] = _fpss[i - 1];
                    daverage = daverage + _fpss[i];
                }
                daverage = daverage + (_fpss[0] = 1 / (gameTime.ElapsedGameTime.TotalMilliseconds / 1000));
                _fps = daverage / 100;
            }

            
        }

        /// <summary>
        /// Removes the character by name and calls OnCharacterDie. Unlike MurioCharacter, it
        /// neither adjusts CountTrackCharacters nor detaches the die handler.
        /// </summary>
        public virtual void SomeoneDie(Character Chr)
        {
            this.Characters.Remove(Chr.Nombre);
            OnCharacterDie(Chr);
        }

        /// <summary>
        /// Clears the list before filling it. It relies on the segment bounding boxes that
        /// ActualizarBoundBoxPisos last refreshed.
        /// </summary>
        public bool PisosQueColisionanConBoundBox(Rectangle _boundBox, List<Piso.Segmento> _listaDeSegementos)
        {
            _listaDeSegementos.Clear();
            foreach (Piso.Segmento segs in this.Pisos.Segmentos)
            {
                if (_boundBox.Intersects(segs.BoundBox))
                {
                    _listaDeSegementos.Add(segs);
                }
            }
            if (_listaDeSegementos.Count > 0) return true;
            return false;
        }
        /// <summary>
        /// Zone grid indexed [x, y]. After building, 0 marks a wall and 65 upward (skipping 88)
        /// numbers the connected open zones.
        /// </summary>
        private int[,] _mapGrid;
        public int[,] MapGrid { get { return _mapGrid; } set { _mapGrid = value; } }

        public string MapGridTLFlag { get { return _mapGridTLFlag; } set { _mapGridTLFlag = value; } }
        private string _mapGridTLFlag = "";

        public string MapGridBRFlag { get { return _mapGridBRFlag; } set { _mapGridBRFlag = value; } }
        private string _mapGridBRFlag = "";

        public int SizeXMapGrid { get { return _sizeXMapGrid; } set { _sizeXMapGrid = value; } }
        private int _sizeXMapGrid = 100;

        public int SizeYMapGrid { get { return _sizeYMapGrid; } set { _sizeYMapGrid = value; } }
        private int _sizeYMapGrid = 50;

        /// <summary>
        /// Covers only the map-level segments. With none, Left and Top stay int.MaxValue and the
        /// unchecked subtractions wrap, giving a width and height of 1.
        /// </summary>
        public Rectangle GetBoundingBoxOfPisos()
        {
            int Right = int.MinValue;
            int Left = int.MaxValue;
            int Bottom = int.MinValue;
            int Top = int.MaxValue;
            foreach (Piso.Segmento segmento in Pisos.Segmentos)
            {
                if (segmento.P1.X > Right) Right = segmento.P1.X;
                if (segmento.P1.X < Left) Left = segmento.P1.X;
                if (segmento.P1.Y > Bottom) Bottom = segmento.P1.Y;
                if (segmento.P1.Y < Top) Top = segmento.P1.Y;
                if (segmento.P2.X > Right) Right = segmento.P2.X;
                if (segmento.P2.X < Left) Left = segmento.P2.X;
                if (segmento.P2.Y > Bottom) Bottom = segmento.P2.Y;
                if (segmento.P2.Y < Top) Top = segmento.P2.Y;
            }
            Rectangle BoundBox = new Rectangle(Left, Top, Right - Left, Bottom - Top);
            return BoundBox;
        }

        private PathSearchStyleEnum _pathSearchStyle; public PathSearchStyleEnum PathSearchStyle { get { return _pathSearchStyle; } set { _pathSearchStyle = value; } }
        private string _pathSearchTileGridName = ""; public string PathSearchTileGridName { get { return _pathSearchTileGridName; } set { _pathSearchTileGridName = value; } }

        /// <summary>
        /// Cell size is Width/(TotX-1), so the cells span the box including both edges. Width 990
        /// with TotX 100 gives 10 units per cell, and Box.X + 995 falls in cell 99. Marked walls
        /// are then grouped into zones and renumbered.
        /// </summary>
        public int[,] GetMapMatrix(Rectangle Box, int TotX, int TotY)
        {
            int[,] mat = new int[TotX, TotY];
            for (int x = 0; x < TotX; x++)
            {
                for (int y = 0; y < TotY; y++)
                {
                    mat[x, y] = 0;
                }
            }
            double escalaX = (double)Box.Width / (double)(TotX - 1);
            double escalaY = (double)Box.Height / (double)(TotY - 1);
            int X = 0, Y = 0;

            double oldL_Y, L_X, L_Y, oldL_X = 0;

            const byte Pared = 88;
            foreach (Piso.Segmento seg in this.Pisos.Segmentos)
            {
                // Segments no wider than one cell are drawn as a column at P1.X, stepping one cell
                // height at a time from the smaller Y to the larger.
                if (Math.Abs(seg.P1.X - seg.P2.X) <= escalaX)
                {
                    L_X = seg.P1.X;
                    if (seg.P1.Y < seg.P2.Y)
                    {
                        L_Y = seg.P1.Y;
                        oldL_Y = seg.P2.Y;
                    }
                    else
                    {
                        L_Y = seg.P2.Y;
                        oldL_Y = seg.P1.Y;
                    }

                    X = (int)((L_X - Box.X) / escalaX);
                    while (L_Y < oldL_Y)
                    {
                        Y = (int)((L_Y - Box.Y) / escalaY);
                        if (X >= 0 && X < TotX && Y >= 0 && Y < TotY)
                            mat[X, Y] = Pared;
                        L_Y = L_Y + escalaY;
                    }

                }
                else
                {
                    double m, b;
                    Linea.GetLineFunction(seg.P1, seg.P2, out m, out b);
                    if (seg.P1.X < seg.P2.X)
                    {
                        L_X = seg.P1.X;
                        oldL_X = seg.P2.X;
                    }
                    else
                    {
                        L_X = seg.P2.X;
                        oldL_X = seg.P1.X;
                    }
                    int UltY = -1;
                    // Wider segments are stepped one unit of x at a time along y = m*x + b. When
                    // consecutive steps land more than one row apart, the rows in between are
                    // filled in the current column so steep walls stay unbroken. UltY is reset
                    // when a step leaves the grid, so no fill bridges across the outside.
                    for (; L_X <= oldL_X; L_X++)
                    {
                        L_Y = L_X * m + b;
                        X = (int)((L_X - Box.X) / escalaX);
                        Y = (int)((L_Y - Box.Y) / escalaY);
                        if (X >= 0 && X < TotX && Y >= 0 && Y < TotY)
                        {
                            mat[X, Y] = Pared;
                            if (UltY != -1)
                            {
                                if (Math.Abs(Y - UltY) >= 1)
                                {
                                    int step = 1;
                                    if (Y < UltY) step = -1;
                                    int sY = UltY;
                                    while (sY != Y)
                                    {
                                        mat[X, sY] = Pared;
                                        sY = sY + step;
                                    }
                                }
                            }
                            UltY = Y;


                        }
                        else UltY = -1;
                    }
                    // Both endpoints are marked with rounding, since the stepping above truncates
                    // and may leave them out.
                    X = (int)Math.Round((seg.P1.X - Box.X) / escalaX);
                    Y = (int)Math.Round((seg.P1.Y - Box.Y) / escalaY);
                    if (X >= 0 && X < TotX && Y >= 0 && Y < TotY)
                        mat[X, Y] = Pared;
                    X = (int)Math.Round((seg.P2.X - Box.X) / escalaX);
                    Y = (int)Math.Round((seg.P2.Y - Box.Y) / escalaY);
                    if (X >= 0 && X < TotX && Y >= 0 && Y < TotY)
                        mat[X, Y] = Pared;
                }
            }
            SepararZonasEnMatrix(mat);
            comprimirValores(mat);
            return mat;
        }

        public int[,] GetMapMatrix(TileGrid tileGrid)
        {
            const byte Pared = 88;
            int[,] mat = new int[tileGrid.CantTilesX, tileGrid.CantTilesY];
            for (int x = 0; x < tileGrid.CantTilesX; x++)
            {
                for (int y = 0; y < tileGrid.CantTilesY; y++)
                {
                    // Any tile with non-zero Dureza becomes a wall, and the rest stay open.
                    if ((int)tileGrid.TileMap[x, y].Dureza == 0)
                    {
                        mat[x, y] = 0;
                    }
                    else
                    {
                        mat[x, y] = Pared;
                    }

                }
            }
            SepararZonasEnMatrix(mat);
            comprimirValores(mat);
            return mat;
        }

        /// <summary>
        /// Row-major labelling: each open cell takes the smallest label among its left and upper
        /// neighbours, or the running counter. Walls advance the counter, and so does the end of
        /// each row. The counter skips 88 so a label never equals the wall marker. Row "open open
        /// wall open" gives 64 64 88 65, and the next row starts at 66.
        /// </summary>
        private void SepararZonasEnMatrix(int[,] map)
        {
            int cantX = map.GetLength(0);
            int cantY = map.GetLength(1);
            int act = 64;
            for (int y = 0; y < cantY; y++)
            {
                for (int x = 0; x < cantX; x++)
                {
                    if (map[x, y] == 88) act++;
                    else map[x, y] = masChicoDeEsquinas(map, x, y, act);

                    if (act == 88) act++;
                }
                act++;
                if (act == 88) act++;
            }
        }
        /// <summary>
        /// Picks the smallest of act and the labels of the left and upper neighbours. Any neighbour
        /// label that differs is then replaced across the whole matrix, which merges two zones that
        /// meet at this cell.
        /// </summary>
        private int masChicoDeEsquinas(int[,] map, int x, int y, int act)
        {
            int guia = act;
            int maxX = map.GetLength(0) - 1;
            int maxY = map.GetLength(1) - 1;
            if (x - 1 >= 0 && map[x - 1, y] != 88 && map[x - 1, y] != 0 && map[x - 1, y] < guia) guia = map[x - 1, y];
            if (y - 1 >= 0 && map[x, y - 1] != 88 && map[x, y - 1] != 88 && map[x, y - 1] < guia) guia = map[x, y - 1];

            if (x - 1 >= 0 && map[x - 1, y] != 88 && map[x - 1, y] != 0 && map[x - 1, y] != guia) { reemplazarValEnMatrix(map, map[x - 1, y], guia); }
            if (y - 1 >= 0 && map[x, y - 1] != 88 && map[x, y - 1] != 0 && map[x, y - 1] != guia) { reemplazarValEnMatrix(map, map[x, y - 1], guia); }



            return guia;
        }
        /// <summary>
        /// Full scan that replaces every cell equal to este. Each merge therefore costs one pass
        /// over the matrix.
        /// </summary>
        private void reemplazarValEnMatrix(int[,] map, int este, int poreste)
        {
            int cantX = map.GetLength(0);
            int cantY = map.GetLength(1);

            for (int y = 0; y < cantY; y++)
            {
                for (int x = 0; x < cantX; x++)
                {
                    if (map[x, y] == este) map[x, y] = poreste;
                }
            }
        }

        /// <summary>
        /// Collects the distinct non-wall labels in row-major first-seen order and renumbers them
        /// 65, 66 and so on, skipping 88; labels 64 and 70, for example, become 65 and 66. New
        /// values are written negated so a new number cannot collide with an old label not yet
        /// renamed. The signs are then restored, and walls become 0.
        /// </summary>
        private void comprimirValores(int[,] map)
        {
            List<int> valores = new List<int>();
            int cantX = map.GetLength(0);
            int cantY = map.GetLength(1);
            for (int y = 0; y < cantY; y++)
            {
                for (int x = 0; x < cantX; x++)
                {
                    if (map[x, y] != 88)
                    {
                        if (!valores.Contains(map[x, y])) valores.Add(map[x, y]);
                    }
                }
            }
            int next = 65;
            for (int i = 0; i < valores.Count; i++)
            {
                reemplazarValEnMatrix(map, valores[i], -next);
                next++;
                if (next == 88) next = 89;
            }
            for (int y = 0; y < cantY; y++)
            {
                for (int x = 0; x < cantX; x++)
                {
                    if (map[x, y] < 0) map[x, y] = -map[x, y];
                }
            }
            reemplazarValEnMatrix(map, 88, 0); //convierto las paredes en zona 0
        }

        /// <summary>
        /// Pairs the zone grid with the world rectangle it covers, so the searcher can map points
        /// to cells. For byPisos the bounding box is recomputed now from the current segments. For
        /// the tile style the named grid must exist.
        /// </summary>
        public BusquedaCamino BusquedaDeCaminoFactory()
        {
            if (PathSearchStyle == PathSearchStyleEnum.byPisos)
            {
                return new BusquedaCamino(_mapGrid, this.GetBoundingBoxOfPisos());
            }
            else
            {
                TileGrid tgPath = _tileGrid[PathSearchTileGridName];
                return new BusquedaCamino(_mapGrid, new Rectangle(tgPath.X, tgPath.Y, tgPath.Width, tgPath.Height));
            }
        }
        #region clocks
        /// <summary>
        /// Clocks are addressed by name. ClockAdd routes each clock's tick through Clock_OnClock to
        /// the virtual OnClock.
        /// </summary>
        private GalveviaCollection<Clock> _clocks = new GalveviaCollection<Clock>();
        public void ClockAdd(Clock clock)
        {
            _clocks.Add(clock);
            clock.OnClock += Clock_OnClock;
        }
        /// <summary>
        /// A missing clock is reported through XnaGeneral.DisplayError instead of an exception.
        /// </summary>
        public void ClockRemove(string clockName)
        {
            if (_clocks.Exist(clockName))
            {
                _clocks.Remove(clockName);
            }
            else
            {
                XnaGeneral.DisplayError("El Clock de nombre '" + clockName + "' no existe");
            }
        }
        public void ClockEnable(string clockName, bool enable)
        {
            Clock clk = _clocks[clockName];
            if (clk != null)
            {
                clk.Enabled = enable;
            }
            else
            {
                XnaGeneral.DisplayError("El clock con el nombre '" + clockName + "' que esta intentando activar no existe'");
            }
        }
        /// <summary>
        /// Reports a missing clock and still returns null, so callers must check the result.
        /// </summary>
        public Clock ClockGet(string clockName)
        {
            Clock clk = _clocks[clockName];
            if (clk == null)
            {
                XnaGeneral.DisplayError("El clock que esta intentando obtener '" + clockName + "' no existe");
            }
            
            return clk;
        }
        private void Clock_OnClock(Clock clock)
        {
            OnClock(clock);
        }
        public virtual void OnClock(Clock clock)
        {
        }
        #endregion
        /// <summary>
        /// Squared distances let the nearest hit be found without taking square roots.
        /// </summary>
        private struct CharacterGolpeado
        {
            public Character Character;
            public float CuadraticDistance;
            public HitPoint Hitpoint;
            public CharacterGolpeado(Character character, HitPoint hitpoint, float cuadraticDistance)
            {
                Character = character;
                CuadraticDistance = cuadraticDistance;
                Hitpoint = hitpoint;
            }
        }

        private struct PisoGolpeado
        {
            public Piso.Segmento Segmento;
            public float CuadraticDistance;
            public PisoGolpeado(Piso.Segmento segmento, float cuadraticDistance)
            {

                Segmento = segmento;
                CuadraticDistance = cuadraticDistance;
            }
        }
        /// <summary>
        /// The ray ends at p1 + (cos, sin) * distance with the angle in radians: (0,0), angle 0 and
        /// distance 100 end at (100,0). The shooter and its team are skipped, and the team check
        /// reads chrDispara, so it must not be null. Each hit point is tested as a circle of radius
        /// Diameter/2.
        /// </summary>
        public EnumGolpeoRayo DipararRayo(Character chrDispara, Point p1, double angle, double distance, out Character chr, out HitPoint hitpoint, out double X, out double Y)
        {
            X = 0; Y = 0;
            chr = null;
            hitpoint = null;

            #region Ray Intersect
            Vector2 posDoPontoOrigem = new Vector2(p1.X, p1.Y);
            
            Vector2 posEmReta = new Vector2(p1.X + Convert.ToSingle(Math.Cos(angle) * distance), p1.Y + Convert.ToSingle(Math.Sin(angle) * distance));
            List<CharacterGolpeado> charactersGolpeados = new List<CharacterGolpeado>();
            bool golpeoPiso = false;
            bool golpeoCharacter = false;
            foreach (Character ch in this.Characters.Values)
            {
                if (ch != chrDispara && ch.Team != chrDispara.Team)
                {
                    foreach (HitPoint hit in ch.HitPoints)
                    {
                        if(hit != null)
                        {
                            Vector2 circleCenter = new Vector2((float)hit.Position.X, (float)hit.Position.Y);
                            Vector2 p3d, p4d;
                            if (Linea.DoesLineIntersectCircle(posDoPontoOrigem, posEmReta, circleCenter, Convert.ToSingle(hit.Diameter / 2), out p3d, out p4d))
                            {
                                
                                // Character hits are ranked by the distance from the origin to the
                                // hit point's centre, not to the point where the ray enters the
                                // circle.
                                charactersGolpeados.Add(new CharacterGolpeado(ch,hit, Linea.CuadraticDistance(posDoPontoOrigem, circleCenter)));
                            }

                        }
                    }
                }

            }
            CharacterGolpeado closestToChr = new CharacterGolpeado();
            if (charactersGolpeados.Count > 0)
            {
                var CharactersOrd = from cg in charactersGolpeados orderby cg.CuadraticDistance select cg;
                foreach (var cg in CharactersOrd)
                {
                    closestToChr = cg;
                    break;
                }

                // chr and hitpoint are filled whenever any character is hit, even when a floor
                // ends up closer and the result is Piso.
                chr = closestToChr.Character;
                hitpoint = closestToChr.Hitpoint;
                golpeoCharacter = true;
            }


            #endregion
            #region Ray -> Segment (TEST EN ESQUEMA)
            List<PisoGolpeado> pisosGolpeados = new List<PisoGolpeado>();
            // Only map-level segments are tested, whether or not they are disabled or marked
            // IsPath. The ray's ends are truncated to integers for the test, and floor hits are
            // ranked by the distance to the intersection point.
            foreach (Piso.Segmento piso in Pisos.Segmentos)
            {
                if (Linea.DoesLinesIntersectAndReturnIntersection(new Point((int)posDoPontoOrigem.X, (int)posDoPontoOrigem.Y), new Point((int)posEmReta.X, (int)posEmReta.Y), 
                                                                                piso.P1, 
                                                                                piso.P2, 
                                                                                out X, out Y))
                {
                    pisosGolpeados.Add(new PisoGolpeado(piso, Linea.CuadraticDistance(posDoPontoOrigem, new Vector2((float)X, (float)Y))));
                }
            }
            PisoGolpeado closestToPiso = new PisoGolpeado();
            if (pisosGolpeados.Count > 0)
            {
                var PisosOrd = from pg in pisosGolpeados orderby pg.CuadraticDistance select pg;
                foreach (var pg in PisosOrd)
                {
                    closestToPiso = pg;
                    break;
                }

                golpeoPiso = true;
            }
            if (golpeoCharacter && !golpeoPiso) return EnumGolpeoRayo.Character;
            if (golpeoPiso && !golpeoCharacter) return EnumGolpeoRayo.Piso;
            if (golpeoCharacter)
            {
                if (golpeoPiso)
                {
                    // On equal squared distances the character wins. The result is Nada when
                    // nothing was hit.
                    if (closestToChr.CuadraticDistance <= closestToPiso.CuadraticDistance) return EnumGolpeoRayo.Character;
                    else return EnumGolpeoRayo.Piso;
                }
            }
            return EnumGolpeoRayo.Nada;
            #endregion
        }
    }
}
