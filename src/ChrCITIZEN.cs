/*
 * Defines a team-2 character with 100 energy, three attacks and an AICitizen whose PatrolFlags are
 * FLAG1 and FLAG2. Each Update runs the base update, then EjecuteInEachFrame, which turns the Key
 * flags into animation transitions, then Update2, which keeps X inside the map flags, starts
 * ATONTADO at low energy, expires invincibility and starts death. Incoming hits pass through
 * GotHit into GotHit2, which picks a reaction from the attack type and the struck hit point,
 * lowering Energy and setting Invencible and _lastHitTime. The sequence player's FrameReached
 * event then drives each animation's loops, attack windows, recovery and final Kill. Congelar and
 * Descongelar share _congelamiento, which Update2 reapplies to PlayerMotionSpeed every frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;

using XnaAnimationCreator;

namespace XnaAnimationCreator
{
    public class ChrCITIZEN : Character
    {

        /// <summary>
        /// Counts hits that CheckHitSeguido sees within one second of the previous one; reaching 2
        /// launches the character and resets the count to 0.
        /// </summary>
        private int _hitSeguido;
        /// <summary>
        /// Total game seconds at the last CheckHitSeguido call, compared with the current time to
        /// detect consecutive hits.
        /// </summary>
        private double _lastHit;
        /// <summary>
        /// Remaining ATONTADO loops. Each pass of keyframe 4 in that animation takes one off, and
        /// at zero the character returns to QUIETO. Update2 sets it to 4 on low energy, and
        /// CheckHitSeguido sets it to 10 on a double hit.
        /// </summary>
        private int _atontado;
        private att _lastHitAttack;
        /// <summary>
        /// Accumulated slowdown in the range 0 to 1, raised by Congelar and cleared by Descongelar;
        /// Update2 turns it into PlayerMotionSpeed each frame.
        /// </summary>
        private float _congelamiento;
        /// <summary>
        /// Seconds left before Update2 may clear Invencible: hits set it to 2, and Update2
        /// subtracts the elapsed game time every frame.
        /// </summary>
        private double _lastHitTime;
        /// <summary>
        /// ID of the last attack handled, compared on entry to GotHit2 so the same AttackID takes
        /// effect once.
        /// </summary>
        private int _lastAttackID;
        /// <summary>
        /// Set when ATONTADO starts and cleared by every hit that gets past GotHit2's MORIR2 check,
        /// so Update2's low-energy trigger fires at most once between hits.
        /// </summary>
        private bool _haSidoAtontado;

        /// <summary>
        /// Counts the death in ComboMonitor and, when Rnd.GetInt(1, 3) returns 1, spawns a BONUS
        /// character at the TORSO_1 hit point.
        /// </summary>
        public override void OnDie()
        {
            ComboMonitor.Muertos++;
            if (Rnd.GetInt(1, 3) == 1)
            {
                CrearCharacterAtHitpoint(ids.BONUS, idh.TORSO_1);
            }
        }

        /// <summary>
        /// Restores physics, team and energy defaults. The limit map, attacks and AI are built only
        /// while LimitMap is empty, so Reset can call this again without adding duplicates.
        /// </summary>
        private void Inicializar()
        {
            Invencible = false;
            KeepCount = true; // para eliminarse del juego a pesar de que los enemigos no se eliminan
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
            Team = 2;
            Invencible = false;
            Energy = 100;
            AiActive = true;
            StartDie = false;

            // Clears any slowdown and tint left from a previous life.
            Descongelar();

            if (LimitMap.Count == 0)
            {
                LimitMap.Add(idl.PIE_ADELANTE);
                LimitMap.Add(idl.PIE_ATRAS);
                LimitMap.Add(idl.PIERNA_F);
                LimitMap.Add(idl.PIERNA_B);
                LimitMap.Add(idl.PECHO);
                LimitMap.Add(idl.CADERA);
                LimitMap.Add(idl.BRAZO_FRENTE);
                LimitMap.Add(idl.BRAZO_ATRAS);
                LimitMap.Add(idl.ANTEBRAZO_FRENTE);
                LimitMap.Add(idl.ANTEBRAZO_ATRAS);
                LimitMap.Add(idl.CABEZA);
                LimitMap.Add(idl.MUSLO_FRENTE);
                LimitMap.Add(idl.MUSLO_ATRAS);

                // NORMAL uses both hands. LANZADO covers the hands, both torso points and the
                // front foot. CITIZEN_PATADA covers legs, ankles and feet. The last two set
                // HitAll.
                AttackInfoClass attUno = CrearAttack(att.NORMAL);
                attUno.AddHitpoint(idh.MANO_F);
                attUno.AddHitpoint(idh.MANO_B);
                this.Attacks.Add(attUno);

                attUno = CrearAttack(att.LANZADO);
                attUno.AddHitpoint(idh.MANO_F);
                attUno.AddHitpoint(idh.MANO_B);
                attUno.AddHitpoint(idh.TORSO_1);
                attUno.AddHitpoint(idh.TORSO_2);
                attUno.AddHitpoint(idh.PIE_F);
                attUno.HitAll = true;
                this.Attacks.Add(attUno);

                attUno = CrearAttack(att.CITIZEN_PATADA);
                attUno.AddHitpoint(idh.PIERNA_B);
                attUno.AddHitpoint(idh.PIERNA_F);
                attUno.AddHitpoint(idh.TOBILLO_B);
                attUno.AddHitpoint(idh.TOBILLO_F);
                attUno.AddHitpoint(idh.PIE_F);
                attUno.AddHitpoint(idh.PIE_B);
                attUno.HitAll = true;
                this.Attacks.Add(attUno);

                // The AICitizen Character setter reads this character's Mapa and builds an
                // AIHelper, which is why the constructor assigns Mapa before calling Inicializar.
                AICitizen ai = new AICitizen();
                ai.Character = this;
                
                ai.PatrolFlags.Add(ids.FLAG1);
                ai.PatrolFlags.Add(ids.FLAG2);

                this.AI = ai;

            
            }
            
            // Energy and the idle animation are reset on every call, whether or not the one-time
            // setup above ran.
            this.Energy = 100;
            GotoAnim(ids.QUIETO, ids.START);
        }

        /// <summary>
        /// Base reset runs first, then Inicializar restores defaults, and only then are the ZOrder
        /// and the ATONTADO counters set, so Inicializar cannot overwrite them.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            Inicializar();
            this.ZOrder = 0.45; // para que pinte detras del teled
            _haSidoAtontado = false;
            _atontado = 0;
        }


        /// <summary>
        /// Chooses a hit reaction. Guards run in this order: ignore during MORIR2, drop a repeated
        /// AttackID, handle UNIQUE_KILL, start MORIR at zero energy, ignore while grabbed, and
        /// ignore ChrPEDO attackers. LANZADO, ChrESTALACTITA and AGARRADA then get fixed reactions.
        /// Any other attack goes through the vulnerable branch, which is keyed on attack type and
        /// the struck hit point.
        /// </summary>
        private void GotHit2(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {
            if (this.NombreSecuenciaActual == ids.MORIR2)
            {
                return;
            }

            // Any hit that gets this far re-arms the low-energy ATONTADO trigger in Update2.
            _haSidoAtontado = false;

            // Dropping a repeated AttackID keeps a single attack from taking energy more than
            // once.
            if (attack.AttackID == this._lastAttackID)
            {
                return;
            }
            _lastAttackID = attack.AttackID;

            // UNIQUE_KILL has an effect only during ATONTADO, where it starts MORIR2, sets
            // StartDie and adds 100 to the score; in every case it returns before any damage code.
            if (attack.Is(att.UNIQUE_KILL))
            {
                if (NombreSecuenciaActual == ids.ATONTADO)
                {
                    Transition(ids.MORIR2, ids.START, 3);
                    StartDie = true;
                    ComboMonitor.Score += 100;
                }
                return;
            }
            this.BeingAttackPower = chr.Power;

            // With no energy left, a further hit only starts MORIR if no transition and no death
            // animation is already running.
            if (Energy == 0 )
            {
                if (!IsInTransition && NombreSecuenciaActual != ids.MORIR && NombreSecuenciaActual != ids.MORIR2)
                {

                    Transition(ids.MORIR, ids.START, 10);
                }

                return;
            }
            if (this.Grabbed)
            {
                return;
            }

            if (chr is ChrPEDO)
            {
                return;
            }

            // Thrown hits turn the character toward the attacker's origin (a leftward-moving
            // attacker, DireccionX < 0, means facing right), slide it, take 10 energy, clear the
            // slowdown and block Update2 from clearing Invencible for 2 seconds.
            if (attack.Is(att.LANZADO) && !this.Invencible)
            {
                IsInTransition = false;
                if (chr.DireccionX < 0)
                {
                    this.FaceRight = true;
                }
                else
                {
                    this.FaceLeft = true;
                }
                Transition(ids.GOLPEADO2, ids.GOLPE_DESLIZANTE, 5);
                // The push is twice the attacker's X direction with a fixed -5 on Y; for example,
                // DireccionX -3 gives Impulse(-6, -5).
                Impulse(chr.DireccionX * 2 , -5 , false);
                this.Invencible = true;
                this.Energy -= 10;
                ComboMonitor.GotHit(this);
                _lastHitTime = 2;
                Descongelar();
                SonidoGolpeado();
            }
            else if (chr is ChrESTALACTITA && !this.Invencible)
            {
                // Same reaction for a ChrESTALACTITA attacker, except that the push copies the
                // attacker's own direction and Congelar(1) applies the full slowdown instead of
                // clearing it.
                IsInTransition = false;
                if (chr.DireccionX < 0)
                {
                    this.FaceRight = true;
                }
                else
                {
                    this.FaceLeft = true;
                }
                Transition(ids.GOLPEADO2, ids.GOLPE_DESLIZANTE, 5);
                Impulse(chr.DireccionX, chr.DireccionY, false);
                this.Invencible = true;
                this.Energy -= 10;
                ComboMonitor.GotHit(this);
                Congelar(1);
                _lastHitTime = 2;
                SonidoGolpeado();
            }
            else if (attack.Is(att.AGARRADA) && chr.YouGrabedMe(this, attack.Name))
            {
                // A grab takes effect only when the attacker's YouGrabedMe accepts it. The
                // character then floats in GRABBED until YouAreReleased moves it on.
                IsInTransition = false;
                this.Floating = true;
                Transition(ids.GRABBED, ids.START, 5);
            }
            else if (this._atontado > 0 && attack.Is(att.SOCOTROCO_DERECHO) && this.AnimationName == ids.ATONTADO)
            {
                // During ATONTADO with loops left, SOCOTROCO_DERECHO does no damage and only sends
                // an estoyatontado message back to the attacker.
                chr.SendMessage(this, "estoyatontado", 0, "");
            }
            else
            {
                // Air state is read once, before any reaction below moves the character.
                bool enAire = IsOnAir;

                if ( attack.Is(att.ESTOCADA_AL_PISO))
                {
                }

                // All remaining damage requires the character to be vulnerable. Each reaction sets
                // Invencible, which Update2 clears after _lastHitTime runs out or a frame handler
                // clears at a recovery frame.
                if (!this.Invencible)
                {
                    this._lastAttackID = attack.AttackID;
                    _lastHitTime = 2;

                    // BEAM adds 0.2 slowdown per hit, so five BEAM hits reach the cap of 1; any
                    // other attack here clears the slowdown.
                    if (attack.Is(att.BEAM))
                    {
                        Congelar(0.2f);
                    }
                    else
                    {
                        Descongelar();
                    }

                    // Blood spawns at the struck hit point unless the attacker is a ChrBEAM,
                    // ChrESTALACTITA or ChrMOSTAZA.
                    if (!(chr is ChrBEAM || chr is ChrESTALACTITA || chr is ChrMOSTAZA))
                    {
                        TirarSangre(hGotHit.Name);
                    }

                    _lastHitAttack = attack.Name;
                    // These three cases exclude each other. SOCOTROCO_AEREO in the air returns at
                    // once, while CLAVADO_MORTAL and ESTOCADA_AL_PISO continue to the type checks
                    // below.
                    if (attack.Is(att.SOCOTROCO_AEREO) && enAire)
                    {
                        this.Invencible = true;
                        Impulse(-5, 20, true);
                        IsInTransition = false;
                        Transition(ids.GOLPEADO, ids.GOLPEADO_EN_AIRE, 3);
                        this.Energy -= 20;
                        ComboMonitor.GotHit(this);
                        SonidoGolpeado();
                        return;
                    }
                    else if (attack.Is(att.CLAVADO_MORTAL))
                    {
                        this.Invencible = true;
                        IsInTransition = false;
                        Transition(ids.GOLPEADO, ids.CLAVADO_MORTAL, 3);
                        this.Energy -= 30;
                        ComboMonitor.GotHit(this);
                        SonidoGolpeado();
                        PlaySound("PleaseNoScreem");                                              
                    }
                    else if (attack.Is(att.ESTOCADA_AL_PISO) && enAire)
                    {
                        // ESTOCADA_AL_PISO in the air pins the character, floating with zero
                        // velocity. StartDie also stops Update2 from ever clearing Invencible.
                        this.Invencible = true;
                        IsInTransition = false;
                        Transition(ids.GOLPEADO, ids.ESTOCADA_AL_PISO, 5);
                        this.Floating = true;
                        this.DireccionX = 0;
                        this.DireccionY = 0;
                        this.Energy -= 10;
                        this.StartDie = true;
                        ComboMonitor.GotHit(this);               
                    }
                    else
                    {
                        // On the ground the character turns toward the attacker, setting FaceLeft
                        // when the attacker's X is smaller.
                        if (enAire == false)
                        {
                            this.FaceLeft = chr.Position.X < this.Position.X;
                        }

                    }


                    // From here the checks are independent ifs. An attack that matches more than
                    // one att check gets each matching reaction and each energy deduction, and
                    // only PATADA returns early.
                    if (attack.Is(att.GOLPE_DESLIZANTE))
                    {
                        IsInTransition = false;
                        Transition(ids.GOLPEADO2, ids.GOLPE_DESLIZANTE, 5);
                        Impulse(-23, -5, true);
                        this.Invencible = true;
                        this.Energy -= 10;
                        ComboMonitor.GotHit(this);
                    }
                    // SOCOTROCO_COMUN picks the PIERNAS reaction for any leg, ankle or knee point,
                    // and DESDE_ARRIBA with the consecutive-hit check for every other point.
                    if (attack.Is(att.SOCOTROCO_COMUN))
                    {
                        if (hGotHit.Is(idh.PIERNA_B) || hGotHit.Is(idh.PIERNA_F) || hGotHit.Is(idh.TOBILLO_B) || hGotHit.Is(idh.TOBILLO_F) || hGotHit.Is(idh.RODILLA_B) || hGotHit.Is(idh.RODILLA_F))
                        {
                            IsInTransition = false;
                            Transition(ids.GOLPEADO, ids.PIERNAS, 5);                            
                            this.Invencible = true;
                            this.Energy -= 10;
                            ComboMonitor.GotHit(this);
                        }
                        else
                        {
                            this.Invencible = true;
                            IsInTransition = false;
                            CheckHitSeguido();
                            Transition(ids.GOLPEADO, ids.DESDE_ARRIBA, 5);
                            this.Energy -= 10;
                            ComboMonitor.GotHit(this);
                        }
                    }
                    if (attack.Is(att.PATADA))
                    {
                        IsInTransition = false;
                        CheckHitSeguido();
                        Transition(ids.GOLPEADO, ids.CADERA, 5);                            
                        Impulse(-5, 0, true);
                        this.Invencible = true;
                        this.Energy -= 10;
                        ComboMonitor.GotHit(this);
                        return;
                    }
                    // BEAM in the air costs only 1 energy and pushes back and up into POR_CAER; on
                    // the ground, BEAM goes through the hit-point branch below.
                    if (enAire && attack.Is(att.BEAM))
                    {
                        Impulse(-2, -3, true);
                        IsInTransition = false;
                        this.Invencible = true;
                        this.Energy -= 1;
                        ComboMonitor.GotHit(this);
                        Transition(ids.GOLPEADO, ids.POR_CAER, 3);
                    }
                    else if (attack.Is(att.SOCOTROCO_DERECHO) || attack.Is(att.BEAM)  || attack.Is(att.MOSTAZA) )
                    {
                        // SOCOTROCO_DERECHO, BEAM and MOSTAZA react by hit point. A head hit
                        // changes the animation but takes no energy.
                        if (hGotHit.Is(idh.CABEZA))
                        {
                            this.Invencible = true;
                            IsInTransition = false;
                            CheckHitSeguido();
                            Transition(ids.GOLPEADO, ids.CABEZA, 5);                            
                        }
                        if (hGotHit.Is(idh.CADERA) || hGotHit.Is(idh.TORSO_2)  )
                        {
                            IsInTransition = false;
                            CheckHitSeguido();
                            Transition(ids.GOLPEADO, ids.CADERA, 5);                            
                            Impulse(-10, 0, true);
                            this.Invencible = true;
                            this.Energy -= 10;
                            ComboMonitor.GotHit(this);
                        }
                        if (hGotHit.Is(idh.TORSO_1)  )
                        {
                            IsInTransition = false;
                            CheckHitSeguido();
                            Transition(ids.GOLPEADO, ids.TORSO, 5);
                            this.Invencible = true;
                            this.Energy -= 10;
                            ComboMonitor.GotHit(this);
                        }

                        if (hGotHit.Is(idh.PIERNA_B) || hGotHit.Is(idh.PIERNA_F) || hGotHit.Is(idh.TOBILLO_B) || hGotHit.Is(idh.TOBILLO_F) || hGotHit.Is(idh.RODILLA_B) || hGotHit.Is(idh.RODILLA_F))
                        {
                            IsInTransition = false;
                            Transition(ids.GOLPEADO, ids.PIERNAS, 5);
                            this.Invencible = true;
                            this.Energy -= 10;
                            ComboMonitor.GotHit(this);
                        }
                    }
                    // SOCOTROCO_ARRIBA launches the character with Impulse(-5, -20) and costs 15
                    // energy.
                    if (attack.Is(att.SOCOTROCO_ARRIBA))
                    {
                        IsInTransition = false;
                        Transition(ids.GOLPEADO, ids.LANZADO_ARRIBA, 3);                        
                        Impulse(-5 , -20 , true);
                        this.Invencible = true;
                        this.Energy -= 15;
                        ComboMonitor.GotHit(this);
                    }
                }
            }
        }

        /// <summary>
        /// Adds to the slowdown and clamps it at 1, lowers the green and red tints and the motion
        /// speed by the same amount, and deactivates all attacks. For example, 0.2 then 0.2 gives
        /// 0.4, tints of 0.6 and a speed of 0.601; the +0.001 keeps the speed above zero even at
        /// full slowdown.
        /// </summary>
        public void Congelar(float grado)
        {
            _congelamiento += grado;
            if (_congelamiento > 1)
            {
                _congelamiento = 1;
            }
            TintGreen = 1 - _congelamiento;
            TintRed = 1 - _congelamiento;

            PlayerMotionSpeed = 1 - _congelamiento + 0.001;

            Attacks.DeactivateAll();

            // Speeds above 1 occur when the total slowdown is below 0.001; for example,
            // Congelar(0) on a clear character gives 1.001, which is cut back to 1.
            if (PlayerMotionSpeed > 1)
            {
                PlayerMotionSpeed = 1;
            }
        }

        /// <summary>
        /// Clears the slowdown and restores full tint and speed. It runs on initialization, on
        /// thrown hits, on most non-BEAM hits and before ATONTADO.
        /// </summary>
        public void Descongelar()
        {
            _congelamiento = 0;
            TintGreen = 1;
            TintRed = 1;
            PlayerMotionSpeed = 1;
        }

        public void OnHitSomeone2(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {
        }

        public void SonidoGolpeado()
        {
        }

        /// <summary>
        /// Runs after input handling each frame. It reapplies the slowdown, clamps X, starts
        /// ATONTADO on low energy, expires invincibility and starts death at zero energy.
        /// </summary>
        public void Update2(GameTime gameTime)
        {
            // Uses the same formula as Congelar, so the slowdown persists from frame to frame
            // until Descongelar zeroes it.
            PlayerMotionSpeed = 1 - _congelamiento + 0.001;

            // Keeps X at least 400 units inside both map flags; for example, with TOPLEFT at 0 and
            // BOTTOMRIGHT at 2000, X stays between 400 and 1600.
            if (PositionX < Mapa.Flag(ids.TOPLEFT).PositionX + 400)
            {
                PositionX = Mapa.Flag(ids.TOPLEFT).PositionX + 400;
            }
            
            if (PositionX > Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400)
            {
                PositionX = Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400;
            }
            // At 20 energy or less, once between hits, an idle or attacking character that is not
            // dying enters ATONTADO for 4 loops. It returns early, skipping the timer and death
            // checks for this frame.
            if ( (Energy <= 20) && this._haSidoAtontado == false)
            {
                if (NombreSecuenciaActual == ids.QUIETO || NombreSecuenciaActual == ids.ATACANDO)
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
            // Invincibility expires only once _lastHitTime is below zero, about 2 game seconds
            // after the last hit, and never once StartDie is set.
            if (_lastHitTime < 0 && !StartDie)
            {
                this.Invencible = false;
            }

            _lastHitTime -= gameTime.ElapsedGameTime.TotalSeconds;

            // Dying ignores the slowdown, so death animations run at full speed.
            if (StartDie || Energy <= 0)
            {
                PlayerMotionSpeed = 1;
            }

            // Only an Energy of exactly 0 starts MORIR here; setting StartDie keeps it from
            // starting again on later frames.
            if (Energy == 0 && StartDie == false)
            {
                IsInTransition = false;
                Transition(ids.MORIR, ids.START, 10);
                Invencible = true;
                StartDie = true;
            }
        }

        /// <summary>
        /// The message names the release. AGARRADA throws the character back and up into
        /// LANZADO_ARRIBA and arms its LANZADO attack. CLAVADO drops it into CLAVADO_MORTAL and
        /// costs 10 energy. Both clear the angle offset and floating state.
        /// </summary>
        public override void YouAreReleased(string message)
        {
            if (Compare(message, "AGARRADA"))
            {
                this.AngleOffset = 0;
                this.floating = false;
                this.Impulse(-15, -5, true);
                this.GotoAnim(ids.GOLPEADO, ids.LANZADO_ARRIBA);
                this.Attacks.Activate(att.LANZADO);
            }

            if (Compare(message, "CLAVADO"))
            {
                this.AngleOffset = 0;
                this.floating = false;
                this.GotoAnim(ids.GOLPEADO, ids.CLAVADO_MORTAL);
                ComboMonitor.GotHit(this);
                this.Energy -= 10;
            }
        }

        /// <summary>
        /// Tracks hits within one second of each other using total game time. For example, hits at
        /// 5.0, 5.6 and 6.3 seconds raise the count to 1 and then 2, which launches the character,
        /// resets the count and sets 10 ATONTADO loops; a later hit at 7.5 seconds resets the
        /// count.
        /// </summary>
        private void CheckHitSeguido()
        {
            TimeSpan ahora = _gameTime.TotalGameTime;
            if (ahora.TotalSeconds - _lastHit <= 1.0)
            {
                _hitSeguido++;
                if (_hitSeguido >= 2)
                {
                    Transition(ids.GOLPEADO, ids.LANZADO_ARRIBA, 5);
                    Impulse(-10, -5, true);
                    
                    _hitSeguido = 0;
                    _atontado = 10;
                }
            }
            else
            {
                _hitSeguido = 0;
            }
            this._lastHit = _gameTime.TotalGameTime.TotalSeconds;
        }

        /// <summary>
        /// Spawns a SANGRE character at the named hit point.
        /// </summary>
        private void TirarSangre(idh hitPointName)
        {
            CrearCharacterAtHitpoint( ids.SANGRE , hitPointName);
        }

        /// <summary>
        /// Spawns blood at the neck and, if a character was created, switches it to ESCUPIDA with
        /// AngleOffsetGrad 90 and scale 2; MORIR2 calls this at keyframe 2.
        /// </summary>
        private void TirarSangreEscupida()
        {
            Character chr = CrearCharacterAtHitpoint(ids.SANGRE, idh.CUELLO);
            if (chr != null)
            {
                chr.NombreSecuenciaActual = ids.ESCUPIDA;
                
                chr.AngleOffsetGrad = 90;
                chr.CharacterScale = 2;
            }
        }

        /// <summary>
        /// Loads the CITIZEN character file, binds keys and subscribes the sequence-player events,
        /// and only then runs Inicializar, which starts the idle animation.
        /// </summary>
        public ChrCITIZEN(Game1 game, XNAMap mapa, Character parentCharacter)
            : base(game, ids.CITIZEN , "Imagenes\\", "Caracteres\\CITIZEN.jpchar", ids.QUIETO, true, parentCharacter)
        {
           // Must come before Inicializar, because the AICitizen setter reads Mapa.
           this.Mapa = mapa;

            //Asignacion de teclas 
            KeyboardAssignation.Up = Keys.Up;
            KeyboardAssignation.Down = Keys.Down;
            KeyboardAssignation.Left = Keys.I;
            KeyboardAssignation.Right = Keys.O;
            KeyboardAssignation.Atack = Keys.U;
            KeyboardAssignation.Jump = Keys.Q;
            KeyboardAssignation.Secondary = Keys.E;

            this.SecuenciaPlayer.CurrentSecHasChanged += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_CurrentSecHasChanged);
            this.SecuenciaPlayer.FrameReached += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_FrameReached);
            this.m_className = ids.CITIZEN; // lo necesitan las clases desde la base para saber de que tipo es exactamente

            Inicializar();
        }




        /// <summary>
        /// Animation state machine driven by the sequence player. For each animation it loops by
        /// jumping back to START at a final keyframe, opens attack windows at labeled frames,
        /// clears Invencible at recovery frames, and holds or resumes playback with Stop and Play
        /// depending on the sign of DireccionY.
        /// </summary>
        void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.QUIETO)
            {
                if (FrameReached == ids.START)
                {
                    this.Invencible = false;
                }
                if (KeyFrameNumber == 9)
                {
                    GotoFrameLabel(ids.START);
                }
            }

            if (AnimationName == ids.CAMINANDO)
            {
                if (KeyFrameNumber == 4)
                {
                    GotoFrameLabel(ids.START);
                }
            }

            if (AnimationName == ids.CAMINANDO_ATACANDO)
            {
                if (FrameReached == ids.START)
                {
                    this.Attacks.Activate(att.NORMAL);
                }
                if (KeyFrameNumber == 4)
                {
                    GotoFrameLabel(ids.START);
                }
            }

            if (AnimationName == ids.ATACANDO)
            {
                if (FrameReached == ids.GARRAS)
                {
                    Invencible = false;
                    this.Attacks.Activate(att.NORMAL);
                }
                // At FINGARRAS, a held direction switches to the walking attack, a held attack
                // repeats from GARRAS1, and otherwise the character returns to idle.
                if (FrameReached == ids.FINGARRAS)
                {
                    if (KeyLeft || KeyRight)
                    {
                        FaceLeft = KeyLeft;
                        Transition(ids.CAMINANDO_ATACANDO, ids.START, 5);
                        return;
                    }
                    if (KeyAttack)
                    {
                        GotoFrameLabel(ids.GARRAS1);
                    }
                    else
                    {                        
                        Transition(ids.QUIETO, ids.START, 5);                        
                    }
                }
            }
            if (AnimationName == ids.GOLPEADO)
            {
                if (KeyFrameNumber == 1)
                {
                    Transition(ids.QUIETO, ids.START, 5);
                }
                // PIERNAS stops while the character is airborne and plays once it is on the
                // ground.
                if (FrameReached == ids.PIERNAS)
                {
                    if (IsOnAir)
                    {
                        Stop();
                        
                    }
                    else
                    {
                        Play();
                    }
                }
                if (KeyFrameNumber == 5)
                {
                    Invencible = false;
                 
                }
                if (KeyFrameNumber == 6)
                {
                    Transition(ids.QUIETO, ids.START, 15);
                }
                if (FrameReached == ids.LANZADO_ARRIBA)
                {
                    this.PlaySound("CitizenGolpeado");
                }

                if (KeyFrameNumber == 8)
                {
                    if (DireccionY < 0) // cae pa arriba
                    {
                        Stop();
                    }
                    else
                    {
                        Play();
                    }
                }
                if (FrameReached == ids.CALLENDO)
                {
                    Invencible = false;
                    if (DireccionY > 1) // cae pa abajo
                    {
                        Stop();
                    }
                    else
                    {
                        Play();
                    }
                }
                if (FrameReached == ids.EN_SUELO)
                {

                    this.Attacks.DeactivateAll();
                }
                if (KeyFrameNumber == 12)
                {
                    Invencible = false;                    
                }
                // Keyframe 13 ends a knockdown: back to ATONTADO if loops remain (for example, the
                // 10 set by CheckHitSeguido), otherwise to idle.
                if (KeyFrameNumber == 13)
                {
                    if (_atontado > 0)
                    {
                        Transition(ids.ATONTADO, ids.START, 15);
                    }
                    else
                    {
                        Transition(ids.QUIETO, ids.START, 15);
                    }
                }

                if (FrameReached == ids.DESDE_ARRIBA)
                {
                    
                    Transition(ids.QUIETO, ids.START, 5);
                }
                // GOLPEADO_EN_AIRE arms LANZADO while flying, then holds the frame while
                // DireccionY is above 1.
                if (FrameReached == ids.GOLPEADO_EN_AIRE)
                {
                    this.Attacks.Activate(att.LANZADO);
                    if (DireccionY > 1) // cae pa abajo
                    {
                        Stop();
                    }
                    else
                    {
                        Play();
                    }
                }
                // Keyframe 16 ends invincibility and moves to the EN_SUELO label within GOLPEADO.
                if (KeyFrameNumber == 16)
                {
                    Invencible = false;
                    Transition(ids.GOLPEADO, ids.EN_SUELO, 75);

                }
                if (KeyFrameNumber == 22)
                {
                    Transition(ids.EN_SUELO, 50);
                }
                if (FrameReached == ids.ESTOCADA_AL_PISO)
                {
                    
                    this.PlaySound("Muerte1");
                }
                // Keyframe 28 ends floating and spawns blood at the hip and the lower torso;
                // keyframe 31 removes the character.
                if (KeyFrameNumber == 28)
                {
                    this.Floating = false;
                    this.PlaySound("Partida");
                    this.TirarSangre(idh.CADERA);
                    this.TirarSangre(idh.TORSO_2);
                }
                if (KeyFrameNumber == 29)
                {
                    if (DireccionY > 0) // cae pa abajo
                    {
                        Stop();
                    }
                    else
                    {
                        Play();
                    }
                }
                if (KeyFrameNumber == 31)
                {
                    Kill();
                    return;
                }
                
            }

            // GOLPEADO2 holds the slide label while DireccionY is negative and keyframe 1 while it
            // is positive, then hands over to GOLPEADO's EN_SUELO at keyframe 2.
            if (AnimationName == ids.GOLPEADO2)
            {
                if (FrameReached == ids.GOLPE_DESLIZANTE)
                {
                    if (DireccionY < 0) // cae pa arriba
                    {
                        Stop();
                    }
                    else
                    {
                        Play();
                    }
                }

                if (KeyFrameNumber == 1)
                {
                    if (DireccionY > 0) // cae pa abajo
                    {
                        Stop();
                    }
                    else
                    {
                        Play();
                    }
                }
                if (KeyFrameNumber == 2)
                {
                    Transition(ids.GOLPEADO, ids.EN_SUELO, 5);                    
                }
            }

            // START marks the stun as used and vulnerable. Each pass of keyframe 4 spends one
            // loop, so the 4 set by Update2 means four passes before idle.
            if (AnimationName == ids.ATONTADO)
            {
                if (FrameReached == ids.START)
                {
                    this.Invencible = false;
                    this._haSidoAtontado = true;
                }
                if (KeyFrameNumber == 4)
                {
                    _atontado--;
                    if (_atontado <= 0)
                    {
                        Transition(ids.QUIETO, ids.START, 5);
                    }
                    else
                    {
                        GotoFrameLabel(ids.START);
                    }
                }
            }

            // GRABBED loops from keyframe 3 back to START for as long as it stays the current
            // animation.
            if (AnimationName == ids.GRABBED)
            {
                if (KeyFrameNumber == 3)
                {
                    GotoFrameLabel(ids.START);
                    return;
                }
            }

            // MORIR plays and sounds only on the ground; an airborne character is stopped at
            // START. Keyframe 3 removes it.
            if (AnimationName == ids.MORIR)
            {
                if (FrameReached == ids.START)
                {
                    if (IsOnGround)
                    {
                        Play();
                        PlaySound("Muerte1");
                    }
                    else
                    {
                        Stop();
                    }
                }
                if (KeyFrameNumber == 3)
                {
                    Kill();
                    return;
                }
            }

            // SALTO jumps with SetJump(30) at SALTANDO and at keyframe 2, switches to SALTANDO
            // while rising, pauses keyframe 3 while DireccionY is above 2, and returns to idle at
            // keyframe 4.
            if (AnimationName == ids.SALTO)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                }
                if (FrameReached == ids.SALTANDO)
                {
                    Invencible = false;
                    SetJump(30);
                }
                if (KeyFrameNumber == 4)
                {
                    Transition(ids.QUIETO, ids.START, 3);
                }
                if (KeyFrameNumber == 2)
                {
                    if (DireccionY < 0) // cae pa arriba
                    {
                        Transition(ids.SALTANDO, 3);
                    }
                    SetJump(30);
                    Walk();
                }
                if (KeyFrameNumber == 3)
                {
                    if (DireccionY > 2) // cae pa abajo
                    {
                        Stop();
                    }
                    else
                    {
                        Play();
                    }
                    Walk();
                }
            }

            // ATAQUEMEDIALUNA arms CITIZEN_PATADA and pushes forward and up at keyframe 1. It
            // pauses at 2 while rising, adding a forward push once falling, pauses at 3 while
            // falling, and returns to idle at 5.
            if (AnimationName == ids.ATAQUEMEDIALUNA)
            {
                if (FrameReached == ids.START)
                {
                    Invencible = false;
                }

                if (KeyFrameNumber == 1)
                {
                    Invencible = false;
                    this.Attacks.Activate(att.CITIZEN_PATADA);
                    Impulse(10, -20, true);                    
                }
                if (KeyFrameNumber == 2)
                {
                    if (DireccionY < 0) // cae pa arriba
                    {
                        Stop();
                    }
                    else
                    {
                        Impulse(10, 0, true);

                        Play();
                    }
                }
                if (KeyFrameNumber == 3)
                {
                    Invencible = false;
                    if (DireccionY > 0) // cae pa abajo
                    {
                        Stop();
                    }
                    else
                    {
                        Play();
                    }
                }
                if (KeyFrameNumber == 4)
                {
                    Invencible = false;
                }
                if (KeyFrameNumber == 5)
                {
                    Transition(ids.QUIETO, ids.START, 5);
                }
            }
            // MORIR2 plays its sound at keyframe 1, spits blood at 2 and removes the character at
            // 5.
            if (AnimationName == ids.MORIR2)
            {
                if (KeyFrameNumber == 1)
                {
                    PlaySound("Muerte1");
                }

                if (KeyFrameNumber == 2)
                {
                    TirarSangreEscupida();
                }
                if (KeyFrameNumber == 5)
                {
                    Kill();
                    return;
                }
            }
        }

        void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
        }




        #region Virtual Characters Overrides

        /// <summary>
        /// The overrides only forward to the private handlers, which hold the actual behavior.
        /// </summary>
        public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {
            this.GotHit2(chr, hHitYou, hGotHit, attack, direction);
        }

        public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {
            this.OnHitSomeone2(chr, hYouHit, hYours, attack);
        }
        
        /// <summary>
        /// Order matters here. The base update runs first, then input-driven transitions for the
        /// current frame, then Update2's clamps, timers and death checks, which can override what
        /// input chose this frame.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            EjecuteInEachFrame(this.SecuenciaPlayer.NombreDeSecActual, this.SecuenciaPlayer.CurrentFrameLabel, this.SecuenciaPlayer.CurrentKeyFrameNumber);
            Update2(gameTime);
        }

        #endregion

        #region EjecuteInEachFrame

        /// <summary>
        /// Polls keys every frame for the current animation. In idle, jump and single-direction
        /// walking return early, so only one of them wins. Walking and the walking attack keep
        /// walking until the key for the current facing is released.
        /// </summary>
        private void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            if (AnimationName == ids.QUIETO)
            {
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
                // Attack and secondary are not exclusive: if both keys are held, ATAQUEMEDIALUNA
                // is requested after ATACANDO in the same frame.
                if (KeyAttack)
                {
                    Transition(ids.ATACANDO, ids.GARRAS, 5);
                }
                if (KeySecondary)
                {
                    Transition(ids.ATAQUEMEDIALUNA, ids.START, 5);
                }
            }

            if (AnimationName == ids.CAMINANDO)
            {
                if (KeyJump)
                {
                    Transition(ids.SALTO, ids.START, 3);
                    return;
                }
                if (KeyAttack)
                {
                    // The walking attack starts five frames past the current frame; for example,
                    // walk frame 2 enters CAMINANDO_ATACANDO at frame 7.
                    Transition(ids.CAMINANDO_ATACANDO, FrameNumber + 5, 5);
                }

                // && binds tighter than ||, so this returns to idle when facing left without the
                // left key or facing right without the right key.
                if (FaceLeft && !KeyLeft || FaceRight && !KeyRight)
                {
                    Transition(ids.QUIETO, ids.START, 3);
                }

                Walk();
            }

            if (AnimationName == ids.CAMINANDO_ATACANDO)
            {
                if (FaceLeft && !KeyLeft || FaceRight && !KeyRight)
                {
                    Transition(ids.QUIETO, ids.START, 3);
                }

                Walk();
            }
            if (AnimationName == ids.ATACANDO)
            {

            }
            
            // The TORSO and CADERA reactions return to idle as soon as their label is current when
            // polled.
            if (AnimationName == ids.GOLPEADO)
            {
                if (FrameReached == ids.TORSO)
                {                    
                    Transition(ids.QUIETO, ids.START, 5);
                }
                if (FrameReached == ids.CADERA)
                {                    
                    Transition(ids.QUIETO, ids.START, 5);
                }
            }

            if (AnimationName == ids.GOLPEADO2)
            {

            }

            if (AnimationName == ids.ATONTADO)
            {
                
            }

            if (AnimationName == ids.GRABBED)
            {
            }

            if (AnimationName == ids.MORIR)
            {
            }

            // While SALTO is at SALTANDO or keyframe 2, the character keeps walking in the air.
            if (AnimationName == ids.SALTO)
            {
                if (FrameReached == ids.SALTANDO)
                {
                    Walk();
                    
                }
                if (KeyFrameNumber == 2)
                {                                        
                    Walk();
                }
            }

            if (AnimationName == ids.ATAQUEMEDIALUNA)
            {
            }

            // MORIR2 also kills from here if keyframe 5 is current when polled.
            if (AnimationName == ids.MORIR2)
            {
                if (KeyFrameNumber == 5)
                {
                    Kill();
                    return;
                }
               

            }
            

        }

        #endregion
    }
}
