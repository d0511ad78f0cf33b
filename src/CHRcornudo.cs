/*
 * An enemy character built on Character: its setup, its reactions to hits, its stunned and death
 * states, and its animation-driven behaviour. Inicializaciones2 sets physics, three attacks, limit
 * hitpoints, a patrol AI and 100 energy; GotHit2 picks a hit reaction from the attack name and the
 * struck hitpoint, takes energy and starts a two-second invincibility window. Each Update runs the
 * base update, then EjecuteInEachFrame for input on the current animation, then Update2 for
 * position clamping, stun, invincibility expiry and death. SecuenciaPlayer_FrameReached advances
 * or loops animations by label and keyframe. The counter _rep is shared by the horn charge and by
 * the two finishing sequences in GOLPEADO2.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XnaAnimationCreator
{
		/// <summary>
		/// Energy thresholds drive the state: at 20 or below the enemy is stunned once, and at 0 it
		/// dies; UNIQUE_KILL only kills while stunned.
		/// </summary>
		public class ChrCORNUDO : Character
		{
				/// <summary>
				/// Count of hits that landed within one second of the previous one; it resets to 0
				/// after reaching 2 or after a longer gap.
				/// </summary>
				int _hitSeguido;
				/// <summary>
				/// Total game seconds of the last hit that CheckHitSeguido counted; it starts at 0.
				/// </summary>
				double _lastHit;
				/// <summary>
				/// Extra loops left in the ATONTADO animation, decremented at its keyframe 4.
				/// </summary>
				int _atontado;
				/// <summary>
				/// Name of the last attack that landed; while invincible, another hit with this
				/// same attack is ignored, but a different attack still gets through.
				/// </summary>
				att _lastHitAttack;
				/// <summary>
				/// Freeze level from 0 to 1, raised by Congelar and cleared by Descongelar; it sets
				/// the tint and the motion speed.
				/// </summary>
				float _congelamiento;
				/// <summary>
				/// Seconds of invincibility left, set to 2 on each reacted hit and counted down in
				/// Update2.
				/// </summary>
				double _lastHitTime;
				/// <summary>
				/// Shared loop counter: remaining horn charges in ATAQUECUERNOS, and pass counts in
				/// the PARTIDA_AL_MEDIO and CLAVADO_MORTAL sequences.
				/// </summary>
				double _rep;
				/// <summary>
				/// Becomes true when ATONTADO starts, so Update2 does not stun again; any hit that
				/// reaches GotHit2 past the MUERTE2 check clears it, which lets the stun trigger
				/// again.
				/// </summary>
				bool _haSidoAtontado;
				int _lastAttackID;

				/// <summary>
				/// Called by both the constructor and Reset, after the constructor's own settings,
				/// so its CharFileFacingLeft true and Zoom 1 replace the constructor's false and 0.
				/// </summary>
				private void Inicializaciones2()
				{
						KeepCount = true;
						CharFileFacingLeft = true;
						Floating = false;

						Gravity = 0.5F;
						WalkAcceleration = 1;
						WalkMaxSpeed = 5;
						Friction = 0.6F;
						RunAcceleration = 0.6F;
						RunMaxSpeed = 10;

						this.CharacterScale = 1f;
						this.Zoom = 1f;
						this.Team = 2;

						AttackInfoClass attack;

						// Basic melee attack on both hands and PORTAFOLIO, activated by the
						// ATACANDO and CAMINANDO_ATACANDO frames.
						attack = CrearAttack(att.NORMAL);
						attack.AddHitpoint(idh.MANO_F);
						attack.AddHitpoint(idh.MANO_B);
						attack.AddHitpoint(idh.PORTAFOLIO);
						Attacks.Add(attack);

						// Body-wide attack with HitAll, activated only when a grabber throws this
						// enemy (the AGARRADA release), so the thrown body hurts what it hits.
						attack = CrearAttack(att.LANZADO);
						attack.AddHitpoint(idh.MANO_F);
						attack.AddHitpoint(idh.MANO_B);
						attack.AddHitpoint(idh.PECHO);
						attack.AddHitpoint(idh.PECHO2);
						attack.AddHitpoint(idh.PIE_F);
						attack.AddHitpoint(idh.PIE_B);
						attack.AddHitpoint(idh.MUSLO_F);
						attack.AddHitpoint(idh.MUSLO_B);
						attack.HitAll = true;
						Attacks.Add(attack);

						// Head-only attack, activated at each START of ATAQUECUERNOS; when it
						// lands, OnHitSomeone2 ends the charge.
						attack = CrearAttack(att.CUERNOS);
						attack.AddHitpoint(idh.CABEZA);
						Attacks.Add(attack);

						// Limit Map (Estos hitpoints de la imagen siempre estaran en los límites de la imagen)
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


						// Patrol AI that moves between the FLAG1 and FLAG2 map flags.
						AICitizen ai = new AICitizen();
						ai.Character = this;

						ai.PatrolFlags.Add(ids.FLAG1);
						ai.PatrolFlags.Add(ids.FLAG2);

						this.AI = ai;

						Energy = 100;

						this.StartDie = false;

						// Start idle; the QUIETO frames clear invincibility and read input.
						GotoAnim(ids.QUIETO, ids.START);

				}

				/// <summary>
				/// Base reset first, then re-setup, so the values here override the base defaults.
				/// </summary>
				public override void Reset()
				{
						base.Reset();

						Inicializaciones2();

						// Restores the draw order, which a grab lowers to 0.
						this.ZOrder = 0.45F;

						// Clearing both fields lets the low-energy stun happen again after a
						// reset.
						_haSidoAtontado = false;
						_atontado = 0;
				}

				/// <summary>
				/// Counts the kill in ComboMonitor. It spawns a BONUS character at the PECHO
				/// hitpoint only when the random draw from GetInt(1, 3) returns 1.
				/// </summary>
				public override void OnDie()
				{
						ComboMonitor.Muertos++;

						// Crear un bonus en lugar del portafolio
						if (Rnd.GetInt(1, 3) == 1)
						{
								CrearCharacterAtHitpoint(ids.BONUS, idh.PECHO);
						}
				}

				/// <summary>
				/// The checks run in order, and each early return skips the rest: ignore during
				/// MUERTE2, the UNIQUE_KILL finisher, death at zero energy, grabbed state, ChrPEDO,
				/// thrown-body and stalactite knockbacks, a grab, and finally the main reaction
				/// block.
				/// </summary>
				private void GotHit2(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
				{
						if (NombreSecuenciaActual == ids.MUERTE2)
								return;

						_haSidoAtontado = false;

						// UNIQUE_KILL always returns. It only has an effect while ATONTADO plays,
						// where it starts MUERTE2, adds 100 score and sets StartDie.
						if (attack.Is(att.UNIQUE_KILL))
						{
								if (NombreSecuenciaActual == ids.ATONTADO)
								{
										this.PlaySound("CornudoDie");
										this.Transition(ids.MUERTE2, ids.START, 3);
										ComboMonitor.Score += 100;
										this.StartDie = true;
								}
								return;
						}

						// Pillar aquí la muerte
						if (Energy == 0)
						{
								// The guard keeps a second lethal hit from restarting MORIR while
								// it or MUERTE2 is already running.
								if (!IsInTransition && NombreSecuenciaActual != ids.MORIR && NombreSecuenciaActual != ids.MUERTE2)
								{
										Transition(ids.MORIR, ids.START, 10);
								}
								return;
						}

						// Recorded before the grabbed and ChrPEDO exits, so it is updated even for
						// hits that get no reaction.
						BeingAttackPower = chr.Power;

						// Si te están agarrando no recibirás nada
						if (Grabbed)
								return;

						if (chr is ChrPEDO)
								return;

						// Lanzado
						if (attack.Is(att.LANZADO) && !Invencible)
						{
								IsInTransition = false;

								if (chr.DireccionX < 0)
										FaceRight = true;
								else
										FaceLeft = true;

								Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5);
								Impulse(chr.DireccionX * 2, -5, false);
								Invencible = true;

								Energy -= 10;
								ComboMonitor.GotHit(this);
								_lastHitTime = 2;
								Descongelar();
								this.PlaySound("Impacto");
								return;
						}

						// Lanzado por estalactita
						if (chr is ChrESTALACTITA && !Invencible)
						{
								IsInTransition = false;

								if (chr.DireccionX < 0)
										FaceRight = true;
								else
										FaceLeft = true;

								Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5);
								Impulse(chr.DireccionX, chr.DireccionY, false);
								Invencible = true;

								Energy -= 10;
								ComboMonitor.GotHit(this);
								Congelar(1F);
								_lastHitTime = 2;
								return;
						}

						// Si me agarran
						if (attack.Is(att.AGARRADA) && chr.YouGrabedMe(this, attack.Name))
						{
								Attacks.DeactivateAll();

								ZOrder = 0;
								IsInTransition = false;
								Floating = true;
								Transition(ids.GRABBED, ids.START, 5);

								return;
						}

						// Airborne state captured before any reaction changes it; several branches
						// depend on it.
						bool tenia = this.IsOnAir;

						// Si me dan duro tengo que ir a la secuencia correspondiente, si hay más puntazos me da igual, porque se va a ir igual a esa secuencia.
						if (!Invencible ||
								!attack.Is(_lastHitAttack))
						{
								_lastHitTime = 2;

								// Beam hits build up freeze in steps of 0.2, reaching full freeze
								// after five; any other attack thaws the enemy.
								if (attack.Is(att.BEAM))
										Congelar(0.2F);
								else
										Descongelar();

								if (!(chr is ChrBEAM) &&
										!(chr is ChrESTALACTITA) &&
										!(chr is ChrMOSTAZA))
								{
										TirarSangre(hGotHit.Name);
								}

								_lastHitAttack = attack.Name;

								// On the ground this attack falls through to the checks below, so
								// it only draws blood and turns the enemy toward the attacker.
								if (attack.Is(att.SOCOTROCO_AEREO))
								{
										if (tenia)
										{
												Invencible = true;
												// The Y impulse of 20 is opposite in sign to the -20
												// used for the upward launch of SOCOTROCO_ARRIBA.
												Impulse(-5, 20, true);
												IsInTransition = false;
												Transition(ids.GOLPEADO, ids.GOLPE_AEREO, 3);

												Energy -= 20;
												ComboMonitor.GotHit(this);
												return;
										}
								}

								// No return here, so the later attack checks still run after this
								// 30-point hit.
								if (attack.Is(att.CLAVADO_MORTAL))
								{
										Invencible = true;
										IsInTransition = false;
										Transition(ids.GOLPEADO2, ids.CLAVADO_MORTAL, 3);

										Energy -= 30;
										ComboMonitor.GotHit(this);
								}
								else if (tenia && attack.Is(att.ESTOCADA_AL_PISO))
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
								else
								{
										// On the ground the enemy turns toward the attacker:
										// FaceLeft when the attacker's X is smaller.
										if (!tenia)
												FaceLeft = chr.Position.X < Position.X;
								}


								if (attack.Is(att.GOLPE_DESLIZANTE))
								{
										IsInTransition = false;
										Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 5);
										Impulse(-23, -5, true);
										Invencible = true;

										Energy -= 10;
										ComboMonitor.GotHit(this);
								}

								// Leg, ankle and knee hitpoints give the PIERNAS reaction; any
								// other hitpoint gives the head reaction and is counted toward the
								// rapid-hit launch.
								if (attack.Is(att.SOCOTROCO_COMUN))
								{
										if (hGotHit.Is(idh.PIERNA_B) || hGotHit.Is(idh.PIERNA_F) || hGotHit.Is(idh.TOBILLO_B) || hGotHit.Is(idh.TOBILLO_F) || hGotHit.Is(idh.RODILLA_B) || hGotHit.Is(idh.RODILLA_F))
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
												CheckHitSeguido();
												Transition(ids.GOLPEADO, ids.CABEZA, 5);

												Energy -= 10;
												ComboMonitor.GotHit(this);
										}
								}

								if (attack.Is(att.PATADA))
								{
										IsInTransition = false;
										CheckHitSeguido();
										Transition(ids.GOLPEADO, ids.CADERA, 5);
										Impulse(-5, 0, true);
										Invencible = true;

										Energy -= 10;
										ComboMonitor.GotHit(this);

										return;
								}

								// An airborne beam hit only nudges the enemy and grants
								// invincibility; there is no animation change and no energy loss.
								if (tenia && attack.Is(att.BEAM))
								{
										Impulse(-2, -3, true);
										IsInTransition = false;
										Invencible = true;
								}
								else if (attack.Is(att.SOCOTROCO_DERECHO) ||
												attack.Is(att.BEAM) ||
												attack.Is(att.MOSTAZA))
								{
										// A head hit here plays a reaction but takes no energy.
										if (hGotHit.Is(idh.CABEZA))
										{
												Invencible = true;
												IsInTransition = false;
												CheckHitSeguido();
												Transition(ids.GOLPEADO, ids.CABEZA, 5);
										}
										// The hitpoint checks are independent ifs, so a hitpoint
										// that matched more than one would apply each reaction in
										// turn.
										if (hGotHit.Is(idh.CADERA) ||
												hGotHit.Is(idh.TORSO_2))
										{
												IsInTransition = false;
												CheckHitSeguido();
												Transition(ids.GOLPEADO, ids.CADERA, 5);
												Impulse(-10, 0, true);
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

										if (hGotHit.Is(idh.PIERNA_B) ||
												hGotHit.Is(idh.PIERNA_F) ||
												hGotHit.Is(idh.PIE_B) ||
												hGotHit.Is(idh.PIE_F) ||
												hGotHit.Is(idh.MUSLO_B) ||
												hGotHit.Is(idh.MUSLO_F))
										{
												IsInTransition = false;
												Transition(ids.GOLPEADO, ids.PIERNAS, 5);
												Invencible = true;

												Energy -= 10;
												ComboMonitor.GotHit(this);
										}
								}

								// Upward launch for 15 energy; GOLPEADO's LANZADO_ARRIBA frames
								// then switch to CALLENDO once vertical speed is no longer
								// negative.
								if (attack.Is(att.SOCOTROCO_ARRIBA))
								{
										IsInTransition = false;
										Transition(ids.GOLPEADO, ids.LANZADO_ARRIBA, 3);
										Impulse(-5, -20, true);
										Invencible = true;

										Energy -= 15;
										ComboMonitor.GotHit(this);

										return;
								}
						}
				}

				/// <summary>
				/// Red and green tints drop to 1 minus the level, leaving blue. Motion speed is
				/// 1.001 minus the level, so 0.2 gives 0.801 and a full freeze gives 0.001 rather
				/// than 0. Each call also deactivates all attacks.
				/// </summary>
				public void Congelar(float grado)
				{
						_congelamiento += grado;

						if (_congelamiento > 1)
								_congelamiento = 1;

						TintGreen = 1F - _congelamiento;
						TintRed = 1F - _congelamiento;
						PlayerMotionSpeed = 1.001 - _congelamiento;

						Attacks.DeactivateAll();

						// With a level of 0 the speed would be 1.001, so this caps it at 1.
						if (PlayerMotionSpeed > 1)
								PlayerMotionSpeed = 1;
				}

				/// <summary>
				/// Resets the freeze level, the tint and the motion speed together.
				/// </summary>
				public void Descongelar()
				{
						_congelamiento = 0F;
						TintGreen = 1;
						TintRed = 1;
						PlayerMotionSpeed = 1;
				}

				/// <summary>
				/// A landed horn hit sets _rep to -1, so the next START of ATAQUECUERNOS sees _rep
				/// &lt;= 0 and returns to idle.
				/// </summary>
				public void OnHitSomeone2(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
				{
						if (attack.Name == att.CUERNOS)
						{
								_rep = -1;
						}
				}

				public void Update2(GameTime gameTime)
				{
						// Keeps X at least 400 inside both map flags. With TOPLEFT at 100 and
						// BOTTOMRIGHT at 2000, X is held between 500 and 1600.
						if (Position.X < (Mapa.Flag(ids.TOPLEFT).PositionX + 400))
						{
								PositionX = Mapa.Flag(ids.TOPLEFT).PositionX + 400;
						}
						if (Position.X > (Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400))
						{
								PositionX = Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400;
						}



						// The stun only starts from idle or attack animations and not while dying.
						// It thaws the enemy, sets four extra loops and returns, skipping the
						// timer and death checks for this frame.
						if (Energy <= 20 && !_haSidoAtontado)
						{
								if (NombreSecuenciaActual == ids.QUIETO ||
										NombreSecuenciaActual == ids.ATACANDO ||
										NombreSecuenciaActual == ids.CAMINANDO_ATACANDO)
								{
										if (!StartDie)
										{
												Descongelar();

												_atontado = 4;
												Transition(ids.ATONTADO, ids.START, 3);
												return;
										}
								}
						}

						// The test comes before the decrement, so invincibility ends on the first
						// update after the timer drops below 0, about 2 seconds after a hit.
						if (_lastHitTime < 0 && !StartDie)
								Invencible = false;

						_lastHitTime -= gameTime.ElapsedGameTime.TotalSeconds;

						// Restores normal speed while dying, so a frozen enemy's death animation
						// plays at full speed.
						if (StartDie || Energy <= 0)
								PlayerMotionSpeed = 1;

						// Setting StartDie makes this fire once; it also blocks the stun and timer
						// paths above.
						if (Energy == 0 && this.StartDie == false)
						{
								IsInTransition = false;
								Transition(ids.MORIR, ids.START, 10);
								Invencible = true;
								this.StartDie = true;
						}
				}

				/// <summary>
				/// Called when the grabber finishes with the enemy. AGARRADA throws it with the
				/// LANZADO attack active; CLAVADO plays the pinned reaction and takes 10 energy.
				/// </summary>
				public override void YouAreReleased(string message)
				{
						// Se ha terminado la segunda parte de actuación del enemigo agarrado
						if (Compare(message, "AGARRADA"))
						{
								AngleOffset = 0;
								floating = false;
								Impulse(-15, -5, true);
								GotoAnim(ids.GOLPEADO, ids.LANZADO_ARRIBA);
								Attacks.Activate(att.LANZADO);
						}
						if (Compare(message, "CLAVADO"))
						{
								AngleOffset = 0;
								floating = false;
								GotoAnim(ids.GOLPEADO2, ids.CLAVADO_MORTAL);
								ComboMonitor.GotHit(this);
								Energy -= 10;
						}
				}

				/// <summary>
				/// Measures the gap to the previous counted hit, not to the first. Hits at 10.0,
				/// 10.6 and 11.2 seconds give counts 0, 1 and 2, and the third launches the enemy
				/// upward and resets the count.
				/// </summary>
				private void CheckHitSeguido()
				{
						TimeSpan ahora = _gameTime.TotalGameTime;

						if (ahora.TotalSeconds - _lastHit <= 1)
						{
								_hitSeguido++;

								// Si me llegan 2 muy rápido saldré volando
								if (_hitSeguido >= 2)
								{
										this.Transition(ids.GOLPEADO, ids.LANZADO_ARRIBA, 5);
										Impulse(-10, -5, true);
										_hitSeguido = 0;
										_atontado = 10;
								}
						}
						else
						{
								_hitSeguido = 0;
						}

						// Updated on every call, so each hit starts a new one-second window.
						_lastHit = _gameTime.TotalGameTime.TotalSeconds;
				}

				/// <summary>
				/// Spawns a blood character at the given hitpoint, starting at its GRANDE sequence
				/// frame 0; the creation can return null.
				/// </summary>
				private void TirarSangre(idh hitPointName)
				{
						Character sangre = CrearCharacterAtHitpoint(ids.SANGRE, hitPointName);
						if (sangre != null)
						{
								sangre.NombreSecuenciaActual = ids.GRANDE;
								sangre.SecuenciaPlayer.CurrentFrameNumber = 0;
						}
				}

				/// <summary>
				/// Spawns a body part at CINTURA with a random upward speed between -30 and -15 and
				/// a sideways speed between -10 and 10.
				/// </summary>
				private void TirarCuerpo()
				{
						Character cuerpo = CrearCharacterAtHitpoint(ids.PARTECUERPO, idh.CINTURA);
						if (cuerpo != null)
						{
								cuerpo.NombreSecuenciaActual = ids.CORNUDO_CUERPO;
								cuerpo.SecuenciaPlayer.CurrentFrameNumber = 0;
								cuerpo.DireccionY = Rnd.GetInt(-30, -15);
								cuerpo.DireccionX = Rnd.GetInt(-10, 10);
						}
				}

				/// <summary>
				/// Keyboard keys, animation event handlers and the class name are set here; the
				/// physics values are then set again by Inicializaciones2.
				/// </summary>
				public ChrCORNUDO(Game1 game, XNAMap mapa, Character parentCharacter)
						: base(game, ids.CORNUDO, "Imagenes\\", "Caracteres\\CORNUDO.jpchar", ids.GOLPEADO, true, parentCharacter)
				{
						this.Mapa = mapa;

						// Keyboard Assignment
						this.KeyboardAssignation.Up = Keys.Up;
						this.KeyboardAssignation.Down = Keys.Down;
						this.KeyboardAssignation.Left = Keys.Left;
						this.KeyboardAssignation.Right = Keys.Right;
						this.KeyboardAssignation.Atack = Keys.W;
						this.KeyboardAssignation.Jump = Keys.Q;
						this.KeyboardAssignation.Secondary = Keys.E;

						this.SecuenciaPlayer.CurrentSecHasChanged += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_CurrentSecHasChanged);
						this.SecuenciaPlayer.FrameReached += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_FrameReached);

						this.m_className = ids.CORNUDO;

						CharFileFacingLeft = false;
						Floating = false;

						Gravity = 0.5F;
						WalkAcceleration = 1;
						WalkMaxSpeed = 5;
						Friction = 0.6F;
						RunAcceleration = 0.6F;
						RunMaxSpeed = 10;

						this.CharacterScale = 1f;
						this.Zoom = 0F;
						Inicializaciones2();

						// No horn charges are pending at start.
						_rep = 0;
				}

				/// <summary>
				/// Runs logic tied to specific labels and keyframes of each animation: it activates
				/// attacks, clears invincibility, loops or ends sequences, and calls Kill.
				/// </summary>
				void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
				{
						if (AnimationName == ids.QUIETO)
						{
								if (FrameReached == ids.START)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 1)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 2)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 3)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 4)
								{
										Invencible = false;
								}
						}
						if (AnimationName == ids.CAMINANDO)
						{
						}
						if (AnimationName == ids.CAMINANDO_ATACANDO)
						{
								if (FrameReached == ids.START)
								{
										Invencible = false;
										Attacks.Activate(att.NORMAL);
								}
								if (KeyFrameNumber == 4)
								{
										Invencible = false;
										Attacks.Activate(att.NORMAL);
								}
						}
						if (AnimationName == ids.ATACANDO)
						{
								if (FrameReached == ids.GARRASDOBLE)
								{
										Invencible = false;
										Attacks.Activate(att.NORMAL);
								}
								if (KeyFrameNumber == 7)
								{
										this.Transition(ids.QUIETO, ids.START, 5);
								}
						}
						// GOLPEADO holds several reaction segments, and each ends at a keyframe
						// that returns to idle or jumps to CALLO. Stop and Play hold a frame until
						// vertical speed changes sign.
						if (AnimationName == ids.GOLPEADO)
						{
								if (KeyFrameNumber == 1)
								{
										this.Transition(ids.QUIETO, ids.START, 5);
								}
								if (KeyFrameNumber == 3)
								{
										this.Transition(ids.QUIETO, ids.START, 5);
								}
								if (KeyFrameNumber == 5)
								{
										this.Transition(ids.QUIETO, ids.START, 5);
								}
								if (FrameReached == ids.LANZADO_ARRIBA)
								{
										if (DireccionY >= 0)
												this.Transition(ids.CALLENDO, 5);
										PlaySound("MonsterHit");
								}
								if (FrameReached == ids.LANZADO_ARRIBA_1)
								{
										this.Transition(ids.LANZADO_ARRIBA, 3);
								}
								// The falling frame holds while DireccionY is positive and plays
								// on once the enemy stops descending.
								if (FrameReached == ids.CALLENDO)
								{
										Invencible = false;

										if (DireccionY > 0)
												Stop();
										else
												Play();
								}
								if (FrameReached == ids.CALLO)
								{
										Invencible = false;
										Attacks.DeactivateAll();
								}
								if (KeyFrameNumber == 12)
								{
										this.Transition(ids.QUIETO, ids.START, 10);
								}
								if (FrameReached == ids.GOLPE_AEREO)
								{
										if (DireccionY > 0)
												Stop();
										else
												Play();
								}
								if (KeyFrameNumber == 14)
								{
										this.GotoFrameLabel(ids.CALLO);
								}
								if (FrameReached == ids.GOLPE_DESLIZANTE)
								{
										if (DireccionY > 0)
												Stop();
										else
												Play();
								}
								if (KeyFrameNumber == 16)
								{
										if (DireccionY < 0)
												Stop();
										else
												Play();
								}
								if (KeyFrameNumber == 17)
								{
										this.GotoFrameLabel(ids.CALLO);
								}
								if (FrameReached == ids.PIERNAS)
								{
										if (DireccionY < 0)
												Stop();
										else
												Play();
								}
								if (KeyFrameNumber == 21)
								{
										this.Transition(ids.QUIETO, ids.START, 3);
								}
						}
						if (AnimationName == ids.GOLPEADO2)
						{
								// Trace of the split: _rep starts at 0 here, and at keyframe 2 it
								// becomes 1 and 2 (both jump back to REP), then 3 drops the enemy
								// with blood. Keyframe 3 plays the sound and keyframe 5 calls
								// Kill.
								if (FrameReached == ids.PARTIDA_AL_MEDIO)
								{
										_rep = 0;

										Floating = true;
										DireccionX = 0;
										DireccionY = 0;
										PlaySound("MonsterDie");
								}
								if (KeyFrameNumber == 2)
								{
										// Rep
										_rep++;
										if (_rep < 3)
												GotoFrameLabel(ids.REP);
										else
										{
												Floating = false;
												TirarSangre(idh.CINTURA);
												TirarSangre(idh.PECHO);
												return;
										}
								}
								if (KeyFrameNumber == 3)
								{
										PlaySound("Partida");
								}
								if (KeyFrameNumber == 5)
								{
										Kill();
								}
								if (FrameReached == ids.CLAVADO_MORTAL)
								{
										_rep = 0;
								}
								// _rep counts passes of keyframe 9 since the CLAVADO_MORTAL label:
								// values 1 to 4 go to REP2, and 5 goes to LEVANTARSE.
								if (KeyFrameNumber == 9)
								{
										_rep++;
										if (_rep < 5)
												Transition(ids.REP2, 5);
										else
												Transition(ids.GOLPEADO, ids.LEVANTARSE, 5);
								}
						}
						if (AnimationName == ids.SALTO)
						{
								if (FrameReached == ids.START)
								{
										Invencible = false;
								}
								// The jump impulse SetJump(30) is applied at the SALTO label, not
								// at START.
								if (FrameReached == ids.SALTO)
								{
										Invencible = false;
										SetJump(30);
										Walk();
								}
								if (FrameReached == ids.SUBIENDO)
								{
										Walk();
								}
								if (KeyFrameNumber == 3)
								{
										if (DireccionY < 0)
										{
												this.Transition(ids.SUBIENDO, 5);
										}
										Walk();
								}
								if (FrameReached == ids.CALLENDO)
								{
										if (DireccionY > 0)
												Stop();
										else
												Play();
										Walk();
								}
								if (FrameReached == ids.CALLO)
								{
										this.Transition(ids.QUIETO, ids.START, 10);
								}
						}
						if (AnimationName == ids.MORIR)
						{
								if (FrameReached == ids.START)
								{
										if (DireccionY < 0)
												Stop();
										else
										{
												Play();
												PlaySound("MonsterDie");
										}
								}
								if (KeyFrameNumber == 1)
								{
										if (DireccionY > 0)
												Stop();
										else
												Play();
								}
								// MORIR ends by removing the character.
								if (KeyFrameNumber == 3)
								{
										Kill();
								}
						}
						if (AnimationName == ids.ATAQUECUERNOS)
						{
								// Each START uses up one charge. After AtaqueCuernos(3), _rep goes
								// 3 to 2, 2 to 1 and 1 to 0, and the fourth START returns to idle,
								// leaving _rep at -1.
								if (FrameReached == ids.START)
								{
										Invencible = false;
										Attacks.Activate(att.CUERNOS);

										if (_rep <= 0)
												this.Transition(ids.QUIETO, ids.START, 5);

										_rep--;
								}
								if (KeyFrameNumber == 1)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 2)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 3)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 4)
								{
										Invencible = false;
								}
						}
						if (AnimationName == ids.GRABBED)
						{
						}
						// While ATONTADO plays, UNIQUE_KILL can finish the enemy. Keyframe 4 jumps
						// back to START while _atontado is above 0, so the 4 set by Update2 gives
						// four extra loops before idle.
						if (AnimationName == ids.ATONTADO)
						{
								if (FrameReached == ids.START)
								{
										Invencible = false;
										_haSidoAtontado = true;
								}
								if (KeyFrameNumber == 1)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 2)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 3)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 4)
								{
										Invencible = false;
										if (_atontado > 0)
										{
												GotoFrameLabel(ids.START);
												_atontado--;
										}
										else
										{
												this.Transition(ids.QUIETO, ids.START, 3);
										}
								}
						}
						if (AnimationName == ids.MUERTE2)
						{
								if (FrameReached == ids.START)
								{
										Invencible = false;
								}
								// Throws the body part early in MUERTE2; Kill at keyframe 5
								// removes the enemy.
								if (KeyFrameNumber == 1)
								{
										Invencible = false;
										TirarCuerpo();
								}
								if (KeyFrameNumber == 2)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 3)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 4)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 5)
								{
										Invencible = false;
										Kill();
								}
						}
				}

				void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
				{
				}

				/// <summary>
				/// Delegates all hit handling to GotHit2.
				/// </summary>
				public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
				{
						GotHit2(chr, hHitYou, hGotHit, attack, direction);
				}

				public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
				{
						OnHitSomeone2(chr, hYouHit, hYours, attack);
				}

				/// <summary>
				/// Update2 runs after the input-driven transitions, so its clamping, stun and death
				/// checks see this frame's animation choice.
				/// </summary>
				public override void Update(GameTime gameTime)
				{
						base.Update(gameTime);

						this.EjecuteInEachFrame(this.SecuenciaPlayer.NombreDeSecActual, this.SecuenciaPlayer.CurrentFrameLabel, this.SecuenciaPlayer.CurrentKeyFrameNumber);

						Update2(gameTime);
				}

				/// <summary>
				/// Runs every update on the current animation, label and keyframe, unlike the
				/// FrameReached handler. The Key flags it reads come from the keyboard assignment
				/// or the AI.
				/// </summary>
				void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
				{
						if (AnimationName == ids.QUIETO)
						{
								if (FrameReached == ids.START)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 1)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 2)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 3)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 4)
								{
										Invencible = false;
								}

								// In idle, jump comes first, then walking right or left, each
								// returning. Attack and secondary do not return, so both can fire
								// in one frame, and the horn charge is requested last.
								if (KeyJump)
								{
										this.Transition(ids.SALTO, ids.START, 5);
										return;
								}

								if (this.KeyRight && !this.KeyLeft)
								{
										this.FaceRight = true;
										this.Transition(ids.CAMINANDO, ids.START, 3);
										return;
								}
								if (this.KeyLeft && !this.KeyRight)
								{
										this.FaceLeft = true;
										this.Transition(ids.CAMINANDO, ids.START, 3);
										return;
								}
								if (this.KeyAttack)
								{
										this.Transition(ids.ATACANDO, ids.GARRASDOBLE, 5);
								}
								if (this.KeySecondary)
								{
										this.AtaqueCuernos(3);
								}
						}
						if (AnimationName == ids.CAMINANDO)
						{
								if (KeyJump)
								{
										this.Transition(ids.SALTO, ids.START, 5);
										return;
								}
								if (this.KeyAttack)
								{
										// Switches to walking attack at the current frame number
										// plus 5.
										this.Transition(ids.CAMINANDO_ATACANDO, this.FrameNumber + 5, 5);
								}
								// Walking stops when the key for the facing direction is released.
								if ((this.FaceLeft && !this.KeyLeft) ||
										(this.FaceRight && !this.KeyRight))
								{
										this.Transition(ids.QUIETO, ids.START, 3);
								}
								this.Walk();
						}
						if (AnimationName == ids.CAMINANDO_ATACANDO)
						{
								if (FrameReached == ids.START)
								{
										Invencible = false;
								}
								if ((this.FaceLeft && !this.KeyLeft) ||
										(this.FaceRight && !this.KeyRight))
								{
										this.Transition(ids.QUIETO, ids.START, 3);
								}
								this.Walk();
						}
						if (AnimationName == ids.ATACANDO)
						{
								if (FrameReached == ids.GARRASDOBLE)
								{
										Invencible = false;
								}
						}
						if (AnimationName == ids.GOLPEADO)
						{
								if (FrameReached == ids.CALLO)
								{
										Invencible = false;
								}
						}
						if (AnimationName == ids.GOLPEADO2)
						{
						}
						if (AnimationName == ids.SALTO)
						{
								if (FrameReached == ids.START)
								{
										Invencible = false;
								}
								if (FrameReached == ids.SALTO)
								{
										Invencible = false;
										this.Walk();
								}
								if (FrameReached == ids.SUBIENDO)
								{
										this.Walk();
								}
								if (KeyFrameNumber == 3)
								{
										this.Walk();
								}
								if (FrameReached == ids.CALLENDO)
								{
										this.Walk();
								}
						}
						if (AnimationName == ids.MORIR)
						{
						}
						// The horn charge drives forward with Walk(1, 15) on each of these frames,
						// so the enemy moves while CUERNOS is active.
						if (AnimationName == ids.ATAQUECUERNOS)
						{
								if (FrameReached == ids.START)
								{
										this.Walk(1, 15);
								}
								if (KeyFrameNumber == 1)
								{
										this.Walk(1, 15);
								}
								if (KeyFrameNumber == 2)
								{
										this.Walk(1, 15);
								}
								if (KeyFrameNumber == 3)
								{
										this.Walk(1, 15);
								}
								if (KeyFrameNumber == 4)
								{
										this.Walk(1, 15);
								}
						}
						// Keeps every attack off for the whole grab.
						if (AnimationName == ids.GRABBED)
						{
								Attacks.DeactivateAll();
						}
						if (AnimationName == ids.ATONTADO)
						{
								if (FrameReached == ids.START)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 1)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 2)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 3)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 4)
								{
										Invencible = false;
								}
						}
						if (AnimationName == ids.MUERTE2)
						{
								if (FrameReached == ids.START)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 1)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 2)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 3)
								{
										Invencible = false;
								}
								if (KeyFrameNumber == 4)
								{
										Invencible = false;
								}
								// Kill is called here as well as in the FrameReached handler for
								// the same keyframe.
								if (KeyFrameNumber == 5)
								{
										Invencible = false;
										Kill();
								}
						}
				}

				/// <summary>
				/// Stores the number of charges, which each START of ATAQUECUERNOS uses up.
				/// </summary>
				void AtaqueCuernos(int rep)
				{
						_rep = rep;
						this.Transition(ids.ATAQUECUERNOS, ids.START, 5);
				}
		}
}
