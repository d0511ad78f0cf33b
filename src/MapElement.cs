using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;

// Map file records read by MapaFlag and MapElement (XNAMap.OpenMap reads the rest). One KEY=VALUE
// a line; keys ignore case, unknown keys are skipped, numbers use the invariant culture, names are
// stored upper case. XNAMap consumes a record's first line, then the record reads its keys up to
// a line ADD. A record without ADD ends quietly before a # header or at the end of the file; if
// the next record's first line comes first, the load throws ("Falta ADD ...").
//   #LISTA_DE_FLAGS: FLAGNAME=<ids member>, POSITIONX, POSITIONY, RADIO, VISIBLE,
//     INTERACTX/INTERACTY (walk-to offset), ADD
//   #MAPELEMENTS: NOMBRESPRITE=<palette sprite or animation>, NOMBRE, ID, CAPA, POSITIONX,
//     POSITIONY, ZORDER, SCALEX/SCALEY (1), ANGLEGRAD (0), OPACITY (0..1, 1), FLIPHORIZONTAL,
//     DRAWINADDITIVE, VISIBLE (true), PLAYANIM (true), ANIMSPEED (1), ANIMFRAME (0),
//     STOPANIMINTHELASTFRAME (false), ANIMVISIBLEWHENSTOP (true), INTERACTX/INTERACTY, ADD
// Tile grids: see the comment at the top of TileGrid.cs.
namespace XnaAnimationCreator
{
    /// <summary>
    /// A palette sprite or animation placed on a layer of the map, with its own floor segments
    /// (relative to its position) and behaviours.
    /// </summary>
    public class MapElement
    {
        public enum TipoDeContenidoEnum { Sprite, AnimacionSprite }

        private string _nombre = "";
        private string _nombreSprite = "";
        private PaletaDeSpritesClass _paleta;
        private int _interactX, _interactY;
        private List<Behavior> _behaviors = new List<Behavior>();

        public MapElement(XNAMap owner)
        {
            Capa = "";
            ScaleX = 1;
            ScaleY = 1;
            Opacity = 1;
            Visible = true;
            PlayAnim = true;
            AnimSpeed = 1;
            AnimVisibleWhenStop = true;
            Pisos = new Piso();
        }

        public int Id { get; private set; }
        public string Nombre { get { return _nombre; } set { _nombre = (value ?? "").Trim().ToUpperInvariant(); } }
        public string Capa { get; private set; }
        public double ZOrder { get; private set; }
        public int PositionX { get; set; }
        public int PositionY { get; set; }
        public Point Position { get { return new Point(PositionX, PositionY); } }
        public Point RealPosToInteract { get { return new Point(PositionX + _interactX, PositionY + _interactY); } }
        public double ScaleX { get; private set; }
        public double ScaleY { get; private set; }
        public double AngleGrad { get; private set; }
        public double Opacity { get; private set; }
        public bool FlipHorizontal { get; private set; }
        public bool DrawInAdditive { get; private set; }
        public bool Visible { get; set; }
        public bool PlayAnim { get; set; }
        public double AnimSpeed { get; private set; }
        public double AnimFrame { get; set; }
        public bool StopAnimInTheLastFrame { get; private set; }
        public bool AnimVisibleWhenStop { get; private set; }
        public Piso Pisos { get; private set; }
        public TipoDeContenidoEnum TipoDeContenido { get; private set; }
        public SpriteClass Sprite { get; private set; }
        public SpriteAnim SpriteAnimation { get; private set; }

        public PaletaDeSpritesClass PaletaDeSprites
        {
            get { return _paleta; }
            set { _paleta = value; NombreSprite = _nombreSprite; }
        }
        /// <summary>
        /// Resolves the name against the palette's sprites, then its animations; a name the palette
        /// lacks throws.
        /// </summary>
        public string NombreSprite
        {
            get { return _nombreSprite; }
            set
            {
                _nombreSprite = (value ?? "").Trim().ToUpperInvariant();
                if (_paleta == null || _nombreSprite == "") return;
                SpriteClass sp;
                SpriteAnim anim;
                if (_paleta.Sprites.TryGetValue(_nombreSprite, out sp))
                {
                    Sprite = sp; SpriteAnimation = null; TipoDeContenido = TipoDeContenidoEnum.Sprite;
                }
                else if (_paleta.Animaciones.TryGetValue(_nombreSprite, out anim))
                {
                    Sprite = null; SpriteAnimation = anim; TipoDeContenido = TipoDeContenidoEnum.AnimacionSprite;
                }
                else throw new Exception("El sprite o animación '" + _nombreSprite + "' no existe en la paleta");
            }
        }

