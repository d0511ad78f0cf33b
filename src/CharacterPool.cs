/*
 * Keeps fixed-size static pools of prebuilt characters, one array per kind, so gameplay reuses
 * objects instead of constructing new ones. Inicializar fills every slot once and kills each
 * instance, so a dead instance marks a free slot. The Get methods scan a pool for the first dead
 * instance, attach the caller's parent and map, revive and reset it, and hand it out.
 * KillAllButNoBilly frees slots again. GetCharacter runs Inicializar itself, but GetCitizen,
 * GetSangre and KillAllButNoBilly index the arrays directly, so Inicializar must have run before
 * any of them is called.
 */
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    public static class CharacterPool
    {
        #region Declarations
        /// <summary>
        /// Each array's length is the capacity of that pool: a request beyond it finds no dead slot
        /// and gets null. Elements stay null until Inicializar fills them.
        /// </summary>
        static ChrBILLYFLAME[] _billyFlame = new ChrBILLYFLAME[2];
        static ChrCITIZEN[] _citizens = new ChrCITIZEN[10];
        static ChrMOTOQUERO[] _motoquero = new ChrMOTOQUERO[4];
        static ChrPENDEJO[] _pendejo = new ChrPENDEJO[4];
        static ChrPANCHO[] _pancho = new ChrPANCHO[4];
        static ChrGORDA[] _gorda = new ChrGORDA[4];
        static ChrCORNUDO[] _cornudo = new ChrCORNUDO[4];
        static ChrFLAMA[] _flama = new ChrFLAMA[1];
        static ChrSANGRE[] _sangre = new ChrSANGRE[4];
        static ChrGRANADA[] _granada = new ChrGRANADA[4];
        static ChrBEAM[] _beam = new ChrBEAM[4];
        static ChrESTALACTITA[] _estalactita = new ChrESTALACTITA[20];
        static ChrMOSTAZA[] _mostaza = new ChrMOSTAZA[4];
        static ChrPEDO[] _pedo = new ChrPEDO[4];
        static ChrPECERA[] _pecera = new ChrPECERA[4];
        static ChrBONUS[] _bonus = new ChrBONUS[4];
        static ChrPARTECUERPO[] _parteCuerpo = new ChrPARTECUERPO[10];
        /// <summary>
        /// Set only after every pool is filled; GetCharacter refuses to hand out anything until it
        /// is true.
        /// </summary>
        static bool _terminoInicializar = false;
        /// <summary>
        /// Set before the pools are filled, so any repeated call returns at once. If GetCharacter
        /// is reached while the pools are still being built, Inicializar returns early, this other
        /// flag is still false, and GetCharacter returns null.
        /// </summary>
        static bool _inicializado = false;

        #endregion
        /// <summary>
        /// Only the first call does work, so the game passed then is the one every pooled object
        /// keeps. Later calls with another game or map change nothing here; the map is rebound on
        /// each Get instead.
        /// </summary>
        public static void Inicializar(Game1 game, XNAMap mapa)
        {
            if (_inicializado)
                return;
            _inicializado = true;
            // Each instance is built with no parent and killed at once, so every slot starts out
            // free for the Get scans.
            for (int i = 0; i < _citizens.Length; i++) { _citizens[i] = new ChrCITIZEN(game, mapa, null); _citizens[i].Kill(); }
            // Blood instances are the only ones made invencible, and this is done once at creation
            // rather than on each reuse.
            for (int i = 0; i < _sangre.Length; i++) { _sangre[i] = new ChrSANGRE(game, mapa, null); _sangre[i].Kill(); _sangre[i].Invencible = true; }
            for (int i = 0; i < _granada.Length; i++) { _granada[i] = new ChrGRANADA(game, mapa, null); _granada[i].Kill(); }
            for (int i = 0; i < _flama.Length; i++) { _flama[i] = new ChrFLAMA(game, mapa, null); _flama[i].Kill(); }
            for (int i = 0; i < _beam.Length; i++) { _beam[i] = new ChrBEAM(game, mapa, null); _beam[i].Kill(); }
            for (int i = 0; i < _estalactita.Length; i++) { _estalactita[i] = new ChrESTALACTITA(game, mapa, null); _estalactita[i].Kill(); }
            for (int i = 0; i < _billyFlame.Length; i++) { _billyFlame[i] = new ChrBILLYFLAME(game, mapa, null); _billyFlame[i].Kill(); }
            for (int i = 0; i < _motoquero.Length; i++) { _motoquero[i] = new ChrMOTOQUERO(game, mapa, null); _motoquero[i].Kill(); }
            for (int i = 0; i < _cornudo.Length; i++) { _cornudo[i] = new ChrCORNUDO(game, mapa, null); _cornudo[i].Kill(); }
            for (int i = 0; i < _pancho.Length; i++) { _pancho[i] = new ChrPANCHO(game, mapa, null); _pancho[i].Kill(); }
            for (int i = 0; i < _pendejo.Length; i++) { _pendejo[i] = new ChrPENDEJO(game, mapa, null); _pendejo[i].Kill(); }
            for (int i = 0; i < _gorda.Length; i++) { _gorda[i] = new ChrGORDA(game, mapa, null); _gorda[i].Kill(); }
            for (int i = 0; i < _pedo.Length; i++) { _pedo[i] = new ChrPEDO(game, mapa, null); _pedo[i].Kill(); }
            for (int i = 0; i < _mostaza.Length; i++) { _mostaza[i] = new ChrMOSTAZA(game, mapa, null); _mostaza[i].Kill(); }
            for (int i = 0; i < _pecera.Length; i++) { _pecera[i] = new ChrPECERA(game, mapa, null); _pecera[i].Kill(); }
            for (int i = 0; i < _bonus.Length; i++) { _bonus[i] = new ChrBONUS(game, mapa, null); _bonus[i].Kill(); }
            for (int i = 0; i < _parteCuerpo.Length; i++) { _parteCuerpo[i] = new ChrPARTECUERPO(game, mapa, null); _parteCuerpo[i].Kill(); }
            _terminoInicializar = true;

            //también está acá
            ComboMonitor.Muertos = 0;
            ComboMonitor.Score = 0;
        }
        /// <summary>
        /// Frees every pool except _billyFlame and _parteCuerpo, whose instances keep their current
        /// state. Called before Inicializar, the first loop hits a null element and throws.
        /// </summary>
        public static void KillAllButNoBilly()
        {
            for (int i = 0; i < _citizens.Length; i++) _citizens[i].Kill();
            for (int i = 0; i < _sangre.Length; i++) _sangre[i].Kill();
            for (int i = 0; i < _granada.Length; i++) _granada[i].Kill();
            for (int i = 0; i < _flama.Length; i++) _flama[i].Kill();
            for (int i = 0; i < _beam.Length; i++) _beam[i].Kill();
            for (int i = 0; i < _estalactita.Length; i++) _estalactita[i].Kill();
            for (int i = 0; i < _motoquero.Length; i++) _motoquero[i].Kill();
            for (int i = 0; i < _cornudo.Length; i++) _cornudo[i].Kill();
            for (int i = 0; i < _pancho.Length; i++) _pancho[i].Kill();
            for (int i = 0; i < _pendejo.Length; i++) _pendejo[i].Kill();
            for (int i = 0; i < _gorda.Length; i++) _gorda[i].Kill();
            for (int i = 0; i < _pedo.Length; i++) _pedo[i].Kill();
            for (int i = 0; i < _mostaza.Length; i++) _mostaza[i].Kill();
            for (int i = 0; i < _pecera.Length; i++) _pecera[i].Kill();
            for (int i = 0; i < _bonus.Length; i++) _bonus[i].Kill();
        }
        /// <summary>
        /// Returns the first dead citizen, with the parent and map set, revived and then reset. It
        /// returns null when all 10 are in use.
        /// </summary>
        public static ChrCITIZEN GetCitizen(Microsoft.Xna.Framework.Game game, XNAMap mapa, Character parent)
        {
            int Citizens = _citizens.Length;
            ChrCITIZEN rst = null;
            for (int i = 0; i < Citizens; i++)
            {
                // The lowest free index wins. For example, if slots 0 and 1 are alive and slot 2
                // is dead, slot 2 is returned, and the next call returns slot 3 if it is dead.
                if (_citizens[i].IsDead == true)
                {
                    rst = _citizens[i];
                    rst.ParentCharacter = parent;
                    rst.Mapa = mapa;
                    rst.Revive();
                    rst.Reset();
                    return rst;
                }
            }

            return rst;
        }
        /// <summary>
        /// Works the same way as GetCitizen on the four-slot blood pool, returning null when all
        /// four are alive. It does not call Inicializar, so it relies on the pools already
        /// existing.
        /// </summary>
        public static ChrSANGRE GetSangre(Microsoft.Xna.Framework.Game game, XNAMap mapa, Character parent)
        {
            int cantidad = _sangre.Length;
            ChrSANGRE rst = null;
            for (int i = 0; i < cantidad; i++)
            {
                if (_sangre[i].IsDead == true)
                {
                    rst = _sangre[i];
                    rst.ParentCharacter = parent;
                    rst.Mapa = mapa;
                    rst.Revive();
                    rst.Reset();
                    return rst;
                }
            }
            return rst;
        }
        /// <summary>
        /// This is the general entry point that picks a pool from the id. The cast to Game1 runs on
        /// every call, even after initialization, so passing a Game of another type throws
        /// InvalidCastException.
        /// </summary>
        public static Character GetCharacter(ids clase, Microsoft.Xna.Framework.Game game, XNAMap mapa, Character parent)
        {
            Inicializar((Game1)game, mapa);
            int cantidad;
            Character[] vectorCh = null;
            // A null here means the pools are not ready yet, not that the pool is full.
            if (_terminoInicializar == false)
                return null;
            switch (clase)
            {
                case ids.BILLYFLAME:
                    vectorCh = _billyFlame;
                    break;
                case ids.FLAMA:
                    vectorCh = _flama;
                    break;
                case ids.BEAM:
                    vectorCh = _beam;
                    break;
                case ids.GRANADA:
                    vectorCh = _granada;
                    break;
                case ids.CITIZEN:
                    vectorCh = _citizens;
                    break;
                case ids.SANGRE:
                    vectorCh = _sangre;
                    break;
                case ids.PANCHO:
                    vectorCh = _pancho;
                    break;
                case ids.MOTOQUERO:
                    vectorCh = _motoquero;
                    break;
                case ids.GORDA:
                    vectorCh = _gorda;
                    break;
                case ids.PENDEJO:
                    vectorCh = _pendejo;
                    break;
                case ids.CORNUDO:
                    vectorCh = _cornudo;
                    break;
                case ids.MOSTAZA:
                    vectorCh = _mostaza;
                    break;
                case ids.PEDO:
                    vectorCh = _pedo;
                    break;
                case ids.PECERA:
                    vectorCh = _pecera;
                    break;
                // CHORRO1, EXPLOTAR and ATAQUEPEDO have no pool, and neither does any id not
                // listed, so vectorCh stays null and the method returns null.
                case ids.CHORRO1:
                    break;
                case ids.ESTALACTITA:
                    vectorCh = _estalactita;
                    break;
                case ids.BONUS:
                    vectorCh = _bonus;
                    break;
                case ids.PARTECUERPO:
                    vectorCh = _parteCuerpo;
                    break;
                case ids.EXPLOTAR:
                    break;
                case ids.ATAQUEPEDO:
                    break;
            }
            if (vectorCh == null)
                return null;
            cantidad = vectorCh.Length;
            Character rst = null;
            // Uses the same first-dead scan as the typed getters, but through the Character base
            // array. For example, with all 20 ESTALACTITA slots alive, the loop finds none and
            // falls through.
            for (int i = 0; i < cantidad; i++)
            {
                if (vectorCh[i].IsDead == true)
                {
                    rst = vectorCh[i];
                    rst.ParentCharacter = parent;
                    rst.Mapa = mapa;
                    rst.Revive();
                    rst.Reset();
                    return rst;
                }
            }
            // A full pool yields null, so callers must check the result before using it.
            return null;
        }
    }
}
