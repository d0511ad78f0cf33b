/*
 * Checks the character files against what the game's code expects of them. A table of sequences,
 * minimum key-frame counts and jump labels for each pooled class is checked two ways: against each
 * class's binary file, read directly without a palette, and, in the display tests, against the
 * characters the game loads for level NIVEL2. The display tests then feed scripted pad states
 * through XNAInput.VP1, one Juego.Get.Update at a time at 60 updates a second. They check a combo
 * blow, a backward grenade throw, a single stun and the level zoom, all on the shared Juego.Get
 * game and ComboMonitor settings.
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
    /// <summary>
    /// Each test reads its own copy of a file or reloads NIVEL2, so no keyframe or character is
    /// shared between tests.
    /// </summary>
    public class CharactersTests
    {
        /// <summary>
        /// Per pooled class, each sequence its code plays as SEQ/keyframes its handlers need:labels it jumps to.
        /// </summary>
        static readonly Dictionary<ids, string> Plays = new Dictionary<ids, string>
        {
            [ids.BILLYFLAME] = "QUIETOCONSOCOTROCO/6:ARMA_ARRIBA,START QUIETO/6:ARMA_ARRIVA,START TIRARGRANADA/10:AL_CIELO,START,TIROHACIAATRAS CAMINANDOARMAABAJO/5:START CAMINANDOCONSOCOTROCO/5:START AGACHADOCONSOCOTROCO/8:PEGAR,START GOLPEPARADOCONSOCOTROCO/12:GOLPE_DESLIZANTE,STARTGOLPEADELANTE,STARTGOLPEARRIVA,STARTGOLPEATRAS TIRARGRANADACONSOCOTROCO/4:START COMBOS1/40:DISPARO,ESTOCADA_AL_PISO,LOOP_EN_AIRE,START,UPPERCUT AGARRADACONSOCOTROCO/11:AGARRADA_EN_BRAZOS,CAMINAR,LANZAR,QUIETO,START SALTOQUIETO/7:DISPARO_EN_AIRE,SALTO,START,SUBIENDO SALTOCONSOCOTROCO/16:CALLENDO,FIN,GOLPE,ROLL,SALTO,SALTO_CORRIENDO,START,SUBIENDO SUBIENDOCOLINACONSOCOTROCO/5:START AGARRADAGORDA/7:AGARRADA_EN_BRAZOS,CAMINAR,QUIETO AGARRADACITIZEN/9:AGARRADA_EN_BRAZOS,CAMINAR,CLAVADO,QUIETO AGARRADACORNUDO/6:AGARRADA_EN_BRAZOS SUBIENDOCOLINA/5:START GOLPEADO/13:LANZADO_SOCOTROCO,MUERTE UNIQUEKILL/4:START CORRIENDOCONSOCOTROCO/2:START CAMINANDO/2:START AGACHADO/2:START",
            [ids.CITIZEN] = "QUIETO/10:START MORIR2/6:START MORIR/4:START GOLPEADO2/3:GOLPE_DESLIZANTE GRABBED/4:START GOLPEADO/32:CABEZA,CADERA,CLAVADO_MORTAL,DESDE_ARRIBA,EN_SUELO,ESTOCADA_AL_PISO,GOLPEADO_EN_AIRE,LANZADO_ARRIBA,PIERNAS,POR_CAER,TORSO ATONTADO/5:START CAMINANDO/5:START CAMINANDO_ATACANDO/5:START ATACANDO/4:FINGARRAS,GARRAS,GARRAS1 SALTO/5:SALTANDO,START ATAQUEMEDIALUNA/6:START",
            [ids.CORNUDO] = "QUIETO/5:START MUERTE2/6:START MORIR/4:START GOLPEADO/22:CABEZA,CADERA,CALLENDO,CALLO,GOLPE_AEREO,GOLPE_DESLIZANTE,LANZADO_ARRIBA,LEVANTARSE,PECHO,PIERNAS GRABBED/2:START GOLPEADO2/10:CLAVADO_MORTAL,PARTIDA_AL_MEDIO,REP,REP2 ATONTADO/5:START CAMINANDO_ATACANDO/5:START ATACANDO/8:GARRASDOBLE SALTO/6:CALLO,START,SUBIENDO ATAQUECUERNOS/5:START CAMINANDO/2:START",
            [ids.GORDA] = "QUIETO/5:START MORIR2/5:START MORIR/4:START GOLPEADO/22:CABEZA,CADERA,CALLENDO,CALLO,GOLPE_AEREO,GOLPE_DESLIZANTE,LANZADO_ARRIBA,LEVANTARSE,PECHO,PIERNAS GRABBED/6:PEDO,START GOLPEADO2/10:CLAVADO_MORTAL,PARTIDA_AL_MEDIO,REP2 ATONTADO/5:START CAMINANDO_ATACANDO/2:START ATACANDO/8:GARRASDOBLE SALTO/6:CALLO,START,SUBIENDO ATAQUEPEDO/4:START CAMINANDO/2:START",
            [ids.MOTOQUERO] = "QUIETO/5:START MORIR2/6:START MORIR/4:START GOLPEADO/22:CABEZA,CADERA,CALLENDO,CALLO,GOLPE_AEREO,GOLPE_DESLIZANTE,LANZADO_ARRIBA,LEVANTARSE,PECHO,PIERNAS GRABBED/2:START GOLPEADO2/10:CLAVADO_MORTAL,PARTIDA_AL_MEDIO,REP,REP2 ATONTADO/5:START CAMINANDO_ATACANDO/2:START ATACANDO/8:GARRASDOBLE SALTO/6:CALLO,START,SUBIENDO ATAQUEPATADA/4:START CAMINANDO/2:START",
            [ids.PANCHO] = "QUIETO/5:START MORIR2/6:START MORIR/4:START GOLPEADO/22:CABEZA,CADERA,CADERA_1,CALLENDO,CALLO,GOLPE_AEREO,GOLPE_DESLIZANTE,LANZADO_ARRIBA,LEVANTARSE,PECHO,PIERNAS GRABBED/3:START GOLPEADO2/10:CLAVADO_MORTAL,PARTIDA_AL_MEDIO,REP,REP2 ATONTADO/5:START ATACANDO/8:GARRASDOBLE SALTO/6:CALLO,START,SUBIENDO ATAQUEFLIP/5:START CAMINANDO/2:START CAMINANDO_ATACANDO/2",
            [ids.PENDEJO] = "QUIETO/5:START MORIR2/6:START MORIR/4:START GOLPEADO/22:CABEZA,CADERA,CALLENDO,CALLO,GOLPE_AEREO,GOLPE_DESLIZANTE,LANZADO_ARRIBA,LEVANTARSE,PECHO,PIERNAS GRABBED/2:START GOLPEADO2/10:CLAVADO_MORTAL,PARTIDA_AL_MEDIO,REP,REP2 ATONTADO/5:START CAMINANDO_ATACANDO/5:START ATACANDO/8:GARRASDOBLE SALTO/6:CALLO,START,SUBIENDO ATAQUETIRARPECERA/6:START CAMINANDO/2:START",
            [ids.MOSTAZA] = "CHORRO1/3:CHOCO,START",
            [ids.PEDO] = "CHORRO1/2:START",
            [ids.PECERA] = "PECERA/4:CHOCO,START",
            [ids.BEAM] = "BEAM2/20:CHOCO,START",
            [ids.FLAMA] = "FLAMA/14",
            [ids.GRANADA] = "GRANADA/11:CHOCO,EXPLOTAR,START CHOCOAIRE/8:START",
            [ids.ESTALACTITA] = "QUIETO/6",
            [ids.SANGRE] = "GRANDE/8 ESCUPIDA/12",
            [ids.BONUS] = "CORRIDA/2 HEART/2 GRANADA/2 BEAM/2 MONEY/2",
            [ids.PARTECUERPO] = "GORDA_PIERNA1/3:START MOTOQUERO_CABEZA/4:START CORNUDO_CUERPO/6:START GORDA_BRAZO1/4:START GORDA_BRAZO2/4:START GORDA_PIERNA2/3:START GORDA_CABEZA/3:START",
        };

        /// <summary>
        /// Gives the Theory one case per class key of Plays, so a class added to the table is
        /// tested without further changes.
        /// </summary>
        public static IEnumerable<object[]> Pooled => Plays.Keys.Select(c => new object[] { c });

        /// <summary>
        /// The game's sequence reader over the file; the header is stepped over as CharacterInfoClass
        /// reads it, so no palette (and no window for its images) is needed.
        /// </summary>
        static Dictionary<ids, SecuenciaDeAnimacion> ReadSequences(ids cls)
        {
            // Files are found under the test output directory, in Caracteres, named after the enum
            // value, for example Caracteres/GORDA.jpcharBin.
            using (BinaryReader r = new BinaryReader(File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Caracteres", cls + ".jpcharBin"))))
            {
                // The file opens with its class id as an Int32; a file copied under the wrong name
                // fails here.
                Assert.Equal(cls, (ids)r.ReadInt32());
                // Two strings and an Int32 of the header are stepped over unread, in the order
                // CharacterInfoClass reads them.
                r.ReadString(); r.ReadString(); r.ReadInt32();
                // Only the palette's file name is checked, so loading it needs no graphics device.
                string paleta = r.ReadString();
                Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "PALETAS", paleta)), paleta);
                Dictionary<ids, SecuenciaDeAnimacion> seqs = new Dictionary<ids, SecuenciaDeAnimacion>();
                // An Int32 count is followed by that many sequences; a count of zero leaves the
                // dictionary empty.
                for (int n = r.ReadInt32(); n > 0; n--)
                {
                    SecuenciaDeAnimacion s = new SecuenciaDeAnimacion();
                    s.ReadInfoFromFileBinary(r);
                    // Add throws on a second sequence with the same name, so duplicate names fail
                    // the read.
                    seqs.Add(s.NombreDeEstaSecuanciaDeAnimacion, s);
                }
                // The translator block follows the sequences and has to be read so that the
                // end-of-stream check below can hold.
                new TraductorClass().ReadInfoFromFileBinary(r);
                // The position must equal the length, so a file with trailing or missing bytes
                // fails even when every sequence parsed.
                Assert.Equal(r.BaseStream.Length, r.BaseStream.Position);
                return seqs;
            }
        }

        static void AssertPlays(ids cls, IDictionary<ids, SecuenciaDeAnimacion> seqs)
        {
            // Entries in a Plays string are separated by single spaces.
            foreach (string play in Plays[cls].Split(' '))
            {
                // Splitting on both separators gives name, minimum count and an optional label
                // list: "GRANADA/11:CHOCO,EXPLOTAR,START" gives ["GRANADA", "11",
                // "CHOCO,EXPLOTAR,START"], and "FLAMA/14" gives just two parts.
                string[] p = play.Split('/', ':');
                // Enum.Parse throws if the table names something that is not an ids member, so a
                // typo fails loudly rather than being skipped.
                Assert.True(seqs.TryGetValue(Enum.Parse<ids>(p[0]), out SecuenciaDeAnimacion s), cls + " lacks " + p[0]);
                // The count is a lower bound, so extra key frames in the file are allowed.
                Assert.True(s.TotalKeyFrames >= int.Parse(p[1]), cls + " " + play);
                // A sequence's total frame count must equal the sum of the frames between its key
                // frames.
                Assert.Equal(s.m_CuadrosAnimacion.Sum(k => k.FramesEntreKeyFrames), s.TotalFrames);
                // With no label part, the loop runs over an empty array and only the count and
                // frame checks apply.
                foreach (string label in p.Length > 2 ? p[2].Split(',') : new string[0])
                    Assert.True(s.m_CuadrosAnimacion.Any(k => k.KeyFrameLabel == Enum.Parse<ids>(label)), cls + " " + p[0] + " lacks " + label);
            }
            // Each key frame of every sequence in the file is checked, not only those of the
            // sequences listed in Plays.
            foreach (KeyFrameClassS k in seqs.Values.SelectMany(s => s.m_CuadrosAnimacion))
            {
                // Zero frames between key frames would give a key frame no time on screen.
                Assert.True(k.FramesEntreKeyFrames >= 1);
                // Each active hitpoint needs a positive diameter, and the line it is linked to,
                // indexed in m_Lineas by its idl value, must be active.
                Assert.All(k.Hitpoints.Where(h => h.Active), h => Assert.True(h.Diameter > 0 && k.m_Lineas[(int)h.IdLineLinkea].Activo, cls + " " + h.Id));
            }
        }

        /// <summary>
        /// Runs once per class in Plays and needs only the files, not a window.
        /// </summary>
        [Theory]
        [MemberData(nameof(Pooled))]
        public void EveryPooledCharacterHasTheSequencesAndLabelsItsClassPlays(ids cls)
        {
            AssertPlays(cls, ReadSequences(cls));
        }

        [Fact]
        public void ProjectilesFindTheirParentsLineFromTheFirstFrame()
        {
            // BEAM and FLAMA aim along BILLY's ARMA, PEDO along GORDA's PECHO, MOSTAZA along PANCHO's CABEZA.
            Assert.True(ReadSequences(ids.BILLYFLAME)[ids.QUIETOCONSOCOTROCO][0].m_Lineas[(int)idl.ARMA].Activo);
            Assert.True(ReadSequences(ids.GORDA)[ids.QUIETO][0].m_Lineas[(int)idl.PECHO].Activo);
            Assert.True(ReadSequences(ids.PANCHO)[ids.QUIETO][0].m_Lineas[(int)idl.CABEZA].Activo);
        }

        [Fact]
        public void CopiesOfAKeyFrameKeepItsGotoAndItsFlip()
        {
            // Starts from a key frame read from a file, then sets the goto label, goto count and
            // flip on it by hand.
            KeyFrameClassS leido = ReadSequences(ids.CITIZEN)[ids.QUIETO][0];
            leido.GotoKeyFrameLabel = "START";
            leido.GotoKeyframeVeces = 2;
            leido.InvertidoHorizontal = true;
            KeyFrameClass desdeLeido = new KeyFrameClass();
            // Checks that CopyFrom keeps the three fields when the source is the read-in key frame
            // type.
            desdeLeido.CopyFrom(leido);
            KeyFrameClass desdeCopia = new KeyFrameClass();
            // A copy of a copy must keep the fields as well, so a field dropped at any copy step
            // fails.
            desdeCopia.CopyFrom(leido.GetCopy().GetCopy());
            foreach (KeyFrameClass k in new[] { leido.GetCopy(), desdeLeido, desdeCopia })
                Assert.True(k.GotoKeyFrameLabel == "START" && k.GotoKeyframeVeces == 2 && k.InvertidoHorizontal);
        }

        /// <summary>
        /// Needs a display because loading a character creates its palette textures; the work runs
        /// on GameThread.
        /// </summary>
        [NeedsDisplayFact]
        public void PoolLoadsEveryCharacterAndAStaffBlowTakesAnEnemysEnergy()
        {
            GameThread.Run(game =>
            {
                // The level's first character fills the whole pool through XnaGeneral.AbrirObtenerCharacter.
                Juego.Get.LoadMap("NIVEL2");
                foreach (ids cls in Plays.Keys)
                {
                    // Opens each class through the game's loader with the text .jpchar path, then
                    // applies the same table checks as the file-only test.
                    CharacterInfoClass info = XnaGeneral.AbrirObtenerCharacter("Imagenes\\", null, "Caracteres\\" + cls + ".jpchar");
                    AssertPlays(cls, info.Secuencias);
                    // Each active line that shows a sprite must resolve, through the palette, to a
                    // created Texture2D.
                    foreach (LineaS l in info.Secuencias.Values.SelectMany(s => s.m_CuadrosAnimacion).SelectMany(k => k.m_Lineas).Where(l => l.Activo && l.Contenido == Linea.TipoDeContenido.Sprite))
                        Assert.NotNull(info.Paleta.SpriteArray[l.NombreDeSpriteCargada].Textura.Textura2D);
                }
                XNAMap map = Juego.Get.MapaCargado;
                Character billy = map.GetCharacterPrincipal();
                // GORDA is placed 90 units to Billy's right on the same height, facing him, so a
                // blow facing right can reach her.
                Character gorda = map.CrearCharacter(ids.GORDA, "GORDA_T");
                billy.FaceLeft = false;
                gorda.FaceLeft = true;
                gorda.Position = new Point(billy.Position.X + 90, billy.Position.Y);
                double before = gorda.Energy;
                // The loop stops at the first frame her energy changes, with 30 frames at most.
                for (int frame = 0; frame < 30 && gorda.Energy == before; frame++)
                {
                    // LB on frame 0 closes the combo help, and X on frame 2 starts the attack.
                    XNAInput.VP1 = new XNAInput.PadInfo { IsConnected = true, LB = frame == 0, X = frame == 2 };
                    // Frame n runs at n/60 seconds of total time with 1/60 of a second elapsed, so
                    // 30 frames are half a second.
                    XnaGeneral.GameTime = new GameTime(TimeSpan.FromSeconds(frame / 60.0), TimeSpan.FromSeconds(1 / 60.0));
                    Juego.Get.Update(XnaGeneral.GameTime);
                }
                // The blow has to come from COMBOS1, not from some other sequence that happens to
                // cut her energy.
                Assert.Equal(ids.COMBOS1, billy.NombreSecuenciaActual);
                Assert.True(gorda.Energy < before);
            });
        }

        [NeedsDisplayFact]
        public void BackwardGrenadeThrowFadesInTheCannonsMuzzle()
        {
            GameThread.Run(game =>
            {
                Juego.Get.LoadMap("NIVEL2");
                Character billy = Juego.Get.MapaCargado.GetCharacterPrincipal();
                billy.FaceLeft = false;
                // The grenade count is read after loading, so only grenades used in the loop
                // count.
                int granadas = ComboMonitor.GranadasCount;
                double muzzle = 0;
                // LB closes the combo help, Y takes the cannon out, then B with the back held throws backwards.
                for (int frame = 0; frame < 90; frame++)
                {
                    // B is pressed on frame 40, and the stick is held back on frames 41 through
                    // 49.
                    XNAInput.VP1 = new XNAInput.PadInfo { IsConnected = true, LB = frame == 0, Y = frame == 2, B = frame == 40, LeftH = frame > 40 && frame < 50 };
                    XnaGeneral.GameTime = new GameTime(TimeSpan.FromSeconds(frame / 60.0), TimeSpan.FromSeconds(1 / 60.0));
                    Juego.Get.Update(XnaGeneral.GameTime);
                    // Only frames in TIRARGRANADA count; the highest opacity seen of LINEA4 is
                    // kept.
                    if (billy.NombreSecuenciaActual == ids.TIRARGRANADA && billy.GetLinea(idl.LINEA4) != null)
                        muzzle = Math.Max(muzzle, billy.GetLinea(idl.LINEA4).Opacity);
                }
                // Requiring at least 0.5 shows the muzzle faded in partway or fully, not just
                // appearing for one frame at low opacity.
                Assert.InRange(muzzle, 0.5, 1);
                // The backward throw uses one grenade, as the forward one does.
                Assert.Equal(granadas - 1, ComboMonitor.GranadasCount);
            });
        }

        [NeedsDisplayFact]
        public void PanchoIsStunnedOnceWhenItsEnergyFallsToTwenty()
        {
            GameThread.Run(game =>
            {
                // The map is loaded at Easy; the switch to Tutorial comes only after loading.
                ComboMonitor.Dificultad = ComboMonitor.enumDificultad.Easy;
                Juego.Get.LoadMap("NIVEL2");
                // No difficulty cap matches Tutorial, so no wave comes: a citizen's kick hits PANCHO too, and
                // a hit lets him be stunned again.
                ComboMonitor.Dificultad = ComboMonitor.enumDificultad.Tutorial;
                XNAMap map = Juego.Get.MapaCargado;
                Character billy = map.GetCharacterPrincipal();
                Character pancho = map.CrearCharacter(ids.PANCHO, "PANCHO_T");
                // PANCHO starts 300 units away, so Billy does not reach him, and his starting
                // energy is exactly the stun threshold.
                pancho.Position = new Point(billy.Position.X + 300, billy.Position.Y);
                pancho.Energy = 20;
                // His energy falls while he is still on his way into idle; the stun must come all the same.
                pancho.Transition(ids.QUIETO, ids.START, 5);
                int stuns = 0;
                ids before = pancho.NombreSecuenciaActual;
                // 600 frames are ten seconds of game time, long enough for a second stun to show
                // up.
                for (int frame = 0; frame < 600; frame++)
                {
                    XNAInput.VP1 = new XNAInput.PadInfo { IsConnected = true, LB = frame == 0 };
                    XnaGeneral.GameTime = new GameTime(TimeSpan.FromSeconds(frame / 60.0), TimeSpan.FromSeconds(1 / 60.0));
                    Juego.Get.Update(XnaGeneral.GameTime);
                    // Counts entries into ATONTADO, not frames spent in it, so one long stun
                    // counts as one.
                    if (pancho.NombreSecuenciaActual == ids.ATONTADO && before != ids.ATONTADO) stuns++;
                    before = pancho.NombreSecuenciaActual;
                }
                // The difficulty is set back before the assert, so a failure does not leave
                // Tutorial set for later tests.
                ComboMonitor.Dificultad = ComboMonitor.enumDificultad.Easy;
                Assert.Equal(1, stuns);
            });
        }

        [NeedsDisplayFact]
        public void LevelZoomSettlesOnHalfTheSize()
        {
            GameThread.Run(game =>
            {
                Juego.Get.LoadMap("NIVEL2");
                XNAMap map = Juego.Get.MapaCargado;
                // LB closes the combo help; Billy zooms the level out from 1 toward 0.5, 0.01 an update.
                for (int frame = 0; frame < 80; frame++)
                {
                    XNAInput.VP1 = new XNAInput.PadInfo { IsConnected = true, LB = frame == 0 };
                    XnaGeneral.GameTime = new GameTime(TimeSpan.FromSeconds(frame / 60.0), TimeSpan.FromSeconds(1 / 60.0));
                    Juego.Get.Update(XnaGeneral.GameTime);
                    // Checking each of the last ten frames catches a zoom that passes 0.5 or keeps
                    // moving past it.
                    if (frame >= 70) Assert.Equal(0.5, map.Zoom);
                }
            });
        }
    }
}
