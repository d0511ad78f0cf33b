/*
 * Holds helpers that a map scene uses each frame. XNAHud draws one palette sprite in the center of
 * the screen. Clock counts fixed wall-clock intervals and can mark itself for deletion.
 * ScrollManagerClass moves the camera toward a character, clamps it to limits, and runs the zoom
 * pans by updating Mapa.Zoom and Mapa.Scroll. GalveviaCollection keeps named items that implement
 * IGalveviaObject, raises events when items are added or removed, and reads or writes them between
 * header tags. These classes share the XNAMap and the character through references, and each
 * Update or Draw is meant to be called once per frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    #region Comandos para el HUD

    public class XNAHud
    {
        private XNAMap _map;
        public XNAMap Map
        {
            get { return _map; }
            set { _map = value; }
        }
        private SpriteClass _sprite;
        public SpriteClass Sprite
        {
            get { return _sprite; }
        }
        private Vector2 _drawPos = new Vector2(0, 0);
        /// <summary>
        /// The center position is worked out from the sprite's SourceRect. For example, on an
        /// 800-wide screen, a sprite 200 wide is drawn at x = 300. If the lookup returns null,
        /// _drawPos keeps its previous value.
        /// </summary>
        public void SetSprite(string spriteName)
        {
            _sprite = _map.PaletaSprites.Sprites[spriteName];
            if (_sprite != null)
            {
                _drawPos = new Vector2((XnaDisplay.ScreenWidth - _sprite.SourceRect.Width) / 2f, (XnaDisplay.ScreenHeight - _sprite.SourceRect.Height) / 2f);
            }
        }
        public void Clear()
        {
            _sprite = null;
        }
        public XNAHud(XNAMap map)
        {
            _map = map;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            if (_sprite != null)
            {
                // The texture is looked up again by image name on every draw, so if the image is
                // missing, nothing is drawn.
                Textura tex = _map.PaletaSprites.Imagenes.GetTextura(_sprite.NombreDeImagen);
                if (tex != null)
                {
                    // Color built from a Vector3 expects components between 0 and 1 and clamps
                    // anything above that, so this draws the sprite untinted, in white.
                    spriteBatch.Draw(tex.Textura2D, _drawPos, _sprite.SourceRect, new Color(new Vector3(255, 255, 255)));
                }
            }
        }
    }
    #endregion

    #region Clock
    // Se incrementa un contador cuando se excede en el tiempo
    public partial class Clock : IGalveviaObject
    {
        /// <summary>
        /// Handlers receive the clock itself, so they can read Count or Name, or set
        /// ShouldBeDeleted.
        /// </summary>
        public delegate void OnClockDelegate(Clock clock);
        public event OnClockDelegate OnClock;
        private DateTime _startTime;
        private double _interval;
        private int _count;
        public int TimesBeforeDestroy
        {
            get { return _timesBeforeDestroy; }
            set { _timesBeforeDestroy = value; }
        }
        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        bool _enabled;

        /// <summary>
        /// This runs whenever a Clock is built through new(), including when GalveviaCollection
        /// reads items from a file.
        /// </summary>
        public Clock()
        {
            XnaGeneral.DisplayError("Esta intendo clear un Clock sin  paramaetros");
        }
        public Clock(string name, double interval, bool enabled, int timesBeforeDestroy)
        {
            _startTime = DateTime.Now;
            _name = name;
            _interval = interval;
            _timesBeforeDestroy = timesBeforeDestroy;
            _enabled = enabled;
        }
        public Clock(string name, double interval, bool enabled)
        {
            _startTime = DateTime.Now;
            _name = name;
            _interval = interval;
            // A value of -1 means the clock never marks itself for deletion.
            _timesBeforeDestroy = -1;
            _enabled = enabled;
        }
        public bool Is(string clockName)
        {
            return (String.Compare(clockName, Name, true) == 0);
        }
        /// <summary>
        /// Timing uses DateTime.Now, the wall clock, rather than game time. At most one tick fires
        /// per call, even if several intervals have passed since the last one.
        /// </summary>
        public void Update()
        {
            if (_enabled)
            {
                if ((DateTime.Now - _startTime).TotalSeconds >= _interval)
                {
                    _count++;
                    if (OnClock != null)
                        OnClock(this);
                    // Only positive limits take effect. For example, with a limit of 3,
                    // ShouldBeDeleted becomes true on the third tick. The clock keeps running
                    // until a collection's Compact removes it.
                    if (_timesBeforeDestroy > 0)
                    {
                        if (_count == _timesBeforeDestroy)
                            _shouldBeDeleted = true;
                    }
                    // The interval restarts from the current time rather than from the scheduled
                    // tick, so any lateness carries into every later tick.
                    _startTime = DateTime.Now;
                }
            }
        }

        private string _name = "";
        public string Name
        {
            get { return _name; }
        }

        private int _timesBeforeDestroy = -1;
        private bool _shouldBeDeleted = false;
        public bool ShouldBeDeleted
        {
            get { return _shouldBeDeleted; }
            set { _shouldBeDeleted = value; }
        }
    }
    #endregion

    #region CommandScrollManager
    public class ScrollManagerClass
    {
        protected Vector2 m_currentScroll = new Vector2();
        public XNAMap Mapa { get; set; }
        public Character Character { get; set; }
        Point _topLeft = new Point(0, 0);
        Point _bottomRight = new Point(0, 0);

        public Point ScreenCenter { get { return XnaDisplay.ScreenCenter; } }
        public float ScrollSpeed { get; set; }

        // Para limitar la pantalla 
        bool _enableLimit = false;

        /// <summary>
        /// Until this is called, Update only follows the character and skips both pans and
        /// clamping.
        /// </summary>
        public void SetLimits(Point topLeft, Point bottomRight)
        {
            _topLeft = topLeft;
            _bottomRight = bottomRight;
            _enableLimit = true;
        }
        public int ScreenHeight { get { return XnaDisplay.Height; } }
        public int ScreenWidth { get { return XnaDisplay.Width; } }
        public double OffsetX { get { return XnaDisplay.OffsetX; } }
        public double OffsetY { get { return XnaDisplay.OffsetY; } }
        
        // Contantes para el zoom
        private Point _panPoint = new Point(0, 0);
        private Point _currentPoint = new Point(0, 0);
        bool _panIn = false;
        bool _panOut = false;
        double _panTargetZoom = 1.0;
        double _panSpeed = 0.1;
        bool _panLinear = true;
        double _panDx = 0;
        double _panDy = 0;
        double _panDz = 0;

        public ScrollManagerClass(XNAMap map, Character character,float scrollSpeed)
        {
            Mapa = map; Character = character;
            if (character != null)
            
                m_currentScroll = new Vector2((float)Character.PositionX, (float)Character.PositionY);
            
            else
                m_currentScroll = new Vector2(0, 0);
            ScrollSpeed = scrollSpeed;            
        }
        public bool IsPanIn { get { return _panIn; } }
        
        /// <summary>
        /// The speed argument acts as a divisor. In linear mode the step sizes are fixed here,
        /// once. For example, with a target x of 1000, a scroll of 200 and a center of 400, the gap
        /// is 400, and at speed 20 the camera moves 20 per update. A zoom gap from 1 to 2 at speed
        /// 20 gives steps of 0.05.
        /// </summary>
        public void PanIn(Point point,double TargetZoom, double speed, bool _linear)
        {
            _panIn = true;
            _panTargetZoom = TargetZoom;
            _panSpeed = speed;
            _panLinear = _linear;
            _panPoint = point;
            
            if (_linear)
            {
                _panDx = (point.X - (m_currentScroll.X + ScreenCenter.X)) / (speed);
                _panDy = (point.Y - (m_currentScroll.Y + ScreenCenter.Y)) / (speed);
                _panDz = (_panTargetZoom - Mapa.Zoom) / (speed);                
            }
        }
        public void PanOut(double TargetZoom, double speed)
        {
            // Pan-in mode stays active after it reaches its target and is cleared only here.
            _panIn = false;
            _panOut = true;
            _panTargetZoom = TargetZoom;
            _panSpeed = speed;
        }

        public void Update()
        {
            if (!_enableLimit)
            {
                if(Character!=null)
                {
                    // With no limits set, the map scroll comes straight from the character, and
                    // the rest of Update is skipped.
                    Mapa.Scroll = Character.GetPos(-500, -400);
                    Character.Scroll = Mapa.Scroll;
                }
                return;
            }
            
            if (_panIn)
            {
                if (_panLinear)
                {
                    // Stepping stops once the zoom is within two steps of the target. With a step
                    // of 0.05, the zoom stops between 1.9 and 2.0 instead of passing 2.
                    if (Math.Abs(Mapa.Zoom - _panTargetZoom) > Math.Abs(_panDz * 2))
                    {
                        m_currentScroll.X += (float)_panDx;
                        m_currentScroll.Y += (float)_panDy;
                        Mapa.Zoom += _panDz;
                    }
                }
                else
                {
                    // Each step covers 1/_panSpeed of the gap that remains, so the movement slows
                    // as it nears the target. It stops once the zoom is within 0.1 of the target.
                    if (Math.Abs(Mapa.Zoom - _panTargetZoom) > 0.1)
                    {
                        float dcx = (float)((_panPoint.X - (m_currentScroll.X + ScreenCenter.X)) / (_panSpeed));
                        float dcy = (float)((_panPoint.Y - (m_currentScroll.Y + ScreenCenter.Y)) / (_panSpeed));
                        double dz = (_panTargetZoom - Mapa.Zoom) / (_panSpeed);
                        m_currentScroll.X += dcx;
                        m_currentScroll.Y += dcy;
                        Mapa.Zoom += dz;
                    }
                }

            }
            else if (_panOut)
            {
                
                // Pans back toward the character's position in the same shrinking steps, then
                // clears pan-out mode once the zoom is within 0.1 of the target.
                if (Math.Abs(Mapa.Zoom - _panTargetZoom) > 0.1)
                {
                    float dcx = (float)((Character.PositionX - (m_currentScroll.X + ScreenCenter.X)) / (_panSpeed));
                    float dcy = (float)((Character.PositionY - (m_currentScroll.Y + ScreenCenter.Y)) / (_panSpeed));
                    double dz = (_panTargetZoom - Mapa.Zoom) / (_panSpeed);
                    m_currentScroll.X += dcx;
                    m_currentScroll.Y += dcy;
                    Mapa.Zoom += dz;
                }
                else
                    _panOut = false;
            }
            else
            {
                // The margin that zoom adds to each edge. With a width of 800 and a zoom of 2, the
                // result is (400 - 800) / 2 = -200, which lets the scroll come 200 closer to the
                // limits.
                float x = ((float)ScreenWidth / (float)Mapa.Zoom - ScreenWidth) / 2;
                float y = ((float)ScreenHeight / (float)Mapa.Zoom - ScreenHeight) / 2;
                if (Character != null)
                {
                    m_currentScroll.X = (int)Character.PositionX - ScreenCenter.X;
                    m_currentScroll.Y = (int)Character.PositionY - ScreenCenter.Y-100;
                }
                // Para que la camara no pase por arriba de la parte superior/izquierda
                if (m_currentScroll.X < _topLeft.X + x)
                    m_currentScroll.X = _topLeft.X + x;
                if (m_currentScroll.Y < _topLeft.Y + y)
                    m_currentScroll.Y = _topLeft.Y + y;

                // Para que la camara no pase por abajo de la pantalla parte inferior/derecha
                if (m_currentScroll.X + ScreenWidth+ x > _bottomRight.X)
                    m_currentScroll.X = _bottomRight.X - ScreenWidth - x;
                if (m_currentScroll.Y + ScreenHeight+ y > _bottomRight.Y)
                    m_currentScroll.Y = _bottomRight.Y - ScreenHeight - y;

            }

            // The scroll is cut to whole pixels and then given to the character and the map, so
            // both use the same offset.
            if (Character != null)
            {
                Character.Scroll = new Point((int)m_currentScroll.X, (int)m_currentScroll.Y);
                Mapa.Scroll = Character.Scroll;
            }
            else
            {
                Mapa.Scroll = new Point((int)m_currentScroll.X, (int)m_currentScroll.Y);
            }
        }
    }
    #endregion
    class MapLibrary
    {
    }

    #region GalveviaCollection
    /// <summary>
    /// Items are found by Name. The new() constraint lets ReadInfoFromFile build a fresh item for
    /// each tag it reads.
    /// </summary>
    public class GalveviaCollection<T> : IEnumerable<T> where T : IGalveviaObject, new()
    {
        public delegate void GalveviaCollectionDelegate(T sender);
        public event GalveviaCollectionDelegate OnItemRemoved;
        public event GalveviaCollectionDelegate OnItemAdded;

        List<T> _items = new List<T>();
        public T this[int index]
        {
            get
            {
                // An index at or past Count returns default(T) instead of throwing.
                if (index < _items.Count)
                    return _items[index];
                    
                return default(T);
            }
        }
        public T this[string index]
        {
            get
            {
                return GetByName(index);
            }
        }
        public int Count { get { return _items.Count; } }
        public void Add(T arg)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                // The instance already stored changes nothing; another instance with the same name
                // replaces the stored one and raises removed then added.
                if ((object)arg == (object)_items[i])
                    return;
                if (arg.Name == _items[i].Name)
                {
                    if (OnItemRemoved != null)
                        OnItemRemoved(_items[i]);
                    if (OnItemAdded != null)
                        OnItemAdded(arg);
                    _items[i] = arg;
                    return;
                }
            }
            _items.Add(arg);
            if (OnItemAdded != null)
                OnItemAdded(arg);
        }
        public void Remove(string name)
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                // Removing by name ignores case, unlike Remove(T), which compares names exactly.
                if (String.Compare(_items[i].Name, name, true) == 0)
                {
                    if (OnItemRemoved != null)
                        OnItemRemoved(_items[i]);
                    _items.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Compares names with exact, case-sensitive equality and removes every match, raising
        /// OnItemRemoved for each one before it is taken out.
        /// </summary>
        public void Remove(T arg)
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                if (_items[i].Name == arg.Name)
                {
                    if (OnItemRemoved != null)
                        OnItemRemoved(_items[i]);
                    _items.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Removes every item whose ShouldBeDeleted is set, such as clocks that have reached their
        /// tick limit.
        /// </summary>
        public void Compact()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                if (_items[i].ShouldBeDeleted)
                {
                    if (OnItemRemoved != null)
                        OnItemRemoved(_items[i]);
                    _items.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Writes the opening tag, then each item's own output in list order, then the closing tag,
        /// each tag on its own line.
        /// </summary>
        public void WriteInfoInFile(System.IO.TextWriter w,string headerTag)
        {
            w.WriteLine("<" + headerTag + ">");
            foreach (T t in _items)
            {
                t.WriteInfoInFile(w);
            }
            w.WriteLine("</" + headerTag + ">");

        }
        /// <summary>
        /// Compares lines after converting them to upper case and trimming, so the case of tags and
        /// any surrounding spaces do not matter. Items read here skip the replace-by-name check in
        /// Add and do not raise OnItemAdded. Reading stops at the matching closing tag or at the
        /// end of the input.
        /// </summary>
        public void ReadInfoFromFile(System.IO.TextReader r, string headerTag)
        {
            _items.Clear();
            string strInput;
            // The item's own tag comes from FileTag on this instance. Whatever it reads inside its
            // tag is consumed by its own ReadInfoFromFile.
            T t = new T();
            while ((strInput = r.ReadLine()) != null)
            {
                strInput = strInput.ToUpper().Trim();
                if (strInput == ("</" + headerTag + ">").ToUpper())
                {
                    return;
                }
                if (strInput == "<" + t.FileTag.ToUpper() + ">")
                {
                    t.ReadInfoFromFile(r);
                    _items.Add(t);
                    t = new T();
                }
            }
        }
        public bool Exist(string name)
        {
            foreach (T t in _items)
            {
                if (String.Compare(t.Name, name, true) == 0)
                    return true;
            }
            return false;
        }
        public T GetByName(string name)
        {
            foreach (T t in _items)
            {
                // Compares names with case, unlike Exist, so Exist can return true for a name that
                // this method does not find.
                if (String.Compare(t.Name, name) == 0)
                    return t;
            }
            return default(T);
        }

        #region IEnumerable<T> Members

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        #endregion
    }
    
    #endregion
}
