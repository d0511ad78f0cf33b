/*
 * An enemy fighter that reacts to incoming hits, runs its animation state machine and handles its
 * own death. Hits come in through GotHit, which passes them to GotHit2; that method picks a hurt
 * animation, damage, impulse and freeze for each kind of attack and body point, and most hits make
 * the character invincible. Animation flow is split in two. The sequence player's FrameReached
 * event fires transitions at labels and key frames, while EjecuteInEachFrame reacts to keys on
 * every update. Update2 then clamps position, starts the stun state, ends invincibility when the
 * hit timer runs out, and starts dying. Reset must run base.Reset before Inicializaciones2.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;

namespace XnaAnimationCreator
{
    public class ChrGORDA : Character
    {
        /// <summary>
        /// Counts hits that arrive within one second of the previous one. When CheckHitSeguido sees
        /// it reach 2, it launches the character and sets it back to 0.
        /// </summary>
        private int _hitSeguido;

        /// <summary>
        /// Total game seconds at the last call to CheckHitSeguido, kept so the next call can
        /// measure the gap.
        /// </summary>
        private double _lastHit;

        /// <summary>
        /// Number of extra loops of the ATONTADO sequence. Update2 sets it to 4 and CheckHitSeguido
        /// sets it to 10. ATONTADO key frame 4 counts it down, jumping back to START while it is
        /// above zero.
        /// </summary>
        private int _atontado;

        /// <summary>
        /// The last attack that got through the main damage branch of GotHit2. While Invencible is
        /// set, another hit from this same attack is ignored, but a different attack still lands.
        /// </summary>
        private att _lastHitAttack;

        /// <summary>
        /// Freeze level, added to by Congelar and capped at 1, and set back to 0 by Descongelar. It
        /// drives the red and green tint and the motion speed.
        /// </summary>
        private float _congelamiento;

        /// <summary>
        /// Seconds left until Update2 clears Invencible. Hits set it to 2, and every update
        /// subtracts the elapsed time.
        /// </summary>
        private double _lastHitTime=0;

        /// <summary>
        /// Loop counter for the GOLPEADO2 sequences, cleared at the PARTIDA_AL_MEDIO and
        /// CLAVADO_MORTAL labels.
        /// </summary>
        private double _rep = 0;  //contado de repetidos

        /// <summary>
        /// Set to true when ATONTADO starts, so Update2 does not start the stun again every frame.
        /// Any hit that reaches GotHit2 past the MORIR2 check sets it back to false, so the stun
        /// can start again while energy stays at 20 or less.
        /// </summary>
        private bool _haSidoAtontado;
        #region inicializaciones
        /// <summary>
        /// Sets physics, team, limits, attacks, patrol AI, energy and the idle animation. Both the
        /// constructor and Reset call it. It overwrites the constructor's CharFileFacingLeft =
        /// false and Zoom = 0 with true and 1.
        /// </summary>
        private void Inicializaciones2()
        {
            KeepCount = true;
            CharFileFacingLeft = true;

            // Physical Variables
            Floating = false;

            Gravity = 0.5;
            WalkAcceleration = 1;
            WalkMaxSpeed = 5;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 10;

            // Scale and zoom
            CharacterScale = 1;
            Zoom = 1;
            Team = 2; //Enemy character


            //Animations Limits
            LimitMap.Add(idl.PIE_B);
            LimitMap.Add(idl.PIE_F);
            LimitMap.Add(idl.PIERNA_B);
            LimitMap.Add(idl.PIERNA_F);
            LimitMap.Add(idl.MUSLO_B);
            LimitMap.Add(idl.MUSLO_F);
            LimitMap.Add(idl.CADERA);
            LimitMap.Add(idl.PECHO);

            LimitMap.Add(idl.MANO_B); 
            LimitMap.Add(idl.MANO_F);
            LimitMap.Add(idl.BRAZO_B);

            // Checking for LANZADO first keeps a later call from Reset from adding the three
            // attacks a second time.
            if (!Attacks.Contains(att.LANZADO))
            {
                // NORMAL uses both hands. The constructor's frame handlers turn it on in ATACANDO
                // and CAMINANDO_ATACANDO.
                AttackInfoClass atk= CrearAttack(att.NORMAL);
                atk.AddHitpoint(idh.MANO_F);
                atk.AddHitpoint(idh.MANO_B);
                Attacks.Add(atk);

                // LANZADO covers hands, chest, feet and thighs. YouAreReleased turns it on when
                // the character is thrown, and the CALLO label of GOLPEADO turns all attacks off
                // again.
                atk = CrearAttack(att.LANZADO);
                atk.AddHitpoint(idh.MANO_F);
                atk.AddHitpoint(idh.MANO_B);

                atk.AddHitpoint(idh.PECHO);
                atk.AddHitpoint(idh.PECHO2);

                atk.AddHitpoint(idh.PIE_F);
                atk.AddHitpoint(idh.PIE_B);

                atk.AddHitpoint(idh.MUSLO_F);
                atk.AddHitpoint(idh.MUSLO_B);
                
                
                // HitAll is set only on the thrown attack.
                atk.HitAll= true;
                Attacks.Add(atk);

                // GORDA_VOLADORA hits with the chest only. It is turned on at ATAQUEPEDO key frame
                // 1, together with a forward impulse.
                atk = CrearAttack(att.GORDA_VOLADORA);
                atk.AddHitpoint(idh.PECHO);
                Attacks.Add(atk);
            }

            // Setting up the AI
            AICitizen tmpAIRunAndJump = new AICitizen();
            // The AI gets a reference back to this character and two patrol flags before it is
            // assigned to AI.
            tmpAIRunAndJump.Character = this;

            tmpAIRunAndJump.PatrolFlags.Add(ids.FLAG1);
            tmpAIRunAndJump.PatrolFlags.Add(ids.FLAG2);
            AI = tmpAIRunAndJump;

            StartDie = false;

            // With 10-point hits, eight hits bring 100 down to 20, the stun threshold in Update2,
            // and ten bring it to 0.
            Energy = 100;

            GotoAnim(ids.QUIETO, ids.START);
        }
        #endregion

        #region in house events
        public override void Reset()
        {
            // Base state is reset first so that Inicializaciones2 and the lines below have the
            // last word.
            base.Reset();
            Inicializaciones2();
            ZOrder = 0.45;
            // Clearing these two lets the stun state start again after a reset.
            _haSidoAtontado = false;
            
            _atontado = 0;
        }

        public override void OnDie()
        {
            // Counts this death in ComboMonitor. A BONUS character appears at the chest hit point
            // only when the random draw returns 1.
            ComboMonitor.Muertos++;
            if (Rnd.GetInt(1, 3) == 1)
            {
                CrearCharacterAtHitpoint(ids.BONUS, idh.PECHO);
            }
        }
        #endregion

        #region main events


        /// <summary>
        /// The order of the early checks matters. A hit during MORIR2 does nothing. UNIQUE_KILL
        /// acts only while the character is stunned. At zero energy the only response is the MORIR
        /// sequence. Grabbed and ChrPEDO hits stop here. LANZADO, ChrESTALACTITA and AGARRADA are
        /// handled before the main branch, which filters on Invencible and the last attack.
        /// </summary>
        private void GotHit2(Character chr,HitPoint hHitYou,HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {
            if (NombreSecuenciaActual == ids.MORIR2)
                return;
            _haSidoAtontado = false;
            // A unique kill during ATONTADO starts the MORIR2 sequence, which blows the body apart
            // at its key frame 1. It also adds 100 to the score and sets StartDie. At any other
            // time the attack has no effect.
            if (attack.Is(att.UNIQUE_KILL))
			{
				if(NombreSecuenciaActual==ids.ATONTADO)
                {
                    Transition(ids.MORIR2, ids.START, 3);
					ComboMonitor.Score += 100;
					StartDie=true;
				}
				return;
			}
			
			// Energy must be exactly 0 here. The IsInTransition check keeps repeated hits from
			// restarting MORIR.
			if(Energy==0)
			{
				if(!IsInTransition&&NombreSecuenciaActual!=ids.MORIR)
					Transition(ids.MORIR,ids.START,10);
				return;
			}

            // This is set before the Grabbed return, so it is recorded even for hits that are then
            // ignored.
            BeingAttackPower = chr.Power;

            if (Grabbed)
            {
                //este es el caso en que me llegue un hit atrapandome pero no es a mi a quien atrapa
                return;
            }
		
			if(chr is ChrPEDO)
			{
				return;
			}
            // A thrown body hitting this one knocks it along the thrower's horizontal direction.
            // This works only while it is not invincible, and it skips the repeat-attack filter
            // below.
            if (attack.Is(att.LANZADO)&&!Invencible)
            {
				IsInTransition = false;
		
                //la vieja quedaba de costado por culpa de esto
                if (chr.DireccionX < 0)
                    FaceRight = true;
                else
                    FaceLeft = true;
                Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5);
                // The horizontal push is twice the attacker's DireccionX, and -5 pushes upward.
                // The jump frames treat a negative DireccionY as rising.
                Impulse(chr.DireccionX * 2, -5, false);
                Invencible = true;

                Energy -= 10;
                ComboMonitor.GotHit(this);

                _lastHitTime = 2;
                Descongelar();
                PlaySound("Impacto");

				
                return;
            }
			// A ChrESTALACTITA hit fully freezes the character with Congelar(1.0f). Motion speed
			// drops to 0.001 and the red and green tint go to 0 until Descongelar runs.
			if (chr is ChrESTALACTITA && !Invencible)
			{
				IsInTransition = false;

				//la vieja quedaba de costado por culpa de esto
				if (chr.DireccionX < 0)
					FaceRight = true;
				else
					FaceLeft = true;
				Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5);
				Impulse(chr.DireccionX, chr.DireccionY, false);
				Invencible = true;

				Energy -= 10;
				ComboMonitor.GotHit(this);
				Congelar(1.0f);
				_lastHitTime = 2;
				return;
			}
			// The grab takes effect only if the grabbing character accepts it through YouGrabedMe.
			// The character then floats and loops the GRABBED sequence.
			if(attack.Is(att.AGARRADA)){
				if(chr.YouGrabedMe(this,attack.Name))
				{
					IsInTransition=false;
					Floating=true;
					Transition(ids.GRABBED,ids.START,5);
					return;
				}
			}

            // Stored before any transition or impulse below can change the airborne state.
            bool enAire = IsOnAir;

            // Example: with Invencible set and _lastHitAttack equal to PATADA, a second PATADA is
            // dropped, while a SOCOTROCO_COMUN still lands and replaces _lastHitAttack.
            if (!Invencible || !attack.Is(_lastHitAttack))
            {
                _lastHitTime = 2;
                // Beam hits add 0.2 freeze each, so five beam hits reach the cap of 1. Any other
                // attack that gets through here clears the freeze.
                if (attack.Is(att.BEAM))
                {
                    Congelar(0.2f);
                }
                else
                {
                    Descongelar();
                }
                // No blood is spawned for hits from these attacker types.
                if (!(chr is ChrBEAM || chr is ChrESTALACTITA || chr is ChrMOSTAZA))
                    TirarSangre(hGotHit.Name);
                _lastHitAttack = attack.Name;


                // An air hit by SOCOTROCO_AEREO costs 20 energy and pushes the character with a
                // positive, downward Y. It returns before the facing and other attack checks.
                if (attack.Is(att.SOCOTROCO_AEREO)&&enAire)
                {
                    Invencible = true;
                    Impulse(-5.0, 20.0, true);
                    IsInTransition = false;
                    Transition(ids.GOLPEADO, ids.GOLPE_AEREO, 3);
                    Energy -= 20;
                    ComboMonitor.GotHit(this);

                    return;
                }


                // CLAVADO_MORTAL and ESTOCADA_AL_PISO are part of one else-if chain. When either
                // one matches, the facing update below is skipped for this hit.
                if (attack.Is(att.CLAVADO_MORTAL))
                {
                    Invencible = true;
                    IsInTransition = false;
                    Transition(ids.GOLPEADO2, ids.CLAVADO_MORTAL, 3);
                    Energy -= 30;
                    ComboMonitor.GotHit(this);
                }else if (enAire && attack.Is(att.ESTOCADA_AL_PISO) )
                {
                    Invencible = true;
                    IsInTransition = false;
                    Transition(ids.GOLPEADO2, ids.PARTIDA_AL_MEDIO, 5);
                    Floating = true;
                    DireccionX = 0;
                    DireccionY = 0;
                    Energy -= 10;
                    StartDie = true;
                    ComboMonitor.GotHit(this);


                }
                else if (!enAire)
                { FaceLeft = chr.Position.X < Position.X; }

                if (attack.Is(att.GOLPE_DESLIZANTE))
                {
                    IsInTransition = false;
                    Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5);
                    Impulse(-23.0, -5.0, true);
                    Invencible = true;
                    Energy -= 10;
                    ComboMonitor.GotHit(this);
                }
                if (attack.Is(att.SOCOTROCO_COMUN))
                {
                    // Hits on the lower leg points play PIERNAS with no combo check. Any other
                    // point plays CABEZA and goes through CheckHitSeguido.
                    if (hGotHit.Is(idh.PIERNA_B) || hGotHit.Is(idh.PIERNA_F) ||
                        hGotHit.Is(idh.TOBILLO_B) || hGotHit.Is(idh.TOBILLO_F) ||
                        hGotHit.Is(idh.RODILLA_B) || hGotHit.Is(idh.RODILLA_F))
                    {
                        IsInTransition = false;
                        Transition(ids.GOLPEADO, ids.PIERNAS, 5);
                        Invencible = true;
                        Energy -= 10;
                        ComboMonitor.GotHit(this);
                    }
                    else
                    {
                        Invencible = true;
                        IsInTransition = false;
                        // CheckHitSeguido runs before this transition. When it triggers, it has
                        // already issued its own LANZADO_ARRIBA transition and impulse.
                        CheckHitSeguido();
                        Transition(ids.GOLPEADO, ids.CABEZA, 5);
                        Energy -= 10;
                        ComboMonitor.GotHit(this);
                    }

                }
                // PATADA is the only attack in this part of the method that returns right away, so
                // none of the later checks run for it.
                if (attack.Is(att.PATADA))
                {
                    IsInTransition = false;
                    CheckHitSeguido();
                    Transition(ids.GOLPEADO, ids.CADERA, 5);
                    Impulse(-5.0, 0, true);
                    Invencible = true;
                    Energy -= 10;
                    ComboMonitor.GotHit(this);
                    return;
                }
                // A beam hit in the air only nudges the character and makes it invincible. It
                // costs no energy and starts no transition.
                if (enAire && attack.Is(att.BEAM))
                {
                    Impulse(-2.0, -3, true);
                    IsInTransition = false;
                    Invencible = true;
                }
				else 
					if (attack.Is(att.SOCOTROCO_DERECHO) || attack.Is(att.BEAM)  || attack.Is(att.MOSTAZA) )
                {
                    // Unlike the other areas in this branch, a head hit here changes no energy and
                    // does not report to ComboMonitor.
                    if (hGotHit.Is(idh.CABEZA))
                    {
                        Invencible = true;
                        IsInTransition = false;
                        CheckHitSeguido();
                        Transition(ids.GOLPEADO, ids.CABEZA, 5);

                    }
                    if (hGotHit.Is(idh.CADERA) || hGotHit.Is(idh.TORSO_2))
                    {
                        IsInTransition = false;
                        CheckHitSeguido();
                        Transition(ids.GOLPEADO, ids.CADERA, 5);
                        Impulse(-10.0, 0, true);
                        Invencible = true;
                        Energy -= 10;
                        ComboMonitor.GotHit(this);
                    }
                    if (hGotHit.Is(idh.PECHO))
                    {
                        IsInTransition = false;
                        CheckHitSeguido();
                        Transition(ids.GOLPEADO, ids.PECHO, 5);
                        Invencible = true;
                        Energy -= 10;
                        ComboMonitor.GotHit(this);
                    }
                    if (hGotHit.Is(idh.PIERNA_B) || hGotHit.Is(idh.PIERNA_F) ||
                        hGotHit.Is(idh.PIE_B) || hGotHit.Is(idh.PIE_F) ||
                        hGotHit.Is(idh.MUSLO_B) || hGotHit.Is(idh.MUSLO_F))
                    {
                        IsInTransition = false;
                        Transition(ids.GOLPEADO, ids.PIERNAS, 5);
                        Invencible = true;
                        Energy -= 10;
                        ComboMonitor.GotHit(this);
                    }
                }
                // SOCOTROCO_ARRIBA costs 15 energy and sends the character up hard. The GOLPEADO
                // frame handler moves it to CALLENDO once DireccionY is no longer negative.
                if (attack.Is(att.SOCOTROCO_ARRIBA))
                {
                    IsInTransition = false;
                    Transition(ids.GOLPEADO, ids.LANZADO_ARRIBA, 3);
                    Impulse(-5.0, -22.0, true);
                    Invencible = true;
                    Energy -= 15;
                    ComboMonitor.GotHit(this);

                }
            }
        }

        /// <summary>
        /// The freeze level adds up and is capped at 1. Example: two calls of 0.2 give 0.4, so the
        /// red and green tint are 0.6 and the motion speed is 0.601. The added 0.001 keeps the
        /// speed above zero even at full freeze. Each call also turns off every attack.
        /// </summary>
        public void Congelar(float grado)
        {
			_congelamiento += grado;
			if(_congelamiento>1.0f)
				_congelamiento=1.0f;
            TintGreen = 1.0f - _congelamiento;
            TintRed = 1.0f - _congelamiento;
            PlayerMotionSpeed = 1 - _congelamiento+0.001;
            Attacks.DeactivateAll();
            if (PlayerMotionSpeed > 1)
                PlayerMotionSpeed = 1;
        }
        /// <summary>
        /// Puts the freeze level, both tints and the motion speed back to their neutral values.
        /// </summary>
        public void Descongelar()
        {
            _congelamiento = 0;
            TintGreen = 1;
            TintRed = 1;
            PlayerMotionSpeed = 1;
        }

        /// <summary>
        /// The character does not react to landing a hit on someone else.
        /// </summary>
        public void OnHitSomeone2(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {

        }

        public void Update2(GameTime gameTime)
        {
            // Keeps the character at least 400 units inside the TOPLEFT and BOTTOMRIGHT flags.
            // Example: with TOPLEFT at X 1000, a PositionX of 1200 becomes 1400.
            if (PositionX < Mapa.Flag(ids.TOPLEFT).PositionX + 400)
                PositionX = Mapa.Flag(ids.TOPLEFT).PositionX + 400;
            if (PositionX > Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400)
                PositionX = Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400;


            // At 20 energy or less, the stun starts from idle or attack states only, and only when
            // not dying. With _atontado = 4, ATONTADO loops back to START four times before it
            // returns to QUIETO. The return skips the invincibility and death checks for this
            // update.
            if (Energy <= 20 && !_haSidoAtontado)
            {
                if (NombreSecuenciaActual == ids.QUIETO || 
                    NombreSecuenciaActual == ids.ATACANDO ||
                    NombreSecuenciaActual == ids.CAMINANDO_ATACANDO)
                if (!StartDie)
                {
                    
                    Descongelar();
                    _atontado = 4;
                    Transition(ids.ATONTADO, ids.START, 3);
                    return;
                }
            }
            // The check runs before the decrement, so invincibility ends one update after the
            // timer goes below zero. It is never cleared here while dying.
            if(_lastHitTime<0&&!StartDie)
            {
                Invencible = false;
            }
            _lastHitTime -= gameTime.ElapsedGameTime.TotalSeconds;
			// Keeps the death animations at full speed even if the character was frozen.
			if (StartDie||Energy<=0)
				PlayerMotionSpeed = 1;
            // Starts MORIR once, when energy is exactly 0. StartDie keeps it from starting again.
            if (Energy == 0 && !StartDie)
            {
                IsInTransition = false;
                Transition(ids.MORIR, ids.START, 10);
                Invencible = true;
                StartDie = true;
            }
        }

        public override void YouAreReleased(string message)
        {
            // When released from an AGARRADA grab, the character is straightened, stops floating
            // and is thrown. LANZADO is turned on so the flying body hits others.
            if (Compare(message, "AGARRADA"))
            {
				AngleOffset=0;
                floating = false;
				Impulse(-15.0,-5.0,true);
				GotoAnim(ids.GOLPEADO,ids.LANZADO_ARRIBA);
				Attacks.Activate(att.LANZADO);
            }
        }

        private void CheckHitSeguido()
        {
            // Example: starting from far back, hits at 10.0, 10.5 and 11.2 seconds give a count of
            // 0, then 1, then 2. The third hit launches the character, resets the count to 0 and
            // sets ten stun loops.
            TimeSpan gt = _gameTime.TotalGameTime;
            if (gt.TotalSeconds - _lastHit <= 1)
            {
                _hitSeguido++;
                if (_hitSeguido >= 2)
                {
                    Transition(ids.GOLPEADO, ids.LANZADO_ARRIBA, 5);
                    Impulse(-10.0, -5.0, true);
                    _hitSeguido = 0;
					_atontado=10;
                }
            }
            else
                _hitSeguido = 0;
            // Updated on every call, so each gap is measured from the previous hit, not from the
            // first hit of the run.
            _lastHit = _gameTime.TotalGameTime.TotalSeconds;
        }

        private void TirarSangre(idh hitPointName)
        {
            // Creation can return null, and the null check skips setting up the GRANDE sequence
            // from frame 0 in that case.
            Character chr = CrearCharacterAtHitpoint(ids.SANGRE, hitPointName);
            if (chr != null)
            {
                chr.NombreSecuenciaActual = ids.GRANDE;
                chr.SecuenciaPlayer.CurrentFrameNumber = 0;
            }
        }
        public void DispararPedo()
        {
            // Jumps to the PEDO label of the current sequence and plays its sound.
            GotoFrameLabel(ids.PEDO);
            PlaySound("Pedo");
        }

        /// <summary>
        /// Spawns five PARTECUERPO pieces. The head and both arms come from the head hit point and
        /// the legs from the front thigh. Each piece starts its own sequence at frame 0 with a
        /// random upward DireccionY. In each arm or leg pair, the first piece gets negative
        /// horizontal bounds and the second positive ones. A piece that fails to spawn is skipped.
        /// </summary>
        private void ExplotarGorda()
        {
            Character chr = CrearCharacterAtHitpoint(ids.PARTECUERPO, idh.CABEZA);
            if (chr != null)
            {
                chr.NombreSecuenciaActual = ids.GORDA_CABEZA;
                chr.SecuenciaPlayer.CurrentFrameNumber = 0;
                chr.DireccionY = Rnd.GetInt(-20, -10);
                chr.DireccionX = Rnd.GetInt(-10, 10);
            }
            chr = CrearCharacterAtHitpoint(ids.PARTECUERPO, idh.CABEZA);
            if (chr != null)
            {
                chr.NombreSecuenciaActual = ids.GORDA_BRAZO1;
                chr.SecuenciaPlayer.CurrentFrameNumber = 0;
                chr.DireccionY = Rnd.GetInt(-20, -10);
                chr.DireccionX = Rnd.GetInt(-30, -10);
            }
            chr = CrearCharacterAtHitpoint(ids.PARTECUERPO, idh.CABEZA);
            if (chr != null)
            {
                chr.NombreSecuenciaActual = ids.GORDA_BRAZO2;
                chr.SecuenciaPlayer.CurrentFrameNumber = 0;
                chr.DireccionY = Rnd.GetInt(-20, -10);
                chr.DireccionX = Rnd.GetInt(30, 10);   
            }
            chr = CrearCharacterAtHitpoint(ids.PARTECUERPO, idh.MUSLO_F);
            if (chr != null)
            {
                chr.NombreSecuenciaActual = ids.GORDA_PIERNA1;
                chr.SecuenciaPlayer.CurrentFrameNumber = 0;
                chr.DireccionY = Rnd.GetInt(-20, -10);
                chr.DireccionX = Rnd.GetInt(-30, -10);
            }
            chr = CrearCharacterAtHitpoint(ids.PARTECUERPO, idh.MUSLO_F);
            if (chr != null)
            {
                chr.NombreSecuenciaActual = ids.GORDA_PIERNA2;
                chr.SecuenciaPlayer.CurrentFrameNumber = 0;
                chr.DireccionY = Rnd.GetInt(-20, -10);
                chr.DireccionX = Rnd.GetInt(30, 10);
            }
        }
        #endregion

        #region ctor
        /// <summary>
        /// The base constructor loads the character file and images and starts in QUIETO. Key
        /// bindings, map, event handlers and physics are set next, and Inicializaciones2 runs last.
        /// </summary>
        public ChrGORDA(Game1 game, XNAMap mapa, Character parentCharacter)
            : base(game, ids.GORDA, "Imagenes\\", "Caracteres\\GORDA.jpchar", ids.QUIETO, true, parentCharacter)
        {
            Mapa = mapa;

            // Setting up keys
            KeyboardAssignation.Up = Keys.Up;
            KeyboardAssignation.Down = Keys.Down;
            KeyboardAssignation.Left = Keys.Left;
            KeyboardAssignation.Right = Keys.Right;
            KeyboardAssignation.Atack = Keys.W;
            KeyboardAssignation.Jump = Keys.Q;
            KeyboardAssignation.Secondary = Keys.E;

            // Setting up the secuence player thingies
            SecuenciaPlayer.CurrentSecHasChanged += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_CurrentSecHasChanged);
            SecuenciaPlayer.FrameReached += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_FrameReached);

            m_className = ids.GORDA;
            // Setting up character internal constants
            CharFileFacingLeft = false;

            // Physical Variables
            Floating = false;

            Gravity = 0.5;
            WalkAcceleration = 1;
            WalkMaxSpeed = 5;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 10;

            // Scale and zoom
            CharacterScale = 1;
            Zoom = 0;

             Inicializaciones2();
        }
        #endregion

        #region secuence player events
        // Catching Secuence player events
        void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            #region QUIETO
            // Idle always clears invincibility, at its start label and at every key frame from 1
            // to 4.
            if (AnimationName == ids.QUIETO)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 1) { Invencible = false; }
                if (KeyFrameNumber == 2) { Invencible = false; }
                if (KeyFrameNumber == 3) { Invencible = false; }
                if (KeyFrameNumber == 4) { Invencible = false; }
            }
            #endregion


            #region CAMINANDO
            if (AnimationName == ids.CAMINANDO)
            {

            }
            #endregion
            #region CAMINANDO_ATACANDO
            if (AnimationName == ids.CAMINANDO_ATACANDO)
            {
                if (FrameReached == ids.START)
                {
                    // Walking while attacking turns the NORMAL hand attack back on at the start of
                    // the sequence.
                    Attacks.Activate(att.NORMAL);
                }
            }
            #endregion //CAMINANDO_ATACANDO

            #region ATACANDO
            if (AnimationName == ids.ATACANDO)
            {
                if (FrameReached == ids.GARRASDOBLE)
                {

                    Invencible = false;
                    Attacks.Activate(att.NORMAL);
                }
                // At key frame 7 of the standing attack, holding a direction switches to the
                // walking attack facing that way.
                if (KeyFrameNumber == 7)
                {
                    if (KeyLeft || KeyRight)
                    {
                        FaceLeft = KeyLeft;
                        Transition(ids.CAMINANDO_ATACANDO, ids.START, 5);
                        return;
                    }
                }
            }
            #endregion

            #region GOLPEADO
            if (AnimationName == ids.GOLPEADO)
            {
                // Key frames 1, 3, 5, 12 and 21 end different hurt clips by going back to QUIETO.
                if (KeyFrameNumber == 1)
                {
                    Transition(ids.QUIETO, ids.START, 5);
                }
                if (KeyFrameNumber == 3)
                {
                    Transition(ids.QUIETO, ids.START, 5);
                }
                if (KeyFrameNumber == 5)
                {
                    Transition(ids.QUIETO, ids.START, 5);
                }
		
                // A launched character switches to the falling clip once it stops rising, that is
                // once DireccionY is no longer negative.
                if (FrameReached == ids.LANZADO_ARRIBA && DireccionY >= 0)
                {
                    Transition(ids.CALLENDO, 5);
                }

                if (FrameReached == ids.LANZADO_ARRIBA_1)
                {
                    Transition(ids.LANZADO_ARRIBA, 3);
                }
                if (FrameReached == ids.CALLENDO)
                {
                    Invencible = false;
                    // Holds the pose while falling, that is while DireccionY is positive, and lets
                    // it play on once the character has landed.
                    if (DireccionY > 0) Stop(); else Play();
                }
                if (FrameReached == ids.CALLO)
                {
                    // Landing turns off all attacks, which ends the LANZADO hit started by a
                    // throw.
                    Attacks.DeactivateAll();
                }
                if (KeyFrameNumber == 12)
                {
                    Transition(ids.QUIETO, ids.START, 10);
                }
                if (FrameReached == ids.GOLPE_AEREO)
                {
                    if (DireccionY > 0)
                    {
                        Stop();
                    }
                    else
                        Play();
                }
                if (KeyFrameNumber == 14)
                {

                    GotoFrameLabel(ids.CALLO);
                }
                if (FrameReached == ids.GOLPE_DESLIZANTE)
                {
                    if (DireccionY > 0) Stop(); else Play();
                }
                // Key frame 16 and the PIERNAS label use the opposite test: the clip holds while
                // the character moves upward.
                if (KeyFrameNumber == 16)
                {
                    if (DireccionY < 0) Stop(); else Play();
                }
                if (KeyFrameNumber == 17)
                {
                    GotoFrameLabel(ids.CALLO);
                }
                if (FrameReached == ids.PIERNAS)
                {
                    if (DireccionY < 0) Stop(); else Play();

                }
                if (KeyFrameNumber == 21)
                {
                    Transition(ids.QUIETO, ids.START, 3);
                }
            }
            #endregion	
            #region GOLPEADO2
            if (AnimationName == ids.GOLPEADO2)
            {
                // When cut in half, the character is held in the air in place and a sound plays.
                // Key frame 2 lets it fall, and key frame 5 removes it.
                if (FrameReached == ids.PARTIDA_AL_MEDIO)
                {
                    _rep = 0;
		
                    Floating = true;
                    DireccionX = 0;
                    DireccionY = 0;
                    PlaySound("ViejaPartida");
                }
                if (KeyFrameNumber == 2)
                {
                    _rep++;
                    Floating = false;
                }

                if (KeyFrameNumber == 5)
                {
                    Kill();
                }
                if (FrameReached == ids.CLAVADO_MORTAL)
                {
                    _rep = 0;
                }

                // Example: after CLAVADO_MORTAL clears _rep, the first four passes through key
                // frame 9 jump to REP2. The fifth pass goes to LEVANTARSE. Key frame 2 also
                // increments _rep.
                if (KeyFrameNumber ==9)
                {
                    _rep++;
                    if (_rep < 5)
                        Transition(ids.REP2, 5);
                    else 
                        Transition(ids.GOLPEADO,ids.LEVANTARSE,5);
                }
            }
            #endregion //GOLPEADO2
            #region SALTO
            if (AnimationName == ids.SALTO)
            {
                if (FrameReached == ids.START)
                {

                    Invencible = false;
                }
                if (FrameReached == ids.SALTO)
                {
                    Invencible = false;
                    // The SALTO label starts the jump with SetJump(30). Walk keeps the horizontal
                    // control during the whole jump.
                    SetJump(30);
                    Walk();
                }
                if (FrameReached == ids.SUBIENDO)
                {
                    Walk();
                }
                if (KeyFrameNumber == 3)
                {
                    // Moves on to the rising clip only while DireccionY is negative.
                    if (DireccionY < 0)
                    {
                        Transition(ids.SUBIENDO, 10);
                    }
                    Walk();
                }
                if (FrameReached == ids.CALLENDO)
                {
                    if (DireccionY > 0) Stop(); else Play();
                    Walk();
                }
                if (FrameReached == ids.CALLO)
                {
                    Transition(ids.QUIETO, ids.START, 10);
                }
            }
            #endregion	
            #region MORIR
            if (AnimationName == ids.MORIR)
            {
                //aca no va transition porq se bugguea
                if (FrameReached == ids.START)
                {
                    // A negative DireccionY holds the death clip. Otherwise the clip plays and the
                    // death sound starts. Key frame 3 removes the character.
                    if (DireccionY < 0) Stop(); else { Play(); PlaySound("muertevieja"); }

                }
                if (KeyFrameNumber == 1)
                {
                    if (DireccionY > 0) Stop(); else Play();
                }
                if (KeyFrameNumber == 3)
                {
                    Kill();
                }
            }
            #endregion
            #region GRABBED
            if (AnimationName == ids.GRABBED)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 1)
                {
                    Invencible = false;
                }
                // Key frames 2 and 5 loop the grabbed clip back to START, so it repeats until
                // YouAreReleased runs.
                if (KeyFrameNumber == 2)
                {
                    GotoFrameLabel(ids.START);
                }
                if (FrameReached == ids.PEDO)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 4)
                {
                    Invencible = false;
                    // Spawns a PEDO character at the PEDO hit point on each pass through key frame
                    // 4.
                    CrearCharacterAtHitpoint(ids.PEDO, idh.PEDO);
                }
                if (KeyFrameNumber == 5) { Invencible = false; GotoFrameLabel(ids.START); }

            }
            #endregion
            #region ATAQUEPEDO
            if (AnimationName == ids.ATAQUEPEDO)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 1)
                {
                    Invencible = false;
                    // Launches the character forward and up, and turns on the chest attack for the
                    // flying charge.
                    Impulse(40,-10,true);
                    Attacks.Activate(att.GORDA_VOLADORA);
                }
                if (KeyFrameNumber == 2) { Invencible = false; Transition(ids.QUIETO, ids.START, 5); }

                if (KeyFrameNumber == 3) { Invencible = false; Transition(ids.QUIETO, ids.START, 5); }
            }
            #endregion
            #region ATONTADO
            if (AnimationName == ids.ATONTADO)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                    // Marks the stun as started so Update2 does not start it again.
                    _haSidoAtontado = true;
                }
                if (KeyFrameNumber == 1) { Invencible = false; }
                if (KeyFrameNumber == 2) { Invencible = false; }
                if (KeyFrameNumber == 3) { Invencible = false; }
                // Loops back to START while stun loops remain. Each loop uses one. When none are
                // left, it returns to QUIETO.
                if (KeyFrameNumber == 4)
                {
                    Invencible = false;
                    if (_atontado > 0)
                    {
                        _atontado--;
                        GotoFrameLabel(ids.START);
                    }else
                        Transition(ids.QUIETO, ids.START, 3);

                }
            }
            #endregion
            #region MORIR2
            if (AnimationName == ids.MORIR2)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                    PlaySound("ViejaPartida");
                }
                // The body splits into parts at key frame 1 and is removed at key frame 4.
                if (KeyFrameNumber == 1) { Invencible = false;ExplotarGorda();}
                if (KeyFrameNumber == 2) { Invencible = false; }
                if (KeyFrameNumber == 3) { Invencible = false; }
                if (KeyFrameNumber == 4) { Invencible = false; Kill(); }

            }
            #endregion
        }

        // Catching Secuence player events
        void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
        }
        #endregion

        #region overriden events
        public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack,Vector2 direction)
        {
            // All hit handling is in GotHit2.
            GotHit2(chr, hHitYou, hGotHit, attack, direction);
        }

        public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {
            OnHitSomeone2(chr, hYouHit, hYours, attack);
        }

        public override void Update(GameTime gameTime)
        {
            // Base update runs first, then input-driven transitions for the current sequence, and
            // Update2 runs last. Stun and death changes in Update2 therefore come after any
            // transition started by a key in the same update.
            base.Update(gameTime);
            EjecuteInEachFrame(SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);
            Update2(gameTime);
        }

        // Secuencias que se ejcutaran cada frame
        private void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            #region QUIETO
            if (AnimationName == ids.QUIETO)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 1) { Invencible = false; }
                if (KeyFrameNumber == 2) { Invencible = false; }
                if (KeyFrameNumber == 3) { Invencible = false; }
                if (KeyFrameNumber == 4) { Invencible = false; }
                // Jump is checked first, then a single direction. If both left and right are held,
                // neither direction applies. Attack and secondary do not return, so both can fire
                // in the same update.
                if (KeyJump)
                {
                    Transition(ids.SALTO, ids.START, 5);
                    return;
                }
                if (KeyRight && !KeyLeft)
                {
                    FaceRight = true;
                    Transition(ids.CAMINANDO, ids.START, 3);
                    return;
                }
                if (KeyLeft && !KeyRight)
                {
                    FaceLeft = true;
                    Transition(ids.CAMINANDO, ids.START, 3);
                    return;
                }
                if (KeyAttack)
                {
                    // Enters ATACANDO at the GARRASDOBLE label. That label is where the frame
                    // handler turns on NORMAL.
                    Transition(ids.ATACANDO, ids.GARRASDOBLE, 5);
                }
                if (KeySecondary)
                {
                    Transition(ids.ATAQUEPEDO, ids.START, 10);
                }

            }
            
            #endregion
            #region CAMINANDO
            if (AnimationName == ids.CAMINANDO)
            {
                if (KeyJump)
                {
                    Transition(ids.SALTO, ids.START, 5);
                    return;
                }
                else
                    if (KeyAttack)
                    {
                        // Enters the walking attack at the current frame number plus 5.
                        Transition(ids.CAMINANDO_ATACANDO, FrameNumber + 5, 5);
                    }
                // Walking stops as soon as the key for the facing direction is released.
                if ((FaceLeft && !KeyLeft) || (FaceRight && !KeyRight))
                {
                    Transition(ids.QUIETO, ids.START, 3);
                }
                Walk();
            }
            #endregion
            #region CAMINANDO_ATACANDO
            if (AnimationName == ids.CAMINANDO_ATACANDO)
            {
                if ((FaceLeft && !KeyLeft) || (FaceRight && !KeyRight))
                {
                    Transition(ids.QUIETO, ids.START, 3);
                }
                Walk();
            }
            #endregion //CAMINANDO_ATACANDO
            #region ATACANDO
            if (AnimationName == ids.ATACANDO)
            {
            }
            #endregion
            #region GOLPEADO
            if (AnimationName == ids.GOLPEADO)
            {
                if (FrameReached == ids.CALLO)
                {
                    Invencible = false;
                }
                
            }
            #endregion
            #region GOLPEADO2
            if (AnimationName == ids.GOLPEADO2)
            {
                

            }
            #endregion
            #region SALTO
            if (AnimationName == ids.SALTO)
            {
                if (FrameReached == ids.START)
                {

                    Invencible = false;
                }
                if (FrameReached == ids.SALTO)
                {
                    Invencible = false;
                    Walk();
                }
                if (FrameReached == ids.SUBIENDO)
                {
                    Walk();
                }
                if (KeyFrameNumber == 3)
                {
                    Walk();
                   
                }
                if (FrameReached == ids.CALLENDO)
                {
                    Walk();
                }
            }
            #endregion
            #region MORIR
            if (AnimationName == ids.MORIR)
            {
            }
            #endregion
            #region GRABBED
            if (AnimationName == ids.GRABBED)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 1)
                {
                    Invencible = false;
                }
                if (FrameReached == ids.PEDO)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 4)
                {
                    Invencible = false;
                }
             if (KeyFrameNumber == 5) { Invencible = false; }
            }
            #endregion
            #region ATAQUEPEDO
            if (AnimationName == ids.ATAQUEPEDO)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 1) { Invencible = false; 
                    // Emits PEDO particles at PIENA_F on every update during which key frame 1 is
                    // current.
                    CrearParticula("PEDO", idh.PIENA_F, 0.6); }
                if (KeyFrameNumber == 2) { Invencible = false; }
                if (KeyFrameNumber == 3) { Invencible = false; }

            }
            #endregion
            #region ATONTADO
            if (AnimationName == ids.ATONTADO)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 1) { Invencible = false;  }
                if (KeyFrameNumber == 2) { Invencible = false; }
                if (KeyFrameNumber == 3) { Invencible = false; }
                if (KeyFrameNumber == 4)
                {
                    Invencible = false;
                    
                }
            }
            #endregion
            #region MORIR2
            if (AnimationName == ids.MORIR2)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 1) { Invencible = false; }
                if (KeyFrameNumber == 2) { Invencible = false; }
                if (KeyFrameNumber == 3) { Invencible = false; }
                // Kill is called here on every update at key frame 4, as well as in the frame
                // event.
                if (KeyFrameNumber == 4) { Invencible = false; Kill(); }
            }
            #endregion

        }
        #endregion
    }
}
