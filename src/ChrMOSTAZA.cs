/*
 * Implements a short-lived character that a parent character spawns. It plays CHORRO1, loops back
 * to the START label at key frame 1, emits MOSTAZA particles and carries the att.MOSTAZA attack.
 * Update runs the base update, then the per-frame step, and on its first call aims the character
 * from the parent's CABEZA line and facing. A hit reported by GotHit, OnHitSomeone or the map sets
 * _hit, and a later per-frame step then jumps to the CHOCO label. The FrameReached handler answers
 * that label by spawning the explosion particle and calling Kill. A frame counter also kills the
 * character once it passes 100.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaAnimationCreator;

namespace XnaAnimationCreator
{
    public class ChrMOSTAZA : Character
    {
        #region declaraciones

        /// <summary>
        /// Set by a collision. EjecuteInEachFrame reads it, jumps to CHOCO and clears it.
        /// </summary>
        bool _hit = false;
        /// <summary>
        /// Makes the aiming block in Update run once. Reset sets it back, so a reused instance aims
        /// again.
        /// </summary>
        bool _firstTime = true;
        /// <summary>
        /// Limits OnHitSomeone to the first qualifying hit, because nothing but Reset clears it.
        /// </summary>
        bool _hasHit = false;
        /// <summary>
        /// Lifetime counter. EjecuteInEachFrame adds 1 on each Update in CHORRO1, and each
        /// key-frame-1 event adds one more, so Kill comes after at most 101 such Updates.
        /// </summary>
        int _ves = 0;
        int _sel = 0;
        #endregion

        /// <summary>
        /// Clears the flags and counters and reapplies the constructor's physics values, so the
        /// instance can start over.
        /// </summary>
        public override void Reset()
        {
            _hit = false;
            _firstTime = true;
            _hasHit = false;
            _ves = 0;
            _sel = 0;


            CharFileFacingLeft = false;
            Floating = false;
            Gravity = 0.5;
            WalkAcceleration = 1;
            WalkMaxSpeed = 5;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 10;
            CharacterScale = 1;
            Zoom = 1;
            ZOrder = 0.41;
            Floating = true;



        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="game">Instancia de Game1 en donde se esta ejecutando el game</param>
        /// <param name="mapa">Mapa en donde esta compenido este Personaje</param>
        /// <param name="parentCharacter">Personaje que lo creo</param>
        public ChrMOSTAZA(Game1 game, XNAMap mapa, Character parentCharacter)
            : base(game, ids.MOSTAZA, "Imagenes\\",
                "Caracteres\\MOSTAZA.jpchar", ids.CHORRO1, true, parentCharacter)
        {
            Mapa = mapa;

            //ASIGNOS TECLAS QUE CONTROLARAN LOS MOVIMIENTOS
            KeyboardAssignation.Up = Keys.Up;
            KeyboardAssignation.Down = Keys.Down;
            KeyboardAssignation.Left = Keys.Left;
            KeyboardAssignation.Right = Keys.Right;
            KeyboardAssignation.Atack = Keys.W;
            KeyboardAssignation.Jump = Keys.Q;
            KeyboardAssignation.Secondary = Keys.E;
            //SE AGREGA FUNCION A LANZAR CUANDO CAMBIA DE SECUENCIA
            this.SecuenciaPlayer.CurrentSecHasChanged += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_CurrentSecHasChanged);

            //SE AGREGA FUNCION A LANZAR CUANDO ENCUENTRA ETIQUETA
            this.SecuenciaPlayer.FrameReached += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_FrameReached);


            m_className = ids.MOSTAZA;

            CharFileFacingLeft = false;
            Floating = false;
            Gravity = .5;
            WalkAcceleration = 1;
            WalkMaxSpeed = 5;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 10;
            CharacterScale = 1;
            Zoom = 1;
            ZOrder = 0.41;
            Floating = true;
            // The attack vector copies DireccionX and DireccionY as they are now, before the first
            // Update sets the direction angle.
            AttackInfoClass a1 = this.Attacks.Create(att.MOSTAZA, new Vector2((float)this.DireccionX, (float)this.DireccionY), 10.0f, 10.0f);
            a1.AddHitpoint(idh.MOSTAZA);
            a1.HitAll = true;




        }

        /// <summary>
        /// Handles CHORRO1 labels. START turns the attack on. Key frame 1 adds to the lifetime
        /// count and rewinds to START, which keeps the sequence looping. CHOCO spawns the explosion
        /// and removes the character.
        /// </summary>
        void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.CHORRO1)
            {
                if (FrameReached == ids.START)
                {
                    Attacks.Activate(att.MOSTAZA, true);
                }
                if (KeyFrameNumber == 1)
                {
                    _ves++;
                    GotoFrameLabel(ids.START);
                }
                if (FrameReached == ids.CHOCO)
                {
                    CrearParticula("mostazaExplosion", idh.MOSTAZA, 0);
                    Kill();
                }
            }
        }

        void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
        }

        public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {


            // Ignores hits from the parent's team and from other MOSTAZA characters. Any other hit
            // stops the motion and flags the impact.
            if (chr.Team != ParentCharacter.Team && chr.ClassName != ids.MOSTAZA)
            {
                _hit = true;
                this.DireccionX = 0;
                this.DireccionY = 0;
            }
        }


        public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {

            // Only a character whose Team is not 1, or any ChrGRANADA, can stop it. Hits on a
            // BEAM, or landing on the MANO, BRAZO or ANTEBRAZO hitpoints, pass through.
            if (chr.Team != 1 || chr is ChrGRANADA)
            {

                if (_hasHit == false &&
                    chr.ClassName != ids.BEAM &&
                    hYouHit.Is(idh.MANO_B) == false &&
                    hYouHit.Is(idh.MANO_F) == false &&
                    hYouHit.Is(idh.BRAZO_B) == false &&
                    hYouHit.Is(idh.BRAZO_F) == false &&
                    hYouHit.Is(idh.ANTEBRAZO_B) == false &&
                    hYouHit.Is(idh.ANTEBRAZO_F) == false)
                {
                    _hit = true;
                    _hasHit = true;
                    this.DireccionX = 0;
                    this.DireccionY = 0;
                }
            }
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            this.EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);

            // Runs after base.Update and the first per-frame step, so the parent's pose at that
            // moment sets the aim.
            if (_firstTime)
            {
                _firstTime = false;

                // A right-facing parent flips this character to FaceLeft and negates DireccionX.
                // The angle in radians becomes degrees; for example, π/4 gives 45.
                if (ParentCharacter.FaceRight)
                {
                    FaceLeft = true;
                    AngleOffset = ParentCharacter.GetLinea(idl.CABEZA).GetAngleRadians();
                    this.DirectionDistance = 30;
                    DirectionAngleGra = AngleOffset * 180 / Math.PI;
                    DireccionX *= -1;
                }
                else
                {
                    FaceLeft = false;
                    AngleOffset = ParentCharacter.GetLinea(idl.CABEZA).GetAngleRadians();
                    this.DirectionDistance = 30;
                    DirectionAngleGra = AngleOffset * 180 / Math.PI;
                }
            }

            Zoom = Mapa.Zoom;

            // A map collision takes effect on the next Update, because the per-frame step has
            // already run during this call.
            if (HittingMap)
            {
                _hit = true;
                DireccionX = 0;
                DireccionY = 0;

            }
        }

        /// <summary>
        /// Emits a particle when the current label is START or the key frame is 1. It also advances
        /// the lifetime counter and turns a pending _hit into a jump to CHOCO.
        /// </summary>
        private void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.CHORRO1)
            {

                if (FrameReached == ids.START)
                {
                    CrearParticula("MOSTAZA", idh.MOSTAZA, 0.6);
                }
                if (KeyFrameNumber == 1)
                {

                    CrearParticula("MOSTAZA", idh.MOSTAZA, 0.6);

                }
                _ves++;
                if (_ves > 100)
                {
                    Kill();
                }

                if (_hit)
                {
                    GotoFrameLabel(ids.CHOCO);
                    _hit = false;
                }


            }
        }

    }
}
