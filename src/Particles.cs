using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaAnimationCreator
{
    /// <summary>
    /// The game's particle system: a named effect throws small squares out from a map point at a
    /// z-order; they move, fade and die over frames. Characters call the static Trigger, maps their
    /// Particles member, which forwards here.
    /// </summary>
    public class Particles
    {
        class Particula
        {
            public Vector2 Pos, Vel;
            public double Z;
            public Color Color;
            public int Vida, VidaTotal;
        }

        // Colour, particles per trigger, speed in pixels per frame, life in frames, upward drift in pixels per frame.
        static readonly Dictionary<string, (Color Color, int Cantidad, float Velocidad, int Vida, float Subida)> _efectos = new Dictionary<string, (Color, int, float, int, float)>
        {
            { "BasicExplosionBlue", (Color.DeepSkyBlue, 40, 4f, 30, 0f) },
            { "BasicSmokePlume", (Color.Gray, 1, 0.6f, 90, 1.2f) },
            { "billyestelaleft", (Color.OrangeRed, 3, 1f, 15, 0f) },
            { "billyestelaRight", (Color.OrangeRed, 3, 1f, 15, 0f) },
            { "campfire", (Color.Orange, 2, 1f, 40, 1.5f) },
            { "MOSTAZA", (Color.Yellow, 4, 2f, 20, 0f) },
            { "mostazaExplosion", (Color.Gold, 40, 4f, 30, 0f) },
            { "PEDO", (Color.OliveDrab, 10, 1f, 45, 0f) },
            { "quararelWaterJet", (Color.LightBlue, 6, 3f, 20, 0f) },
            { "startrail", (Color.White, 2, 1f, 20, 0f) },
            { "WaterJet", (Color.CornflowerBlue, 6, 3f, 20, 0f) },
            { "WaterJet2", (Color.Blue, 6, 3f, 20, 0f) },
        };
        const float Lado = 4;

        static List<Particula> _vivas = new List<Particula>();
        static Random _rnd = new Random();
        static SpriteBatch _batch;
        static Texture2D _pixel;

        public static void Trigger(string nombre, float x, float y, double z)
        {
            var e = _efectos[nombre];
            for (int i = 0; i < e.Cantidad; i++)
            {
                double ang = _rnd.NextDouble() * MathHelper.TwoPi;
                float v = e.Velocidad * (float)(0.5 + _rnd.NextDouble() / 2);
                _vivas.Add(new Particula { Pos = new Vector2(x, y), Vel = new Vector2((float)Math.Cos(ang) * v, (float)Math.Sin(ang) * v - e.Subida), Z = z, Color = e.Color, Vida = e.Vida, VidaTotal = e.Vida });
            }
        }

        public void Trigger(string nombre, Point p, double z)
        {
            Trigger(nombre, p.X, p.Y, z);
        }

        public static void Update()
        {
            foreach (Particula p in _vivas)
            {
                p.Pos += p.Vel;
                p.Vida--;
            }
            _vivas.RemoveAll(p => p.Vida <= 0);
        }

        /// <summary>
        /// Draws the particles with zFrom &lt;= Z &lt; zTo, with a batch of its own, so it runs while
        /// the map's batch is ended.
        /// </summary>
        public static void Draw(Point scroll, double zoom, double zFrom, double zTo)
        {
            if (_batch == null)
            {
                _batch = new SpriteBatch(XnaGeneral.ThisGame.GraphicsDevice);
                _pixel = new Texture2D(XnaGeneral.ThisGame.GraphicsDevice, 1, 1);
                _pixel.SetData(new[] { Color.White });
            }
            _batch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            foreach (Particula p in _vivas)
            {
                if (p.Z < zFrom || p.Z >= zTo) continue;
                Vector2 pos = XNAMap.ConvertirCoordenadasVirtualesAReales(p.Pos, XnaDisplay.ScreenCenter, scroll, zoom);
                _batch.Draw(_pixel, pos, null, new Color(p.Color, (float)p.Vida / p.VidaTotal), 0, new Vector2(0.5f), (float)(Lado * zoom), SpriteEffects.None, 0);
            }
            _batch.End();
        }
    }
}
