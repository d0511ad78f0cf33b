/*
 * Defines a character whose base constructor loads the ESTALACTITA character file and starts in
 * the QUIETO sequence. The constructor and Reset apply the same movement and scale values. The
 * constructor also registers one ESTALACTITA attack tied to HITPOINT1 and hooks the sequence
 * player's events. While QUIETO plays, keyframe 0 activates that attack, every update spawns a
 * startrail particle at HITPOINT1, and the FrameReached handler calls Kill at keyframe 5.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XnaAnimationCreator
{
    public class ChrESTALACTITA : Character
    {
        /// <summary>
        /// Restores the same values the constructor sets; Floating is assigned twice and the second
        /// assignment, true, is the one that stays.
        /// </summary>
        public override void Reset()
        {
            CharFileFacingLeft = false;
            Floating = false;
            Gravity = 0.5;
            WalkAcceleration = 1.0f;
            WalkMaxSpeed = 5.0f;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 10.0f;
            CharacterScale = 1f;
            Zoom = 1f;
            DirectionDistance = 15.0;
            Floating = true;
        }


        public ChrESTALACTITA(Game1 game, XNAMap mapa, Character parentCharacter)
            : base(game, ids.ESTALACTITA, @"Imagenes\", @"Caracteres\ESTALACTITA.jpchar", ids.QUIETO, true, parentCharacter)
        {
            Mapa = mapa;
            KeyboardAssignation.Up = Keys.Up;
            KeyboardAssignation.Down = Keys.Down;
            KeyboardAssignation.Left = Keys.Left;
            KeyboardAssignation.Right = Keys.Right;
            KeyboardAssignation.Atack = Keys.W;
            KeyboardAssignation.Jump = Keys.Q;
            KeyboardAssignation.Secondary = Keys.E;


            // Both handlers are attached once per instance here; the CurrentSecHasChanged handler
            // is empty, so only FrameReached changes behaviour.
            SecuenciaPlayer.CurrentSecHasChanged += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_CurrentSecHasChanged);
            SecuenciaPlayer.FrameReached += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_FrameReached);

            m_className = ids.ESTALACTITA;

            CharFileFacingLeft = false;
            Floating = false;
            Gravity = 0.5;
            WalkAcceleration = 1.0f;
            WalkMaxSpeed = 5.0f;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 10.0f;
            CharacterScale = 1f;
            Zoom = 1f;
            DirectionDistance = 15.0;
            Floating = true;

            // This attack is activated by name at keyframe 0 of QUIETO, both in the frame-reached
            // handler and in the per-update check.
            AttackInfoClass attack = new AttackInfoClass(att.ESTALACTITA);
            attack.Active = true;
            attack.AddHitpoint(idh.HITPOINT1);
            Team = 1;
            Attacks.Add(attack);
        }

        void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.QUIETO)
            {
                if (KeyFrameNumber == 0)
                {
                    Attacks.Activate(att.ESTALACTITA);
                }
                // Keyframe 5 of QUIETO is where Kill is called; other keyframes after 0 trigger
                // nothing in this handler.
                if (KeyFrameNumber == 5)
                {
                    Kill();
                }
            }
        }

        void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
        }
        #region TRATAMIENTO DE EVENTOS
        /// <summary>
        /// Empty override, so a received hit leaves this character's state unchanged here.
        /// </summary>
        public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {
        }

        public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {
        }

        #endregion
        #region COMPORTAMIENTO

        public override void Update(GameTime gameTime)
        {
            // base.Update runs first, so the per-frame check reads whatever sequence state the
            // base update leaves.
            base.Update(gameTime);
            EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);
            // AngleOffsetGrad is copied from DirectionAngleGra on each update, after the per-frame
            // work.
            AngleOffsetGrad = DirectionAngleGra;

        }
        void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            
            if (AnimationName == ids.QUIETO)
            {
                if (KeyFrameNumber == 0)
                {
                    Attacks.Activate(att.ESTALACTITA);
                }
                // Unlike the activation, the particle is created on every update while QUIETO
                // plays, not just at one keyframe, so it repeats from HITPOINT1.
                CrearParticula("startrail", idh.HITPOINT1, 0);
            }

        }

        #endregion

    }
}
