/*
 * Defines a grenade character spawned by a parent. It flies spinning until it meets the map or is
 * hit by a ChrBEAM, then spawns ESTALACTITA characters. Update stops its motion and sets _hit
 * whenever HittingMap is true, and GotHit sets _hitAir when the attacker is a ChrBEAM. The
 * FrameReached handler reads those flags at key frames of the GRANADA sequence to loop, carry on,
 * or switch to CHOCOAIRE. Meanwhile EjecuteInEachFrame spins the sprite through AngleOffsetGrad
 * each update and moves to EXPLOTAR after a full turn. Reset restores the constructor values and
 * clears both flags so the same instance can start over.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace XnaAnimationCreator
{
    public class ChrGRANADA : Character
    {
    /// <summary>
    /// Set once the grenade has touched the map. Until then, key frame 1 keeps sending the sequence
    /// back to START.
    /// </summary>
    private bool _hit = false;
    /// <summary>
    /// Set when a ChrBEAM hits the grenade, which sends it to the CHOCOAIRE sequence at the next
    /// key frame 1.
    /// </summary>
    private bool _hitAir = false;
        public ChrGRANADA(XnaAnimationCreator.Game1 game, XNAMap mapa, Character parentCharacter)
            : base(game, ids.GRANADA, "Imagenes\\", "Caracteres\\GRANADA.jpchar", ids.GRANADA, true, parentCharacter)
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
            m_className = ids.GRANADA;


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

            ZOrder = 0;

            LimitMap.Add(idl.LINEA1);
            LimitMap.Add(idl.LINEA2);


        }

        void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {

            if (AnimationName == ids.GRANADA)
            {
                // Key frame 1 decides the next step: a beam hit wins over a map hit, no hit loops
                // back to START, and a map hit lets the sequence carry on with Floating turned on.
                if (KeyFrameNumber == 1)
                {
                    if (_hitAir)
                    {
                        // Passes 2 as it stands to Transition, moving to CHOCOAIRE at its START
                        // label.
                        Transition(ids.CHOCOAIRE, ids.START, 2);
                    }
                    else
                    {
                        if (_hit == false)
                        {
                            GotoFrameLabel(ids.START);
                        }
                        else
                        {
                            Floating = true;
                        }
                    }
                }
                
                // A non-zero spin angle sends the grenade to CHOCO to finish its turn, where
                // EjecuteInEachFrame carries it on to EXPLOTAR. At exactly 0, the sequence just
                // continues.
                if (KeyFrameNumber == 3)
                {
                    if (AngleOffsetGrad != 0)
                    {
                        GotoFrameLabel(ids.CHOCO);
                    }
                }
                // Key frame 7 spawns the ground burst, and key frame 10 ends the grenade.
                if (KeyFrameNumber == 7)
                {             
                        LanzarEstalactitas();
                }
                if (KeyFrameNumber == 10)
                {
                    Kill();
                }
            }
            if (AnimationName == ids.CHOCOAIRE)
            {
                // Clears the spin while CHOCOAIRE sits at its START label.
                if (FrameReached == ids.START)
                {
                    AngleOffsetGrad = 0;
                }
                if (KeyFrameNumber == 4)
                {
                    LanzarEstalactitasEnAire();
                }
                if (KeyFrameNumber == 7)
                {
                    Kill();
                }
            }


        }

        void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
        }

        /// <summary>
        /// Only a ChrBEAM attacker has an effect here; every other hit is ignored by the grenade
        /// itself.
        /// </summary>
        public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {
            if (chr is ChrBEAM)
            {
                _hitAir = true;
            }
        }

        public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {


        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);

            // Whenever HittingMap is true, the velocity is zeroed and _hit is latched until Reset,
            // so the check at key frame 1 stops looping.
            if (HittingMap == true)
            {
                _hit = true;
                DireccionY = 0;
                DireccionX = 0;
            }

        }

        void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {

            if (AnimationName == ids.GRANADA)
            {
                if (FrameReached == ids.START)
                {
                    // Adds 10 degrees per update while at START and wraps only above 360. For
                    // example, 355 becomes 365 and then 5, while 350 becomes 360 and stays there
                    // for that update.
                    AngleOffsetGrad += 10;
                    if (AngleOffsetGrad > 360)
                    {
                        AngleOffsetGrad -= 360;
                    }
                }
                if (FrameReached == ids.CHOCO)
                {
                    // Spins twice as fast in CHOCO. Once the angle reaches 360 or more, it is
                    // reset to 0 and the grenade jumps to EXPLOTAR; for example, 320 goes to 340
                    // and then 360, which triggers the jump.
                    AngleOffsetGrad += 20;

                    if (AngleOffsetGrad >= 360)
                    {
                        AngleOffsetGrad = 0;
                        GotoFrameLabel(ids.EXPLOTAR);
                    }
                    
                }
                // Also ends the grenade when the per-frame check sees key frame 10, as the
                // FrameReached handler does.
                if(KeyFrameNumber==10)
                {
                    Kill();
                }
            }
            if (AnimationName == ids.CHOCOAIRE)
            {
                if (KeyFrameNumber == 7)
                {
                    Kill();
                }

            }
           
        }
        /// <summary>
        /// Plays the Granada sound and spawns five ESTALACTITA characters at idh.HITPOINT1, fanned
        /// at -10, -45, -90, -135 and -170 degrees. If CrearCharacterAtHitpoint returns null,
        /// setting that one's angle is skipped.
        /// </summary>
        private void LanzarEstalactitas()
        {
            PlaySound("Granada");
            Character estalactita;
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = -90;

            }
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = -45;

            }
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = -135;

            }
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = -170;

            }
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = -10;

            }

        }

        /// <summary>
        /// Does the same as LanzarEstalactitas plus the five matching positive angles, so ten
        /// ESTALACTITA characters leave, covering both signs of angle.
        /// </summary>
        private void LanzarEstalactitasEnAire()
        {
            PlaySound("Granada");
            Character estalactita;
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = -90;
            }
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = -45;
            }
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = -135;
            }
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = -170;
            }
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = -10;
            }

                estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = 90;
            }
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = 45;
            }
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = 135;
            }
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = 170;
            }
            estalactita = CrearCharacterAtHitpoint(ids.ESTALACTITA, idh.HITPOINT1);
            if (estalactita != null)
            {
                estalactita.DirectionAngleGra = 10;
            }

        }

        /// <summary>
        /// Puts back the constructor's movement values, zeroes motion, restarts GRANADA at START
        /// and clears both hit flags.
        /// </summary>
        public override void Reset()
        {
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

            ZOrder = 0;

            LimitMap.Add(idl.LINEA1);
            LimitMap.Add(idl.LINEA2);

            
            DireccionX=0;
            DireccionY=0;
            GotoAnim(ids.GRANADA, ids.START);
            _hit = false;
            _hitAir = false;

        }

        
    }
}
