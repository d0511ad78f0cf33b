using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace XnaAnimationCreator.Tests
{
    public class RuntimeTests
    {
        [Fact]
        public void TriggeredParticlesLiveThenDieAfterTheirLife()
        {
            for (int i = 0; i < 200; i++) Particles.Update();
            new Particles().Trigger("campfire", new Point(10, 20), 0.95);
            Particles.Trigger("BasicExplosionBlue", 5, 5, 0);
            Assert.Equal(42, Particles.Count);
            for (int i = 0; i < 30; i++) Particles.Update();
            Assert.Equal(2, Particles.Count);
            for (int i = 0; i < 10; i++) Particles.Update();
            Assert.Equal(0, Particles.Count);
        }

        [Fact]
        public void KeyboardGivesPadPressEdgesAndHolds()
        {
            XNAInput.PadInfo p = new XNAInput.PadInfo();
            XNAInput.FillK(new KeyboardState(), ref p);
            XNAInput.FillK(new KeyboardState(Keys.Q, Keys.W, Keys.Enter, Keys.Left), ref p);
            Assert.True(p.A && p.AH && p.X && p.XH && p.Start && p.Left && p.LeftH && p.IsConnected && !p.B && !p.RBH);
            p = new XNAInput.PadInfo();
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
                Assert.Same(XnaGeneral.GetMap("TUTORIAL"), Juego.Get.MapaCargado);
                Assert.True(Particles.Count > 0);
                Assert.Equal(new Point(640, 360), XnaDisplay.ScreenCenter);
                Assert.True(XnaGeneral.Fonts.ContainsKey("ARIAL") && XnaGeneral.Fonts.ContainsKey("DIALOG"));
                Juego.Get.LoadMap("MAINMENU");
            });
        }
    }
}
