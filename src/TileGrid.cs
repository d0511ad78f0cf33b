using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

// A tile grid in a map file's #TILEGRIDS section: XNAMap reads the line <TILEGRID>, then the grid
// reads one attribute a line, <Attr>value</Attr> (names ignore case, unknown ones are skipped,
// numbers use the invariant culture), up to </TILEGRID>:
//   <Nombre> (stored upper case; PATHSEARCHTILEGRIDNAME names it), <NombreDeCapa> (its layer),
//   <ZOrder>, <PositionX>, <PositionY> (map position of the top-left corner), <TileWidth>,
//   <TileHeight>, <CantTilesX>, <CantTilesY>, <NombreSprite> (palette sprite stretched over every
//   solid tile), then one <Fila> per row, top row first, one digit per tile: its EnumDureza value,
//   0 = passable. Missing rows or digits are passable.
// A grid without </TILEGRID> ends quietly before a # header or at the end of the file; if another
// <TILEGRID> comes first, the load throws ("Falta </TILEGRID> ...").
namespace XnaAnimationCreator
{
    public class TileGrid
    {
        public enum EnumDureza { Ninguna, Dura }

        public class Tile
        {
            public EnumDureza Dureza { get; set; }
        }

        private XNAMap _owner;

        public TileGrid(XNAMap owner)
        {
            _owner = owner;
            Nombre = "";
            NombreDeCapa = "";
            NombreSprite = "";
            TileMap = new Tile[0, 0];
        }

        public string Nombre { get; private set; }
        public string NombreDeCapa { get; private set; }
        public string NombreSprite { get; private set; }
        public double ZOrder { get; private set; }
        public int X { get; private set; }
        public int Y { get; private set; }
        public int TileWidth { get; private set; }
        public int TileHeight { get; private set; }
        public int CantTilesX { get; private set; }
        public int CantTilesY { get; private set; }
        public int Width { get { return CantTilesX * TileWidth; } }
        public int Height { get { return CantTilesY * TileHeight; } }
        /// <summary>Indexed [x, y]; every cell is set.</summary>
        public Tile[,] TileMap { get; private set; }

        public void ReadInfoFromFile(StreamReader r)
        {
            List<string> filas = new List<string>();
            string s;
            while (r.Peek() != '#' && (s = r.ReadLine()) != null)
            {
                s = s.Trim();
                int i = s.IndexOf('>');
                if (!s.StartsWith("<") || i < 0) continue;
                string tag = s.Substring(1, i - 1), v = "";
                string TAG = tag.ToUpperInvariant();
                if (TAG == "/TILEGRID") break;
                if (TAG == "TILEGRID") throw new Exception("Falta </TILEGRID> antes de la línea '" + s + "'");
                GlobalFunctions.ReadStringAtribute(s, tag, ref v);
                v = v.Trim();
                switch (TAG)
                {
                    case "NOMBRE": Nombre = v.ToUpperInvariant(); break;
                    case "NOMBREDECAPA": NombreDeCapa = v.ToUpperInvariant(); break;
                    case "NOMBRESPRITE": NombreSprite = v.ToUpperInvariant(); break;
                    case "ZORDER": ZOrder = MapElement.Dbl(v); break;
                    case "POSITIONX": X = MapElement.Int(v); break;
                    case "POSITIONY": Y = MapElement.Int(v); break;
                    case "TILEWIDTH": TileWidth = MapElement.Int(v); break;
                    case "TILEHEIGHT": TileHeight = MapElement.Int(v); break;
                    case "CANTTILESX": CantTilesX = MapElement.Int(v); break;
                    case "CANTTILESY": CantTilesY = MapElement.Int(v); break;
                    case "FILA": filas.Add(v); break;
                }
            }
            TileMap = new Tile[CantTilesX, CantTilesY];
            for (int y = 0; y < CantTilesY; y++)
                for (int x = 0; x < CantTilesX; x++)
                    TileMap[x, y] = new Tile { Dureza = (EnumDureza)(y < filas.Count && x < filas[y].Length ? filas[y][x] - '0' : 0) };
        }

        /// <summary>
        /// Draws the grid's sprite over each solid tile with the projection XNAMap uses for the
        /// elements of the layer (DrawMapElementBitmap).
        /// </summary>
        public void DrawTileGrid(SpriteBatch spriteBatch, Point scroll, double zoom, double parallax, Point screenCenter, bool zoomByParallax)
        {
            SpriteClass sp = _owner.PaletaSprites.BuscarSpritePorNombre(NombreSprite);
            Textura txt = sp == null ? null : _owner.PaletaSprites.Imagenes.GetTextura(sp.NombreDeImagen);
            if (txt == null) return;
            if (zoomByParallax) zoom = zoom * parallax;
            float zum = (float)(zoomByParallax ? zoom * parallax : zoom);
            Vector2 escala = new Vector2(zum * TileWidth / sp.SourceRect.Width, zum * TileHeight / sp.SourceRect.Height);
            for (int x = 0; x < CantTilesX; x++)
                for (int y = 0; y < CantTilesY; y++)
                    if (TileMap[x, y].Dureza != EnumDureza.Ninguna)
                    {
                        Vector2 p = XNAMap.ConvertirCoordenadasVirtualesAReales(new Point(X + x * TileWidth, Y + y * TileHeight), screenCenter, scroll, zoom * parallax);
                        spriteBatch.Draw(txt.Textura2D, p, sp.SourceRect, Color.White, 0, Vector2.Zero, escala, SpriteEffects.None, (float)ZOrder);
                    }
        }

        /// <summary>
        /// Walks the tiles the segment a-b crosses, from a, and returns the first solid one with
        /// the map point where the segment enters it (a itself when a lies in it).
        /// </summary>
        public bool DoesPointCollideWithTraject(Point a, Point b, out Tile tile, out double hitX, out double hitY)
        {
            tile = null;
            hitX = 0;
            hitY = 0;
            if (TileWidth <= 0 || TileHeight <= 0) return false;
            double dx = b.X - a.X, dy = b.Y - a.Y, t = 0;
            int cx = (int)Math.Floor((double)(a.X - X) / TileWidth), cy = (int)Math.Floor((double)(a.Y - Y) / TileHeight);
            int stepX = Math.Sign(dx), stepY = Math.Sign(dy);
            // Segment parameter (0 at a, 1 at b) of the next vertical and horizontal tile border.
            double tMaxX = dx == 0 ? double.MaxValue : ((cx + (stepX > 0 ? 1 : 0)) * TileWidth + X - a.X) / dx;
            double tMaxY = dy == 0 ? double.MaxValue : ((cy + (stepY > 0 ? 1 : 0)) * TileHeight + Y - a.Y) / dy;
            double tDeltaX = dx == 0 ? double.MaxValue : TileWidth / Math.Abs(dx);
            double tDeltaY = dy == 0 ? double.MaxValue : TileHeight / Math.Abs(dy);
            while (t <= 1)
            {
                if (cx >= 0 && cy >= 0 && cx < CantTilesX && cy < CantTilesY && TileMap[cx, cy].Dureza != EnumDureza.Ninguna)
                {
                    tile = TileMap[cx, cy];
                    hitX = a.X + dx * t;
                    hitY = a.Y + dy * t;
                    return true;
                }
                if (tMaxX < tMaxY) { t = tMaxX; tMaxX += tDeltaX; cx += stepX; }
                else { t = tMaxY; tMaxY += tDeltaY; cy += stepY; }
            }
            return false;
        }
    }
}
