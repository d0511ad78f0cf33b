/*
 * Drives one AI-controlled character each frame through a timed state machine: it idles and
 * sometimes jumps or uses a secondary move, walks back and forth between patrol flags, attacks a
 * target the helper finds, or runs away after a PEDO hit. Update counts _timeOut down by the
 * elapsed seconds, and each state checks it to decide when to switch. YouGotHit can interrupt the
 * current state and start an escape. Update acts only by setting the character's key flags.
 */
namespace XnaAnimationCreator
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;

    public class AICitizen: CAI
    {
        /// <summary>
        /// Seconds left in the current state; the initial value of 2 makes a new AI act after two
        /// idle seconds.
        /// </summary>
        private double _timeOut = 2;
        /// <summary>
        /// Defaults to quieto, the first enum member, so a new AI starts idle.
        /// </summary>
        private EnumState _state;
        public List<ids> PatrolFlags
        {
            get { return _patrolFlags; }
            set { _patrolFlags = value; }
        }
        /// <summary>
        /// Flag ids visited in order; patrolling needs at least two, which the idle state checks
        /// before switching to it.
        /// </summary>
        private List<ids> _patrolFlags = new List<ids>();
        /// <summary>
        /// +1 walks forward through the flag list, -1 walks backward.
        /// </summary>
        private int _patrolDirection = 1;
        /// <summary>
        /// A flag counts as reached once Linea.GetDistance to it is at most this value.
        /// </summary>
        private double _offsetFlagDistance = 300;
        private int _currentFlag;

        /// <summary>
        /// Set by YouGotHit; true makes the escape run left.
        /// </summary>
        private bool _directionLeft;
        /// <summary>
        /// Set only when patrolling finds a target, so it is non-null whenever the attacking state
        /// runs.
        /// </summary>
        private Character _targetCharacter;
        private enum EnumState
        {
            quieto,
            patrullando,
            atacando,
            escapando,
            herido,
        }

        public override void Update(GameTime gameTime)
        {
            // With AI disabled, the timer is frozen as well.
            if (!XnaGeneral.AIActivada) return;

            _timeOut -= gameTime.ElapsedGameTime.TotalSeconds;

            switch (_state)
            {
                case EnumState.herido:
                    break;

                case EnumState.escapando:
                    if (_timeOut < 0)
                    {
                        _state = EnumState.quieto;
                        break;
                    }
                    // Keeps holding the direction away from the attacker on every frame until the
                    // timeout set in YouGotHit expires.
                    this.Character.KeyLeft = _directionLeft;
                    this.Character.KeyRight = !_directionLeft;
                    break;
                case EnumState.quieto:
                    // After the idle time runs out, the AI either jumps or, for ChrGORDA and
                    // ChrCORNUDO only, presses the secondary key; other types do nothing on that
                    // branch.
                    if (_timeOut < 0)
                    {
                        if (Rnd.GetInt(1, 2) == 1)
                        {
                            this.Character.KeyJump = true;
                        }
                        else
                        {
                            if (this.Character is ChrGORDA || this.Character is ChrCORNUDO)
                                this.Character.KeySecondary = true;
                        }

                        // With fewer than two flags the timer is not reset, so it stays negative
                        // and this branch acts again on every later frame.
                        if (this.PatrolFlags.Count >= 2)
                        {
                            _timeOut = Rnd.GetInt(5, 6);
                            _state = EnumState.patrullando;
                        }
                    }
                    break;
                case EnumState.patrullando:
                    if (_timeOut < 0)
                    {
                        _timeOut = Rnd.GetInt(1, 4);
                        _state = EnumState.quieto;
                        break;
                    }
                    Point target = _map.Flag(this.PatrolFlags[_currentFlag]).Position;
                    if (Linea.GetDistance(target, this.Character.Position) <= _offsetFlagDistance)
                    {
                        // Bounces at both ends: with three flags the index goes 0, 1, 2, then 3 is
                        // out of range so it becomes 1 with direction -1, then 0, then -1 becomes
                        // 1 with direction +1.
                        _currentFlag += _patrolDirection;
                        if (_currentFlag >= this._patrolFlags.Count)
                        {
                            _currentFlag = this._patrolFlags.Count - 2;
                            _patrolDirection = -1;
                        }
                        if (_currentFlag < 0)
                        {
                            _currentFlag = 1;
                            _patrolDirection = 1;
                        }
                        break;
                    }

                    // When the X positions are equal, neither key is pressed.
                    if (target.X < this.Character.PositionX) this.Character.KeyLeft = true;
                    if (target.X > this.Character.PositionX) this.Character.KeyRight = true;

                    // An enemy found within 1000 units ahead ends patrolling and starts an attack
                    // with a fresh timeout.
                    if ((_targetCharacter = _helper.FindTarget(1000)) != null)
                    {
                        _state = EnumState.atacando;
                        _timeOut = Rnd.GetInt(2, 5);
                    }

                    break;
                case EnumState.atacando:
                    // Attacking ends only by timeout, and it returns to idle, not to patrol.
                    if (_timeOut < 0)
                    {
                        _timeOut = Rnd.GetInt(1, 4);
                        _state = EnumState.quieto;
                        break;
                    }

                    // Between 200 and 10000 units away horizontally, each type uses its secondary
                    // within its own range band, for example ChrCITIZEN at 600 to 800; otherwise
                    // it walks toward the target. Closer than 200, it only attacks.
                    if (IsDistanceToTarget(200, 10000))
                    {
                        if (this.Character is ChrPENDEJO && IsDistanceToTarget(400, 600))
                        {
                            this.Character.KeySecondary = true;
                            break;
                        }
                        if (this.Character is ChrCITIZEN && IsDistanceToTarget(600, 800))
                        {
                            this.Character.KeySecondary = true;
                            break;
                        }
                        if (this.Character is ChrPANCHO && IsDistanceToTarget(300, 400))
                        {
                            this.Character.KeySecondary = true;
                            break;
                        }
                        if (this.Character is ChrMOTOQUERO && IsDistanceToTarget(300, 400))
                        {
                            this.Character.KeySecondary = true;
                            break;
                        }
                        if (_targetCharacter.PositionX < this.Character.PositionX)
                            this.Character.KeyLeft = true;
                        else
                            this.Character.KeyRight = true;
                    }
                    // Presses the primary attack unless the secondary key is already set.
                    if (!this.Character.KeySecondary)
                        this.Character.KeyAttack = true;

                    break;
            }
        }

        /// <summary>
        /// Compares only horizontal distance, inclusive at both ends.
        /// </summary>
        private bool IsDistanceToTarget(int min, int max)
        {
            double d = System.Math.Abs(this.Character.PositionX - _targetCharacter.PositionX);
            return (d >= min && d <= max);
        }

        public override void YouGotHit(Character charHityou, HitPoint charHityouHitpoint, HitPoint hittedHitpoint, AttackInfoClass Attack)
        {
            // Only a PEDO hit starts fleeing, and only while not already fleeing and not grabbed.
            if (Attack.Is(att.PEDO) && _state != EnumState.escapando && !this.Character.Grabbed)
            {
                this.Character.IsInTransition = false;
                if (this.Character is ChrCITIZEN)
                {
                    this.Character.Transition(ids.GOLPEADO2, ids.GOLPE_DESLIZANTE, 10);
                }
                else
                {
                    this.Character.Transition(ids.GOLPEADO, ids.GOLPE_DESLIZANTE, 10);
                }
                _state = EnumState.escapando;
                // Flees away from the hitter: a hitter on the right sets running left, and an
                // equal position sets running right.
                if (charHityou.PositionX > this.Character.PositionX)
                {
                    _directionLeft = true;
                }
                else
                {
                    _directionLeft = false;
                }
                // Ten seconds of fleeing before the AI returns to idle.
                _timeOut = 10;
            }
        }
    }
}
