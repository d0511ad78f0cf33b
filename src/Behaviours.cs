/*
 * Behaviors that move a MapElement one step per Update call and remove themselves from the element
 * once their distance limit is reached. A behavior does nothing until its element is set.
 * FallBehavior speeds up downward by a fixed gravity. MoveBehavior either steps along a fixed
 * vector or travels toward a point at a given speed, working out the vector from the element's
 * position on its first Update that has an element.
 */
using System;
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    public abstract class Behavior
    {
        public MapElement Element
        {
            get { return _element; }
            set { _element = value; }
        }
        public XNAMap Map
        {
            get { return _map; }
            set { _map = value; }
        }

        /// <summary>
        /// Protected so subclasses read and move the element directly; their Update methods return
        /// early while it is null.
        /// </summary>
        protected MapElement _element;
        private XNAMap _map;

        public Behavior()
        {
        }
        public virtual void Update(GameTime gameTime)
        {

        }

    }

    public class FallBehavior : Behavior
    {
        private double _gravity;
        private double _maxFallDistance;
        private double _fallDistance;
        private double _speed;

        public FallBehavior(double gravity, double maxFallDistance)
        {
            _gravity = gravity;
            _maxFallDistance = maxFallDistance;
        }

        /// <summary>
        /// Speed grows by gravity on each call and is truncated when applied, so with gravity 0.5
        /// the moves are 0, 1, 1, 2. The limit is checked before the step, so the last step may
        /// overshoot it, and removal happens on the following call.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (_element == null)
            {
                return;
            }
            if (_fallDistance < _maxFallDistance)
            {
                _speed += _gravity;
                _element.PositionY += (int)_speed;                
                _fallDistance += (int)_speed;
            }
            else
            {
                _element.RemoveBehavior(this);
            }
        }
    }
    public class MoveBehavior : Behavior
    {
        public MoveBehavior(double dirX, double dirY, double maxDistance)
        {
            _dirX = dirX;
            _dirY = dirY;
            _maxDistance = maxDistance;            
            // The length of the step vector, added to the travelled distance on each step; for (3,
            // 4) it is 5, so a maxDistance of 12 allows steps at 0, 5 and 10, then removal.
            _inc = Linea.GetDistance(new Vector2(0, 0), new Vector2((float)_dirX, (float)_dirY));
            _modo = Mode.MoveInDirection;
        }
        public MoveBehavior(Point punto, double speed)
        {
            _speed = speed;
            _dest = punto;
            _modo = Mode.MoveToPoint;
        }

        public override void Update(GameTime gameTime)
        {
            if (_element == null)
            {
                return;
            }
            // The start position is read here rather than in the constructor, so it is wherever
            // the element is when the first Update with an element runs.
            if (!_beenInitialized)
            {
                if (_modo == Mode.MoveInDirection)
                {
                    _x = Element.PositionX;
                    _y = Element.PositionY;
                }
                else
                {
                    _x = Element.PositionX;
                    _y = Element.PositionY;
                    _maxDistance = Linea.GetDistance(new Point((int)_x, (int)_y), new Point(_dest.X, _dest.Y));
                    double r = Linea.GetAngleRadians(new Point((int)_x, (int)_y), new Point(_dest.X, _dest.Y));
                    // The x step uses the sine and the y step the cosine of the angle Linea
                    // returns, each scaled by speed.
                    _dirY = Math.Cos(r)*_speed;
                    _dirX = Math.Sin(r) * _speed;
                    _inc = Math.Abs(_speed);
                }
                _beenInitialized = true;
            }
            if (_travelDistance < _maxDistance)
            {
                // Position is kept in doubles so fractional steps add up instead of being lost to
                // the element's integer coordinates.
                _x += _dirX;
                _y += _dirY;
                _element.PositionX = (int)_x;
                _element.PositionY = (int)_y;
                _travelDistance += _inc;                
            }
            else
            {
                _element.RemoveBehavior(this);
            }
        }

        private double _x;
        private double _y;
        private double _dirX;
        private double _dirY;
        private double _inc;
        private bool _beenInitialized = false;
        private Point _dest = new Point();
        private double _speed;
        private double _maxDistance;
        private double _travelDistance;

        private Mode _modo = Mode.MoveInDirection;

        private enum Mode
        {
            MoveToPoint,
            MoveInDirection
        }        
    }
}
