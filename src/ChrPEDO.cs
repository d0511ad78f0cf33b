/*
 * Implements a short-lived character that a parent spawns. It plays CHORRO1 and loops back to the
 * START label at key frame 1. On every Update in CHORRO1 it activates att.PEDO and emits a PEDO
 * particle. Its first Update aims it from the parent's PECHO line and mirrors the parent's facing.
 * GotHit and OnHitSomeone do nothing. The character kills itself once its frame counter passes
 * 100.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using XnaAnimationCreator;

namespace XnaAnimationCreator
{
    public class ChrPEDO : Character
    {
        #region declaraciones

        bool _hit = false;
        bool _firstTime = true;
        bool _hasHit = false;
        /// <summary>
        /// Lifetime counter. Each Update in CHORRO1 adds 1, and each key-frame-1 event adds one
        /// more. Above 100 the character calls Kill.
        /// </summary>
        int _ves = 0;
        int _sel = 0;
        #endregion

        /// <summary>
        /// Restores the flags, counters and constructor physics values, so the instance can start
        /// over and re-aim on its next Update.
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
        public ChrPEDO(Game1 game, XNAMap mapa, Character parentCharacter)
            : base(game, ids.PEDO, "Imagenes\\",
                "Caracteres\\PEDO.jpchar", ids.CHORRO1, true, parentCharacter)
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


            m_className = ids.PEDO;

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
            // The attack vector copies DireccionX and DireccionY as they are at construction,
            // before the first Update sets the direction angle.
            AttackInfoClass a1 = this.Attacks.Create(att.PEDO, new Vector2((float)this.DireccionX, (float)this.DireccionY), 10.0f, 10.0f);
            a1.AddHitpoint(idh.PEDO);
            a1.HitAll = true;




        }

        /// <summary>
        /// START turns the attack on. Key frame 1 adds to the lifetime count and rewinds to START,
        /// which keeps CHORRO1 looping.
        /// </summary>
        void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.CHORRO1)
            {
                if (FrameReached == ids.START)
                {
                    Attacks.Activate(att.PEDO, true);
                }
                if (KeyFrameNumber == 1)
                {
                    _ves++;
                    GotoFrameLabel(ids.START);
                }
            }
        }

        void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
        }

        public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {



        }


        public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {




        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            this.EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);

            // Runs once, after base.Update and the first per-frame step, so the parent's pose at
            // that moment sets the aim.
            if (_firstTime)
            {
                _firstTime = false;

                // ChrMOSTAZA tests FaceRight, but this tests the parent's FaceLeft directly, and a
                // left-facing parent also negates DireccionX. The angle is turned into degrees,
                // for example π/2 gives 90, and the direction distance is 10.
                if (ParentCharacter.FaceLeft)
                {
                    FaceLeft = true;
                    AngleOffset = ParentCharacter.GetLinea(idl.PECHO).GetAngleRadians();
                    this.DirectionDistance = 10;
                    DirectionAngleGra = AngleOffset * 180 / Math.PI;
                    DireccionX *= -1;
                }
                else
                {
                    FaceLeft = false;
                    AngleOffset = ParentCharacter.GetLinea(idl.PECHO).GetAngleRadians();
                    this.DirectionDistance = 10;
                    DirectionAngleGra = AngleOffset * 180 / Math.PI;
                }
            }

            // Follows the map zoom on every Update.
            Zoom = Mapa.Zoom;

            if (HittingMap)
            {
                _hit = true;
                DireccionX = 0;
                DireccionY = 0;

            }
        }

        /// <summary>
        /// Runs on every Update spent in CHORRO1, not only at labels. It reactivates att.PEDO
        /// through the one-argument Activate overload, emits a PEDO particle and advances the
        /// lifetime counter.
        /// </summary>
        private void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.CHORRO1)
            {
                Attacks.Activate(att.PEDO);
                CrearParticula("PEDO", idh.PEDO, 0.6);
                _ves++;
                if (_ves > 100)
                {
                    Kill();
                }

            }
        }

    }
}
