/*
 * Defines a projectile that takes its facing and aim from a parent character, carries the BEAM
 * attack and ends itself. State passes through the _hit flag: GotHit, OnHitSomeone and a map
 * collision in Update set it, and EjecuteInEachFrame consumes it during the BEAM2 animation by
 * jumping to the CHOCO label. Animation events drive the rest: keyframe callbacks activate the
 * attack, loop the flight frames and call Kill. Separately, the _ves counter kills the projectile
 * after more than 100 updates in QUIETO or BEAM2.
 */
using System;
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    public class ChrBEAM : Character
    {
        /// <summary>
        /// Set on impact and cleared once the CHOCO jump has been made.
        /// </summary>
        private bool _hit = false;
        /// <summary>
        /// Latches after the first qualifying target so that OnHitSomeone reacts only once.
        /// </summary>
        private bool _hasHit = false;

        /// <summary>
        /// Restores the tuning values and per-shot state so the object can be reused, rerolls the
        /// particle choice and re-arms the first-update aiming.
        /// </summary>
        public override void Reset()
        {
            CharFileFacingLeft = false;
            Floating = true;
            Gravity = 0.7;
            WalkAcceleration = 1;
            WalkMaxSpeed = 5;
            Friction = .6;
            RunAcceleration = .6;
            RunMaxSpeed = 10;
            CharacterScale = 1;
            ZOrder = 0;
            SecuenciaPlayer.CurrentFrameNumber = 0;
            _firstTime = true;
            DireccionX = 0;
            DireccionY = 0;
            _hit = false;
            _firstTime = true;
            _hasHit = false;
            _ves = 0;
            _sel = Rnd.GetInt(1, 3);
        }
        private bool _firstTime = true;

        /// <summary>
        /// Update counter shared by the QUIETO and BEAM2 animations and used as a lifetime cap.
        /// </summary>
        int _ves = 0;
        /// <summary>
        /// Particle effect choice: 1 and 2 pick specific effects, and any other value picks the
        /// third.
        /// </summary>
        int _sel;
        // Called when the character is first created.
        public ChrBEAM(Game1 game, XNAMap mapa, Character parentCharacter)
            : base(game, ids.BEAM, "Imagenes\\", "Caracteres\\BEAM.jpchar", ids.BEAM2,true,parentCharacter)
        {
            this.Mapa = mapa;
            this.KeyboardAssignation.Up = Microsoft.Xna.Framework.Input.Keys.Up;
            this.KeyboardAssignation.Down = Microsoft.Xna.Framework.Input.Keys.Down;
            this.KeyboardAssignation.Left = Microsoft.Xna.Framework.Input.Keys.Left;
            this.KeyboardAssignation.Right = Microsoft.Xna.Framework.Input.Keys.Right;
            this.KeyboardAssignation.Atack = Microsoft.Xna.Framework.Input.Keys.W;
            this.KeyboardAssignation.Jump = Microsoft.Xna.Framework.Input.Keys.Q;
            this.KeyboardAssignation.Secondary = Microsoft.Xna.Framework.Input.Keys.E;

            // Both animation events are subscribed only here; Reset does not subscribe again.
            this.SecuenciaPlayer.CurrentSecHasChanged += SecuenciaPlayer_CurrentSecHasChanged;
            this.SecuenciaPlayer.FrameReached += SecuenciaPlayer_FrameReached;

            m_className = ids.BEAM;
            CharFileFacingLeft = false;
            Floating = false;
            Gravity = 0.5;
            WalkAcceleration = 1;
            WalkMaxSpeed = 5;
            Friction = .6;
            RunAcceleration = .6;
            RunMaxSpeed = 10;
            CharacterScale = 1;
            Zoom = 1;
            ZOrder = .41;
            Floating = true;
            // Registers one BEAM attack with four hitpoints that may hit every target, including
            // invincible ones; it is activated from the animation callbacks.
            AttackInfoClass ai = Attacks.Create(att.BEAM, new Vector2((float)DireccionX, (float)DireccionY),10f,10f);
            ai.AddHitpoint(idh.HITPOINT1);
            ai.AddHitpoint(idh.HITPOINT2);
            ai.AddHitpoint(idh.HITPOINT3);
            ai.AddHitpoint(idh.HITPOINT4);
            ai.HitAll = true;
            ai.HitInvencible = true;
            Attacks.Add(ai);
            _sel = Rnd.GetInt(1, 3);


        }


        void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.QUIETO)
            {
                // In QUIETO, keyframe 2 without an impact jumps to the NOCHOCO label, and keyframe
                // 5 ends the projectile.
                if (KeyFrameNumber == 2 && !_hit)
                {
                    GotoFrameLabel(ids.NOCHOCO);
                }
                if (KeyFrameNumber == 5)
                {
                    Kill();
                }
            }
            if (AnimationName == ids.BEAM2)
            {
                if (FrameReached == ids.START)
                {
                    Attacks.Activate(att.BEAM);
                }
                // Keyframes 7 and 8 jump back to START, which repeats the flight section and
                // reactivates the attack there; keyframe 19 kills.
                if (KeyFrameNumber == 7)
                {
                    GotoFrameLabel(ids.START);
                }
                if ( KeyFrameNumber == 8)
                {
                    
                    GotoFrameLabel(ids.START);
                }
                if ( KeyFrameNumber == 19)
                {
                    Kill();
                }

            }
            
        }
        void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.QUIETO)
            {
                // Entering QUIETO calls Activate with the extra true argument, unlike the call
                // made at START.
                Attacks.Activate(att.BEAM, true);
            }
        }


        public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {
            // Hits from the parent's own team and from other BEAM projectiles are ignored; any
            // other hit stops the projectile by zeroing its direction.
            if (chr.Team != ParentCharacter.Team && chr.ClassName != ids.BEAM)
            {


                _hit = true;
                DireccionX = 0;
                DireccionY = 0;
                
            }
        }
        public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {
            // Enemies count, and so does a ChrGRANADA of any team; other BEAMs never count.
            if ((chr.Team != ParentCharacter.Team) || (chr is ChrGRANADA) )
            {
                if (!_hasHit)
                {



                    if (chr.ClassName != ids.BEAM)
                    {
                        _hit = true;
                        _hasHit = true;
                        DireccionX = 0;
                        DireccionY = 0;
                    }
                }
            }
            
        }
        
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            
            // Runs on every update after base.Update, reading the animation's current state
            // instead of waiting for events.
            EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);
            if (_firstTime)
            {
                _firstTime = false;
                // Aiming happens once, on the first update: it copies the parent's facing and the
                // angle of its ARMA line, converted from radians to degrees, so π/4 becomes 45.
                if (ParentCharacter.FaceLeft == true)
                {
                    FaceLeft = true;

                    AngleOffset = ParentCharacter.GetLinea(idl.ARMA).GetAngleRadians();
                    DirectionDistance = 30;
                    DirectionAngleGra = AngleOffset * 180 / Math.PI;
                    // Facing left negates DireccionX after the angle has been set.
                    DireccionX *= -1;
                }
                else
                {
                    FaceLeft = false;
                    AngleOffset = ParentCharacter.GetLinea(idl.ARMA).GetAngleRadians();
                    DirectionDistance = 30;
                    DirectionAngleGra = AngleOffset * 180 / Math.PI;
                }
            }
            Zoom = Mapa.Zoom;
            // Touching the map counts as an impact, the same as hitting a character.
            if (HittingMap)
            {
                _hit = true;
                DireccionX = 0;
                DireccionY = 0;

            }
            // Emits a particle at HITPOINT1 on every update, with the effect chosen by _sel.
            if ( _sel ==1)
            {
                CrearParticula("quararelWaterJet", idh.HITPOINT1, .6);
            }
            else if ( _sel == 2)
            {
                CrearParticula("WaterJet", idh.HITPOINT1, .6);
            }
            else
            {
                CrearParticula("WaterJet2", idh.HITPOINT1, .6);
            }


        }
        private void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.QUIETO)
            {
                if (KeyFrameNumber == 5)
                {
                    Kill();
                }
                _ves++;
                if ( _ves > 100)
                {
                    Kill();
                }
            }
            if (AnimationName == ids.BEAM2)
            {
                _ves++;
                if (_ves > 100)
                {
                    Kill();
                }
                // The impact flag is consumed only here, so an impact registered outside BEAM2
                // waits until BEAM2 is playing.
                if (_hit == true)
                {
                    GotoFrameLabel(ids.CHOCO);
                    _hit = false;
                }
            }
        }
    }
}
