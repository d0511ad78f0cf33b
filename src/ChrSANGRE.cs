/*
 * Defines a short-lived, invincible SANGRE character that starts with a DireccionY of -5 and falls
 * under a gravity of 0.7. While its current sequence is GRANDE, it turns and grows each update by
 * random rates drawn once per life. It removes itself with Kill at key frame 7 or 8 of GRANDE, or
 * at key frame 11 of ESCUPIDA, checked in both the FrameReached handler and the per-frame check.
 * Reset draws fresh random rates and rewinds the sequence so the instance can run again.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace XnaAnimationCreator
{
    public class ChrSANGRE : Character
    {
        /// <summary>
        /// Radians added to AngleOffset on each GRANDE update, drawn between -0.1 and 0.1, so the
        /// spin can go either way.
        /// </summary>
        private double _rotVel;
        /// <summary>
        /// Scale added on each GRANDE update, drawn between 0 and 0.1, so the drop never shrinks.
        /// For example, 0.05 takes CharacterScale from 1 to 1.5 after ten updates.
        /// </summary>
        private double _scaleVel;
        public ChrSANGRE(XnaAnimationCreator.Game1 game, XNAMap mapa, Character parentCharacter)
            : base(game, ids.SANGRE, "Imagenes\\", "Caracteres\\SANGRE.jpchar", ids.GRANDE, true, parentCharacter)
        {
            Mapa = mapa;

            //Movement allowed keys. Taken from keyboard. Change only keys here.
            KeyboardAssignation.Up = Keys.Up;
            KeyboardAssignation.Down = Keys.Down;
            KeyboardAssignation.Left = Keys.Left;
            KeyboardAssignation.Right = Keys.Right;
            KeyboardAssignation.Atack = Keys.W;
            KeyboardAssignation.Jump = Keys.Q;
            KeyboardAssignation.Secondary = Keys.E;
            SecuenciaPlayer.CurrentSecHasChanged += SecuenciaPlayer_CurrentSecHasChanged;
            SecuenciaPlayer.FrameReached += SecuenciaPlayer_FrameReached;

            m_className = ids.SANGRE;

            CharFileFacingLeft = false;
            Floating = false;
            Gravity = 0.7;
            WalkAcceleration = 1;
            WalkMaxSpeed = 5;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 10;
            CharacterScale = 1;
            Zoom = 1;
            ZOrder = 0;

            DireccionX = 0;
            DireccionY = -5;
            // Both rates are drawn here and again in each Reset, never per update.
            _rotVel = Rnd.GetDouble(-.1, .1);
            _scaleVel = Rnd.GetDouble(0, .1);

            // Invencible is set only here; Reset leaves it as it is.
            Invencible = true;
        }

        void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {

            if (AnimationName ==ids.GRANDE)
            {
                if (KeyFrameNumber == 7)
                {
                    Kill();
                }
                if (KeyFrameNumber == 8)
                {
                    Kill();
                }
            }

            if (AnimationName == ids.ESCUPIDA)
            {
                if (KeyFrameNumber == 11)
                {
                    Kill();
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
            EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);

            // Growth and spin apply only in GRANDE; ESCUPIDA plays at whatever scale and angle it
            // already has.
            if (NombreSecuenciaActual == ids.GRANDE)
            {

                AngleOffset += _rotVel;
                CharacterScale += _scaleVel;
                
            }
        }

        void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.GRANDE)
            {
                if (KeyFrameNumber == 7)
                {
                    Kill();
                }
                if (KeyFrameNumber == 8)
                {
                    Kill();
                }
            }

            if (AnimationName == ids.ESCUPIDA)
            {
                if(KeyFrameNumber==11)
                {
                    Kill();
                }


            }
        }

        public override void Reset()
        {
            CharFileFacingLeft = false;
            Floating = false;
            Gravity = 0.7;
            WalkAcceleration = 1;
            WalkMaxSpeed = 5;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 10;
            CharacterScale = 1;
            ZOrder = 0;
            // Rewinds the sequence to its first frame; Zoom is not touched here.
            SecuenciaPlayer.CurrentFrameNumber = 0;

            DireccionX = 0;
            DireccionY = -5;
            _rotVel = Rnd.GetDouble(-.1, .1);
            _scaleVel = Rnd.GetDouble(0, .1);
        }
    }
}
