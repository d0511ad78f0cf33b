/*
 * Caches the back-buffer and viewport sizes of the graphics device in static properties that are
 * set only by Recalcular. Initialize must run before ChangeResolution, because both reach the
 * device through _graphics. The values are refreshed only by those two calls.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaAnimationCreator
{
    /// <summary>
    /// Screen measures taken from the graphics device: the back buffer (Screen*) and the viewport
    /// drawn into (Width, Height, Offset*).
    /// </summary>
    public static class XnaDisplay
    {
        static GraphicsDeviceManager _graphics;

        public static Point ScreenCenter { get; private set; }
        public static int ScreenWidth { get; private set; }
        public static int ScreenHeight { get; private set; }
        public static int Width { get; private set; }
        public static int Height { get; private set; }
        public static int OffsetX { get; private set; }
        public static int OffsetY { get; private set; }
        public static Rectangle ScreeenBoundBox { get; private set; }

        public static void Initialize(GraphicsDeviceManager graphics)
        {
            _graphics = graphics;
            Recalcular();
        }

        public static void ChangeResolution(int width, int height)
        {
            _graphics.PreferredBackBufferWidth = width;
            _graphics.PreferredBackBufferHeight = height;
            // ApplyChanges makes the device take the new back-buffer size before Recalcular reads
            // it back. Otherwise the cached values would still show the old size.
            _graphics.ApplyChanges();
            Recalcular();
        }

        static void Recalcular()
        {
            // The back buffer gives the Screen* sizes and the viewport gives the area drawn into,
            // which can be smaller and offset.
            PresentationParameters pp = _graphics.GraphicsDevice.PresentationParameters;
            Viewport vp = _graphics.GraphicsDevice.Viewport;
            ScreenWidth = pp.BackBufferWidth;
            ScreenHeight = pp.BackBufferHeight;
            Width = vp.Width;
            Height = vp.Height;
            OffsetX = vp.X;
            OffsetY = vp.Y;
            ScreeenBoundBox = vp.Bounds;
            // This is the center of the viewport's bounds: a 1280x720 viewport at (0,0) gives
            // (640,360).
            ScreenCenter = vp.Bounds.Center;
        }
    }
}
