using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaAnimationCreator
{
    /// <summary>
    /// The MonoGame game: sets the globals the maps and characters rely on, then updates and draws
    /// the loaded map every frame.
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        XNAJuego juego;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            // The data folders are copied next to the executable and opened by relative paths.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Content.RootDirectory = "Content";
            XnaGeneral.ThisGame = this;
            XnaGeneral.GameTime = new GameTime();
            juego = new XNAJuego(this);
            Juego.Get = juego;
        }

        protected override void Initialize()
        {
            XnaDisplay.Initialize(graphics);
            juego.Initialize();
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            XnaGeneral.Fonts["ARIAL"] = Content.Load<SpriteFont>("ARIAL");
            XnaGeneral.Fonts["DIALOG"] = Content.Load<SpriteFont>("DIALOG");
            SaveGameClass.SyncManager = new SpynDoctor.OnlineDataSyncManager();
            // One manager checks the hits between the characters of whichever map is loaded.
            juego.GameManager = new GameManagerClass(null, spriteBatch, null);
            juego.LoadContent();
            // ComboMonitor draws every energy bar, and the counters beside the player's, with this one bar.
            ComboMonitor.EnergyBar = new CEnergyBar();
            ComboMonitor.EnergyBar.CharBarra = new ChrENERGYBAR(this, juego.MapaCargado, null);
            ComboMonitor.EnergyBar.LineaMovil = idl.LINEA1;
            foreach (ids clase in new ids[] { ids.BILLYFLAME, ids.CITIZEN, ids.CORNUDO, ids.GORDA, ids.MOTOQUERO, ids.PANCHO, ids.PENDEJO })
                ComboMonitor.SecEnergyParaClase[clase] = clase;
        }

        /// <summary>
        /// Input is read before the maps, which compare its edge flags with the previous frame.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            XnaGeneral.GameTime = gameTime;
            XNAInput.Update();
            juego.Update(gameTime);
            Vibrator.Update(gameTime.ElapsedGameTime.TotalSeconds);
            Particles.Update();
            if (XnaGeneral.Exit) Exit();
            base.Update(gameTime);
        }

        /// <summary>
        /// The map ends and restarts the batch itself between layers and leaves it begun.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            juego.Draw(spriteBatch);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        public void DisplayError(string msg)
        {
            Console.Error.WriteLine(msg);
        }
    }
}
