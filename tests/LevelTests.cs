/*
 * Checks the wave files and the spawning of enemies in a level. Read loads a waves text file from
 * the test output folder, and Kinds collects a wave's characters until GetNextCharacter gives
 * NINGUNO. The tests compare those lists with what the files hold and with what the running game
 * spawns. The spawn test drives Juego frame by frame on the game thread and records each new
 * enemy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;
using XnaAnimationCreator;

namespace XnaAnimationCreator.Tests
{
    public class LevelTests
    {
        /// <summary>
        /// These are the six enemy kinds. A new character counts as spawned only if its name starts
        /// with one of these followed by an underscore.
        /// </summary>
        static readonly ids[] Enemigos = { ids.CITIZEN, ids.PENDEJO, ids.MOTOQUERO, ids.PANCHO, ids.GORDA, ids.CORNUDO };

        static WavesClass Read(string name)
        {
            WavesClass waves = new WavesClass();
            waves.ReadFromFile(Path.Combine(AppContext.BaseDirectory, "waves", name + ".txt"));
            return waves;
        }

        static List<ids> Kinds(Wave w)
        {
            List<ids> kinds = new List<ids>();
            // The loop stops at the first NINGUNO, which it treats as the end of the wave's list.
            for (ids id = w.GetNextCharacter(); id != ids.NINGUNO; id = w.GetNextCharacter()) kinds.Add(id);
            return kinds;
        }

        [Fact]
        public void WavesFileGivesItsWavesInOrder()
        {
            WavesClass waves = Read("waveHard");
            Assert.True(waves.Count >= 4);
            HashSet<ids> kinds = new HashSet<ids>();
            for (int i = 0; i < waves.Count; i++)
            {
                Assert.True(waves.IsTherMoreWaves());
                Wave w = waves.GetNextWave();
                Assert.Equal(i + 1, w.Nivel);
                Assert.Equal(i + 1, waves.CurrentWaveNumber);
                Assert.False(w.IsCompleted());
                kinds.UnionWith(Kinds(w));
            }
            Assert.False(waves.IsTherMoreWaves());
            // Over all waves of waveHard, each of the six kinds appears and no other kind does.
            Assert.True(kinds.SetEquals(Enemigos));
        }

        [Fact]
        public void FirstEasyWaveHandsOutTwoCitizensAndAPendejo()
        {
            Assert.Equal(new[] { ids.CITIZEN, ids.PENDEJO, ids.CITIZEN }, Kinds(Read("waveEasy").GetNextWave()));
        }

        [NeedsDisplayFact]
        public void Nivel2SpawnsTheFirstWaveAtTheCreadorFlags()
        {
            GameThread.Run(game =>
            {
                ComboMonitor.Dificultad = ComboMonitor.enumDificultad.Easy;
                Juego.Get.LoadMap("NIVEL2");
                XNAMap map = Juego.Get.MapaCargado;
                Point[] creadores = { map.Flag(ids.CREADOR1).Position, map.Flag(ids.CREADOR2).Position, map.Flag(ids.CREADOR3).Position };
                List<ids> expected = Kinds(Read("waveEasy").GetNextWave());
                List<ids> spawned = new List<ids>();
                List<Character> now = new List<Character>();
                map.GetCharacters(ref now);
                HashSet<Character> before = new HashSet<Character>(now);
                // The frame cap allows 62 frames per expected spawn plus one spare group, so 3
                // expected enemies give 248 frames. The loop ends sooner once every expected enemy
                // has appeared.
                for (int frame = 0; frame < 62 * (expected.Count + 1) && spawned.Count < expected.Count; frame++)
                {
                    // The pad is marked connected on every frame, and LB is held only on frame 0.
                    XNAInput.VP1 = new XNAInput.PadInfo { IsConnected = true, LB = frame == 0 };
                    // Each frame moves the total game time on by 1/60 s, so frame 60 reports one
                    // second.
                    XnaGeneral.GameTime = new GameTime(TimeSpan.FromSeconds(frame / 60.0), TimeSpan.FromSeconds(1 / 60.0));
                    Juego.Get.Update(XnaGeneral.GameTime);
                    map.GetCharacters(ref now);
                    foreach (Character c in now.Where(c => !before.Contains(c)))
                    {
                        ids kind = Enemigos.FirstOrDefault(e => c.Nombre.StartsWith(e + "_"), ids.NINGUNO);
                        if (kind == ids.NINGUNO) continue;
                        spawned.Add(kind);
                        // Each spawned enemy must stand exactly at one of the three CREADOR flag
                        // positions.
                        Assert.Contains(c.Position, creadores);
                    }
                    // A snapshot is taken after each frame, so a character is counted only in the
                    // frame it first appears.
                    before = new HashSet<Character>(now);
                }
                Assert.Equal(expected, spawned);
            });
        }
    }
}
