/*
 * These tests draw particles to a screen-sized target and count the lit pixels, map keyboard state
 * to pad flags, and run tutorial frames. XNAInput keeps the keyboard state from its previous FillK
 * call, so edges depend on the order of calls.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace XnaAnimationCreator.Tests
{
    public class RuntimeTests
    {
        // Pixels that Particles.Draw lights on a screen-sized target, for the particles with z in [0, 1).
        static int LitPixels(Game1 game, Point scroll, double zoom)
        {
            // The target is cleared to transparent, so any pixel that is not transparent was drawn
            // by Particles.Draw.
            using (RenderTarget2D rt = new RenderTarget2D(game.GraphicsDevice, 1280, 720))
            {
                game.GraphicsDevice.SetRenderTarget(rt);
                game.GraphicsDevice.Clear(Color.Transparent);
                Particles.Draw(scroll, zoom, 0, 1);
                game.GraphicsDevice.SetRenderTarget(null);
                Color[] pixels = new Color[1280 * 720];
                rt.GetData(pixels);
                return pixels.Count(c => c != Color.Transparent);
            }
        }

        [NeedsDisplayFact]
        public void TriggeredParticlesAreDrawnUntilTheirLifeEnds()
        {
            GameThread.Run(game =>
            {
                // Two hundred updates first, so that particles from earlier tests are gone before
                // the count of zero.
                for (int i = 0; i < 200; i++) Particles.Update();
                Assert.Equal(0, LitPixels(game, Point.Zero, 1));
                // Triggered at the screen centre with z = 0.5, which lies inside the [0, 1) range
                // that LitPixels draws.
                Particles.Trigger("BasicExplosionBlue", 640, 360, 0.5);
                Assert.True(LitPixels(game, Point.Zero, 1) > 0);
                // After the trigger frame plus 29 updates, the particles are still lit.
                for (int i = 0; i < 29; i++) Particles.Update();
                Assert.True(LitPixels(game, Point.Zero, 1) > 0);
                // The thirtieth update ends their life, so nothing is drawn.
                Particles.Update();
                Assert.Equal(0, LitPixels(game, Point.Zero, 1));
            });
        }

        [Fact]
        public void KeyboardGivesPadPressEdgesAndHolds()
        {
            XNAInput.PadInfo p = new XNAInput.PadInfo();
            // The empty state is passed first so that the next call sees every key as newly
            // pressed.
            XNAInput.FillK(new KeyboardState(), ref p);
            XNAInput.FillK(new KeyboardState(Keys.Q, Keys.W, Keys.Enter, Keys.Left), ref p);
            // Q, W, Enter and Left give the A, X, Start and Left edges with their holds, and set
            // IsConnected.
            Assert.True(p.A && p.AH && p.X && p.XH && p.Start && p.Left && p.LeftH && p.IsConnected && !p.B && !p.RBH);
            p = new XNAInput.PadInfo();
            // p is new, but XNAInput still has Q from the last call. So A is only held, D is a
            // fresh RB edge, and the released Enter holds nothing.
            XNAInput.FillK(new KeyboardState(Keys.Q, Keys.D), ref p);
            Assert.True(!p.A && p.AH && p.RB && p.RBH && !p.StartH && !p.X);
        }

        [NeedsDisplayFact]
        public void GameRunsFramesOfTheTutorialWithItsSmoke()
        {
            GameThread.Run(game =>
            {
                Juego.Get.LoadMap("TUTORIAL");
                for (int i = 0; i < 5; i++) game.RunOneFrame();
                // Five frames must leave the cached TUTORIAL map loaded.
                Assert.Same(XnaGeneral.GetMap("TUTORIAL"), Juego.Get.MapaCargado);
                // The smoke rises from the HUMO flag, off screen where the tutorial starts.
                Point humo = Juego.Get.MapaCargado.Flag(ids.HUMO).Position;
                // Scrolling by the flag minus half the 1280x720 screen puts HUMO at the screen
                // centre.
                Assert.True(LitPixels(game, new Point(humo.X - 640, humo.Y - 360), 1) > 0);
                Assert.Equal(new Point(640, 360), XnaDisplay.ScreenCenter);
                Assert.True(XnaGeneral.Fonts.ContainsKey("ARIAL") && XnaGeneral.Fonts.ContainsKey("DIALOG"));
                Juego.Get.LoadMap("MAINMENU");
            });
        }
    }
}