        public void RemoveBehavior(Behavior b)
        {
            _behaviors.Remove(b);
        }
        // A behaviour may remove itself while it runs, so the list is walked over a copy.
        public void Update(GameTime gameTime)
        {
            foreach (Behavior b in _behaviors.ToArray()) b.Update(gameTime);
        }

        /// <summary>
        /// Pixel test of the sprite or current animation frame at a map-space point; rotation,
        /// scale and flip are undone as XNAMap draws them (origin at the top-left).
        /// </summary>
        public bool HitTest(Vector2 mapPoint)
        {
            SpriteClass sp = Sprite;
            if (TipoDeContenido == TipoDeContenidoEnum.AnimacionSprite && SpriteAnimation != null)
            {
                SpriteAnimation.CurrentFrame = AnimFrame;
                sp = SpriteAnimation.GetCurrentFrameSprite();
            }
            if (sp == null) return false;
            // Animation frames are copies the palette leaves without their palette.
            if (sp.PaletaDeSprites == null) sp.PaletaDeSprites = _paleta;
            double a = -AngleGrad * Math.PI / 180, dx = mapPoint.X - PositionX, dy = mapPoint.Y - PositionY;
            double x = (dx * Math.Cos(a) - dy * Math.Sin(a)) / ScaleX;
            double y = (dx * Math.Sin(a) + dy * Math.Cos(a)) / ScaleY;
            if (FlipHorizontal && x >= 0) x = sp.SourceRect.Width - 1 - Math.Floor(x);
            return sp.HitTest(new Vector2((float)x, (float)y));
        }

        public void ReadInfoFromFile(TextReader r)
        {
            foreach (string[] kv in ReadRecord(r, "NOMBRESPRITE", "NOMBREIMAGEN"))
            {
                string v = kv[1];
                switch (kv[0])
                {
                    case "NOMBRE": Nombre = v; break;
                    case "ID": Id = Int(v); break;
                    case "CAPA": Capa = v.ToUpperInvariant(); break;
                    case "POSITIONX": PositionX = Int(v); break;
                    case "POSITIONY": PositionY = Int(v); break;
                    case "ZORDER": ZOrder = Dbl(v); break;
                    case "SCALEX": ScaleX = Dbl(v); break;
                    case "SCALEY": ScaleY = Dbl(v); break;
                    case "ANGLEGRAD": AngleGrad = Dbl(v); break;
                    case "OPACITY": Opacity = Dbl(v); break;
                    case "FLIPHORIZONTAL": FlipHorizontal = bool.Parse(v); break;
                    case "DRAWINADDITIVE": DrawInAdditive = bool.Parse(v); break;
                    case "VISIBLE": Visible = bool.Parse(v); break;
                    case "PLAYANIM": PlayAnim = bool.Parse(v); break;
                    case "ANIMSPEED": AnimSpeed = Dbl(v); break;
                    case "ANIMFRAME": AnimFrame = Dbl(v); break;
                    case "STOPANIMINTHELASTFRAME": StopAnimInTheLastFrame = bool.Parse(v); break;
                    case "ANIMVISIBLEWHENSTOP": AnimVisibleWhenStop = bool.Parse(v); break;
                    case "INTERACTX": _interactX = Int(v); break;
                    case "INTERACTY": _interactY = Int(v); break;
                }
            }
        }

        /// <summary>
        /// Yields {KEY, value} for the lines of one record, as the comment at the top of this file
        /// describes; firstKeys are the keys that open the next record.
        /// </summary>
        internal static IEnumerable<string[]> ReadRecord(TextReader r, params string[] firstKeys)
        {
            string s;
            while (r.Peek() != '#' && (s = r.ReadLine()) != null)
            {
                int i = s.IndexOf('=');
                string key = (i < 0 ? s : s.Substring(0, i)).Trim().ToUpperInvariant();
                if (key == "ADD") yield break;
                if (Array.IndexOf(firstKeys, key) >= 0) throw new Exception("Falta ADD antes de la línea '" + s + "'");
                if (i >= 0) yield return new string[] { key, s.Substring(i + 1).Trim() };
            }
        }
        internal static int Int(string v) { return int.Parse(v, CultureInfo.InvariantCulture); }
        internal static double Dbl(string v) { return double.Parse(v, CultureInfo.InvariantCulture); }
    }
}
