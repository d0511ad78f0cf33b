/*
 * These tests drive the game's menu maps on the game thread that GameThread.Run provides, one
 * frame at a time. Pulsar sets player one's virtual pad and calls the map's Update. The tests then
 * check elements, flags, HUD sprites, palette textures or rendered pixels. XNAInput.VP1,
 * Guide.IsTrialMode, SaveGameClass scores and medals, ComboMonitor and Juego's loaded map are
 * static, so their state carries from one test into the next. Some tests put it back by hand, such
 * as trial mode, the score list or the loaded map.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using SpynDoctor;
using Xunit;

namespace XnaAnimationCreator.Tests
{
    /// <summary>
    /// The menu maps' palette loads its images through Game1.Content, which needs a GraphicsDevice, so these tests
    /// skip without a display (CI runs them under xvfb-run).
    /// </summary>
    public class MenuTests
    {
        // One frame with player one holding the given pad edges.
        static void Pulsar(XNAMap map, XNAInput.PadInfo pad)
        {
            // Marks player one's virtual pad as assigned so that the map reads VP1 during this
            // Update.
            XNAInput.VP1Asigned = true;
            XNAInput.VP1 = pad;
            // A zero total time with a 1/60 s elapsed time stands for a single 60 Hz frame.
            map.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0)));
            // Clearing the pad after the frame means the next Pulsar call starts from nothing
            // held, so each call is one press.
            XNAInput.VP1 = new XNAInput.PadInfo();
        }

        [NeedsDisplayFact]
        public void EveryMenuMapLoadsWithItsPaletteNoticesAndComboMonitorSprites()
        {
            GameThread.Run(game =>
            {
                // Each menu map must carry TOPLEFT and BOTTOMRIGHT flags, and every element's
                // image must resolve in that map's own palette.
                foreach (string nombre in new[] { "MAINMENU", "DIFICULTAD", "CONTROLS", "CREDITS", "MEDALS", "SCORES", "VALLETRO", "PROPAGANDA" })
                {
                    XNAMap map = XnaGeneral.GetMap(nombre);
                    Assert.True(map.MapFlags.ContainsKey(ids.TOPLEFT) && map.MapFlags.ContainsKey(ids.BOTTOMRIGHT), nombre);
                    Assert.All(map.MapElements, e => Assert.NotNull(map.PaletaSprites.Imagenes.GetTextura(e.Sprite.NombreDeImagen)));
                }
                // In each array the first entry is the map and the rest are HUD sprites set on
                // that map in turn; the texture of each must load.
                foreach (string[] hud in new[] { new[] { "MAINMENU", "PRESSSTARTTOJOIN", "AREYOUSURE", "TELLAFRIEND", "GLOBAL_HS_ADVERTENCIA", "RECOMMENDSIGNIN" },
                                                 new[] { "DIFICULTAD", "FEATURELOCKED" }, new[] { "PROPAGANDA", "buygameneed" } })
                {
                    XNAMap map = XnaGeneral.GetMap(hud[0]);
                    for (int i = 1; i < hud.Length; i++)
                    {
                        map.Hud.SetSprite(hud[i]);
                        Assert.NotNull(map.PaletaSprites.Imagenes.GetTextura(map.Hud.Sprite.NombreDeImagen));
                    }
                    // Clears the HUD so that no sprite set here stays on the map afterwards.
                    map.Hud.Clear();
                }
                // The didascalias palette is opened from the imagenes folder, and each listed
                // sprite name is looked up by name before its image is checked.
                PaletaDeSpritesClass dida = XnaGeneral.AbrirObtenerPaleta("didascalias.jppal", @"imagenes\");
                foreach (string s in "interface corrida granada beam notintrial traininglevel FAIL_COMBO UPS_COMBO WOW_COMBO outstanding X 0 1 2 3 4 5 6 7 8 9".Split(' '))
                    Assert.NotNull(dida.Imagenes.GetTextura(dida.BuscarSpritePorNombre(s).NombreDeImagen));
            });
        }

        [NeedsDisplayFact]
        public void MainMenuSelectorWrapsOverTenEntriesInTrialAndNineInFull()
        {
            GameThread.Run(game =>
            {
                try
                {
                    // Runs the same checks in trial and then in full mode; the finally block puts
                    // trial mode back to true for the other tests.
                    foreach (bool trial in new[] { true, false })
                    {
                        Guide.IsTrialMode = trial;
                        MapMAINMENU menu = new MapMAINMENU(game);
                        // y0 is the selector's position on the first entry, taken from the
                        // STARTMENUSELECTOR flag.
                        int y0 = menu.Flag(ids.STARTMENUSELECTOR).PositionY;
                        // Up on the first entry wraps the selector round to the last entry.
                        Pulsar(menu, new XNAInput.PadInfo { Up = true });
                        // Trial mode ends the list with LETRAS_FULL and hides LETRAS_TRIAL; full
                        // mode does the reverse.
                        MapElement ultima = menu.Element(trial ? "LETRAS_FULL" : "LETRAS_TRIAL");
                        Assert.True(ultima.Visible && !menu.Element(trial ? "LETRAS_TRIAL" : "LETRAS_FULL").Visible);
                        // Entries are 43 px apart. Trial has ten entries, so the last sits at y0 +
                        // 9*43 = y0 + 387; full has nine, giving y0 + 344.
                        Assert.Equal(y0 + (trial ? 9 : 8) * 43, menu.Element("SELECTOR").PositionY);
                        // The selector is drawn 3 px above the entry it marks.
                        Assert.Equal(ultima.PositionY - 3, menu.Element("SELECTOR").PositionY);
                        // Down on the last entry wraps back to the first.
                        Pulsar(menu, new XNAInput.PadInfo { Down = true });
                        Assert.Equal(y0, menu.Element("SELECTOR").PositionY);
                    }
                }
                finally { Guide.IsTrialMode = true; }
            });
        }

        [NeedsDisplayFact]
        public void MainMenuDrawsTheSelectorAroundTheChosenEntry()
        {
            GameThread.Run(game =>
            {
                MapMAINMENU menu = new MapMAINMENU(game);
                // One Down moves the selector to the second entry, which the pixel checks below
                // take to be HIGHSCORES.
                Pulsar(menu, new XNAInput.PadInfo { Down = true });
                // Turns ComboMonitor.Visible off before the menu is drawn to the target.
                ComboMonitor.Visible = false;
                Color[] px = new Color[1280 * 720];
                using (RenderTarget2D rt = new RenderTarget2D(game.GraphicsDevice, 1280, 720))
                using (SpriteBatch sb = new SpriteBatch(game.GraphicsDevice))
                {
                    game.GraphicsDevice.SetRenderTarget(rt);
                    // Immediate, NonPremultiplied drawing is the mode in which the sampled pixels
                    // are compared with the raw texels read below.
                    sb.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
                    menu.Draw(sb);
                    sb.End();
                    game.GraphicsDevice.SetRenderTarget(null);
                    rt.GetData(px);
                }
                // Returns the top-left texel of the named sprite's texture, which the pixel checks
                // use as that sprite's colour.
                Func<string, Color> color = s => { Texture2D t = menu.PaletaSprites.Imagenes.GetTextura(menu.PaletaSprites.Sprites[s].NombreDeImagen).Textura2D; Color[] c = new Color[1]; t.GetData(0, new Rectangle(0, 0, 1, 1), c, 0, 1); return c[0]; };
                MapElement entrada = menu.Element("HIGHSCORES");
                // px is row-major at 1280 per row. A point 18 px below the entry's top and 10 px
                // left of its X must show the selector.
                Assert.Equal(color("SELECTOR"), px[(entrada.PositionY + 18) * 1280 + entrada.PositionX - 10]);
                // At x = 640 on the same row the entry's own image shows.
                Assert.Equal(color("MAINMENU_HIGHSCORES"), px[(entrada.PositionY + 18) * 1280 + 640]);
                // The same spot on the PLAYGAME row shows only the background, so the selector is
                // drawn only around the chosen entry.
                Assert.Equal(color("MAINMENU_FONDO"), px[(menu.Element("PLAYGAME").PositionY + 18) * 1280 + entrada.PositionX - 10]);
            });
        }

        [NeedsDisplayFact]
        public void EasyShowsFeatureLockedInTrial()
        {
            GameThread.Run(game =>
            {
                MapDIFICULTAD dificultad = new MapDIFICULTAD(game);
                Pulsar(dificultad, new XNAInput.PadInfo { Down = true });
                // One Down moves the selector one 43 px step below the start flag, to the second
                // entry.
                Assert.Equal(dificultad.Flag(ids.STARTMENUSELECTOR).PositionY + 43, dificultad.Element("SELECTOR").PositionY);
                Pulsar(dificultad, new XNAInput.PadInfo { A = true });
                // The empty frame after A is needed before the FEATURELOCKED HUD is read.
                Pulsar(dificultad, new XNAInput.PadInfo());
                Assert.Equal("FEATURELOCKED", dificultad.Hud.Sprite.NombreDeSprite);
                // Pressing A again removes the HUD sprite.
                Pulsar(dificultad, new XNAInput.PadInfo { A = true });
                Assert.Null(dificultad.Hud.Sprite);
            });
        }

        [NeedsDisplayFact]
        public void ScoresScreenPagesThroughTheListAndSwitchesDifficulty()
        {
            GameThread.Run(game =>
            {
                // Thirty entries scored 10 to 300 go into list 0, so the list spans three pages of
                // 13 ranks.
                SaveGameClass.TopScores = new TopScoreListContainer(3, 1000);
                for (int i = 1; i <= 30; i++) SaveGameClass.TopScores.addEntry(0, new TopScoreEntry("P" + i, i * 10, 1), null);
                MapSCORES scores = new MapSCORES(game);
                scores.OnLoad();
                // _pagina is private, so reflection reads the first score on the page currently
                // shown.
                FieldInfo pagina = typeof(MapSCORES).GetField("_pagina", BindingFlags.NonPublic | BindingFlags.Instance);
                Func<int> primero = () => ((TopScoreEntry[])pagina.GetValue(scores))[0].Score;
                Assert.Equal(300, primero());
                Pulsar(scores, new XNAInput.PadInfo { RB = true });
                // RB moves on 13 ranks: 300 - 13*10 = 170.
                Assert.Equal(170, primero());
                Pulsar(scores, new XNAInput.PadInfo { RB = true });
                Pulsar(scores, new XNAInput.PadInfo { RB = true });
                // The first RB reaches ranks 26 to 29 (300 - 26*10 = 40). The second stays there,
                // because the shown code does not wrap paging past the last page.
                Assert.Equal(40, primero());
                Pulsar(scores, new XNAInput.PadInfo { LB = true });
                // LB steps back one page, to 170.
                Assert.Equal(170, primero());
                Assert.True(scores.Element("EASY").Visible && !scores.Element("MEDIUM").Visible && scores.Element("ALL").Visible);
                // A switches the shown difficulty from EASY to MEDIUM.
                Pulsar(scores, new XNAInput.PadInfo { A = true });
                Assert.True(!scores.Element("EASY").Visible && scores.Element("MEDIUM").Visible);
                // Resets the static score list so that no later test sees these entries.
                SaveGameClass.TopScores = null;
            });
        }

        [NeedsDisplayFact]
        public void MedalsShowOnlyTheEarnedOnes()
        {
            GameThread.Run(game =>
            {
                // Only the medium medal is earned when OnLoad runs.
                SaveGameClass.MedalEasy = SaveGameClass.MedalHard = false;
                SaveGameClass.MedalMedium = true;
                MapMEDALS medals = new MapMEDALS(game);
                medals.OnLoad();
                // Clearing the flag after OnLoad shows that visibility is fixed at load time and
                // not reread later.
                SaveGameClass.MedalMedium = false;
                Assert.True(!medals.Element("MEDALLA_EASY").Visible && medals.Element("MEDALLA_MEDIUM").Visible && !medals.Element("MEDALLA_HARD").Visible);
            });
        }

        [NeedsDisplayFact]
        public void LevelOpensRunningAfterTellAFriendAndStartPausesIt()
        {
            GameThread.Run(game =>
            {
                MapMAINMENU menu = new MapMAINMENU(game);
                // Seven Down presses from the first entry reach the eighth entry.
                for (int i = 0; i < 7; i++) Pulsar(menu, new XNAInput.PadInfo { Down = true });
                Pulsar(menu, new XNAInput.PadInfo { A = true });
                // As on the difficulty screen, the HUD appears on the frame after A.
                Pulsar(menu, new XNAInput.PadInfo());
                Assert.Equal("TELLAFRIEND", menu.Hud.Sprite.NombreDeSprite);
                Pulsar(menu, new XNAInput.PadInfo { A = true });
                Assert.Null(menu.Hud.Sprite);
                // Sets the difficulty used when NIVEL2 is loaded.
                ComboMonitor.Dificultad = ComboMonitor.enumDificultad.Hard;
                Juego.Get.LoadMap("NIVEL2");
                XNAMap level = Juego.Get.MapaCargado;
                // The level's frames pass IsConnected, and the LB frame and the empty frame after
                // it must leave the characters running.
                Pulsar(level, new XNAInput.PadInfo { IsConnected = true, LB = true });
                Pulsar(level, new XNAInput.PadInfo { IsConnected = true });
                Assert.False(level.PauseCharacters);
                // Start pauses the characters and shows the PAUSE HUD.
                Pulsar(level, new XNAInput.PadInfo { IsConnected = true, Start = true });
                Assert.True(level.PauseCharacters);
                Assert.Equal("PAUSE", level.Hud.Sprite.NombreDeSprite);
                // Loads the main menu again so that later tests do not start inside the level.
                Juego.Get.LoadMap("MAINMENU");
            });
        }

        [NeedsDisplayFact]
        public void BackOnEachInfoScreenReturnsToTheMainMenu()
        {
            GameThread.Run(game =>
            {
                // Sets the next action to mainmenu before each screen is loaded; every screen must
                // then go to a MapMAINMENU on B.
                ComboMonitor.NextAction = ComboMonitor.enumNextAction.mainmenu;
                foreach (string nombre in new[] { "CONTROLS", "CREDITS", "VALLETRO", "MEDALS", "PROPAGANDA" })
                {
                    Juego.Get.LoadMap(nombre);
                    Pulsar(Juego.Get.MapaCargado, new XNAInput.PadInfo { B = true });
                    Assert.IsType<MapMAINMENU>(Juego.Get.MapaCargado);
                }
            });
        }
    }
}
