/*
 * Drives a player-controlled fighter that switches between two weapon modes, an unarmed-cannon
 * stance and a melee-weapon stance, through named animation sequences. Two dispatchers share the
 * same animation and frame identifiers. SecuenciaPlayer_FrameReached reacts when the sequence
 * player reports a labelled or numbered keyframe, and EjecuteInEachFrame polls the current frame
 * on every Update to read input. Update runs the base update, then that per-frame dispatcher, then
 * Update2 for zoom, face effects, delayed cannon fire and screen bounds. Fields such as _arma, the
 * _hit* key latches, _yaAgarrado and _animGolpeado carry state between the two dispatchers. The
 * grenade, run and beam counters live in ComboMonitor.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    public class ChrBILLYFLAME:Character
    {
        /// <summary>
        /// Weapon mode that gates cannon fire in Update2 and picks which weapon-change animation
        /// CambiarArma starts; Cambiando is set while the CAMBIARARMA sequence is between weapons.
        /// </summary>
        public enum  EnumTipoArma :int
        {
          Canion = 0,
          Socotroco,
          Cambiando,
          Ninguna
        }
        /// <summary>
        /// Current weapon mode. The idle states overwrite it on every frame (Canion in QUIETO,
        /// Socotroco in QUIETOCONSOCOTROCO and while running), and GotHit2 forces Socotroco on
        /// every knockback.
        /// </summary>
        private EnumTipoArma _arma = EnumTipoArma.Socotroco;
        private double _zoomFactor =1;
        LineException _lPuntaCanion = new LineException(idl.LINEA4);
        LineException _lCara = new LineException(idl.CARA);
        LineException _lPecho = new LineException(idl.CARA);
        /// <summary>
        /// Timer for the hit reaction on the face sprite: -1 or any value at or below zero means
        /// idle, GotHit2 sets it to 1, and Update2 lowers it by 5 per second, so one reaction lasts
        /// 0.2 seconds.
        /// </summary>
        double _animGolpeado = -1;
        /// <summary>
        /// Zoom level the map eases toward. Inicializaciones2 replaces this initial 1 with 0.5, and
        /// Button3 cycles 1, 0.5, 0.35 and back to 1.
        /// </summary>
        double _zoomTarget = 1;
        /// <summary>
        /// Key latches filled while the combo or jump sequences play and read later at decision
        /// keyframes, so a press made mid-swing still counts once the swing reaches its branch
        /// point.
        /// </summary>
        bool _hitAttack;
        bool _hitJump;
        bool _hitUp;
        bool _hitChange;
        bool _hitDown;
        bool _hitButton2;
        bool _hitGranade;
        /// <summary>
        /// Set once the midair roll has been used in the current weapon jump, so a second jump
        /// press while rising or falling cannot start another roll; cleared at the jump's first
        /// keyframe.
        /// </summary>
        bool _sobreSalto;
        /// <summary>
        /// Marks that the grabbed enemy is already held up. The LANZAR label reads it to choose
        /// between lifting the enemy (first pass) and throwing it (later pass).
        /// </summary>
        bool _yaAgarrado;
        public bool Lol { get; set; }
        /// <summary>
        /// Set when the hit sequence reaches its final death keyframe 8; nothing in this class
        /// clears it.
        /// </summary>
        public bool Muerto { get; set; }
        /// <summary>
        /// Grenade, run and beam counts are stored in ComboMonitor, so pickups, spending and any
        /// other reader of ComboMonitor all see one shared value.
        /// </summary>
        public int Granadas { get { return ComboMonitor.GranadasCount; } set { ComboMonitor.GranadasCount = value; } }
        public int Corridas { get { return ComboMonitor.CorridaCount; } set { ComboMonitor.CorridaCount = value; } }
        public int Disparos { get { return ComboMonitor.BeamsCount; } set { ComboMonitor.BeamsCount = value; } }
        /// <summary>
        /// Controller rumble source; GotHit2 shakes the side the attacker is on.
        /// </summary>
        public Vibrator Vibrator = new Vibrator();
        
        /// <summary>
        /// Resets the combo key latches so only presses made after this point can drive the next
        /// branch; the combo calls it after each consumed decision.
        /// </summary>
        private void ClearKeysMemory()
        {
            _hitAttack = false;
            _hitJump = false;
            _hitUp = false;
            _hitChange = false;
            _hitDown = false;
            _hitGranade = false;
        }
        /// <summary>
        /// Sets the map, fixed keyboard bindings and the frame event handler, then calls
        /// Inicializaciones2 for physics, collision limits and attacks. Mapa must be set before the
        /// first Update, because Update2 reads Mapa.Zoom and the map flags on every frame.
        /// </summary>
        public ChrBILLYFLAME(Game1 game, XNAMap mapa, Character parentCharacter) 
            : base(game, ids.BILLYFLAME, @"Imagenes\", @"Caracteres\BILLYFLAME.jpchar", ids.QUIETOCONSOCOTROCO, true, parentCharacter)
        {
            this.Mapa = mapa;   // El mapa hay q settiarselo
            // Keyboard assignation
            KeyboardAssignation.Up = Microsoft.Xna.Framework.Input.Keys.Up;
            KeyboardAssignation.Down = Microsoft.Xna.Framework.Input.Keys.Down;
            KeyboardAssignation.Left = Microsoft.Xna.Framework.Input.Keys.Left;
            KeyboardAssignation.Right = Microsoft.Xna.Framework.Input.Keys.Right;
            KeyboardAssignation.Atack = Microsoft.Xna.Framework.Input.Keys.A;
            KeyboardAssignation.Jump = Microsoft.Xna.Framework.Input.Keys.S;
            KeyboardAssignation.Secondary = Microsoft.Xna.Framework.Input.Keys.B;
            KeyboardAssignation.Button1 = Microsoft.Xna.Framework.Input.Keys.F;
            KeyboardAssignation.Button2 = Microsoft.Xna.Framework.Input.Keys.D;
            KeyboardAssignation.Button3 = Microsoft.Xna.Framework.Input.Keys.Z;
            // Clase del character
            this.SecuenciaPlayer.CurrentSecHasChanged += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_CurrentSecHasChanged);
            // Every keyframe or label the sequence player reports is routed to
            // SecuenciaPlayer_FrameReached, which holds the one-shot actions such as activating
            // attacks, firing and branching.
            this.SecuenciaPlayer.FrameReached += new XnaSecuenciaPlayer.FrameReachedDelegate(SecuenciaPlayer_FrameReached);
            m_className = ids.BILLYFLAME;
            Inicializaciones2();
        }

        /// <summary>
        /// One-shot handler for frame events, branching first on the animation and then on the
        /// label (FrameReached) or the numbered keyframe. Several keyframes here also appear in
        /// EjecuteInEachFrame, so a change to one animation usually has to be checked in both
        /// methods.
        /// </summary>
        private void SecuenciaPlayer_FrameReached(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            // Cannon idle loop: the start label clears invincibility, keyframe 3 loops back to the
            // start, and keyframe 5 ends the raised-arm branch by blending back to the start.
            if (AnimationName == ids.QUIETO)
            {
                if (FrameReached == ids.START) { Invencible = false; }
                if (KeyFrameNumber == 3) { GotoFrameLabel(ids.START); }
                if (KeyFrameNumber == 5) { Transition(ids.QUIETO, ids.START ,5); }
            }
            if (AnimationName == ids.CAMINANDO)
            {
            }
            // Flight sequence: keyframe 5 drops back to the ground segment unless ControlVolando
            // set _continue, which is consumed here so it skips only one landing.
            if (AnimationName == ids.VUELO) 
            {
                if (KeyFrameNumber == 5)
                { 
                    if (!_continue)
                         GotoFrameLabel(ids.ENTIERRA); 
                    else
                        _continue = false;
                }
                // Keyframe 6 leaves flight for the cannon idle, and keyframe 10 loops the airborne
                // segment.
                if (KeyFrameNumber == 6)
                { Transition(ids.QUIETO, ids.START , 3); }
                if (KeyFrameNumber == 10) { Transition(ids.VUELO, ids.ENAIRE, 5); }
            }
            // Cannon grenade sequence. The START, AL_CIELO and TIROHACIAATRAS branches chosen in
            // EjecuteInEachFrame reach different keyframes: 3 throws forward, 5 throws upward, 8
            // throws backward, and 6 fires a beam.
            if (AnimationName == ids.TIRARGRANADA)
            {
                if (KeyFrameNumber == 3)
                {
                    TirarGranada();
                    Transition(ids.QUIETO, ids.START, 3);
                }
                if (KeyFrameNumber == 5)
                {
                    TirarGranadaAlCielo();
                }
                if (KeyFrameNumber == 6)
                {
                    DispararBeam();
                    Transition(ids.QUIETO, ids.START, 10);
                }
                if (KeyFrameNumber == 8)
                {
                    // Setting _disparando here makes Update2 fade in the muzzle line over later
                    // frames and fire one more beam when it is fully visible.
                    TirarGranadaAtras();
                    _disparando = true;
                }
                if (KeyFrameNumber == 9)
                {
                    Transition(ids.QUIETO, ids.START, 5);
                }
            }

            // The walk loops (arm down, weapon walk, both hill climbs) repeat by jumping back to
            // the start at their keyframe 4.
            if (AnimationName == ids.CAMINANDOARMAABAJO)
                if (KeyFrameNumber == 4) { GotoFrameLabel(ids.START); }
            if (AnimationName == ids.AGACHADO)
            {

            }
            if (AnimationName == ids.CAMINANDOCONSOCOTROCO)
                if (KeyFrameNumber == 4) { GotoFrameLabel(ids.START); }
            // Weapon idle loop. Reaching the raised-weapon label stops playback so the pose holds;
            // EjecuteInEachFrame resumes it once Up is released.
            if (AnimationName == ids.QUIETOCONSOCOTROCO)
            {
                if (FrameReached == ids.START) { Invencible = false; }
                if (KeyFrameNumber == 3) { GotoFrameLabel(ids.START); }
                if (FrameReached == ids.ARMA_ARRIBA) { Stop(); }
                if (KeyFrameNumber == 5)
                {
                    Transition(ids.START, 3);
                }
            }
            // Crouching weapon poke: the PEGAR label arms SOCOTROCO_DERECHO, and keyframe 7
            // disarms all attacks and returns to the crouch loop.
            if (AnimationName == ids.AGACHADOCONSOCOTROCO)
            {
                if (FrameReached == ids.PEGAR)
                {
                    Attacks.Activate(att.SOCOTROCO_DERECHO, true);
                }
                if (KeyFrameNumber == 7)
                {
                    Attacks.DeactivateAll();
                    GotoFrameLabel(ids.START);
                }
            }
            // Standing weapon strikes, entered at different labels: forward, backward, upward and
            // the running slide.
            if (AnimationName == ids.GOLPEPARADOCONSOCOTROCO)
            {
                // At the forward start, holding the direction opposite the facing redirects to the
                // backward swing.
                if (FrameReached == ids.STARTGOLPEADELANTE)
                {
                    if ((KeyLeft) && (FaceRight))
                    {
                        GotoFrameLabel(ids.STARTGOLPEATRAS);
                    }
                    // Pressing right while facing left also picks the backward swing; otherwise Up
                    // redirects to the upward swing and anything else arms the forward hit.
                    if ((KeyRight) && (FaceLeft))
                    {
                        GotoFrameLabel(ids.STARTGOLPEATRAS);
                    }
                    else
                    {
                        if (KeyUp)
                        {
                            GotoFrameLabel(ids.STARTGOLPEARRIVA);
                        }
                        else
                        {
                            Attacks.Activate(att.SOCOTROCO_DERECHO, true);
                        }
                    }
                }
                // The forward swing ends at its GOLPEADELANTE label, the upward swing at keyframe
                // 5, and the backward swing at keyframe 9, each blending to the weapon idle.
                if (FrameReached == ids.GOLPEADELANTE)
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 5);
                if (KeyFrameNumber == 3)
                {
                    Attacks.Activate(att.SOCOTROCO_ARRIBA, true);
                }
                if (KeyFrameNumber == 5)
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 5);

                if (KeyFrameNumber == 9)
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3);

                // The running slide arms a hit on both the weapon and the body, adds the weapon
                // line to the collision limits for the slide, and plays the run sound; keyframe 11
                // reverses these steps and returns to idle.
                if (FrameReached == ids.GOLPE_DESLIZANTE)
                {
                    Attacks.Activate(att.GOLPE_DESLIZANTE);
                    LimitMap.Add(idl.ARMA);
                    PlaySound("Corrida");
                }
                if (KeyFrameNumber == 11)
                {
                    LimitMap.Remove(idl.ARMA);
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 8);
                    Attacks.DeactivateAll();
                }
            }
            // Weapon-stance grenade: one forward throw at keyframe 3, then back to the weapon
            // idle.
            if (AnimationName == ids.TIRARGRANADACONSOCOTROCO)
            {
                if (KeyFrameNumber == 3)
                {
                    TirarGranada();
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3);
                }
            }
            // Weapon change: the transitional labels and keyframe 1 mark the weapon as Cambiando;
            // keyframe 2 lands on the melee weapon and keyframe 5 on the cannon, each with its
            // matching idle.
            if (AnimationName == ids.CAMBIARARMA)
            {
                if (FrameReached == ids.CANIONASOCOTROCO) { _arma = EnumTipoArma.Cambiando; }
                if (KeyFrameNumber == 1) { _arma = EnumTipoArma.Cambiando; }
                if (KeyFrameNumber == 2)
                {
                    _arma = EnumTipoArma.Socotroco;
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 5);
                }
                if (FrameReached == ids.SOCOTROCOACANION) { _arma = EnumTipoArma.Cambiando; }
                if (FrameReached == ids.CANIONASOCOTROCO_1) { _arma = EnumTipoArma.Cambiando; }
                if (KeyFrameNumber == 5) { _arma = EnumTipoArma.Canion; Transition(ids.QUIETO, ids.START, 2); }
            }
            // Main melee combo. Each stage waits at a decision keyframe and reads the _hit*
            // latches that EjecuteInEachFrame records while the stage plays, so the player chains
            // swing, kick, uppercut, jump, air attack, shots or ground stab by pressing during the
            // previous stage.
            if (AnimationName == ids.COMBOS1)
            {
                // A fresh combo starts with no buffered presses and without the kick follow-up
                // queued.
                if (FrameReached == ids.START) { ClearKeysMemory(); _debePegarPatada = false; }
                if (KeyFrameNumber == 1) { Attacks.Activate(att.SOCOTROCO_COMUN); }
                if (KeyFrameNumber == 2) { PlaySound("GolpePalo1"); }
                // Impulse(0, 0, true) is used here as a stop on the first swing's recovery before
                // the kick decision.
                if (KeyFrameNumber == 4) { Attacks.DeactivateAll(); Impulse(0, 0, true); }
                // Keyframe 6 is the first branch point. A buffered attack queues the kick; with no
                // kick queued the combo ends and the return skips every later check in this call.
                // EjecuteInEachFrame may already have queued the kick during keyframes 2 to 5.
                if (KeyFrameNumber == 6)
                {
                    if ((_hitAttack) && (!_debePegarPatada)) { _debePegarPatada = true; ClearKeysMemory(); }
                    if (!_debePegarPatada)
                    {
                        GotoAnim(ids.QUIETOCONSOCOTROCO, ids.START);
                        return;
                    }
                    else
                    {
                        Attacks.Activate(att.SOCOTROCO_COMUN);
                    }
                }
                if (KeyFrameNumber == 7) { Attacks.Activate(att.PATADA); }
                if (KeyFrameNumber == 8) { Impulse(5, 0, true); PlaySound("GolpePalo1"); }
                // After the kick, releasing attack ends the combo; any buffered attack lets the
                // sequence run on into the uppercut. The attack and up latches are cleared so the
                // next branch needs new presses.
                if (KeyFrameNumber == 9)
                {
                    if (!_hitAttack)
                        Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3);
                    _hitAttack = false;
                    _hitUp = false;
                }
                // The uppercut label is also an entry point: the weapon jump jumps here when up
                // and attack are buffered near the ground.
                if (FrameReached == ids.UPPERCUT) { Attacks.Activate(att.SOCOTROCO_ARRIBA, true); Impulse(0, 0, true); PlaySound("GolpePalo1"); }
                if (KeyFrameNumber == 11) { Impulse(2, 2, true); }
                if (KeyFrameNumber == 12) { Attacks.DeactivateAll(); }
                // Keyframe 13 is the main fork after the uppercut, checked in this order: a
                // buffered Button2 goes to the shot branch; a buffered jump launches upward and
                // continues into the jump part; attack plus down goes to the ground stab; attack
                // plus the back direction starts a grab; anything else ends in the weapon idle.
                // All latches are then cleared.
                if (KeyFrameNumber == 13)
                {
                    if (_hitChange)
                        GotoFrameLabel(ids.DISPARO);
                    else
                        if (_hitJump)
                            Impulse(0,-25,true);
                        else
                        {
                            if ((_hitAttack) && (_hitDown))
                            {
                                GotoFrameLabel(ids.ESTOCADA_AL_PISO);
                            }
                            else
                                if ((_hitAttack) && ((FaceLeft && KeyRight) || (FaceRight && KeyLeft)))
                                {
                                    Transition(ids.AGARRADACONSOCOTROCO, ids.START, 8);
                                }
                                else
                                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 5);
                        }
                    _hitChange = false;
                    ClearKeysMemory();
                }
                //jump tonto
                if (KeyFrameNumber == 14)
                {
                    // Holds this frame while DireccionY is negative and resumes once it reaches
                    // zero or more, so the pose follows the arc of the Impulse(0, -25) launch.
                    if (DireccionY < 0) { Stop(); } else { Play(); }
                }
                // Airborne decision: attack plays the aerial swing, Button2 switches to the
                // standing-jump shot, and anything else hands over to the weapon jump's falling
                // label.
                if (KeyFrameNumber == 15)
                {
                    if (_hitAttack)
                    {
                        Play();
                        Attacks.Activate(att.SOCOTROCO_AEREO); _hitAttack = false;
                    }
                    else
                        if (_hitChange)
                        { _hitChange = false; GotoAnim(ids.SALTOQUIETO, ids.DISPARO_EN_AIRE); }
                        else
                        {
                            GotoAnim(ids.SALTOCONSOCOTROCO, ids.CALLENDO);
                            ClearKeysMemory();
                        }
                }
                // A buffered jump here loops the air segment, asks ComboMonitor for two more time
                // units, and pushes forward; otherwise the frame holds while DireccionY is above 1
                // and returns to idle after that.
                if (KeyFrameNumber == 17)
                {
                    if (_hitJump)
                    { 
                        GotoFrameLabel(ids.LOOP_EN_AIRE);
                        ComboMonitor.GiveMeMoreTime(2);
                        ClearKeysMemory();
                        Impulse(5, 0, true);
                    }
                    else
                    {
                        if (DireccionY > 1) { Stop(); }
                        else
                        {
                            Transition(ids.QUIETOCONSOCOTROCO, ids.START, 5);
                        }
                    }
                }
                // Shot branch: three beams on consecutive keyframes, each spending one beam charge
                // through DispararBeam.
                if (KeyFrameNumber == 20) { DispararBeam(); }        
                if (KeyFrameNumber == 21) { DispararBeam(); }        
                if (KeyFrameNumber == 22) { DispararBeam(); }
                // Both end keyframes of the shot branch restore the melee weapon and jump straight
                // to the weapon idle; EjecuteInEachFrame repeats the same step on these frames.
                if (KeyFrameNumber == 24) { _arma = EnumTipoArma.Socotroco ; GotoAnim(ids.QUIETOCONSOCOTROCO, ids.START); }
                if (KeyFrameNumber == 25) { _arma = EnumTipoArma.Socotroco ; GotoAnim(ids.QUIETOCONSOCOTROCO, ids.START); }
                // Each pass through the air loop label adds an upward push, so a chain of jump
                // presses at keyframe 17 keeps the combo airborne.
                if (FrameReached == ids.LOOP_EN_AIRE) { Impulse(1, -30, true); }
                // Diving strike: earlier attacks are cleared before CLAVADO_MORTAL is armed, and
                // the frame holds while DireccionY is positive, so the strike stays active until
                // the fall ends.
                if (KeyFrameNumber == 28)
                {
                    Attacks.DeactivateAll();
                    Attacks.Activate(att.CLAVADO_MORTAL, true);
                    if (DireccionY > 0) { Stop(); } else { Play(); }
                }
                if (KeyFrameNumber == 34)
                {
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3);
                }
                // Ground stab: a forward push, attacks cleared and one more time unit from
                // ComboMonitor; keyframe 36 arms the stab and keyframe 39 returns to idle.
                if (FrameReached == ids.ESTOCADA_AL_PISO)
                {
                    Impulse(8, 0, true);
                    Attacks.DeactivateAll();
                    ComboMonitor.GiveMeMoreTime(1);
                }
                if (KeyFrameNumber == 36)
                {
                    Attacks.Activate(att.ESTOCADA_AL_PISO);
                }
                if (KeyFrameNumber == 39)
                {
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 10);
                }
            }
            if (AnimationName == ids.CORRIENDOCONSOCOTROCO)
            {
            }
            // Three beams across keyframes 1 to 3, then the cannon idle.
            if (AnimationName == ids.TRIPLESHOT)
            {
                if (KeyFrameNumber == 1) { DispararBeam(); }
                if (KeyFrameNumber == 2) { DispararBeam(); }
                if (KeyFrameNumber == 3) { DispararBeam(); Transition(ids.QUIETO, ids.START, 5); }
            }
            if (AnimationName == ids.SUBIENDOCOLINACONSOCOTROCO)
                if (KeyFrameNumber == 4) { GotoFrameLabel(ids.START); }
            // Grab sequence. The start arms the grab attack and clears _yaAgarrado; keyframe 1
            // gives up and returns to idle when the grab attack caught nobody.
            if (AnimationName == ids.AGARRADACONSOCOTROCO)
            {
                if (FrameReached == ids.START)
                {
                    Attacks.Activate(att.AGARRADA);
                    _yaAgarrado = false;
                }
                if (KeyFrameNumber == 1)
                {
                    if (!GrabbingSomeone)
                    { GotoAnim(ids.QUIETOCONSOCOTROCO, ids.START); }
                }
                // The LANZAR label serves both lifting and throwing. On the first pass, with
                // attack held, the enemy's class picks the carry animation (same for Citizen and
                // Pendejo, same for Cornudo and Motoquero) and the return skips the attack reset.
                // On a later pass (_yaAgarrado set), or without attack held, the enemy is turned
                // around, released and the fighter returns to idle.
                if (FrameReached == ids.LANZAR)
                {
                    if (GrabbedCharacter != null)
                    {
                        if ((KeyAttackHold) && (!_yaAgarrado))
                        {
                            _yaAgarrado = true;
                            if (GrabbedCharacter is ChrPANCHO)
                                Transition(ids.AGARRADA_EN_BRAZOS, 5);
                            if (GrabbedCharacter is ChrGORDA)
                                Transition(ids.AGARRADAGORDA, ids.AGARRADA_EN_BRAZOS, 5);
                            if (GrabbedCharacter is ChrCITIZEN)
                                Transition(ids.AGARRADACITIZEN, ids.AGARRADA_EN_BRAZOS, 5);
                            if (GrabbedCharacter is ChrCORNUDO)
                                Transition(ids.AGARRADACORNUDO, ids.AGARRADA_EN_BRAZOS, 5);
                            if (GrabbedCharacter is ChrMOTOQUERO)
                                Transition(ids.AGARRADACORNUDO, ids.AGARRADA_EN_BRAZOS, 5);
                            if (GrabbedCharacter is ChrPENDEJO)
                                Transition(ids.AGARRADACITIZEN, ids.AGARRADA_EN_BRAZOS, 5);
                            return;
                        }
                        else
                        {
                            GrabbedCharacter.FaceLeft = !GrabbedCharacter.FaceLeft;
                            ReleaseGrabbed("agarrada");
                            Transition(ids.QUIETOCONSOCOTROCO, ids.START, 5);
                        }
                    }
                    // Reached when no enemy is held or after a throw, so the grab attack never
                    // stays armed past this label.
                    Attacks.DeactivateAll();
                }
                // Keyframe 3 releases any held enemy and returns to the weapon idle.
                if (KeyFrameNumber == 3)
                {
                    ReleaseGrabbed("agarrada");
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 5);
                }
                // Entering the carry pose marks the enemy as held, so the next LANZAR pass throws
                // instead of lifting.
                if (FrameReached == ids.AGARRADA_EN_BRAZOS)
                {
                    _yaAgarrado = true;
                }
                // Carry idle shared in form by all carry animations: with the enemy gone it
                // returns to the weapon idle; otherwise Button2 makes the held enemy fire, attack
                // goes to the throw, jump launches, and left or right turns both fighter and enemy
                // and starts the carry walk. With no direction held the frame stops so the pose
                // holds.
                if (FrameReached == ids.QUIETO)
                {
                    if (GrabbedCharacter == null)
                    {
                        Transition(ids.QUIETOCONSOCOTROCO, ids.START, 5);
                        return;
                    }
                    else
                    {
                        if (KeyButton2)
                        {
                            DispararConEnemigo();
                        }
                        if (KeyAttack)
                        {
                            Transition(ids.LANZAR, 5);
                            return;
                        }
                        if (KeyJump)
                        {
                            SetJump(30);
                        }
                        if (KeyLeft)
                        {
                            FaceLeft = true;
                            GrabbedCharacter.FaceLeft = true;
                            Transition(ids.CAMINAR, 5);
                            Play();
                        }
                        else
                            if (KeyRight)
                            {
                                FaceLeft = false;
                                GrabbedCharacter.FaceLeft = false;
                                Transition(ids.CAMINAR, 5);
                                Play();
                            }
                            else
                            {
                                Stop();
                            }
                    }
                }
                // Keyframe 10 loops the carry walk; EjecuteInEachFrame handles walking and leaving
                // it on each of its frames.
                if (KeyFrameNumber == 10)
                {
                    GotoFrameLabel(ids.CAMINAR);
                }
            }
            if (AnimationName == ids.SUBIENDOCOLINA)
                if (KeyFrameNumber == 4) { GotoFrameLabel(ids.START); }
            // Weapon jump. Keyframe 1 starts the jump and re-enables the roll. The rising and
            // falling labels hold the frame until the arc reaches the matching phase, unless a
            // second jump starts the one-time roll or attack starts the air swing.
            if (AnimationName == ids.SALTOCONSOCOTROCO)
            {
                if (KeyFrameNumber == 1)
                {
                    SetJump(30);
                    _sobreSalto = false;
                }
                if (FrameReached == ids.SUBIENDO)
                {
                    if ((KeyJump) && (!_sobreSalto))
                    {
                        _sobreSalto = true;
                        Transition(ids.ROLL, 5);
                    }
                    else
                        if (KeyAttack)
                            Transition(ids.GOLPE, 3);
                        else
                        {
                            if (DireccionY > 0) { Play(); } else { Stop(); }
                        }
                }
                // While falling: DireccionY at zero or below resumes playback; otherwise the roll,
                // the air swing, or a held frame follows, in that order.
                if (FrameReached == ids.CALLENDO)
                {
                    if (DireccionY <= 0)
                    {
                        Play();
                    }
                    else if ((KeyJump) && (!_sobreSalto))
                    {
                        _sobreSalto = true;
                        Transition(ids.ROLL, 5);
                    }
                    else
                        if (KeyAttack)
                            Transition(ids.GOLPE, 3);
                        else
                            Stop();
                }
                if (FrameReached == ids.FIN)
                {
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3);
                }
                // Keyframe 7 holds while rising and steers with the direction keys; keyframe 8
                // holds while falling and plays the landing once DireccionY is zero or below.
                if (KeyFrameNumber == 7)
                {
                    if (DireccionY < 0) { Stop(); } else { Play(); }
                    ControlSaltando();
                }
                if (KeyFrameNumber == 8)
                {
                    if (DireccionY > 0) { Stop(); }
                    else
                    {
                        Transition(ids.FIN, 4);
                    }
                }
                // The air swing arms the common weapon hit and clears the attack and up latches,
                // so only presses during the swing count at keyframe 11.
                if (FrameReached == ids.GOLPE)
                {
                    Attacks.Activate(att.SOCOTROCO_COMUN);
                    _hitAttack = false;
                    _hitUp = false;
                }
                // End of the air swing. Within 100 units of ground, buffered up plus attack chains
                // into the combo's uppercut, else the weapon idle; higher up it goes back to the
                // rising or falling label according to DireccionY.
                if (KeyFrameNumber == 11)
                {
                    Attacks.DeactivateAll();
                    if (DistanceToGround() < 100)
                        if ((_hitUp) && (_hitAttack)) 
                            Transition(ids.COMBOS1, ids.UPPERCUT, 5);
                        else
                            Transition(ids.QUIETOCONSOCOTROCO, ids.START, 5);
                    else
                    {
                        if (DireccionY < 0) 
                            GotoFrameLabel(ids.SUBIENDO); 
                        else 
                            GotoFrameLabel(ids.CALLENDO); 
                    }
                }
                // Roll: keyframe 13 pushes upward by 30, and keyframes 14 and 15 hand back to the
                // rising label.
                if (KeyFrameNumber == 13)
                {
                    Impulse(0, -30, true);
                }
                if (KeyFrameNumber == 14)
                    {
                        GotoFrameLabel(ids.SUBIENDO);
                    }
                if (KeyFrameNumber == 15)
                {
                    Transition(ids.SUBIENDO, 5);
                }
            }
            // Cannon jump. The SALTO label starts the jump, and a Button2 press jumps straight to
            // the air shot. Button2 is reset to false when read so one press fires one shot.
            if (AnimationName == ids.SALTOQUIETO)
            {
                if (FrameReached == ids.SALTO)
                {
                    SetJump(30);
                    if (DireccionY < 0) { Stop(); } else { Play(); }
                    if (KeyButton2)
                    {
                        KeyButton2 = false;
                        GotoFrameLabel(ids.DISPARO_EN_AIRE);
                        return;
                    }
                }
                if (FrameReached == ids.SUBIENDO)
                {
                    if (DireccionY > 0) { Stop(); } else { Play(); }
                    if (KeyButton2)
                    {
                        KeyButton2 = false;
                        Transition(ids.DISPARO_EN_AIRE, 3);
                        return;
                    }
                }
                if (FrameReached == ids.CALLO)
                {
                    Transition(ids.QUIETO, ids.START, 3);
                }
                // Air shot: with beam charges left it adds a small recoil push before firing. A
                // Button2 press during this label is kept in _hitAttack so keyframes 5 and 6
                // repeat the shot; without it they return to the rising label.
                if (FrameReached == ids.DISPARO_EN_AIRE)
                {
                    if (Disparos > 0)
                        Impulse(-1, -7, true);
                    DispararBeam();
                    _hitAttack = false;
                    if (KeyButton2)
                    { _hitAttack = true; }
                    KeyButton2 = false;
                }
                if (KeyFrameNumber == 5)
                {
                    if (_hitAttack)
                    {
                        GotoFrameLabel(ids.DISPARO_EN_AIRE);
                    }
                    else
                    {
                        GotoFrameLabel(ids.SUBIENDO);
                    }
                }
                if (KeyFrameNumber == 6)
                {
                    if (_hitAttack)
                    {
                        GotoFrameLabel(ids.DISPARO_EN_AIRE);
                    }
                    else
                    {
                        GotoFrameLabel(ids.SUBIENDO);
                    }
                }
            }
            // Hit and death sequence: keyframes 1, 3 and 4 recover to an idle, keyframe 8 stops on
            // the death pose and sets Muerto, the thrown label holds while DireccionY is non-zero,
            // and keyframe 12 recovers after a throw.
            if (AnimationName == ids.GOLPEADO)
            {
                if (KeyFrameNumber == 1)
                { Transition(ids.QUIETO, ids.START, 3); }
                if (KeyFrameNumber == 3)
                { Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3); }
                if (KeyFrameNumber == 4)
                { Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3); }
                if (KeyFrameNumber == 8) { Stop(); Muerto = true; }

                if (FrameReached == ids.LANZADO_SOCOTROCO)
                {
                    if (DireccionY != 0) { Stop(); } else { Play(); }
                }
                if (KeyFrameNumber == 12)
                {
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 10);
                }
            }
            // Carrying the large enemy: same carry-idle rules as the grab, but attack throws by
            // switching to the grab sequence's LANZAR label, where the set _yaAgarrado leads to
            // the release branch.
            if (AnimationName == ids.AGARRADAGORDA)
            {
                if (FrameReached == ids.AGARRADA_EN_BRAZOS)
                {
                    _yaAgarrado = true;
                }
                if (FrameReached == ids.QUIETO)
                {
                    if (GrabbedCharacter == null)
                    {
                        Transition(ids.QUIETOCONSOCOTROCO, ids.START, 5);
                        return;
                    }
                    else
                    {
                        if (KeyButton2)
                        {
                            DispararConEnemigo();
                        }
                        if (KeyAttack)
                        {
                            Transition(ids.AGARRADACONSOCOTROCO, ids.LANZAR, 5);
                            return;
                        }
                        if (KeyJump)
                        {
                            SetJump(30);
                        }
                        if (KeyLeft)
                        {
                            FaceLeft = true;
                            GrabbedCharacter.FaceLeft = true;
                            Transition(ids.CAMINAR, 5);
                            Play();
                        }
                        else
                            if (KeyRight)
                            {
                                FaceLeft = false;
                                GrabbedCharacter.FaceLeft = false;
                                Transition(ids.CAMINAR, 5);
                                Play();
                            }
                            else
                            {
                                Stop();
                            }
                    }
                }
                if (KeyFrameNumber == 6)
                {
                    GotoFrameLabel(ids.CAMINAR);
                }
            }
            // Carrying a Citizen or Pendejo. The extra rule: more than 300 units above ground with
            // down and attack held starts the piledriver label before any other input is checked.
            if (AnimationName == ids.AGARRADACITIZEN)
            {
                if (FrameReached == ids.AGARRADA_EN_BRAZOS)
                {
                    _yaAgarrado = true;
                }
                if (FrameReached == ids.QUIETO)
                {
                    if (GrabbedCharacter == null)
                    {
                        Transition(ids.QUIETOCONSOCOTROCO, ids.START, 5);
                        return;
                    }
                    else
                    {
                        if ((DistanceToGround() > 300) && (KeyDown) && (KeyAttack))
                        {
                            GotoFrameLabel(ids.CLAVADO);
                            return;
                        }
                        // Attack releases the enemy first and then plays the grab sequence's throw
                        // label.
                        if (KeyAttack)
                        {
                            ReleaseGrabbed("agarrada");
                            Transition(ids.AGARRADACONSOCOTROCO, ids.LANZAR, 5);
                            return;
                        }
                        if (KeyJump)
                        {
                            SetJump(30);
                        }
                        if (KeyLeft)
                        {
                            FaceLeft = true;
                            GrabbedCharacter.FaceLeft = true;
                            Transition(ids.CAMINAR, 5);
                            Play();
                        }
                        else
                            if (KeyRight)
                            {
                                FaceLeft = false;
                                GrabbedCharacter.FaceLeft = false;
                                Transition(ids.CAMINAR, 5);
                                Play();
                            }
                            else
                            {
                                Stop();
                            }
                    }
                }
                if (KeyFrameNumber == 6)
                {
                    GotoFrameLabel(ids.CAMINAR);
                }
                // Piledriver landing: the frame holds until the fighter is within 50 units of
                // ground, then the enemy is released with the "clavado" tag and the fighter
                // returns to idle.
                if (KeyFrameNumber == 8)
                {
                    if (DistanceToGround() < 50)
                    {
                        Play();
                        ReleaseGrabbed("clavado");
                        Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3);
                    }
                    else
                        Stop();
                }
            }
            // Carrying a Cornudo or Motoquero: the lift adds a backward and upward push; keyframe
            // 1 holds while rising, keyframe 2 arms LANZADO, keyframe 3 holds while falling and
            // then releases with "clavado", and keyframe 5 returns to idle.
            if (AnimationName == ids.AGARRADACORNUDO)
            {
                if (FrameReached == ids.AGARRADA_EN_BRAZOS)
                {
                    _yaAgarrado = true;
                    Impulse(-10, -30, true);
                }
                if (KeyFrameNumber == 1)
                {
                    if (DireccionY < 0) { Stop(); } else { Play(); }
                }
                if (KeyFrameNumber == 2)
                {
                    Attacks.Activate(att.LANZADO);
                }
                if (KeyFrameNumber == 3)
                {
                    if (DireccionY > 0) { Stop(); } else { Play(); ReleaseGrabbed("clavado"); }
                }
                if (KeyFrameNumber == 5)
                {
                    GotoAnim(ids.QUIETOCONSOCOTROCO, ids.START);
                }
            }
            // Special attack reached from the start of the combo or the jumps with jump and attack
            // both held: keyframe 1 arms UNIQUE_KILL, keyframe 2 drops invincibility, and keyframe
            // 3 returns to idle.
            if (AnimationName == ids.UNIQUEKILL)
            {
                if (KeyFrameNumber == 1) { Attacks.Activate(att.UNIQUE_KILL); }
                if (KeyFrameNumber == 2) { Invencible = false; }
                if (KeyFrameNumber == 3) { Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3); }
            }
        }

        /// <summary>
        /// Game time in seconds when a walking state last saw its forward key released;
        /// CheckDblFoward compares against it to detect a double tap.
        /// </summary>
        double _lastPressFoward;

        /// <summary>
        /// Jump press buffered during a run, so the running jump starts on the first frame the
        /// fighter is on the ground.
        /// </summary>
        bool _saltarCorriendo = false;
        Character _targetAtontado;
        private void SecuenciaPlayer_CurrentSecHasChanged(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
        }
        /// <summary>
        /// Physics tuning, collision limit lines, the attack table and line overrides. All of these
        /// must exist before the frame handlers call Attacks.Activate or touch the line exceptions.
        /// </summary>
        private void Inicializaciones2()
        {
            CharFileFacingLeft = false;
            Floating = false;
            Gravity = 0.7;
            WalkAcceleration = 1.0;
            WalkMaxSpeed = 15.0;
            Friction = 0.6;
            RunAcceleration = 0.6;
            RunMaxSpeed = 20.0;
            CharacterScale = 1;
            Zoom = 1;
            ZOrder = 0.4;
            AirFriction = 0.05;
            JumpDistanceToGroundOffset = 20;
            Team = 1;
            // Starts the camera easing toward 0.5 right away; Update2 clears the transition flag
            // when it gets close.
            _zoomTarget = 0.5;
               _inZoomTransition = true;
            // Collition verification Limits
            LimitMap.Add(idl.BOTA_ADELANTE);
            // Body lines tested against map collisions; the slide temporarily adds the weapon
            // line.
            LimitMap.Add(idl.BOTA_ATRAS);
            LimitMap.Add(idl.BOTA_ADELANTE);
            LimitMap.Add(idl.PANTORRILLA_ADELANTE);
            LimitMap.Add(idl.PANTORRILLA_ATRAS);
            LimitMap.Add(idl.TORZO);
            LimitMap.Add(idl.ANTEBRASO_ADELANTE);
            LimitMap.Add(idl.ANTEBRASO_ATRAS);
            LimitMap.Add(idl.BRASO_ADELANTE);
            LimitMap.Add(idl.BRAZO_ATRAS);

            // ATAQUES
            AttackInfoClass att1 = Attacks.Create(att.SOCOTROCO_DERECHO, new Vector2(5, 0), 10, 10);
            // Every weapon attack shares one push vector and values and hits through the same
            // three weapon hitpoints. GotHit2 ignores hits landing on these hitpoints, so the
            // weapon never takes damage.
            att1.AddHitpoint(idh.PUNTA_DEL_ARMA);
            att1.AddHitpoint(idh.ARMA_2);
            att1.AddHitpoint(idh.ARMA1);

            AttackInfoClass att2 = Attacks.Create(att.SOCOTROCO_COMUN, new Vector2(5, 0), 10, 10);
            att2.AddHitpoint(idh.PUNTA_DEL_ARMA);
            att2.AddHitpoint(idh.ARMA_2);
            att2.AddHitpoint(idh.ARMA1);

            AttackInfoClass att3 = Attacks.Create(att.SOCOTROCO_ARRIBA, new Vector2(5, 0), 10, 10);
            att3.AddHitpoint(idh.PUNTA_DEL_ARMA);
            att3.AddHitpoint(idh.ARMA_2);
            att3.AddHitpoint(idh.ARMA1);

            AttackInfoClass att4 = Attacks.Create(att.SOCOTROCO_AEREO, new Vector2(5, 0), 10, 10);
            att4.AddHitpoint(idh.PUNTA_DEL_ARMA);
            att4.AddHitpoint(idh.ARMA_2);
            att4.AddHitpoint(idh.ARMA1);

            AttackInfoClass att5 = Attacks.Create(att.CLAVADO_MORTAL, new Vector2(5, 0), 10, 10);
            att5.AddHitpoint(idh.PUNTA_DEL_ARMA);
            att5.AddHitpoint(idh.ARMA_2);
            att5.AddHitpoint(idh.ARMA1);

            AttackInfoClass att6 = Attacks.Create(att.ESTOCADA_AL_PISO, new Vector2(5, 0), 10, 10);
            att6.AddHitpoint(idh.PUNTA_DEL_ARMA);
            att6.AddHitpoint(idh.ARMA_2);
            att6.AddHitpoint(idh.ARMA1);

            // The slide also hits with torso, knee and head, because the whole body slides into
            // the enemy.
            AttackInfoClass att7 = Attacks.Create(att.GOLPE_DESLIZANTE, new Vector2(5, 0), 10, 10);
            att7.AddHitpoint(idh.PUNTA_DEL_ARMA);
            att7.AddHitpoint(idh.ARMA_2);
            att7.AddHitpoint(idh.ARMA1);
            att7.AddHitpoint(idh.TORSO_2);
            att7.AddHitpoint(idh.TORSO_1);
            att7.AddHitpoint(idh.RODILLA_F);
            att7.AddHitpoint(idh.CABEZA);

            AttackInfoClass att8 = Attacks.Create(att.AGARRADA, new Vector2(5, 0), 10, 10);
            att8.AddHitpoint(idh.PUNTA_DEL_ARMA);
            att8.AddHitpoint(idh.ARMA_2);
            att8.AddHitpoint(idh.ARMA1);

            AttackInfoClass att9 = Attacks.Create(att.LANZADO, new Vector2(5, 0), 10, 10);
            att9.AddHitpoint(idh.PUNTA_DEL_ARMA);
            att9.AddHitpoint(idh.ARMA_2);
            att9.AddHitpoint(idh.ARMA1);

            AttackInfoClass att10 = Attacks.Create(att.UNIQUE_KILL, new Vector2(5, 0), 10, 10);
            att10.AddHitpoint(idh.PUNTA_DEL_ARMA);
            att10.AddHitpoint(idh.ARMA_2);
            att10.AddHitpoint(idh.ARMA1);

            // The kick hits only through the boot hitpoint.
            AttackInfoClass att11 = Attacks.Create(att.PATADA, new Vector2(5, 0), 10, 10);
            att11.AddHitpoint(idh.BOTA_B);

            // Hit points lineexceptions
            LineExceptions.Add(_lCara);
            // The face line lets Update2 swap in a hit sprite and tilt it; the muzzle line starts
            // invisible and only shows while the delayed cannon shot fades in.
            LineExceptions.Add(_lPuntaCanion);
            _lPuntaCanion.Opacity = 0;
            // The grabbed enemy follows this line while carried.
            GrabLineToFollow = idl.GRAB;

            // El manager de combos
            ComboMonitor.CharPrincipal = this;
        }
        /// <summary>
        /// Starts the change only when the mode really differs: to the melee weapon it opens the
        /// combo, to anything else it goes to the cannon idle. The idle states overwrite _arma on
        /// each frame, so in QUIETO attack always differs from Canion and starts the combo.
        /// </summary>
        private void CambiarArma(EnumTipoArma nuevaArma)
        {
            if (_arma != nuevaArma)
            {
                _arma = nuevaArma;
                if (_arma == EnumTipoArma.Socotroco)
                {
                    GotoAnim(ids.COMBOS1, ids.START);
                }
                else
                {
                    GotoAnim(ids.QUIETO, ids.START);
                }
            }
        }
        /// <summary>
        /// Nudges horizontal speed by 0.1 per frame toward the held direction; called on every
        /// frame of the cannon jump.
        /// </summary>
        private void MovimientoEnAire()
        {
            if (KeyLeft)
            {
                DireccionX = DireccionX - 0.1;
            }
            if (KeyRight)
            {
                DireccionX = DireccionX + 0.1;
            }
        }
        public void OnHitSomeone2(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {
        }
        /// <summary>
        /// Forwards to OnHitSomeone2 with the same arguments.
        /// </summary>
        public override void OnHitSomeone(Character chr, HitPoint hYouHit, HitPoint hYours, AttackInfoClass attack)
        {
            OnHitSomeone2(chr, hYouHit, hYours, attack);
        }
        /// <summary>
        /// True while a zoom change is under way; it blocks further Button3 presses until the zoom
        /// is within 0.2 of its target.
        /// </summary>
        bool _inZoomTransition;
        att _lastAttack;
        /// <summary>
        /// Per-frame effects after the input dispatcher: copies combat stats from ComboMonitor,
        /// animates the face after a hit, resets invincibility, runs the delayed cannon shot, eases
        /// the map zoom and keeps the fighter inside the map edges.
        /// </summary>
        public void Update2(GameTime gameTime)
        {
            // Los stats
            Strenght = ComboMonitor.Strenght;
            Speed1 = ComboMonitor.Speed;
            Power = ComboMonitor.Power;

                // The blood spit fires only on the first update after a hit, because _animGolpeado
                // is exactly 1 only before the first decrement.
                if (_animGolpeado > 0)
            {
                if (_animGolpeado == 1)
                {
                    TirarSangreEscupida();
                }
                _lCara.NombreSprite = "cara_18";
                // Tilts the face by -sin(t·π)·40 degrees in radians. At t = 1 and t = 0 the tilt
                // is 0; at t = 0.5 it is -40° (about -0.698 rad), so the head snaps and comes back
                // over the 0.2 second timer.
                _lCara.PlusAngle = -Math.Sin(_animGolpeado * Math.PI) * 40 * Math.PI / 180.0;
                _animGolpeado -= gameTime.ElapsedGameTime.TotalSeconds * 5;
            }
            else
            {
                // Null sprite and angle hand the face line back to the normal animation.
                _lCara.NombreSprite = null;
                _lCara.PlusAngle = null;
            }
                    
            // Invincibility from a plain hit lasts only until an update that is neither in a
            // transition nor in the hit sequence.
            if ( (!IsInTransition) && (AnimationName != ids.GOLPEADO ))
                Invencible = false;
            // Delayed cannon shot: muzzle opacity rises by 0.1 per update with face frame 6 up to
            // 0.5 and frame 7 above; when it reaches 1 it is reset to 0, the face is handed back
            // and one beam is fired, about ten updates after the start.
            if (_disparando)
            {
                if (_lPuntaCanion.Opacity.Value < 1)
                {
                    _lPuntaCanion.Opacity += 0.1;
                    if (_lPuntaCanion.Opacity <= 0.5)
                    {
                        _lCara.CurrentFrame = 6;
                    }
                    else
                        _lCara.CurrentFrame = 7;
                }
                else
                {
                    _lPuntaCanion.Opacity = 0;
                    _disparando = false;
                    _lCara.CurrentFrame = null;

                    DispararBeam();
                }
            }
            // Button2 starts the delayed shot only in cannon mode and outside flight, the combo
            // and the triple shot, which fire their own beams.
            if ((AnimationName != ids.VUELO) && (KeyButton2) && (_arma == EnumTipoArma.Canion) && (AnimationName != ids.COMBOS1) && (AnimationName != ids.TRIPLESHOT))
            {
                _disparando = true;
            }
            // Button3 steps the zoom target through 1, 0.5, 0.35, then back to 1, once per
            // finished transition.
            if ((KeyButton3) && (!_inZoomTransition))
            {
                _inZoomTransition = true;
                if (_zoomTarget == 1)
                {
                    _zoomTarget = 0.5;
                }
                else
                    if (_zoomTarget == 0.5)
                    {
                        _zoomTarget = 0.35;
                    }
                    else
                    {
                        _zoomTarget = 1; 
                    }
            }
            // Zoom moves 0.01 per update and is clamped so it never overshoots the target. Going
            // from 1 to 0.5 the distance drops under 0.2 after 31 updates (zoom about 0.69), which
            // unlocks the next Button3 press while easing goes on.
            if (Mapa.Zoom != _zoomTarget)
            {
                if (Mapa.Zoom < _zoomTarget) Mapa.Zoom = Math.Min(Mapa.Zoom + 0.01, _zoomTarget);
                if (Mapa.Zoom > _zoomTarget) Mapa.Zoom = Math.Max(Mapa.Zoom - 0.01, _zoomTarget);
                if (Math.Abs(Mapa.Zoom - _zoomTarget)  < 0.2)
                    _inZoomTransition = false;
            }
            // No dejarlo salirse de pantalla
            if (PositionX < Mapa.Flag(ids.TOPLEFT).PositionX + 400)
            {
                // Keeps the fighter at least 400 units inside the TOPLEFT and BOTTOMRIGHT flags of
                // the map.
                PositionX = Mapa.Flag(ids.TOPLEFT).PositionX + 400;
            }
            if (PositionX > Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400)
            {
                PositionX = Mapa.Flag(ids.BOTTOMRIGHT).PositionX - 400;
            }

        }

        /// <summary>
        /// The order matters: the base update runs first, then the input dispatcher reads the
        /// sequence player's current sequence, label and keyframe, and then Update2 applies effects
        /// that may depend on what the dispatcher set this frame, such as _disparando.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            EjecuteInEachFrame( SecuenciaPlayer.NombreDeSecActual, SecuenciaPlayer.CurrentFrameLabel, SecuenciaPlayer.CurrentKeyFrameNumber);
            Update2(gameTime);
        }


        // Callbacks
       
        public override void SendMessage(Character sender, string mesage, int iParam, string sParam)
        {
            base.SendMessage(sender, mesage, iParam, sParam);
            // Messages are compared in lower case, so "EstoyAtontado" and "estoyatontado" both
            // record the sender.
            mesage = mesage.ToLower();
            switch (mesage)
            {
                case "estoyatontado":
                    _targetAtontado = sender;
                    break;
						}
					}

        /// <summary>
        /// Spawns a blood character at the head playing its spit sequence, shifted 30 units ahead
        /// in the facing direction and 30 down, at scale 2. Its horizontal speed comes from
        /// Rnd.GetDouble with bounds -2 and -0.1 when facing left and 0.1 and 2.0 when facing
        /// right.
        /// </summary>
        private void TirarSangreEscupida()
        {
            Character chr = CrearCharacterAtHitpoint(ids.SANGRE, idh.CABEZA);
            if (chr != null)
            {
                chr.NombreSecuenciaActual = ids.ESCUPIDA;
                chr.FaceLeft = this.FaceLeft;
                if (FaceLeft)
                {
                    chr.PositionX = chr.PositionX - 30;
                    chr.DireccionX = Rnd.GetDouble(-2, -0.1);
                }
                else
                {
                    chr.PositionX = chr.PositionX + 30;
                    chr.DireccionX = Rnd.GetDouble(0.1, 2.0);
                }
                chr.PositionY = chr.PositionY + 30;
                chr.CharacterScale = 2;
            }
        }
        /// <summary>
        /// Forwards to GotHit2 with the same arguments.
        /// </summary>
        public override void GotHit(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack, Vector2 direction)
        {
            GotHit2(chr, hHitYou, hGotHit, attack, direction);
        }
        /// <summary>
        /// Resolves an incoming hit in a fixed order: hits on the fighter's own weapon, gas and
        /// beam projectiles are ignored; pickups are collected; invincibility or a LANZADO attack
        /// stops the rest; the five heavy attacks knock the fighter back; the fish tank costs 3
        /// energy; any other hit costs 1 energy and starts the face reaction or the death sequence.
        /// </summary>
        public void GotHit2(Character chr, HitPoint hHitYou, HitPoint hGotHit, AttackInfoClass attack,Vector2 direction)
        {
            if ((hGotHit.Is(idh.PUNTA_DEL_ARMA)) || (hGotHit.Is(idh.ARMA_2)) || (hGotHit.Is(idh.ARMA1)))
                return;
            
            // Recorded before the projectile filters, so even ignored hits update
            // BeingAttackPower.
            BeingAttackPower = chr.Power;

            if (chr is ChrPEDO)
                return;
            if (chr is ChrBEAM)
                return;

            // A bonus hit is a pickup: the pickup's current sequence picks the reward (3 runs, 25
            // energy, 10 beams, 2 grenades or 100 money), and the pickup is killed so it cannot be
            // collected twice.
            if (attack.Is( att.BONUS ))
            {
                Lol = true;
                switch (chr.NombreSecuenciaActual)
                {
                    case ids.CORRIDA : Corridas = Corridas + 3 ; break;
                    case ids.HEART: Energy = Energy + 25; break;
                    case ids.BEAM: Disparos = Disparos + 10; break;
                    case ids.GRANADA : Granadas = Granadas + 2 ; break;
                    case ids.MONEY: ComboMonitor.MoneyCount = ComboMonitor.MoneyCount + 100; break;
                }
                chr.Kill();
                return;
            }
            if (Invencible) return;
            // LANZADO is the fighter's own throw and piledriver attack, so it never damages him.
            if (attack.Is(att.LANZADO))
                return;
            if (!Invencible)
            {
                // Any damaging hit makes him drop the carried enemy first.
                if (GrabbedCharacter != null)
                    ReleaseGrabbed("agarrada");
                // The hurt sound is not restarted while it is still playing, so rapid hits do not
                // stack it.
                if (!SoundManager.Instance.IsPlaying("BillyGolpeado"))
                {
                    PlaySound("BillyGolpeado");
                }
                // Heavy attacks: the fighter turns against the attacker's horizontal motion (an
                // attacker moving left leaves him facing right), is pushed by an amount chosen per
                // attack, goes to the thrown label of the hit sequence, is set to the melee weapon
                // and becomes invincible until that sequence ends.
                if (attack.Is( att.GORDA_VOLADORA))
                {
                    FaceRight = chr.DireccionX < 0;
                    Impulse(-30, -10, true);
                    Transition(ids.GOLPEADO, ids.LANZADO_SOCOTROCO, 5);
                    _arma = EnumTipoArma.Socotroco;
                    Energy = Energy - 10 ;
                    Invencible = true;
                    return;
                }
                if (attack.Is( att.CUERNOS))
                {
                    FaceRight = chr.DireccionX < 0;
                    Impulse(-10, -10, true);
                    Transition(ids.GOLPEADO, ids.LANZADO_SOCOTROCO, 5);
                    _arma = EnumTipoArma.Socotroco;
                    Invencible = true;
                    Energy = Energy - (10 / Strenght);
                    return;
                }
                if (attack.Is( att.PANCHO_FLIP))
                {
                    FaceRight = chr.DireccionX < 0;
                    Impulse(-10, -20, true);
                    Transition(ids.GOLPEADO, ids.LANZADO_SOCOTROCO, 5);
                    _arma = EnumTipoArma.Socotroco;
                    Invencible = true;
                    Energy = Energy - 10 ;
                    return;
                }
                if (attack.Is( att.CITIZEN_PATADA))
                {
                    FaceRight = chr.DireccionX < 0;
                    Impulse(-20, 0, true);
                    Transition(ids.GOLPEADO, ids.LANZADO_SOCOTROCO, 5);
                    _arma = EnumTipoArma.Socotroco;
                    Invencible = true;
                    Energy = Energy - 10 ;
                    return;
                }
                if (attack.Is( att.MOTOQUERO_PATADA))
                {
                    FaceRight = chr.DireccionX < 0;
                    Impulse(-20, 0, true);
                    Transition(ids.GOLPEADO, ids.LANZADO_SOCOTROCO, 5);
                    _arma = EnumTipoArma.Socotroco;
                    Invencible = true;
                    Energy = Energy - 10 ;
                    return;
                }
            }
            // The fish tank hit costs 3 energy, spawns blood at the struck hitpoint and disarms
            // all of the attacker's attacks, so one contact hurts only once.
            if ((attack.Is( att.PECERA)) )
            { 
                Energy = Energy - 3;
                CrearCharacterAtHitpoint(ids.SANGRE,hGotHit.Name);
                Invencible = true;
                chr.Attacks.DeactivateAll();
                return;
            }
            // Plain hit, taken only when the face reaction from the last hit is over. Example: a
            // second hit 0.1 s after the first finds _animGolpeado near 0.5 and is ignored.
            if ((!Invencible) && (_animGolpeado <= 0))
            { 
                Invencible = true;
                // Rumbles the side the attacker stands on: left when its X is smaller.
                if (chr.PositionX < PositionX)
                {
                    this.Vibrator.Left(0.5,
                        0.5);
                }
                else
                {
                    this.Vibrator.Right(0.5,
                        0.5);
                }
                Energy = Energy - 1;
                ComboMonitor.CharPrincipal = this;
                // With energy left only the short face reaction plays; at zero or below the death
                // sequence starts, and its keyframe 8 sets Muerto.
                if (Energy > 0)
                {
                    _animGolpeado = 1;
                }
                else
				{
					Transition(ids.GOLPEADO, ids.MUERTE, 30);
				}
			}
		}
        private void TirarSangre(idh hitPointName)
		{
            CrearCharacterAtHitpoint(ids.SANGRE, hitPointName);
        }
        /// <summary>
        /// Flight controls: attack pushes up and spits a flame at the weapon tip. Each frame a side
        /// key is held, the side push grows by 0.005, so holding a direction speeds up sideways
        /// motion. Secondary sets _continue for the flight sequence's keyframe 5.
        /// </summary>
        private void ControlVolando()
        {
            if (KeyAttack)
            {
                Impulse(0,-10,false);
                DispararFlama();
            }
            if (KeyLeft)
            {
                FaceLeft = true;
                Impulse(-AngleOffset, 0, false);
                AngleOffset += 0.005;
                
            }
            if (KeyRight)
            {
                FaceRight = true;
                Impulse(AngleOffset, 0, false);
                AngleOffset += 0.005;
            }
            if (KeySecondary)
            { _continue = true; }
        }
        /// <summary>
        /// One-shot request to skip the next return to the ground segment of the flight sequence.
        /// </summary>
        bool _continue;
        /// <summary>
        /// Air steering for the weapon jump: faces and walks toward the held side; with both keys
        /// held the right side is applied last.
        /// </summary>
        private void ControlSaltando()
        {
            if (KeyLeft)
            {
                FaceLeft = true;
                Walk();
            }
            if (KeyRight)
            {
                FaceRight = true;
                Walk();
            }
        }
        private void DispararFlama()
        {
            CrearCharacterAtHitpoint(ids.FLAMA, idh.PUNTA_DEL_ARMA);
        }
        /// <summary>
        /// Set while the delayed cannon shot fades in; Update2 clears it when it fires.
        /// </summary>
        bool _disparando;
        int _combo=0;
        int _auxCount;
 
        /// <summary>
        /// Fires only with beam charges left and spends one; with none the call does nothing, which
        /// also silences the combo's and triple shot's beams.
        /// </summary>
        private void DispararBeam()
        {
            if (Disparos > 0)
            {
                Disparos = Disparos - 1;
                CrearCharacterAtHitpoint(ids.BEAM, idh.PUNTA_DEL_ARMA);
                CrearParticula("BasicExplosionBlue", idh.PUNTA_DEL_ARMA, 0);
                PlaySound("Beam");
            }
        }
        /// <summary>
        /// Only carried Pancho and Gorda enemies can fire; carrying any other type makes Button2 do
        /// nothing.
        /// </summary>
        private void DispararConEnemigo()
        {
            if (GrabbedCharacter != null)
            {
                if (GrabbedCharacter is ChrPANCHO)
                    ((ChrPANCHO)GrabbedCharacter).DispararMotaza();
                if (GrabbedCharacter is ChrGORDA)
                    ((ChrGORDA)GrabbedCharacter).DispararPedo();
            }
        }
        /// <summary>
        /// Spends one grenade and spawns it at the hand. Moving in the facing direction throws it
        /// farther and flatter (20, -5) than standing still or backing up (10, -10); with no
        /// grenades nothing happens.
        /// </summary>
        private void TirarGranada()
        {
            if (Granadas > 0)
            {
                Granadas = Granadas - 1;
                Character chr = CrearCharacterAtHitpoint(ids.GRANADA, idh.MANO_B);
                if (chr != null)
                {
                    chr.FaceLeft = FaceLeft;
                    if ((FaceLeft) && (KeyLeft) || (FaceRight) && (KeyRight))
                        chr.Impulse(20, -5, true);
                    else
                        chr.Impulse(10, -10, true);
                }
            }
        }
        /// <summary>
        /// Queues the kick stage of the combo; set by a buffered attack during keyframes 2 to 6 and
        /// cleared at the combo start.
        /// </summary>
        bool _debePegarPatada;
        /// <summary>
        /// Backward throw: same grenade spending, with a fixed (-10, -10) push.
        /// </summary>
        private void TirarGranadaAtras()
        {
            if (Granadas > 0)
            {
                Granadas = Granadas - 1;
                Character chr = CrearCharacterAtHitpoint(ids.GRANADA, idh.MANO_B);
                if (chr != null)
                {
                    chr.FaceLeft = FaceLeft;
                    chr.Impulse(-10, -10, true);
                }
            }
        }
       /// <summary>
       /// Upward throw: same grenade spending, with a straight (0, -20) push.
       /// </summary>
       private void TirarGranadaAlCielo()
        {
            if (Granadas > 0)
            {
                Granadas = Granadas - 1;
                Character chr = CrearCharacterAtHitpoint(ids.GRANADA, idh.MANO_B);
                if (chr != null)
                {
                    chr.FaceLeft = FaceLeft;
                    chr.Impulse(0, -20, true);
                }
            }
        }
        private void LimitarAngleOffset()
        {
            AngleOffset = AngleOffset - 0.0025;
            if (AngleOffset <= 0)
            {
                AngleOffset = 0;
            }
            if (AngleOffset >= 0.3)
            {
                AngleOffset = 0.3;
            }
        }

        /// <summary>
        /// True when the forward key comes back within 0.2 s of the last recorded release. Example:
        /// release at 10.00 s and press at 10.15 s gives 0.15, a run; press at 10.25 s gives 0.25,
        /// a walk.
        /// </summary>
        private bool CheckDblFoward()
        {
            bool retval = false;

            if (_gameTime.TotalGameTime.TotalSeconds - _lastPressFoward < 0.2)
            {
                retval = true;
            }

            return retval;
        }
        /// <summary>
        /// Per-frame input handling, called from Update with the player's current sequence, label
        /// and keyframe, so unlike the frame event handler it runs again on every frame a frame is
        /// shown. It reads held keys to pick transitions and fills the combo latches.
        /// </summary>
        private void EjecuteInEachFrame(ids AnimationName, ids FrameReached, int KeyFrameNumber)
        {
            // Cannon idle: loops at keyframe 3, then checks left, right and down in order, each
            // ending the call. Jump does not return, so Up, grenade and attack can still act on
            // the same frame.
            if (AnimationName == ids.QUIETO)
            {
                if (KeyFrameNumber == 3) { GotoFrameLabel(ids.START); }


                // Saca el arma si está quieto
                _arma = EnumTipoArma.Canion;
                // A double-tapped direction that matches the facing starts the weapon run;
                // otherwise the fighter turns and walks.
                if (KeyLeft)
                {
                    if ((FaceLeft) && (CheckDblFoward()))
                    {
                        Transition(ids.CORRIENDOCONSOCOTROCO, ids.START, 1);
                    }
                    else
                    {
                        FaceLeft = true;
                        Transition(ids.CAMINANDO, ids.START, 3);
                    }
                    return;
                }
                else
                    if (KeyRight)
                    {
                        if ((FaceRight) && (CheckDblFoward()))
                        {
                            Transition(ids.CORRIENDOCONSOCOTROCO, ids.START, 1);
                        }
                        else
                        {
                            FaceRight = true;
                            Transition(ids.CAMINANDO, ids.START, 3);
                        }
                        return;
                    }
                    else
                        if (KeyDown)
                        {
                            Transition(ids.AGACHADO, ids.START, 2);
                            return;
                        }
                        else
                            if (KeyJump)
                            {
                                Transition(ids.SALTOQUIETO, ids.START, 8);
                            }
                // Up raises the arm only outside a transition, so it does not restart while a
                // blend is running.
                if ((KeyUp) && (!IsInTransition))
                {
                    Transition(ids.QUIETO, ids.ARMA_ARRIVA,5);
                }
                if (KeyButton1)
                {
                    Transition(ids.TIRARGRANADA, ids.START, 3);
                }
                // Attack always goes to the combo here, since this state has just set the mode to
                // Canion.
                if (KeyAttack)
                {
                    CambiarArma(EnumTipoArma.Socotroco);
                }
            }
            // Cannon walk: climbing a slope in the direction of motion switches to the hill
            // animation; releasing the forward key records the time for the double tap and stops;
            // otherwise it keeps walking. Jump, down and grenade are checked after that.
            if (AnimationName == ids.CAMINANDO)
            {
                // Subiendo una colina
                if (((DireccionX > 0) && ( TipoPiso == EnumTipoPiso.SubidaDerecha)) ||
                    ((DireccionX < 0) && ( TipoPiso == EnumTipoPiso.SubidaIzquierda)))
                {
                    // Starts the hill animation at a frame offset from the current one so the step
                    // cycle does not jump.
                    Transition(ids.SUBIENDOCOLINA, FrameNumber + 5, 5);
                }
                if (((FaceRight) && (!KeyRight)) ||
                    ((FaceLeft) && (!KeyLeft)) )
                {
                    _lastPressFoward = _gameTime.TotalGameTime.TotalSeconds;
                    Transition(ids.QUIETO, ids.START, 3);
                }
                else
                {
                    Walk();
                }
                // Salta
                if (KeyJump)
                {
                    SetJump(20);
                    GotoAnim(ids.SALTOQUIETO, ids.SALTO);
                }
                if (KeyDown)
                {
                    Transition(ids.CAMINANDOARMAABAJO, FrameNumber + 5, 5);
                }
                if (KeyButton1)
                {
                    Transition(ids.TIRARGRANADA, ids.START, 3);
                }
            }
            // Flight: on the ground segment it lifts to the air segment once more than 10 units
            // up; keyframe 9 drops back when under 10 units. Steering runs on the ground label,
            // the air label and keyframes 8 and 9.
            if (AnimationName == ids.VUELO)
            {
                if (FrameReached == ids.ENTIERRA)
                {
                    if (DistanceToGround() > 10)
                    {
                        Transition(ids.VUELO, ids.ENAIRE, 5);
                    }
                    ControlVolando();
                }
                if (FrameReached == ids.ENAIRE)
                {
                    ControlVolando();
                }
                if (KeyFrameNumber == 8)
                {
                    ControlVolando();
                }
                if (KeyFrameNumber == 9)
                {
                    ControlVolando();
                    if (DistanceToGround() < 10)
                    {
                        Transition(ids.VUELO, ids.ENTIERRA, 5);
                    }
                }
            }
            if (AnimationName == ids.TIRARGRANADA)
            {
                // The grenade start picks the throw: Up for the upward throw, the key opposite the
                // facing for the backward throw, otherwise the forward throw plays on.
                if (FrameReached == ids.START)
                {
                    if (KeyUp)
                    {
                        Transition(ids.AL_CIELO, 3);
                    }
                    else
                        if ((FaceLeft && KeyRight) || (FaceRight && KeyLeft))
                        {
                            Transition(ids.TIROHACIAATRAS, 3);
                        }
                }
            }
            // CAMINANDORCONARMAABAJO
            if (AnimationName == ids.CAMINANDOARMAABAJO)
            {
                // Walk with arm down: loops at keyframe 4, stops on release, and returns to the
                // normal walk at a matching frame once down is released.
                if (KeyFrameNumber == 4)
                {
                    GotoFrameLabel(ids.START);
                }
                if (((FaceRight) && (!KeyRight)) ||
                    ((FaceLeft) && (!KeyLeft)))
                {
                    Transition(ids.QUIETO, ids.START, 3);
                }
                else
                {
                    Walk();
                }
                if (!KeyDown)
                {
                    Transition(ids.CAMINANDO, FrameNumber + 5, 5);
                }
                if (KeyJump)
                {
                    SetJump(20);
                    Transition(ids.SALTOQUIETO, ids.SALTO, 3);
                }
                if (KeyButton1)
                {
                    Transition(ids.TIRARGRANADA, ids.START, 3);
                }
            }
            // Crouch: holding down with exactly one side key turns the fighter and restarts the
            // crouch; releasing down stands up.
            if (AnimationName == ids.AGACHADO)
            {
                if (KeyDown)
                {
                    if ((KeyLeft && !KeyRight ) || ( !KeyLeft  && KeyRight ))
                    {
                        if (KeyLeft)
                        {
                            FaceLeft = true;
                        }
                        if (KeyRight)
                        {
                            FaceRight = true;
                        }
                        GotoFrameLabel(ids.START);
                    }
                }
                else
                {
                    Transition(ids.QUIETO, ids.START, 8);
                }
            }
            // Weapon walk: same slope and release rules as the cannon walk. Attack starts a grab
            // and ends the call, jump starts the weapon jump with a forward push, down crouches,
            // Button1 throws a grenade.
            if (AnimationName == ids.CAMINANDOCONSOCOTROCO)
            {
                if (((DireccionX > 0) && ( TipoPiso == EnumTipoPiso.SubidaDerecha)) ||
                    ((DireccionX < 0) && ( TipoPiso == EnumTipoPiso.SubidaIzquierda)))
                {
                    Transition(ids.SUBIENDOCOLINACONSOCOTROCO, FrameNumber + 5, 5);
                }
                if (((FaceRight ) && (!KeyRight)) ||
                    ((FaceLeft) && (!KeyLeft)))
                {
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3);
                    _lastPressFoward = _gameTime.TotalGameTime.TotalSeconds;
                }
                else
                {
                    Walk();
                }
                if (KeyAttack)
                {
                    Transition(ids.AGARRADACONSOCOTROCO, ids.START, 3);
                    return;
                }
                if (KeyJump)
                {
                    Impulse(5, 0, true);
                    GotoAnim(ids.SALTOCONSOCOTROCO, ids.START);
                }
                if (KeyDown)
                {
                    Transition(ids.AGACHADOCONSOCOTROCO, ids.START, 5);
                    return;
                }
                if (KeyButton1)
                {
                    Transition(ids.TIRARGRANADACONSOCOTROCO, ids.START, 3);
                }
            }
            // Weapon idle. Up at the start or keyframes 1 and 2 raises the weapon; at the raised
            // label the pose holds while Up stays pressed and plays on once released. The state
            // also sets the melee mode and zeroes horizontal speed on every frame.
            if (AnimationName == ids.QUIETOCONSOCOTROCO)
            {
                if (FrameReached == ids.START)
                {   
                    if (KeyUp)
                    {
                        Transition(ids.QUIETOCONSOCOTROCO, ids.ARMA_ARRIBA,1);
                    }
                }
                if (KeyFrameNumber == 1)
                {   if (KeyUp)
                    {
                        Transition(ids.QUIETOCONSOCOTROCO, ids.ARMA_ARRIBA, 1);
                    }

                }
                    if (KeyFrameNumber == 2)
                    {
                        if (KeyUp)
                        {
                            Transition(ids.QUIETOCONSOCOTROCO, ids.ARMA_ARRIBA, 1);
                        }

                    }
                if (KeyFrameNumber == 3) { GotoFrameLabel(ids.START); }
                if (FrameReached == ids.ARMA_ARRIBA)
                {
                    if (!KeyUp)
                        Play();
                    else
                        Stop();
                }
                _arma = EnumTipoArma.Socotroco;
                DireccionX = 0;
                // Attack with the back key swings backward; otherwise it opens the combo.
                // Returning ends the call so no movement is read the same frame.
                if (KeyAttack)
                {
                    if ((KeyLeft && FaceRight) || (KeyRight && FaceLeft))
                    {
                        Transition(ids.GOLPEPARADOCONSOCOTROCO, ids.STARTGOLPEATRAS, 3);
                    }
                    else
                        GotoAnim(ids.COMBOS1, ids.START);
                    return;
                }
                // Left and right follow the same rule as the cannon idle, except that a double tap
                // starts the run without returning, so the checks below can still act on that
                // frame.
                if (KeyLeft)
                {
                    if ((FaceLeft) && (CheckDblFoward()))
                    {
                        Transition(ids.CORRIENDOCONSOCOTROCO, ids.START, 5);
                    }
                    else
                    {
                        FaceLeft = true;
                        Transition(ids.CAMINANDOCONSOCOTROCO, ids.START, 3);
                        return;
                    }
                }
                if (KeyRight)
                {
                    if ((FaceRight) && (CheckDblFoward()))
                    {
                        Transition(ids.CORRIENDOCONSOCOTROCO, ids.START, 1);
                    }
                    else
                    {
                        FaceRight = true;
                        Transition(ids.CAMINANDOCONSOCOTROCO, ids.START, 3);
                        return;
                    }
                }
                if (KeyDown)
                {
                    Transition(ids.AGACHADOCONSOCOTROCO, ids.START, 5);
                    return;
                }
                if (KeyJump)
                {
                    Transition(ids.SALTOCONSOCOTROCO, ids.START, 8);
                }
                if (KeyButton1)
                {
                    Transition(ids.TIRARGRANADACONSOCOTROCO, ids.START, 3);
                }
                // Button2 in weapon stance switches to the cannon, which CambiarArma turns into
                // the cannon idle.
                if (KeyButton2)
                {
                    CambiarArma(EnumTipoArma.Canion);
                }
            }
            // Weapon crouch: at the start and keyframes 1 and 2 the same check runs: with down
            // held one side key turns the fighter and attack jumps to the poke, otherwise the loop
            // restarts; releasing down stands up.
            if (AnimationName == ids.AGACHADOCONSOCOTROCO)
            {
                if (FrameReached == ids.START)
                {
                    if (KeyDown)
                    {
                        if ((KeyLeft && !KeyRight) || (!KeyLeft && KeyRight))
                        {
                            if (KeyLeft)
                            {
                                FaceLeft = true;
                            }
                            if (KeyRight)
                            {
                                FaceRight = true;
                            }
                        }
                        if (KeyAttack)
                        {
                            GotoFrameLabel(ids.PEGAR);
                            return;
                        }
                        else
                        {
                            GotoFrameLabel(ids.START);
                        }
                    }
                    else
                    {
                        Transition(ids.QUIETOCONSOCOTROCO, ids.START, 2);
                    }
                }
                if (KeyFrameNumber == 1)
                {
                    if (KeyDown)
                    {
                        if ((KeyLeft && !KeyRight) || (!KeyLeft && KeyRight))
                        {
                            if (KeyLeft)
                            {
                                FaceLeft = true;
                            }
                            if (KeyRight)
                            {
                                FaceRight = true;
                            }
                        }
                        if (KeyAttack)
                        {
                            GotoFrameLabel(ids.PEGAR);
                            return;
                        }
                        else
                        {
                            GotoFrameLabel(ids.START);
                        }
                    }
                    else
                    {
                        Transition(ids.QUIETOCONSOCOTROCO, ids.START, 2);
                    }
                }
                if (KeyFrameNumber == 2)
                {
                    if (KeyDown)
                    {
                        if ((KeyLeft && !KeyRight) || (!KeyLeft && KeyRight))
                        {
                            if (KeyLeft)
                            {
                                FaceLeft = true;
                            }
                            if (KeyRight)
                            {
                                FaceRight = true;
                            }
                        }
                        if (KeyAttack)
                        {
                            GotoFrameLabel(ids.PEGAR);
                            return;
                        }
                        else
                        {
                            GotoFrameLabel(ids.START);
                        }
                    }
                    else
                    {
                        Transition(ids.QUIETOCONSOCOTROCO, ids.START, 2);
                    }
                }
                
            }
            // Per-frame parts of the standing strikes: the back key can still redirect the forward
            // swing, keyframe 3 re-arms the upward hit, and the slide keeps walking at the slide
            // speed while leaving a trail particle at the hip on the side the fighter faces.
            if (AnimationName == ids.GOLPEPARADOCONSOCOTROCO)
            {
                if (FrameReached == ids.STARTGOLPEADELANTE)
                {
                    if ((KeyLeft) && (FaceRight))
                    {
                        GotoFrameLabel(ids.STARTGOLPEATRAS);
                    }
                    if ((KeyRight) && (FaceLeft))
                    {
                        GotoFrameLabel(ids.STARTGOLPEATRAS);
                    }
                }
                if (KeyFrameNumber == 3)
                {
                            Attacks.Activate(att.SOCOTROCO_ARRIBA, true);
                }
                if (FrameReached == ids.GOLPE_DESLIZANTE)
                {
                    Walk(10, 50);
                    if (FaceLeft)
                        CrearParticula("billyestelaleft", idh.CADERA_1, 0.6);
                    else
                        CrearParticula("billyestelaRight", idh.CADERA_1, 0.6);
                }
            }
            if (AnimationName == ids.TIRARGRANADACONSOCOTROCO)
            {
            }
            if (AnimationName == ids.CAMBIARARMA)
            {
            }
            // Combo input: jump and attack held at the start jump to the special attack. Keyframes
            // 2 to 5 queue the kick as soon as attack is buffered.
            if (AnimationName == ids.COMBOS1)
            {
                if ((  FrameReached == ids.START)&&( KeyJumpHold)&&(KeyAttackHold))
                {
                    GotoAnim(ids.UNIQUEKILL, ids.START);
                }
                if ((KeyFrameNumber == 2) && ( _hitAttack ) && ( !_debePegarPatada))
                {
                    _debePegarPatada = true;
                    ClearKeysMemory();
                }
                if ((KeyFrameNumber == 3) && (_hitAttack) && (!_debePegarPatada)) { _debePegarPatada = true; ClearKeysMemory(); }
                if ((KeyFrameNumber == 4) && (_hitAttack) && (!_debePegarPatada)) { _debePegarPatada = true; ClearKeysMemory(); }
                if ((KeyFrameNumber == 5) && (_hitAttack) && (!_debePegarPatada)) { _debePegarPatada = true; ClearKeysMemory(); }

                // The shot-branch and stab keyframes are repeated every frame here so the weapon
                // mode and the stab attack stay set while those frames show.
                if (KeyFrameNumber == 24) { _arma = EnumTipoArma.Socotroco; GotoAnim(ids.QUIETOCONSOCOTROCO, ids.START); }
                if (KeyFrameNumber == 25) { _arma = EnumTipoArma.Socotroco; GotoAnim(ids.QUIETOCONSOCOTROCO, ids.START); }
                if (KeyFrameNumber == 36) { Attacks.Activate(att.ESTOCADA_AL_PISO); }
                if (KeyFrameNumber == 37) { Attacks.Activate(att.ESTOCADA_AL_PISO); }
                if (KeyFrameNumber == 38) { Attacks.Activate(att.ESTOCADA_AL_PISO); }
                // Verificacion de greta
                    if (KeyAttack)
                    {
                        // Latches every press seen while the combo plays; the frame handler reads
                        // and clears them at its decision keyframes.
                        _hitAttack = true;
                    }
                    if (KeyJump)
                    {
                        _hitJump = true;
                    }
                    if (KeyButton2)
                    {
                        _hitChange = true;
                    }
                    if (KeyUp)
                    {
                        _hitUp = true;
                    }
                    if (KeyDown)
                    {
                        _hitDown = true;
                    }
            }
            // Weapon run: attack with run charges left spends one and starts the slide. Falling
            // faster than 10 switches to the falling jump, and a jump press is buffered until the
            // fighter is on the ground. Releasing the forward key stops; otherwise the run keeps
            // walking at run speed.
            if (AnimationName == ids.CORRIENDOCONSOCOTROCO)
            {
                _arma = EnumTipoArma.Socotroco;
                if ((KeyAttack) && (Corridas > 0))
                {
                    Corridas = Corridas - 1;
                    Transition(ids.GOLPEPARADOCONSOCOTROCO, ids.GOLPE_DESLIZANTE, 5);
                }
                if (DireccionY > 10)
                {
                    Transition(ids.SALTOCONSOCOTROCO, ids.CALLENDO, 3);
                    _saltarCorriendo = false;
                }
                if (KeyJump)
                {
                    _saltarCorriendo = true;
                }
                if ((_saltarCorriendo) && (IsOnGround))
                {
                    GotoAnim(ids.SALTOCONSOCOTROCO, ids.SALTO_CORRIENDO);
                    SetJump(30);
                    Impulse(10, 0, true);
                    _saltarCorriendo = false;
                }
                if (((FaceLeft) && (!KeyLeft)) ||
                    ((FaceRight) && (!KeyRight)))
                {
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3);
                    CheckDblFoward();
                    _saltarCorriendo = false;
                }
                else
                {
                    Walk(1, 30);
                }
            }
            if (AnimationName == ids.TRIPLESHOT)
            {
            }
            // Weapon hill climb: leaving the slope (air below) returns to the weapon walk at a
            // matching frame. Attack starts the forward strike, jump leaps with a forward push,
            // and down crouches.
            if (AnimationName == ids.SUBIENDOCOLINACONSOCOTROCO)
            {
                if ((TipoPiso == EnumTipoPiso.Aire))
                {
                    Transition(ids.CAMINANDOCONSOCOTROCO, FrameNumber + 5, 10);
                }
                if (((FaceRight) && (!KeyRight)) ||
                    ((FaceLeft) && (!KeyLeft)))
                {
                    Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3);
                    _lastPressFoward = _gameTime.TotalGameTime.TotalSeconds;
                }
                else
                {
                    Walk();
                }
                if (KeyAttack)
                {
                    Transition(ids.GOLPEPARADOCONSOCOTROCO, ids.STARTGOLPEADELANTE, 3);
                    return;
                }
                if (KeyJump)
                {
                    SetJump(30);
                    Impulse(5, 0, true);
                    Transition(ids.SALTOCONSOCOTROCO, ids.SALTO, 3);
                }
                if (KeyDown)
                {
                    Transition(ids.AGACHADOCONSOCOTROCO, ids.START, 5);
                    return;
                }
                if (KeyButton1)
                {
                    Transition(ids.TIRARGRANADACONSOCOTROCO, ids.START, 3);
                }
            }
            // Carry walk: on the walk label and keyframes 7 to 9 the fighter walks slowly with the
            // enemy, and releasing the forward key returns to the carry idle. Jump and Button2
            // fire work during the walk too; keyframe 10 repeats the checks without moving.
            if (AnimationName == ids.AGARRADACONSOCOTROCO)
            {
                if (FrameReached == ids.CAMINAR)
                {
                    Walk(1, 10);
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if (KeyButton2)
                    {
                        DispararConEnemigo();
                    }
                }
                if (KeyFrameNumber == 7)
                {
                    Walk(1, 10);
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if (KeyButton2)
                    {
                        DispararConEnemigo();
                    }
                }
                if (KeyFrameNumber == 8)
                {
                    Walk(1, 10);
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if (KeyButton2)
                    {
                        DispararConEnemigo();
                    }
                }
                if (KeyFrameNumber == 9)
                {
                    Walk(1, 10);
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if (KeyButton2)
                    {
                        DispararConEnemigo();
                    }
                }
                if (KeyFrameNumber == 10)
                {
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if (KeyButton2)
                    {
                        DispararConEnemigo();
                    }
                }
            }
            // Cannon hill climb: same rules as the weapon hill climb, but leaving the slope
            // returns to the cannon walk and releasing goes to the cannon idle.
            if (AnimationName == ids.SUBIENDOCOLINA)
            {                
                if ((TipoPiso == EnumTipoPiso.Aire))
                {
                    Transition(ids.CAMINANDO, FrameNumber + 5, 10);
                }
                if (((FaceRight) && (!KeyRight)) ||
                    ((FaceLeft) && (!KeyLeft)))
                {
                    Transition(ids.QUIETO, ids.START, 3);
                    _lastPressFoward = _gameTime.TotalGameTime.TotalSeconds;
                }
                else
                {
                    Walk();
                }
                if (KeyAttack)
                {
                    Transition(ids.GOLPEPARADOCONSOCOTROCO, ids.STARTGOLPEADELANTE, 3);
                    return;
                }
                if (KeyJump)
                {
                    SetJump(30);
                    Impulse(5, 0, true);
                    Transition(ids.SALTOCONSOCOTROCO, ids.SALTO, 3);
                }
                if (KeyDown)
                {
                    Transition(ids.AGACHADOCONSOCOTROCO, ids.START, 5);
                    return;
                }
                if (KeyButton1)
                {
                    Transition(ids.TIRARGRANADACONSOCOTROCO, ids.START, 3);
                }
            }
            // Weapon jump input: jump and attack held at the start go to the special attack.
            // Steering runs on the rising and falling labels and the roll keyframes, and attack,
            // up and jump are latched for the frame handler's checks.
            if (AnimationName == ids.SALTOCONSOCOTROCO)
            {
                if ((FrameReached == ids.START) && (KeyJumpHold)&&(KeyAttackHold))
                {
                    GotoAnim(ids.UNIQUEKILL, ids.START);
                }
                if (FrameReached == ids.SUBIENDO)
                {
                    ControlSaltando();
                }
                if (FrameReached == ids.CALLENDO)
                {
                    ControlSaltando();
                }
                if (KeyFrameNumber == 13)
                {
                    ControlSaltando();
                }
                if (KeyFrameNumber == 14)
                {
                    ControlSaltando();
                }
                if (KeyAttack)
                {
                    _hitAttack = true;
                }
                if (KeyUp)
                {
                    _hitUp = true;
                }
                if (KeyJump)
                {
                    _hitJump = true;
                }
                // A grenade can be thrown on any frame of the weapon jump, once per frame that
                // Button1 reads as pressed.
                if (KeyButton1)
                {
                    TirarGranada();
                }
                // Button2 is consumed and turns the weapon jump into the cannon jump's air shot.
                if (KeyButton2)
                {
                    KeyButton2 = false;
                    Transition(ids.SALTOQUIETO, ids.DISPARO_EN_AIRE, 3);
                }
            }
            // Cannon jump input: the special attack as in the weapon jump; Button2 while rising
            // starts the air shot, and Button2 during the shot is latched so it repeats. Air
            // steering runs on every frame.
            if (AnimationName == ids.SALTOQUIETO)
            {
                if ((FrameReached  == ids.START)&&(KeyJumpHold)&&(KeyAttackHold))
                {
                    GotoAnim(ids.UNIQUEKILL ,ids.START);
                }
                if ((FrameReached == ids.SUBIENDO) && (KeyButton2))
                {
                    KeyButton2 = false;
                    Transition(ids.DISPARO_EN_AIRE, 3);
                    return;
                }
                if (FrameReached  == ids.DISPARO_EN_AIRE)
                {
                    if (KeyButton2)
                    { _hitAttack = true ; }
                    KeyButton2 = false;
                }
                MovimientoEnAire();
            }
            // Repeats the hit sequence's recovery and death keyframes on every frame, so they
            // apply even without a frame event.
            if (AnimationName == ids.GOLPEADO)
            {
                if (KeyFrameNumber == 1)
                { Transition(ids.QUIETO, ids.START, 3); }
                if (KeyFrameNumber == 3)
                { Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3); }
                if (KeyFrameNumber == 4)
                { Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3); }
                if (KeyFrameNumber == 8) { Stop();
                Muerto = true;
                }
            }
            // Carrying the large enemy: slow walk on the walk label and keyframes 3 to 5, and
            // keyframe 6 checks input without moving; releasing the forward key returns to the
            // carry idle.
            if (AnimationName == ids.AGARRADAGORDA)
            {
                if (FrameReached == ids.CAMINAR)
                {
                    Walk(1, 10);
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if (KeyButton2)
                    {
                        DispararConEnemigo();
                    }
                }
                if (KeyFrameNumber == 3)
                {
                    Walk(1, 10);
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if (KeyButton2)
                    {
                        DispararConEnemigo();
                    }
                }
                if (KeyFrameNumber == 4)
                {
                    Walk(1, 10);
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if (KeyButton2)
                    {
                        DispararConEnemigo();
                    }
                }
                if (KeyFrameNumber == 5)
                {
                    Walk(1, 10);
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if (KeyButton2)
                    {
                        DispararConEnemigo();
                    }
                }
                if (KeyFrameNumber == 6)
                {
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if (KeyButton2)
                    {
                        DispararConEnemigo();
                    }
                }
            }
            // Carrying a Citizen or Pendejo: same walk rules, and on the idle, the walk label and
            // keyframes 3 to 6, height above 300 with down and attack starts the piledriver. The
            // piledriver label keeps LANZADO armed on each frame.
            if (AnimationName == ids.AGARRADACITIZEN)
            {
                if ((FrameReached == ids.QUIETO ) && (DistanceToGround() > 300) && (KeyDown) && ( KeyAttack))
                {
                    GotoFrameLabel(ids.CLAVADO);
                }
                if (FrameReached == ids.CAMINAR)
                {
                    Walk(1, 10);
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if ((DistanceToGround() > 300) && (KeyDown) && (KeyAttack))
                    {
                        GotoFrameLabel(ids.CLAVADO);
                    }
                }
                if (KeyFrameNumber == 3)
                {
                    Walk(1, 10);
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if ((DistanceToGround() > 300) && (KeyDown) && (KeyAttack))
                    {
                        GotoFrameLabel(ids.CLAVADO);
                    }
                }
                if (KeyFrameNumber == 4)
                {
                    Walk(1, 10);
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if ((DistanceToGround() > 300) && (KeyDown) && (KeyAttack))
                    {
                        GotoFrameLabel(ids.CLAVADO);
                    }
                }
                if (KeyFrameNumber == 5)
                {
                    Walk(1, 10);
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if ((DistanceToGround() > 300) && (KeyDown) && (KeyAttack))
                    {
                        GotoFrameLabel(ids.CLAVADO);
                    }
                }
                if (KeyFrameNumber == 6)
                {
                    if (((!KeyLeft) && (FaceLeft)) ||
                        ((!KeyRight) && (FaceRight)))
                    {
                        Transition(ids.QUIETO, 5);
                    }
                    if (KeyJump)
                    {
                        SetJump(30);
                    }
                    if ((DistanceToGround() > 300) && (KeyDown) && (KeyAttack))
                    {
                        GotoFrameLabel(ids.CLAVADO);
                    }
                }
                if (FrameReached == ids.CLAVADO)
                {
                    Attacks.Activate(att.LANZADO);
                }
            }
            // Keyframe 4 of the Cornudo throw disarms the LANZADO hit armed at keyframe 2.
            if (AnimationName == ids.AGARRADACORNUDO)
            {
                if (KeyFrameNumber == 4)
                {
                    Attacks.DeactivateAll();
                }
            }
            // Keeps UNIQUE_KILL armed on keyframes 1 and 2 and returns to idle at keyframe 3.
            if (AnimationName == ids.UNIQUEKILL)
            {
                if (KeyFrameNumber == 1) { Attacks.Activate(att.UNIQUE_KILL); }
                if (KeyFrameNumber == 2) { Attacks.Activate(att.UNIQUE_KILL); }
                if (KeyFrameNumber == 3) { Transition(ids.QUIETOCONSOCOTROCO, ids.START, 3); }
            }
        }
    }
}
