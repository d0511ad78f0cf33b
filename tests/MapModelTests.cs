/*
 * Tests the map loader and the map's queries against Data/TEST.galveviaMap. TestMapFixture opens
 * it once through Open, which writes the text to a temporary file because OpenMap reads from a
 * path, and the fact tests share that map. Other tests pass Open an edited copy of the text to
 * check how the reader fails or recovers. The picking test swaps in a ContentManager that builds a
 * texture in code, so each hit result follows from known pixels.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using XnaAnimationCreator;

namespace XnaAnimationCreator.Tests
{
    /// <summary>
    /// Data/TEST.galveviaMap opened once by XNAMap.OpenMap, with Data/TEST.jppal put in the palette
    /// cache beforehand (so no image is loaded until the hit test adds one).
    /// </summary>
    public class TestMapFixture
    {
        public static readonly string MapFile = Path.Combine(AppContext.BaseDirectory, "Data", "TEST.galveviaMap");
        public readonly XNAMap Map;

        public TestMapFixture()
        {
            // The palette cache is static, so the palette is loaded only if nothing has already
            // put a TEST palette there in this process.
            if (!XnaGeneral.Paletas.ContainsKey("TEST"))
            {
                PaletaDeSpritesClass paleta = new PaletaDeSpritesClass();
                paleta.CargarPaletaDeSprites(Path.Combine(AppContext.BaseDirectory, "Data", "TEST.jppal"), "");
                XnaGeneral.Paletas.Add("TEST", paleta);
            }
            Map = Open(File.ReadAllText(MapFile));
        }

        public static XNAMap Open(string text)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            XNAMap map = new XNAMap(null, "");
            // The finally block deletes the temporary file even when OpenMap throws, so the tests
            // that expect a failure leave no files behind.
            try { map.OpenMap(file); }
            finally { File.Delete(file); }
            return map;
        }
    }

    public class MapModelTests : IClassFixture<TestMapFixture>
    {
        private readonly XNAMap _map;
        public MapModelTests(TestMapFixture f) { _map = f.Map; }

        [Fact]
        public void ElementsFlagsAndLayerAreLoadedUpperCaseWithoutTheScript()
        {
            Assert.Equal("TEST", _map.Nombre);
            // These are looked up in mixed case but stored in upper case, so Element must match
            // names without regard to case.
            MapElement roca = _map.Element("roca"), fuego = _map.Element("Fuego");
            Assert.Equal(new[] { "ROCA", "FUEGO" }, _map.MapElements.Select(e => e.Nombre));
            Assert.Equal(MapElement.TipoDeContenidoEnum.Sprite, roca.TipoDeContenido);
            Assert.Equal("ROCA", roca.Sprite.NombreDeSprite);
            Assert.Equal(MapElement.TipoDeContenidoEnum.AnimacionSprite, fuego.TipoDeContenido);
            Assert.Equal("LLAMA", fuego.SpriteAnimation.NombreDeAnimacion);
            Assert.Same(roca, _map.GetElementById(1));
            // An unknown element name throws instead of giving null.
            Assert.Throws<Exception>(() => _map.Element("NADA"));

            // The file has exactly one layer, and every element and the MURO tile grid are on it.
            MapCapa capa = Assert.Single(_map.Capas.Values);
            Assert.True(_map.MapElements.All(e => e.Capa == capa.NombreCapa));
            Assert.Equal(capa.NombreCapa, _map.TileGrids["MURO"].NombreDeCapa);

            Assert.Equal(new Point(0, 0), _map.Flag(ids.TOPLEFT).Position);
            MapaFlag br = _map.Flag(ids.BOTTOMRIGHT);
            Assert.Equal(new Point(1000, 600), br.Position);
            Assert.Equal(new Point(980, 605), br.RealPosToInteract);
            Assert.Equal(12.5, br.Radio);
        }

        [Fact]
        public void FloorsOfAnElementAreOffsetByItsPosition()
        {
            Piso.Segmento seg;
            double x, y;
            // A vertical line at x=120 from y=0 to 400 meets the element's TECHO_ROCA floor at
            // y≈210. This checks that the element's position was added to its floor.
            Assert.True(_map.DoesLineIntersectSegment(new Point(120, 0), new Point(120, 400), out seg, out x, out y));
            Assert.Equal("TECHO_ROCA", seg.Name);
            Assert.Equal(210, (int)y); // Linea nudges horizontal segments by half a pixel
            Assert.True(_map.DoesLineIntersectSegment(new Point(500, 0), new Point(500, 600), out seg, out x, out y));
            Assert.Equal("SUELO", seg.Name);
            Assert.Equal(500, (int)y);
        }

        /// <summary>
        /// Each row gives a segment, whether it hits, and the expected hit point; any hit must be
        /// tile [2,1] of MURO. Going right along y=315 it hits at x=20, and going left it hits at
        /// x=30, so the first tile edge met along the direction of travel is reported. The line at
        /// y=305 misses. The diagonal from (0,292) rises one y per x and is at y=312 when it
        /// reaches x=20.
        /// </summary>
        [Theory]
        [InlineData(0, 315, 40, 315, true, 20, 315)]
        [InlineData(40, 315, 0, 315, true, 30, 315)]
        [InlineData(25, 290, 25, 330, true, 25, 310)]
        [InlineData(0, 305, 40, 305, false, 0, 0)]
        [InlineData(0, 292, 60, 352, true, 20, 312)]
        public void TileGridCollisionReportsTheFirstSolidTileAlongTheSegment(int ax, int ay, int bx, int by, bool hits, double hx, double hy)
        {
            TileGrid.Tile tile;
            double x, y;
            Assert.Equal(hits, _map.DoesLineIntersectWithTileGrid(new Point(ax, ay), new Point(bx, by), out tile, out x, out y));
            if (!hits) return;
            Assert.Same(_map.TileGrids["muro"].TileMap[2, 1], tile);
            // The hit point is compared to 3 decimal places because it is computed in doubles.
            Assert.Equal(hx, x, 3);
            Assert.Equal(hy, y, 3);
        }

        /// <summary>
        /// Needs a GraphicsDevice for the texture: the texture is 8x8, its left half opaque. ROCA
        /// shows all of it at scale 2 from (100,200); FUEGO, nearer (lower ZOrder), shows frame 0
        /// (opaque 4x4) or frame 1 (transparent 4x4) from (104,202).
        /// </summary>
        [NeedsDisplayFact]
        public void PickingHitsOpaquePixelsOfTheNearestElement()
        {
            GameThread.Run(game =>
            {
                ContentManager content = game.Content;
                game.Content = new MitadOpaca(game);
                _map.PaletaSprites.Imagenes = new ListaDeTexturas(game, "");
                _map.PaletaSprites.Imagenes.CargarTextura("TESTIMG", 0);
                game.Content = content;
                MapElement roca = _map.Element("ROCA"), fuego = _map.Element("FUEGO");

                // At scale 2 the four opaque columns cover x 100 to 107 on screen, so x=102 hits.
                // x=110 lands on the transparent half and x=117 is past the right edge at 116.
                Assert.True(roca.HitTest(new Vector2(102, 205)));
                Assert.False(roca.HitTest(new Vector2(110, 205)));
                Assert.False(roca.HitTest(new Vector2(117, 205)));
                fuego.AnimFrame = 0;
                // FUEGO is nearer, so its opaque frame 0 is picked at (105,203). At (102,203) only
                // ROCA is there, and at (110,203) nothing opaque lies under the point.
                Assert.Same(fuego, _map.GetElementAtScreenPoint(new Point(105, 203)));
                Assert.Same(roca, _map.GetElementAtScreenPoint(new Point(102, 203)));
                Assert.Null(_map.GetElementAtScreenPoint(new Point(110, 203)));
                fuego.AnimFrame = 1;
                // Frame 1 is transparent, so the same point falls through to ROCA behind it.
                Assert.Same(roca, _map.GetElementAtScreenPoint(new Point(105, 203)));
            });
        }

        private class MitadOpaca : ContentManager
        {
            private Game _game;
            public MitadOpaca(Game game) : base(game.Services) { _game = game; }
            public override T Load<T>(string assetName)
            {
                Texture2D t = new Texture2D(_game.GraphicsDevice, 8, 8);
                // Pixel i lies in column i % 8, so columns 0 to 3 of each row are red and columns
                // 4 to 7 are transparent.
                t.SetData(Enumerable.Range(0, 64).Select(i => i % 8 < 4 ? Color.Red : Color.Transparent).ToArray());
                // Every asset name gives this texture, and the cast through object lets it be
                // returned as the generic T.
                return (T)(object)t;
            }
        }

        /// <summary>
        /// Each row edits the fixture's text and expects that text in the error. The edits use an
        /// unknown flag name, drop an ADD that is followed by another record, and turn a closing
        /// TILEGRID tag into an opening one.
        /// </summary>
        [Theory]
        [InlineData("FLAGNAME=TOPLEFT", "FLAGNAME=NOSUCHFLAG", "no se pudo encontrar ids")]
        [InlineData("SCALEY=2\nADD\n", "SCALEY=2\n", "Falta ADD")]
        [InlineData("</TILEGRID>", "<TILEGRID>", "Falta </TILEGRID>")]
        public void UnknownFlagOrAMissingEndBeforeTheNextRecordFails(string from, string to, string message)
        {
            string text = File.ReadAllText(TestMapFixture.MapFile).Replace(from, to);
            Exception ex = Assert.ThrowsAny<Exception>(() => TestMapFixture.Open(text));
            Assert.Contains(message, ex.Message);
        }

        [Fact]
        public void AMissingEndBeforeAHeaderEndsTheRecordThere()
        {
            // With the ADD after INTERACTY=5 removed, the record ends at the next header instead
            // of failing. BOTTOMRIGHT keeps its position and both elements still load.
            XNAMap map = TestMapFixture.Open(File.ReadAllText(TestMapFixture.MapFile).Replace("INTERACTY=5\nADD\n", "INTERACTY=5\n"));
            Assert.Equal(new Point(1000, 600), map.Flag(ids.BOTTOMRIGHT).Position);
            Assert.Equal(2, map.MapElements.Count);
        }
    }
}
