/*
 * A game character built around an XnaSecuenciaPlayer that holds its animation, position,
 * hitpoints and drawing. Each Update runs the physics chosen by the map's ModoDeFisica, refreshes
 * the Key* control flags from the first player's pad or clears them for the CAI, advances the
 * animation and carries any grabbed character along a frame line; Draw then renders at the synced
 * position. Point-and-click moves store a pending action and target, route with the map's path
 * finder and fire the action in DoInteraction. Assign Mapa before route, flag or floor-based
 * calls, since its setter caches the PISO flag and builds the path finder.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Linq;


namespace XnaAnimationCreator {

    public class Character {

        #region miembros que le arme al volado para hacer lo del mouse sobre la pantalla

        /// <summary>
        /// Kind of target stored for a pending interaction; DoInteraction reads it to choose both
        /// the cast applied to _objetoAAccionar and the family of map callbacks to call.
        /// </summary>
        public enum TipoObjetoAInteractuarEnum {
            character,
            flag,
            ninguno,
            element
        };

        /// <summary>
        /// Pending action to run on arrival. DoInteraction has no branch for go, so arriving with
        /// go triggers no callback.
        /// </summary>
        public enum AccionEnum {
            goAndLook,
            goAndAction,
            goAndTalk,
            goAndUseItem,
            go
        };

        /// <summary>
        /// Ground classification returned by GetTipoPiso from a segment angle. Aire is the value
        /// each collision pass resets to before any contact is found.
        /// </summary>
        public enum EnumTipoPiso {
            Plano,
            SubidaIzquierda,
            SubidaDerecha,
            Aire,
            Pared
        };

        /// <summary>
        /// Kept within 0 to 100 by the Energy setter; the 100.0f literal is a float widened to
        /// double.
        /// </summary>
        private double _energy = 100.0f;
        private bool _isMovedByMouse = false;
        private bool _aiActive = true;
        private double _tintRed = 1;
        private double _tintGreen = 1;
        private double _tintBlue = 1;
        /// <summary>
        /// Multiplier applied, together with Strenght, to every energy loss in the Energy setter;
        /// the default 1 leaves losses unscaled when Strenght is also 1.
        /// </summary>
        private double _beingAttackPower = 1;

        private AccionEnum _accionActual = AccionEnum.go;
        private bool _startDie = false;
        private TipoObjetoAInteractuarEnum _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.ninguno;

        /// <summary>
        /// Target of the pending interaction: a MapaFlag, MapElement or Character, matching
        /// _tipoDeObjetoAInteractuar. The two must always be set together, because DoInteraction
        /// casts by the tag alone.
        /// </summary>
        private object _objetoAAccionar;

        /// <summary>
        /// Item handed to the use-item callbacks. DoInteraction does not clear it, so it keeps the
        /// last item until a ComeAndUseItem overload replaces it.
        /// </summary>
        private InventoryItem _inventarioAEntregar;

        public bool AiActive
        {
            get { return _aiActive; }
            set { _aiActive = value; }
        }

        public double TintRed
        {
            get { return _tintRed; }
            set { _tintRed = value; }
        }

        public double TintGreen
        {
            get { return _tintGreen; }
            set { _tintGreen = value; }
        }

        public double TintBlue
        {
            get { return _tintBlue; }
            set { _tintBlue = value; }
        }

        #region get_hit_methods

        /// <summary>
        /// True as soon as one attack is both active and flagged HitAll; an empty collection, or
        /// one with no active attacks, yields false. HitInvencible below runs the same scan on its
        /// own flag.
        /// </summary>
        public bool HitAll
        {
            get
            {
                foreach ( AttackInfoClass att in _attacks )
                {
                    if ( att.Active && att.HitAll )
                        return true;
                }
                return false;
            }
        }

        public bool HitInvencible
        {
            get
            {
                foreach ( AttackInfoClass att in _attacks )
                {
                    if ( att.Active && att.HitInvencible )
                        return true;
                }
                return false;
            }
        }

        #endregion get_hit_methods

        public bool StartDie
        {
            get { return _startDie; }
            set { _startDie = value; }
        }

        /// <summary>
        /// Override hook that Kill runs before notifying MeDieEvent subscribers.
        /// </summary>
        public virtual void OnDie()
        {
        }

        public double BeingAttackPower
        {
            get { return _beingAttackPower; }
            set { _beingAttackPower = value; }
        }

        /// <summary>
        /// Reads return the stored value; writes are applied as a difference from the current
        /// energy rather than stored directly.
        /// </summary>
        public double Energy
        {
            get { return _energy; }
            set
            {
                // Losses are scaled by _beingAttackPower / Strenght while gains pass through
                // unchanged. Example: energy 80 set to 60 gives aux -20; with _beingAttackPower 2
                // and Strenght 4 it becomes -10, leaving 70. With a positive _beingAttackPower and
                // a Strenght of 0, the scaled loss is negative infinity, so the clamp below sets
                // energy to 0.
                double aux = value - _energy;
                if ( aux < 0 )
                {
                    aux *= this._beingAttackPower / this.Strenght;
                }
                _energy += aux;
                // The clamp runs after the change, so setting 150 on a full bar leaves 100 and a
                // large hit never drives energy below 0.
                if ( _energy < 0 )
                {
                    _energy = 0;
                }
                if ( _energy > 100 )
                {
                    _energy = 100;
                }
            }
        }

        public bool IsMovedByMouse
        {
            get { return _isMovedByMouse; }
            set { _isMovedByMouse = value; }
        }

        /// <summary>
        /// True while a path-finder route is being walked. It is set from the result of CrearRuta,
        /// and cleared by NextMoveFollowPath once the route gives no further step, or by
        /// GotoMapFlag.
        /// </summary>
        private bool _isFollowinfPath = false;

        /// <summary>
        /// Case-insensitive equality through String.Compare with the current culture. Two nulls
        /// compare equal, while null against an empty string does not.
        /// </summary>
        public bool Compare(string a, string b)
        {
            return String.Compare(a, b, true) == 0;
        }

        public bool IsFollowinfPath
        {
            get { return _isFollowinfPath; }
            set { _isFollowinfPath = value; }
        }

        private bool _active = true;

        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        private CEnergyBar _energyBar = null;

        public CEnergyBar EnergyBar
        {
            get { return _energyBar; }
            set
            {
                _energyBar = value;
            }
        }

        private string _animWhenActionLow = "";

        public string AnimWhenActionLow
        {
            get { return _animWhenActionLow; }
            set { _animWhenActionLow = value; }
        }

        private string _animWhenActionMiddle = "";

        public string AnimWhenActionMiddle
        {
            get { return _animWhenActionMiddle; }
            set { _animWhenActionMiddle = value; }
        }

        private string _animWhenActionHigh = "";

        public string AnimWhenActionHigh
        {
            get { return _animWhenActionHigh; }
            set { _animWhenActionHigh = value; }
        }

        private string _animWhenTalkLow = "";

        public string AnimWhenTalkLow
        {
            get { return _animWhenTalkLow; }
            set { _animWhenTalkLow = value; }
        }

        private string _animWhenTalkMiddle = "";

        public string AnimWhenTalkMiddle
        {
            get { return _animWhenTalkMiddle; }
            set { _animWhenTalkMiddle = value; }
        }

        private string _animWhenTalkHigh = "";

        public string AnimWhenTalkHigh
        {
            get { return _animWhenTalkHigh; }
            set { _animWhenTalkHigh = value; }
        }

        private string _animWhenUseItemLow = "";

        public string AnimWhenUseItemLow
        {
            get { return _animWhenUseItemLow; }
            set { _animWhenUseItemLow = value; }
        }

        private string _animWhenUseItemMiddle = "";

        public string AnimWhenUseItemMiddle
        {
            get { return _animWhenUseItemMiddle; }
            set { _animWhenUseItemMiddle = value; }
        }

        private string _animWhenUseItemHigh = "";

        public string AnimWhenUseItemHigh
        {
            get { return _animWhenUseItemHigh; }
            set { _animWhenUseItemHigh = value; }
        }

        private string _animWhenLookLow = "";

        public string AnimWhenLookLow
        {
            get { return _animWhenLookLow; }
            set { _animWhenLookLow = value; }
        }

        private string _animWhenLookMiddle = "";

        public string AnimWhenLookMiddle
        {
            get { return _animWhenLookMiddle; }
            set { _animWhenLookMiddle = value; }
        }

        private string _animWhenLookHigh = "";

        public string AnimWhenLookHigh
        {
            get { return _animWhenLookHigh; }
            set { _animWhenLookHigh = value; }
        }

        /// <summary>
        /// Hit test against AbsoluteBoundBox in map coordinates. The left and top edges are
        /// inclusive, the right edge is exclusive and the bottom edge is inclusive: with box
        /// (120,100,40,100) the point (160,150) misses, while (150,200) hits.
        /// </summary>
        public bool DoesPointIntersectBoundBox( Point point )
        {
            Rectangle r = this.AbsoluteBoundBox;
            if ( point.X >= r.X &&
                point.Y >= r.Y &&
                point.X < ( ( r.X + r.Width ) ) &&
                !( point.Y > ( r.Y + r.Height ) ) )
                return true;
            else
                return false;
        }

        /// <summary>
        /// Box relative to Position, in unscaled sprite units; AbsoluteBoundBox scales and offsets
        /// it.
        /// </summary>
        private Rectangle _relBoundBox = new Rectangle( 0, 0, 0, 0 );

        public Rectangle RelativeBoundBox
        {
            get { return _relBoundBox; }
            set {
                _relBoundBox = value; 
            }
        }

        /// <summary>
        /// Scales the relative box by CharacterScale times Zoom, offsets it by Position and
        /// truncates each part to int. Example: relative (10,-50,20,50), CharacterScale 2, Zoom 1
        /// and Position (100,200) give (120,100,40,100).
        /// </summary>
        public Rectangle AbsoluteBoundBox
        {
            get
            {
                var wCharacter = this.CharacterScale * this.Zoom;
                return new Rectangle(
                    ( int ) ( _relBoundBox.X * wCharacter ) + this.Position.X,
                    ( int ) ( _relBoundBox.Y * wCharacter ) + this.Position.Y,
                    ( int ) ( _relBoundBox.Width * wCharacter ),
                    ( int ) ( _relBoundBox.Height * wCharacter ) );
            }
        }

        private Point _relInteractionPoint = new Point( 0, 0 );

        public Point RelInteractionPoint
        {
            get { return _relInteractionPoint; }
            set { _relInteractionPoint = value; }
        }

        /// <summary>
        /// Plain offset from Position with no scaling, unlike the bound box. The ComeAnd* overloads
        /// that target a Character route the walker to this point.
        /// </summary>
        public Point AbsoluteInteractionPoint
        {
            get
            {
                return new Point( _relInteractionPoint.X + this.Position.X, _relInteractionPoint.Y + this.Position.Y );
            }
        }

        private Point _relTalkPosition = new Point( 0, 0 );

        public Point RelTalkPosition
        {
            get { return _relTalkPosition; }
            set { _relTalkPosition = value; }
        }

        /// <summary>
        /// The talk offset is added to Position and then converted from map to screen coordinates
        /// when a map is set. Without a map, the map-space point is returned as is.
        /// </summary>
        public Point AbsoluteTalkPosition
        {
            get
            {
                Point p = new Point( _relTalkPosition.X + this.Position.X, _relTalkPosition.Y + this.Position.Y );
                if ( m_Mapa != null )
                {
                    p = m_Mapa.GetScreenPointAtMapPoint( p );
                }
                return p;
            }
        }

        private Character _parentCharacter = null;

        public Character ParentCharacter
        {
            get { return _parentCharacter; }
            set { _parentCharacter = value; }
        }

        /// <summary>
        /// Spawning is delegated to the map, with this character passed as parent. Without a map an
        /// error is displayed and null is returned, so callers must handle null.
        /// </summary>
        public Character CrearCharacter( ids clase )
        {
            if ( this.Mapa != null )
                return this.Mapa.CrearCharacter( clase, this );
            else
                XnaGeneral.DisplayError( "Se esta intentando crear un character del tipo " + clase + " en " + Nombre + " y el mapa esta en nulo" );
            return null;
        }

        /// <summary>
        /// Same as the overload above, but also passes a name to the map.
        /// </summary>
        public Character CrearCharacter( ids clase, string nombre )
        {
            if ( this.Mapa != null )
                return this.Mapa.CrearCharacter( clase, nombre, this );
            else
                XnaGeneral.DisplayError( "Se esta intentando crear un character del tipo " + clase + " en " + Nombre + " y el mapa esta en nulo" );
            return null;
        }

        /// <summary>
        /// Fires a named particle effect at the current position of a hitpoint of the current
        /// frame. When the hitpoint lookup gives null, nothing happens.
        /// </summary>
        public void CrearParticula( string nombreParticula, idh nombreHitpoint, double ZOrder )
        {
            var h = HitPoints[ nombreHitpoint ];
            if ( h != null )
            {
                Point p = h.Position;
                Particles.Trigger( nombreParticula, p.X, p.Y, ZOrder );
            }
        }

        public MapaFlag.EnumHeightPos HeightPos { get; set; }
        public bool InteractLookingLeft { get; set; }

        private string _description = "";

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private Color _talkColor = Color.Blue;

        public Color TalkColor
        {
            get { return _talkColor; }
            set { _talkColor = value; }
        }

        /// <summary>
        /// Queues the text on the map with the DIALOG tag, at the screen-space talk position and in
        /// _talkColor, passing this character's name. It does nothing without a map.
        /// </summary>
        public void Say( string text, double seconds )
        {
            if ( m_Mapa != null )
                this.m_Mapa.DrawText( this.m_nombre, text, AbsoluteTalkPosition.X, AbsoluteTalkPosition.Y, seconds, _talkColor, "DIALOG" );
        }

        /// <summary>
        /// Display time grows with length: 2 seconds plus a quarter second per character, so an
        /// 11-character line shows for 2 + 11/4 = 4.75 seconds. Empty text shows nothing, and text
        /// must not be null because Length is read.
        /// </summary>
        public void Say( string text )
        {
            double seconds = 2;
            if ( text.Length > 0 )
            {
                seconds = seconds + ( text.Length / 4.0 );
                this.Say( text, seconds );
            }
        }

        /// <summary>
        /// Last angle reported by the path finder in NextMoveFollowPath. It is cached, not
        /// recomputed, and keeps its old value after the route ends, while the distance is reset to
        /// 0.
        /// </summary>
        public double AngleToNextMapPoint
        {
            get
            {
                return _angleToNextMapPoint;
            }
        }

        public double DistanceToNextPathPoint
        {
            get
            {
                return _distanceToNextPathPoint;
            }
        }

        /// <summary>
        /// Runs the stored pending action against the stored target through the callbacks of
        /// Juego.Get.MapaCargado, not this.Mapa, choosing the callback by target kind and action.
        /// The casts rely on the kind tag matching the real type of _objetoAAccionar, which the
        /// ComeAnd* overloads ensure by setting both together. With action go or kind ninguno no
        /// callback runs, but the reset below still happens.
        /// </summary>
        public void DoInteraction()
        {
            if ( _tipoDeObjetoAInteractuar == TipoObjetoAInteractuarEnum.flag )
            {
                switch ( this._accionActual )
                {
                    case AccionEnum.goAndAction:
                        Juego.Get.MapaCargado.FlagOnAction( ( MapaFlag ) this._objetoAAccionar, this, 2 );
                        break;

                    case AccionEnum.goAndLook:
                        Juego.Get.MapaCargado.FlagOnLook( ( MapaFlag ) this._objetoAAccionar, this, 2 );
                        break;

                    case AccionEnum.goAndTalk:
                        Juego.Get.MapaCargado.FlagOnTalk( ( MapaFlag ) this._objetoAAccionar, this, 2 );
                        break;

                    case AccionEnum.goAndUseItem:
                        Juego.Get.MapaCargado.FlagOnUseItem( ( MapaFlag ) this._objetoAAccionar, this, this._inventarioAEntregar, 2 );
                        break;
                }
            }
            else if ( _tipoDeObjetoAInteractuar == TipoObjetoAInteractuarEnum.character )
            {
                switch ( this._accionActual )
                {
                    case AccionEnum.goAndAction:
                        Juego.Get.MapaCargado.CharacterOnAction( ( Character ) this._objetoAAccionar, this, 2 );
                        break;

                    case AccionEnum.goAndLook:
                        Juego.Get.MapaCargado.CharacterOnLook( ( Character ) this._objetoAAccionar, this, 2 );
                        break;

                    case AccionEnum.goAndTalk:
                        Juego.Get.MapaCargado.CharacterOnTalk( ( Character ) this._objetoAAccionar, this, 2 );
                        break;

                    case AccionEnum.goAndUseItem:
                        Juego.Get.MapaCargado.CharacterOnUseItem( ( Character ) this._objetoAAccionar, this, this._inventarioAEntregar, 2 );
                        break;
                }
            }
            else if ( _tipoDeObjetoAInteractuar == TipoObjetoAInteractuarEnum.element )
            {
                switch ( this._accionActual )
                {
                    case AccionEnum.goAndAction:
                        Juego.Get.MapaCargado.ElementOnAction( ( MapElement ) this._objetoAAccionar, this, 2 );
                        break;

                    case AccionEnum.goAndLook:
                        Juego.Get.MapaCargado.ElementOnLook( ( MapElement ) this._objetoAAccionar, this, 2 );
                        break;

                    case AccionEnum.goAndTalk:
                        Juego.Get.MapaCargado.ElementOnTalk( ( MapElement ) this._objetoAAccionar, this, 2 );
                        break;

                    case AccionEnum.goAndUseItem:
                        Juego.Get.MapaCargado.ElementOnUseItem( ( MapElement ) this._objetoAAccionar, this, this._inventarioAEntregar, 2 );
                        break;
                }
            }

            // Resetting here makes an interaction fire once; a second call without a new ComeAnd*
            // request does nothing.
            this._accionActual = AccionEnum.go;
            this._tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.ninguno;
            this._objetoAAccionar = null;
        }

        /// <summary>
        /// Advances the route state by one step. The path finder is asked for the angle and
        /// distance to the next waypoint from the current Position, with 5 passed as its extra
        /// argument. Only the cached values change, except on the last step: there
        /// DirectionDistance becomes a tenth of the remaining distance (30 left gives 3 per update)
        /// and keeps the current heading. Without a path finder nothing happens.
        /// </summary>
        public void NextMoveFollowPath()
        {
            double an = 0;
            double dist = 0;
            if ( _pathFinder != null )
            {
                // The query runs even when no route is active, but its result only counts while
                // _isFollowinfPath is true.
                if ( _pathFinder.GetDirAndAngleOfComando( this.Position, 5, out an, out dist ) && _isFollowinfPath )
                {
                    _distanceToNextPathPoint = dist;
                    _angleToNextMapPoint = an;
                    _isFollowinfPath = true;
                    if ( _pathFinder.IsLastStep() )
                        this.DirectionDistance = _distanceToNextPathPoint / 10;
                }
                else
                {
                    // When a route was active but gives no further step, the character is placed
                    // exactly on the route end, wherever stepping left it, and its speed is then
                    // zeroed.
                    if ( _isFollowinfPath )
                    {
                        this.Position = _pathFinder.End;
                    }
                    _isFollowinfPath = false;
                    _distanceToNextPathPoint = 0;
                    DirectionDistance = 0;
                }
            }
        }

        private double _angleToNextMapPoint = 0;

        private double _distanceToNextPathPoint = 0;

        /// <summary>
        /// Plain walk to a map point. It cancels any pending interaction, asks the path finder for
        /// a route and returns whether one was created; that result also becomes _isFollowinfPath.
        /// Without a path finder (no map, or a map without a grid) it returns false and changes
        /// nothing.
        /// </summary>
        public bool IrAPunto( Point goal )
        {
            if ( _pathFinder != null )
            {
                _accionActual = AccionEnum.go;
                _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.ninguno;
                _objetoAAccionar = null;
                return _isFollowinfPath = _pathFinder.CrearRuta( this.Position, goal );
            }
            return false;
        }

        /// <summary>
        /// Each ComeAnd* overload records the action, target kind and target, then routes to the
        /// target's interaction point: RealPosToInteract for flags and elements,
        /// AbsoluteInteractionPoint for characters. The pending action is stored even when routing
        /// fails, and it stays until DoInteraction or IrAPunto clears it.
        /// </summary>
        public bool ComeAndLook( MapaFlag flag )
        {
            if ( _pathFinder != null )
            {
                _accionActual = AccionEnum.goAndLook;
                _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.flag;
                _objetoAAccionar = flag;
                return _isFollowinfPath = _pathFinder.CrearRuta( this.Position, flag.RealPosToInteract );
            }
            return false;
        }

        public bool ComeAndAction( MapaFlag flag )
        {
            if ( _pathFinder != null )
            {
                _accionActual = AccionEnum.goAndAction;
                _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.flag;
                _objetoAAccionar = flag;
                return _isFollowinfPath = _pathFinder.CrearRuta( this.Position, flag.RealPosToInteract );
            }
            return false;
        }

        public bool ComeAndTalk( MapaFlag flag )
        {
            if ( _pathFinder != null )
            {
                _accionActual = AccionEnum.goAndTalk;
                _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.flag;
                _objetoAAccionar = flag;
                return _isFollowinfPath = _pathFinder.CrearRuta( this.Position, flag.RealPosToInteract );
            }
            return false;
        }

        /// <summary>
        /// The use-item variants also store the item that the map's use-item callback will receive.
        /// </summary>
        public bool ComeAndUseItem( MapaFlag flag, InventoryItem inv )
        {
            if ( _pathFinder != null )
            {
                _accionActual = AccionEnum.goAndUseItem;
                _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.flag;
                _objetoAAccionar = flag;
                _inventarioAEntregar = inv;
                return _isFollowinfPath = _pathFinder.CrearRuta( this.Position, flag.RealPosToInteract );
            }
            return false;
        }

        public bool ComeAndAction( MapElement ele )
        {
            if ( _pathFinder != null )
            {
                _accionActual = AccionEnum.goAndAction;
                _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.element;
                _objetoAAccionar = ele;
                return _isFollowinfPath = _pathFinder.CrearRuta( this.Position, ele.RealPosToInteract );
            }
            return false;
        }

        public bool ComeAndLook( MapElement ele )
        {
            if ( _pathFinder != null )
            {
                _accionActual = AccionEnum.goAndLook;
                _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.element;
                _objetoAAccionar = ele;
                return _isFollowinfPath = _pathFinder.CrearRuta( this.Position, ele.RealPosToInteract );
            }
            return false;
        }

        public bool ComeAndTalk( MapElement ele )
        {
            if ( _pathFinder != null )
            {
                _accionActual = AccionEnum.goAndTalk;
                _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.element;
                _objetoAAccionar = ele;
                return _isFollowinfPath = _pathFinder.CrearRuta( this.Position, ele.RealPosToInteract );
            }
            return false;
        }

        public bool ComeAndUseItem( MapElement ele, InventoryItem inv )
        {
            if ( _pathFinder != null )
            {
                _accionActual = AccionEnum.goAndUseItem;
                _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.element;
                _objetoAAccionar = ele;
                _inventarioAEntregar = inv;
                return _isFollowinfPath = _pathFinder.CrearRuta( this.Position, ele.RealPosToInteract );
            }
            return false;
        }

        /// <summary>
        /// The target character's interaction point is read once, when the route is built; if that
        /// character moves later, the route is not rebuilt here.
        /// </summary>
        public bool ComeAndLook( Character chr )
        {
            if ( _pathFinder != null )
            {
                _accionActual = AccionEnum.goAndLook;
                _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.character;
                _objetoAAccionar = chr;
                return _isFollowinfPath = _pathFinder.CrearRuta( this.Position, chr.AbsoluteInteractionPoint );
            }
            return false;
        }

        public bool ComeAndAction( Character chr )
        {
            if ( _pathFinder != null )
            {
                _accionActual = AccionEnum.goAndAction;
                _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.character;
                _objetoAAccionar = chr;
                return _isFollowinfPath = _pathFinder.CrearRuta( this.Position, chr.AbsoluteInteractionPoint );
            }
            return false;
        }

        public bool ComeAndTalk( Character chr )
        {
            if ( _pathFinder != null )
            {
                _accionActual = AccionEnum.goAndTalk;
                _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.character;
                _objetoAAccionar = chr;
                return _isFollowinfPath = _pathFinder.CrearRuta( this.Position, chr.AbsoluteInteractionPoint );
            }
            return false;
        }

        public bool ComeAndUseItem( Character chr, InventoryItem inv )
        {
            if ( _pathFinder != null )
            {
                _accionActual = AccionEnum.goAndUseItem;
                _tipoDeObjetoAInteractuar = TipoObjetoAInteractuarEnum.character;
                _objetoAAccionar = chr;
                _inventarioAEntregar = inv;
                return _isFollowinfPath = _pathFinder.CrearRuta( this.Position, chr.AbsoluteInteractionPoint );
            }
            return false;
        }

        #endregion

        #region ornitorrinco

        /// <summary>
        /// Created by the Mapa setter only when the map has a MapGrid, and set to null otherwise;
        /// every route-based method checks it first.
        /// </summary>
        private BusquedaCamino _pathFinder;

        public ids ClassName
        {
            get { return m_className; }
        }

        public string Nombre
        {
            get { return m_nombre; }
            set { m_nombre = value; }
        }

        /// <summary>
        /// Degree limits used by GetTipoPiso: up to 30 away from the axis counts as flat, and from
        /// 30 to 47 as a slope.
        /// </summary>
        private double _anguloNormal = 30;

        private double _anguloSubida = 47;

        public AttackInfoClass CrearAttack( att nombre )
        {
            return new AttackInfoClass( nombre );
        }

        /// <summary>
        /// Unlike NombreSecuenciaActual, this setter switches sequences without deactivating
        /// attacks. Both accessors tolerate a missing player.
        /// </summary>
        public ids AnimationName
        {
            get
            {
                if ( m_SecPlayer != null )
                    return m_SecPlayer.NombreDeSecActual;
                return ids.NINGUNO;
            }
            set
            {
                if ( m_SecPlayer != null )
                    m_SecPlayer.NombreDeSecActual = value;
            }
        }

        bool _keepCount = false;

        public bool KeepCount
        {
            get { return _keepCount; }
            set { _keepCount = value; }
        }

        public double AnguloNormal
        {
            get { return _anguloNormal; }
            set { _anguloNormal = value; }
        }

        public double AnguloSubida
        {
            get { return _anguloSubida; }
            set { _anguloSubida = value; }
        }

        private EnumTipoPiso _tipoPiso = EnumTipoPiso.Aire;

        public EnumTipoPiso TipoPiso
        {
            get { return _tipoPiso; }
            set { _tipoPiso = value; }
        }

        public delegate void CharacterDieDelegate( Character chr );

        /// <summary>
        /// Raised by Kill after OnDie, with the dying character as its argument.
        /// </summary>
        public event CharacterDieDelegate MeDieEvent;

        public GalveviaCollection2<LineException> LineExceptions
        {
            get
            {
                if ( m_SecPlayer != null )
                    return m_SecPlayer.LineExceptions;
                else
                    return null;
            }
        }

        public TraductorClass Traductor
        {
            get
            {
                if ( m_SecPlayer != null )
                    return m_SecPlayer.Traductor;
                else
                    return null;
            }
        }

        private struct FeetOnGround
        {
            public string HitPointName;

            public int X;

            public int Count;

            public FeetOnGround( string name, int x, int count )
            {
                Count = count;
                HitPointName = name;
                X = x;
            }
        }

        FeetOnGround _feetOnGround = new FeetOnGround( "", 0, 0 );

        /// <summary>
        /// Horizontal multiplier applied only in VerifyCollisionV7, exposed as Speed1; it is
        /// separate from the public Speed field.
        /// </summary>
        private double _speed = 1;

        public double Speed1
        {
            get { return _speed; }
            set { _speed = value; }
        }

        private double _strenght = 1;

        private List<Linea> _auxDistToGround = new List<Linea>();

        private double _power = 1;

        public double Strenght
        {
            get { return _strenght; }
            set { _strenght = value; }
        }

        public double Power
        {
            get { return _power; }
            set { _power = value; }
        }

        private CAI _ai = null;

        public CAI AI
        {
            get { return _ai; }
            // Links the controller back to this character, so the value must not be null. Once it
            // is set, Update stops reading the pad and lets the controller set the Key* flags.
            set
            {
                _ai = value;
                _ai.Character = this;
            }
        }

        /// <summary>
        /// Ground point copied from the map's PISO flag when Mapa is assigned; VerifyCollisionV7
        /// and DistanceToGround use only its Y. It keeps its previous value, initially (0,0), when
        /// the assigned map has no such flag.
        /// </summary>
        Point _pisoV7 = new Point();

        /// <summary>
        /// Marks the character dead, runs the OnDie override, then notifies MeDieEvent subscribers.
        /// It does not touch Active or StartDie, so Update and Draw keep running; Revive only
        /// clears the dead flag.
        /// </summary>
        public virtual void Kill()
        {
            _isDead = true;
            this.OnDie();
            if ( MeDieEvent != null )
            {
                MeDieEvent( this );
            }
        }

        public virtual void Reset()
        {
        }

        public void Revive()
        {
            _isDead = false;
        }

        /// <summary>
        /// Replaced by the GameTime passed to each Update call.
        /// </summary>
        protected GameTime _gameTime = new GameTime();

        public bool IsDead
        {
            get { return _isDead; }
        }

        private bool _isDead = false;

        public double PlayerMotionSpeed
        {
            get { return _playerMotionSpeed; }
            set
            {
                _playerMotionSpeed = value;
            }
        }

        private double _playerMotionSpeed = 1;

        public GameManagerClass GameManager
        {
            get;
            set;
        }

        public KeyboardAssignationClass KeyboardAssignation
        {
            get;
            set;
        }

        public bool HittingSomeone
        {
            get;
            set;
        }

        public double DireccionX
        {
            get { return m_direccion.X; }
            set { m_direccion.X = ( float ) value; }
        }

        public double DireccionY
        {
            get { return m_direccion.Y; }
            set { m_direccion.Y = ( float ) value; }
        }

        private double _zOrder = 1;

        public double ZOrder
        {
            get { return _zOrder; }
            set { _zOrder = value; }
        }

        public XnaSecuenciaPlayer SecuenciaPlayer
        {
            get
            {
                return m_SecPlayer;
            }
        }

        public CharState State
        {
            get;
            set;
        }

        /// <summary>
        /// Both properties derive from AtachToLedge, not State, so they can differ from State, for
        /// example after the ledge-release checks in the collision methods clear AtachToLedge while
        /// State is still OnGround.
        /// </summary>
        public bool IsOnAir
        {
            get { return !AtachToLedge; }
        }

        public bool IsOnGround
        {
            get { return AtachToLedge; }
        }

        public double Parallax
        {
            get;
            set;
        }

        #region floating

        /// <summary>
        /// When true, Update skips gravity in the two platformer modes. The field is public,
        /// alongside the Floating property.
        /// </summary>
        public bool floating = false;

        public bool Floating
        {
            get
            {
                return this.floating;
            }
            set
            {
                this.floating = value;
            }
        }

        #endregion floating

        public bool CanHitPlayers
        {
            get;
            set;
        }

        public bool CanHitEnemies
        {
            get;
            set;
        }

        private bool _invencible = false;

        /// <summary>
        /// No puede recibir ataques.
        /// </summary>
        public bool Invencible
        {
            get { return _invencible; }
            set { _invencible = value; }
        }

        /// <summary>
        /// True when the current facing differs from the facing the sprite files were drawn with,
        /// which means the frame is mirrored. Example: files drawn facing left with Face Right give
        /// true.
        /// </summary>
        public bool Invertido
        {
            get { return ( !( CharFileFacingLeft == FaceLeft ) ); }
        }

        public bool Attacking
        {
            get { return _attacks.Attacking(); }
        }

        public AttackCollection Attacks
        {
            get { return _attacks; }
        }

        private AttackCollection _attacks = new AttackCollection();

        public List<BeingHitInfoClass> BeingHits
        {
            get;
            set;
        }

        public bool IsAPlayer
        {
            get;
            set;
        }

        public enum CharDir { Left, Right };

        public enum CharState { OnAir, OnGround };

        private CharState StateAnterior
        {
            get;
            set;
        }

        public bool _FacingRight
        {
            get { return m_face == CharDir.Right; }
        }

        public bool _FacingLeft
        {
            get { return m_face == CharDir.Left; }
        }

        protected ids m_className = ids.NINGUNO;

        protected string m_nombre = "";

        protected Game m_game;

        private CharDir m_face = CharDir.Right;

        /// <summary>
        /// Facing of the source animation files, fixed in the constructor. Face, Invertido, Slide,
        /// Impulse and DispararRayo compare against it to decide mirroring.
        /// </summary>
        protected bool CharFileFacingLeft;

        /// <summary>
        /// Setting the facing also sets the player's horizontal inversion, which is on exactly when
        /// the new facing differs from CharFileFacingLeft. The setter needs the sequence player,
        /// which the constructor creates.
        /// </summary>
        public CharDir Face
        {
            get { return m_face; }
            set
            {
                m_face = value;
                if ( m_face == CharDir.Right )
                    m_SecPlayer.InvertirHorizontal = CharFileFacingLeft;
                if ( m_face == CharDir.Left )
                    m_SecPlayer.InvertirHorizontal = !CharFileFacingLeft;
            }
        }

        public bool FaceLeft
        {
            get { return Face == CharDir.Left; }
            set {
                if ( value ) Face = CharDir.Left;
                else Face = CharDir.Right;
            }
        }

        public bool FaceRight
        {
            get { return Face == CharDir.Right; }
            set
            {
                if ( !value ) Face = CharDir.Left;
                else Face = CharDir.Right;
            }
        }

        /// <summary>
        /// Current frame of the sequence truncated to int; setting it jumps straight to that frame
        /// without a transition.
        /// </summary>
        public int FrameNumber
        {
            get
            {
                return ( int ) m_SecPlayer.CurrentFrameNumber;
            }
            set
            {
                m_SecPlayer.GoToFrameNumber( value );
            }
        }

        public AnimationsNameAndFrame AnimQuieto
        {
            get;
            set;
        }

        public AnimationsNameAndFrame AnimSaltando
        {
            get;
            set;
        }

        public AnimationsNameAndFrame AnimCaminando
        {
            get;
            set;
        }

        public AnimationsNameAndFrame AnimCallendo
        {
            get;
            set;
        }

        public AnimationsNameAndFrame AnimAtaque1
        {
            get;
            set;
        }

        public AnimationsNameAndFrame AnimAtaque2
        {
            get;
            set;
        }

        public AnimationsNameAndFrame AnimAgachado
        {
            get;
            set;
        }

        public AnimationsNameAndFrame CurrentAnim
        {
            get;
            set;
        }

        public AnimationsNameAndFrame LastAnim
        {
            get;
            set;
        }

        /// <summary>
        /// Velocity as a heading in degrees; setting it keeps the current magnitude. Y grows
        /// downward, as gravity in Update treats it, so 90 points down: velocity (3,4) set to 90
        /// becomes about (0,5).
        /// </summary>
        public double DirectionAngleGra
        {
            get
            {
                return Linea.GetAngleGrad( new Vector2( 0, 0 ), new Vector2( ( float ) DireccionX, ( float ) DireccionY ) );
            }
            set
            {
                var dist = this.DirectionDistance;
                value = ( value * Math.PI ) / 180.0;
                DireccionX = Math.Cos( Convert.ToDouble( value ) ) * dist;
                DireccionY = Math.Sin( Convert.ToDouble( value ) ) * dist;
            }
        }

        /// <summary>
        /// Velocity magnitude; setting it rescales the vector along its current heading, so (3,4)
        /// set to 10 becomes (6,8).
        /// </summary>
        public double DirectionDistance
        {
            get
            {
                return ( Linea.GetDistance( new Vector2( 0, 0 ), new Vector2( ( float ) DireccionX, ( float ) DireccionY ) ) );
            }
            set
            {
                var ang = Linea.GetAngleRadians( new Vector2( 0, 0 ), new Vector2( ( float ) DireccionX, ( float ) DireccionY ) );
                DireccionX = Math.Cos( Convert.ToDouble( ang ) ) * value;
                DireccionY = Math.Sin( Convert.ToDouble( ang ) ) * value;
            }
        }

        public Point GetPos( int x, int y )
        {
            return new Point( this.Position.X + x, this.Position.Y + y );
        }

        /// <summary>
        /// The sequence player owns the integer position. Writes also refresh _VecPos, so the Scum
        /// mode's fractional position restarts from the new point.
        /// </summary>
        public Point Position
        {
            get
            {
                return m_SecPlayer.Position;
            }
            set
            {
                m_SecPlayer.Position = value;
                _VecPos = new Vector2( Position.X, Position.Y );
            }
        }

        /// <summary>
        /// Writes truncate into the player but keep the fractional part in _VecPos; reads return
        /// the player's integer value. PositionY below works the same way.
        /// </summary>
        public double PositionX
        {
            get
            {
                return m_SecPlayer.PositionX;
            }
            set
            {
                m_SecPlayer.PositionX = ( int ) value;
                _VecPos.X = ( float ) value;
            }
        }

        public double PositionY
        {
            get
            {
                return m_SecPlayer.PositionY;
            }
            set
            {
                m_SecPlayer.PositionY = ( int ) value;
                _VecPos.Y = ( float ) value;
            }
        }

        public Point Scroll
        {
            get
            {
                return m_SecPlayer.Scroll;
            }
            set
            {
                m_SecPlayer.Scroll = value;
            }
        }

        /// <summary>
        /// Reads 1.0 without a player, which leaves AbsoluteBoundBox scaled by CharacterScale
        /// alone.
        /// </summary>
        public double Zoom
        {
            get
            {
                if ( m_SecPlayer != null )
                    return m_SecPlayer.Zoom;
                else
                    return 1.0;
            }
            set
            {
                if ( m_SecPlayer != null )
                    m_SecPlayer.Zoom = ( float ) value;
            }
        }

        /// <summary>
        /// Velocity per update in map units, exposed as DireccionX and DireccionY. The physics
        /// modes multiply it by timeSpeed or by the game manager's motion speed before adding it to
        /// the position.
        /// </summary>
        private Vector2 m_direccion = new Vector2( 0, 0 );

        /// <summary>
        /// Last position at which the V6-style collision checks found no map contact.
        /// </summary>
        protected Point m_lastPosition = new Point( 0, 0 );

        public float Speed = 200;

        public string[] GotoGoal = new string[] { "","","","","","","","" };

        /// <summary>
        /// Snapshot of _VecPos taken at the start of each Update.
        /// </summary>
        private Vector2 _VecLastPos = new Vector2();

        /// <summary>
        /// Floating-point position used by the Scum physics mode, so motion smaller than a pixel
        /// builds up across updates; the Position setters keep it in sync.
        /// </summary>
        private Vector2 _VecPos = new Vector2();

        protected bool m_CollisionHappened;

        Point _lasPosition = new Point();

        private int _team = 0;

        public int Team
        {
            get { return _team; }
            set { _team = value; }
        }

        private double _characterScale = 1;

        public double CharacterScale
        {
            get { return _characterScale; }
            set { _characterScale = value; }
        }

        public Point ScreenCenter
        {
            get
            {
                return XnaDisplay.ScreenCenter;
            }
        }

        public double Gravity
        {
            get;
            set;
        }

        public double WalkAcceleration
        {
            get;
            set;
        }

        public double WalkMaxSpeed
        {
            get;
            set;
        }

        public double RunAcceleration
        {
            get;
            set;
        }

        public double RunMaxSpeed
        {
            get;
            set;
        }

        public double Friction
        {
            get;
            set;
        }

        public double AirFriction
        {
            get;
            set;
        }

        public double JumpDistanceToGroundOffset
        {
            get;
            set;
        }

        public double AngleOffset
        {
            get
            {
                return m_SecPlayer.AngleOffset;
            }
            set
            {
                m_SecPlayer.AngleOffset = value;
            }
        }

        /// <summary>
        /// Degree view of the radian AngleOffset; writing 90 stores pi/2.
        /// </summary>
        public double AngleOffsetGrad
        {
            get
            {
                return ( this.AngleOffset * 180 ) / Math.PI;
            }
            set
            {
                this.AngleOffset = ( value * Math.PI ) / 180;
            }
        }

        /// <summary>
        /// Proxies the map's flag. It reads true and ignores writes while no map is assigned.
        /// </summary>
        public bool PlataformerCollision
        {
            get
            {
                if ( Mapa != null )
                    return Mapa.PlataformerCollision;
                return true;
            }
            set
            {
                if ( Mapa != null )
                    Mapa.PlataformerCollision = value;
            }
        }

        XnaSecuenciaPlayer m_SecPlayer;

        public XnaSecuenciaPlayer AnimPlayer
        {
            get
            {
                return m_SecPlayer;
            }
        }

        public void GotoFrameLabel( ids label )
        {
            m_SecPlayer.GoToKeyFrameLabel( label );
        }

        /// <summary>
        /// Switches sequence through NombreSecuenciaActual, so attacks are deactivated only if the
        /// sequence really changes, then jumps to the label.
        /// </summary>
        public void GotoAnim( ids anim, ids label )
        {
            this.NombreSecuenciaActual = anim;
            this.m_SecPlayer.GoToKeyFrameLabel( label );
        }

        public void GotoFrameNumber( int number )
        {
            m_SecPlayer.GoToFrameNumber( number );
        }

        /// <summary>
        /// Changing to a different sequence first deactivates every attack, so the old animation's
        /// hit windows do not carry into the new one. Assigning the current name does nothing, so
        /// it does not restart the sequence.
        /// </summary>
        public ids NombreSecuenciaActual
        {
            get
            {
                return m_SecPlayer.NombreDeSecActual;
            }
            set
            {
                if ( m_SecPlayer.NombreDeSecActual != value )
                {
                    this.Attacks.DeactivateAll();
                    m_SecPlayer.NombreDeSecActual = value;
                }
            }
        }

        void m_SecPlayer_CurrentSecHasChanged( ids AnimationName, ids FrameReached, int KeyFrameNumber )
        {
        }

        /// <summary>
        /// The frame's position is synced before recomputing, so hitpoints land in map coordinates
        /// for the current Position. The variant below does the same but ignores mirroring.
        /// </summary>
        public void RecalcularHitpoints()
        {
            m_SecPlayer.Frame.Position = this.Position;
            m_SecPlayer.Frame.RecalcularHitpoints( Invertido );
        }

        public void RecalcularHitpointsSinInvertir()
        {
            m_SecPlayer.Frame.Position = this.Position;
            m_SecPlayer.Frame.RecalcularHitpoints( false );
        }

        public ListaDeHitPoints HitPoints
        {
            get
            {
                return m_SecPlayer.Frame.Hitpoints;
            }
        }

        private bool _hitPointsRecalculados = false;

        private ListaDeHitPoints _hitpointsAntes;

        /// <summary>
        /// Character this one is holding; Update moves it every frame along the frame line named by
        /// GrabLineToFollow.
        /// </summary>
        private Character _grabbedCharacter;

        private bool _grabbed = false;

        public Character GrabbedCharacter
        {
            get { return _grabbedCharacter; }
            set { _grabbedCharacter = value; }
        }

        /// <summary>
        /// Clears the held character's Grabbed flag, notifies it through YouAreReleased with the
        /// message, then drops the reference. It does nothing when no one is held.
        /// </summary>
        public void ReleaseGrabbed( string message )
        {
            if ( GrabbedCharacter != null )
            {
                GrabbedCharacter.Grabbed = false;
                GrabbedCharacter.YouAreReleased( message );
                GrabbedCharacter = null;
            }
        }

        /// <summary>
        /// Override hook called by the holder's ReleaseGrabbed after this character's Grabbed flag
        /// is cleared.
        /// </summary>
        public virtual void YouAreReleased( string message )
        {
        }

        /// <summary>
        /// Plays a cue through the shared SoundManager instance.
        /// </summary>
        public void PlaySound( string cueName )
        {
            SoundManager.Instance.Play( cueName );
        }

        public bool GrabbingSomeone
        {
            get
            {
                return !( GrabbedCharacter == null );
            }
        }

        public bool Grabbed
        {
            get { return _grabbed; }
            set { _grabbed = value; }
        }

        private idl _grabLineToFollow = idl.NINGUNO;

        public idl GrabLineToFollow
        {
            get { return _grabLineToFollow; }
            set { _grabLineToFollow = value; }
        }

        /// <summary>
        /// Makes this character hold chr if it holds no one yet, and marks chr as grabbed. When it
        /// already holds someone, it returns false and changes nothing.
        /// </summary>
        public virtual bool YouGrabedMe( Character chr, att atackName )
        {
            if ( GrabbedCharacter == null )
            {
                _grabbedCharacter = chr;
                chr.Grabbed = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ground-contact flag set by collision resolution. Jumps, vertical impulses and the
        /// ledge-release checks clear it, and SetJump works only while it is true.
        /// </summary>
        public bool AtachToLedge
        {
            get;
            set;
        }

        /// <summary>
        /// Ids of frame lines tested against the map in the V6 collision methods. Unlisted lines
        /// never collide, so with an empty list the character passes through all geometry in those
        /// modes.
        /// </summary>
        private List<idl> _limitMap = new List<idl>();

        public List<idl> LimitMap
        {
            get { return _limitMap; }
            set { _limitMap = value; }
        }

        private List<idl> _limitDown = new List<idl>();

        public List<idl> LimitDown
        {
            get { return _limitDown; }
            set { _limitDown = value; }
        }

        private List<idl> _limitFront = new List<idl>();

        public List<idl> LimitFront
        {
            get { return _limitFront; }
            set { _limitFront = value; }
        }

        private List<idl> _limitBack = new List<idl>();

        public List<idl> LimitBack
        {
            get { return _limitBack; }
            set { _limitBack = value; }
        }

        private List<idl> _limitUp = new List<idl>();

        public List<idl> LimitUp
        {
            get { return _limitUp; }
            set { _limitUp = value; }
        }

        public GrabInfoClass GrabInfo
        {
            get;
            set;
        }



        private XNAMap m_Mapa = null;

        /// <summary>
        /// Assigning a map caches its PISO flag position for the flat-floor check and builds a path
        /// finder when the map has a grid, clearing it otherwise. Setting null also clears the path
        /// finder but keeps the old floor point.
        /// </summary>
        public XNAMap Mapa
        {
            get { return m_Mapa; }
            set
            {
                m_Mapa = value;
                if ( m_Mapa != null && m_Mapa.MapFlags.ContainsKey( ids.PISO ) )
                {
                    this._pisoV7 = m_Mapa.MapFlags[ ids.PISO ].Position;
                }
                if ( m_Mapa != null && m_Mapa.MapGrid != null )
                {
                    this._pathFinder = m_Mapa.BusquedaDeCaminoFactory();
                }
                else
                    this._pathFinder = null;
            }
        }

        /// <summary>
        /// Spawns a child of class clase at the end point (Fin) of a hitpoint, rotated around
        /// Position by AngleOffset, with mirroring, when the character is tilted. It returns null
        /// without a map, without that hitpoint, or when the map creates nothing.
        /// </summary>
        public Character CrearCharacterAtHitpoint( ids clase, idh hittpointName )
        {
            Character chr = null;
            HitPoint hit = null;

            if ( m_Mapa != null )
            {
                if ( ( hit = this.HitPoints[ hittpointName ] ) != null )
                {
                    var p = hit.Fin;
                    if ( AngleOffset != 0 )
                    {
                        p = Linea.Rotar( p, this.Position, AngleOffset, this.Invertido );
                    }
                    chr = m_Mapa.CrearCharacter( clase, this );

                    if ( chr != null )
                        chr.Position = p;
                }
            }

            return chr;
        }

        public void ApplyImpulse( Vector2 Impulse )
        {
            return;
        }

        #endregion ornitorrinco

        private bool m_LockearSecuencia = false;

        private KeyFrameClass _auxKeyFrame = new KeyFrameClass();

        /// <summary>
        /// List that VerifyCollisionV6 passes to the map's overlap query for floor segments and
        /// then iterates; the same instance is reused on every call.
        /// </summary>
        private List<Piso.Segmento> _listaDePisosQueCollisionan = new List<Piso.Segmento>();

        /// <summary>
        /// Builds the sequence player from the sprite folder and animation file, starting at
        /// firstAnim, and sets platformer defaults: gravity 0.5, walk acceleration 1 up to 5, run
        /// 0.6 up to 10, ground friction 0.6, air friction 0.1. The character starts in the air at
        /// (0,0) with ZOrder 0.9, no map and no AI, so Update reads the pad until AI is assigned.
        /// </summary>
        public Character( Microsoft.Xna.Framework.Game game, ids className,
            string spriteFolder,
            string XmlAnimFile,
            ids firstAnim,
            bool CharFacingLeft,
            Character parent )
        {
            m_game = game;
            m_className = className;
            GameManager = new GameManagerClass();
            GameManager.MotionSpeed = 1;
            this._parentCharacter = parent;
            if ( this._parentCharacter != null )
            {
                // A spawned character copies its parent's team once; later changes to the parent's
                // team do not reach it.
                this.Team = this._parentCharacter.Team;
            }
            m_SecPlayer = new XnaSecuenciaPlayer( game, spriteFolder, XmlAnimFile, firstAnim );
            m_SecPlayer.CurrentSecHasChanged += new XnaSecuenciaPlayer.FrameReachedDelegate( m_SecPlayer_CurrentSecHasChanged );
            m_SecPlayer.PartentCharacter = this;
            CharFileFacingLeft = CharFacingLeft;

            Floating = false;
            State = CharState.OnAir;
            Position = new Point( 0, 0 );
            Gravity = 0.5;
            WalkAcceleration = 1.0;
            WalkMaxSpeed = 5.0;
            Friction = 0.6f;
            AirFriction = 0.1f;
            RunAcceleration = 0.6f;
            RunMaxSpeed = 10.0;
            CharacterScale = 1;
            Zoom = 1;
            PlayerMotionSpeed = 1;
            ZOrder = 0.9;
            JumpDistanceToGroundOffset = 10;

            Parallax = 1;

            AnimQuieto = new AnimationsNameAndFrame( "quieto" );
            AnimCaminando = new AnimationsNameAndFrame( "caminando" );
            AnimSaltando = new AnimationsNameAndFrame( "saltando", "start" );
            AnimCallendo = new AnimationsNameAndFrame( "saltando", "POR_CAER" );
            AnimAtaque1 = new AnimationsNameAndFrame( "pedo" );
            AnimAtaque2 = new AnimationsNameAndFrame( "punch" );
            CurrentAnim = AnimQuieto;

            CanHitPlayers = true;
            CanHitEnemies = true;
            IsAPlayer = true;

            BeingHits = new List<BeingHitInfoClass>();

            PlataformerCollision = true;

            KeyboardAssignation = new KeyboardAssignationClass();
            AtachToLedge = false;
            GrabInfo = new GrabInfoClass();
            HeightPos = MapaFlag.EnumHeightPos.Middle;
            InteractLookingLeft = true;
        }

        /// <summary>
        /// Pulls horizontal velocity toward zero by Friction on the ground or AirFriction in the
        /// air, scaled by timeSpeed, and stops at zero instead of reversing. With friction 0.6, 0.3
        /// becomes 0 and 2.0 becomes 1.4. Vertical velocity is untouched.
        /// </summary>
        private void AplicarFriccion( float timeSpeed )
        {
            if ( State == CharState.OnGround )
            {
                if ( DireccionX > 0 )
                {
                    DireccionX = DireccionX - ( ( float ) Friction * timeSpeed );
                    if ( DireccionX < 0 )
                    {
                        DireccionX = 0;
                    }
                }
                if ( DireccionX < 0 )
                {
                    DireccionX = DireccionX + ( ( float ) Friction * timeSpeed );
                    if ( DireccionX > 0 )
                    {
                        DireccionX = 0;
                    }
                }
            }
            else if ( State == CharState.OnAir )
            {
                if ( DireccionX > 0 )
                {
                    DireccionX = DireccionX - ( ( float ) AirFriction * timeSpeed );
                    if ( DireccionX < 0 )
                    {
                        DireccionX = 0;
                    }
                }
                if ( DireccionX < 0 )
                {
                    DireccionX = DireccionX + ( ( float ) AirFriction * timeSpeed );
                    if ( DireccionX > 0 )
                    {
                        DireccionX = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Derives CharacterScale from the vertical position between two map flags: 100 percent at
        /// the bottom flag, scaleAtTop percent at the top flag, and linear in between and beyond.
        /// Example: bottom Y 600, top Y 200 and scaleAtTop 50 give a line through (400,50) and
        /// (0,100); at Position.Y 400, y is 200, the value is 75 and the scale becomes 0.75.
        /// </summary>
        public double CalcularPerspectiva( ids flagBottom, ids flagTop, double scaleAtTop )
        {
            // With no flags at all, 1 is returned and the scale is left as is; when flags are
            // present, both named ones must exist.
            if ( this.Mapa.MapFlags.Count == 0 )
                return 1;

            int wYGlobal = this.Mapa.MapFlags[ flagBottom ].PositionY - this.Mapa.MapFlags[ flagTop ].PositionY;
            double a, b;

            // scaleAtTop is truncated to int for the line, so 50.9 percent acts as 50. When
            // GetLineFunction reports failure, the current scale is returned unchanged.
            if ( Linea.GetLineFunction(
                new Point( wYGlobal, ( int ) scaleAtTop ),
                new Point( 0, 100 ), out a, out b ) )
            {
                int y = this.Mapa.MapFlags[ flagBottom ].PositionY - this.Position.Y;
                double scaleFinal = ( ( a * y ) + b );
                scaleFinal = scaleFinal / 100;
                this.CharacterScale = scaleFinal;
                return scaleFinal;
            }
            else
            {
                return this.CharacterScale;
            }
        }

        /// <summary>
        /// Stop and Play below freeze or resume the sequence player; without a player they do
        /// nothing.
        /// </summary>
        public void Stop()
        {
            if ( m_SecPlayer != null )
                m_SecPlayer.Stoped = true;
        }

        public void Play()
        {
            if ( m_SecPlayer != null )
                m_SecPlayer.Stoped = false;
        }

        /// <summary>
        /// One simulation step, in this order: physics, controls or AI, animation advance, then
        /// grab positioning. Inactive characters skip everything, including AI and animation.
        /// </summary>
        public virtual void Update( Microsoft.Xna.Framework.GameTime gameTime )
        {
            if ( !Active )
                return;
            _hitPointsRecalculados = false;

            // Frame-time factor normalised to 16 ms: about 1.04 at 60 updates per second (16.67
            // ms) and about 2.08 at 33.3 ms, so velocities are expressed per 16 ms tick.
            float timeSpeed = ( float ) ( gameTime.ElapsedGameTime.TotalMilliseconds / 16.0 );
            this._gameTime = gameTime;
            // The previous float position is recorded before any mode moves the character.
            _VecLastPos = _VecPos;

            if ( m_Mapa != null )
            {
                // The map chooses the physics mode on every update. Without a map, no movement is
                // applied, but controls and animation still update.
                switch ( this.m_Mapa.ModoDeFisica )
                {
                    // In these two modes this class moves nothing and only resets the collision
                    // flag.
                    case XNAMap.ModoDeFisicaEnum.Box2D:
                    case XNAMap.ModoDeFisicaEnum.Box2DScum:
                        m_CollisionHappened = false;
                        break;

                    case XNAMap.ModoDeFisicaEnum.PlataformerSinMotor:

                        //Gravedad

                        if ( floating == false )
                        {
                            DireccionY = DireccionY + ( ( float ) Gravity * timeSpeed );
                        }

                        // Moves by velocity, then snaps to the flat PISO floor. Friction comes
                        // after, so it uses the State the collision step just set.
                        VerifyCollisionV7( timeSpeed );

                        AplicarFriccion( timeSpeed );

                        break;

                    case XNAMap.ModoDeFisicaEnum.PlataformerSinMotorTileGrid:

                        //Gravedad

                        if ( floating == false )
                        {
                            DireccionY = DireccionY + ( ( float ) Gravity * timeSpeed );
                        }

                        // Same order as the mode above, but collision is resolved against the
                        // map's tile grid.
                        VerifyCollisionV6WithTileGrid( timeSpeed );

                        AplicarFriccion( timeSpeed );

                        break;

                    case XNAMap.ModoDeFisicaEnum.TileGridCollision:

                        _lasPosition.X = ( int ) PositionX;
                        _lasPosition.Y = ( int ) PositionY;
                        PositionX += ( DireccionX * this.GameManager.MotionSpeed );
                        PositionY += ( DireccionY * this.GameManager.MotionSpeed );

                        if ( floating == false )
                        {
                            DireccionY = DireccionY + ( ( float ) Gravity * this.GameManager.MotionSpeed );
                        }
                        throw new Exception( "funcionalidad desactivada" );

                    case XNAMap.ModoDeFisicaEnum.Scum:

                        // Point-and-click mode: route stepping may change the velocity first, then
                        // the float position accumulates it and the truncated result goes to the
                        // player. Example: at 0.4 per update from X 100.0, the sprite stays at 100
                        // for two updates and reaches 101 on the third, at 101.2.
                        NextMoveFollowPath();

                        _VecPos.X += ( float ) ( DireccionX * GameManager.MotionSpeed );
                        _VecPos.Y += ( float ) ( DireccionY * GameManager.MotionSpeed );

                        m_SecPlayer.PositionX = ( int ) ( _VecPos.X );
                        m_SecPlayer.PositionY = ( int ) ( _VecPos.Y );

                        break;
                }
            }

            // Acá manejo la inteligencia artificial.
            if ( _ai == null )
            {
                // Player-controlled: the controls come straight from the pad.
                DoInput();
            }
            else
            {
                // AI-controlled: the controls are cleared before the controller runs, so a
                // controller that sets nothing leaves the character idle; while AiActive is false,
                // they stay cleared.
                this.ClearControls();
                if ( AiActive )
                    _ai.Update( gameTime );
            }

            var motionSpeed = this.GameManager.MotionSpeed;
            var actualPlayerMotionSpeed = PlayerMotionSpeed;

            // The animation advances with a step of 0.5 times PlayerMotionSpeed per update,
            // independent of timeSpeed; Run raises PlayerMotionSpeed along with running speed.
            m_SecPlayer.GoToNextFrame( false, 0.5f * ( float ) ( PlayerMotionSpeed ) );

            _hitPointsRecalculados = false;

            // A held character is pinned to a line of the current frame: X comes from the line
            // start, mirrored when inverted, and Y from the line end; it faces the opposite way
            // and is tilted by the negated line angle. Example: Position (100,200) with a mirrored
            // line from (20,-30) to (40,-10) holds it at (80,190).
            if ( GrabbingSomeone && this._grabLineToFollow != idl.NINGUNO && m_SecPlayer.Frame.m_Lineas[ ( int ) _grabLineToFollow ] != null )
            {
                Linea l = m_SecPlayer.Frame.m_Lineas[ ( int ) _grabLineToFollow ];
                var wMirror = 1;
                if ( this.Invertido )
                    wMirror = -1;
                GrabbedCharacter.Position = new Point( Position.X + ( wMirror * l.Inicio.X ), l.Fin.Y + Position.Y );
                GrabbedCharacter.FaceLeft = !FaceLeft;
                this.GrabbedCharacter.AngleOffset = -l.Angulo;
            }
        }

        /// <summary>
        /// Position and CharacterScale are pushed into the player right before drawing, so changes
        /// made after Update still show; Parallax is passed along with the draw call.
        /// </summary>
        public void Draw( SpriteBatch spriteBatch )
        {
            if ( !Active )
                return;
            m_SecPlayer.PositionX = ( int ) PositionX;
            m_SecPlayer.PositionY = ( int ) PositionY;
            m_SecPlayer.CharacterScale = ( float ) CharacterScale;
            m_SecPlayer.DrawFrame( spriteBatch, this.Parallax, false, this );
        }

        public virtual void SendMessage( Character sender, string mesage, int iParam, string sParam )
        {
        }

        /// <summary>
        /// Teleports to a map flag and abandons any route; with an unknown flag or no map, the
        /// character stays where it is. A pending interaction is kept.
        /// </summary>
        public void GotoMapFlag( ids FlagName )
        {
            if ( m_Mapa != null && m_Mapa.MapFlags.ContainsKey( FlagName ) )
            {
                this._isFollowinfPath = false;
                Position = m_Mapa.MapFlags[ FlagName ].Position;
            }
        }

        public PressedKeys PressedKey;

        private KeyboardState m_previoKeboardState;

        private GamePadState m_previoGamePadState;

        #region KeysProps

        /// <summary>
        /// Control flags read by character logic. DoInput fills them from the first player's
        /// virtual pad, and ClearControls resets all sixteen before each fill or AI update.
        /// </summary>
        public bool KeyLeft = false;
        public bool KeyRight = false;

        public bool KeyUp = false;
        public bool KeyDown = false;

        public bool KeyJump = false;
        public bool KeyAttack = false;
        public bool KeySecondary = false;

        public bool KeyButton1 = false;
        public bool KeyButton2 = false;
        public bool KeyButton3 = false;

        public bool KeyJumpHold = false;
        public bool KeyAttackHold = false;
        public bool KeySecondaryHold = false;

        public bool KeyButton1Hold = false;
        public bool KeyButton2Hold = false;
        public bool KeyButton3Hold = false;

        public PressedKeys pressedKey = new PressedKeys();

        #endregion KeysProps

        /// <summary>
        /// Starts a jump only while attached to the ground. Vertical velocity becomes -Speed, which
        /// is upward since Y grows downward, so SetJump(12) sets -12; in the air the call is
        /// ignored.
        /// </summary>
        public void SetJump( int Speed )
        {
            if ( this.AtachToLedge )
            {
                DireccionY = -Speed;
                State = CharState.OnAir;
                AtachToLedge = false;
            }
        }

        /// <summary>
        /// Shifts X directly, without touching velocity. When not mirrored (Invertido false), a
        /// positive distance moves toward smaller X; when mirrored, toward larger X.
        /// </summary>
        public void Slide( int distance )
        {
            if ( CharFileFacingLeft )
            {
                if ( Face == CharDir.Right )
                    this.PositionX += distance;
                else
                    this.PositionX -= distance;
            }
            else
            {
                if ( Face == CharDir.Right )
                    this.PositionX -= distance;
                else
                    this.PositionX += distance;
            }
        }

        /// <summary>
        /// Adds to the velocity rather than replacing it. Any vertical part detaches the character
        /// from the ground, so the next collision pass can lift it off. With considerFace, X is
        /// added when the sprite is not mirrored and subtracted when it is; otherwise X is added as
        /// given.
        /// </summary>
        public void Impulse( Vector2 direction, bool considerFace )
        {
            if ( direction.Y != 0 )
            {
                this.AtachToLedge = false;
            }

            DireccionY += direction.Y;

            if ( considerFace )
            {
                if ( !CharFileFacingLeft )
                {
                    if ( Face == CharDir.Right )
                        this.DireccionX += direction.X;
                    else
                        this.DireccionX -= direction.X;
                }
                else
                {
                    if ( Face == CharDir.Right )
                        this.DireccionX -= direction.X;
                    else
                        this.DireccionX += direction.X;
                }
            }
            else
            {
                DireccionX += direction.X;
            }
        }

        /// <summary>
        /// Same as the vector form, except that with considerFace the sign follows Face alone: X is
        /// added when facing right and subtracted when facing left, whatever the file facing.
        /// </summary>
        public void Impulse( double dirX, double dirY, bool considerFace )
        {
            if ( dirY != 0 )
            {
                this.AtachToLedge = false;
            }
            Vector2 imp = new Vector2( ( float ) dirX, ( float ) dirY );
            DireccionY += imp.Y;

            if ( considerFace )
            {
                if ( Face == CharDir.Right )
                    this.DireccionX += imp.X;
                else
                    this.DireccionX -= imp.X;
            }
            else
            {
                DireccionX += imp.X;
            }
        }

        public void FlameInHitpoint( string hitPointName, float angle, float distance,
                                    float size,
                                    float duration )
        {
            return;
        }

        public void MuzzleFlashInHitpoint( string hitPointName, Vector2 trajectory,
                                          int repeatTimes )
        {
            return;
        }

        public void BloodInHitpoint( idh hitPointName, Vector2 trajectory, float size, int repeatTimes )
        {
            if ( this.GameManager != null )
            {
                if ( ( !this.CharFileFacingLeft && this.Face == Character.CharDir.Left ) ||
                    ( this.CharFileFacingLeft && this.Face == Character.CharDir.Right ) )
                {
                    trajectory.X = trajectory.X * -1;
                }
            }
        }

        #region DoInput

        /// <summary>
        /// Resets every Key* flag. It runs at the start of DoInput and before each AI update, so no
        /// input survives from the previous update.
        /// </summary>
        private void ClearControls()
        {
            this.KeyLeft = false;
            this.KeyRight = false;
            this.KeyJump = false;
            this.KeyAttack = false;
            this.KeySecondary = false;
            this.KeyUp = false;
            this.KeyDown = false;
            this.KeyButton1 = false;
            this.KeyButton2 = false;
            this.KeyButton3 = false;
            this.KeyJumpHold = false;
            this.KeyAttackHold = false;
            this.KeySecondaryHold = false;
            this.KeyButton1Hold = false;
            this.KeyButton2Hold = false;
            this.KeyButton3Hold = false;
        }

        /// <summary>
        /// Maps the first player's virtual pad onto the flags. Directions come from the held d-pad
        /// or left-stick values, A maps to jump, X to attack, LB to secondary, and B, Y and RB to
        /// buttons 1, 2 and 3. Each button's H-suffixed value feeds the matching Hold flag.
        /// </summary>
        public void DoInput()
        {
            this.ClearControls();

            var vals = XNAInput.VP1;

            KeyLeft = vals.LeftH || vals.LSLeftH;
            KeyRight = vals.RightH || vals.LSRightH;

            KeyUp = vals.UpH || vals.LSUpH;
            KeyDown = vals.DownH || vals.LSDownH;

            KeyJump = vals.A;
            KeyJumpHold = vals.AH;

            KeyAttack = vals.X;
            KeyAttackHold = vals.XH;

            KeySecondary = vals.LB;
            KeySecondaryHold = vals.LBH;

            KeyButton3 = vals.RB;
            KeyButton3Hold = vals.RBH;

            KeyButton1 = vals.B;
            KeyButton1Hold = vals.BH;

            KeyButton2 = vals.Y;
            KeyButton2Hold = vals.YH;
        }

        #endregion DoInput

        /// <summary>
        /// Frame line lookup through the player; it returns null without a player.
        /// </summary>
        public Linea GetLinea( idl linea )
        {
            if ( m_SecPlayer != null )
                return m_SecPlayer.GetLinea( linea );
            return null;
        }

        /// <summary>
        /// Gap between the PISO floor Y and the bottom of the frame's last computed bound box,
        /// clamped at 0. A floor at 500 with a bottom at 480 gives 20; a bottom at 510 gives 0.
        /// </summary>
        public int DistanceToGround()
        {
            int dist = _pisoV7.Y - m_SecPlayer.Frame.BoundBox.Bottom;
            if ( dist < 0 )
                dist = 0;
            return dist;
        }

        /// <summary>
        /// Lengthens segment i to f by radio at both ends along its own direction, changing both
        /// points in place; equal points are left alone. Vertical and horizontal segments shift
        /// only one coordinate.
        /// </summary>
        private void ExpandTrayecto( ref Point i, ref Point f, double radio )
        {
            if ( i == f )
                return;

            if ( i.X == f.X )
            {
                if ( i.Y < f.Y )
                {
                    i.Y = i.Y - ( int ) ( radio );
                    f.Y = f.Y + ( int ) ( radio );
                }
                else
                {
                    i.Y = i.Y + ( int ) ( radio );
                    f.Y = f.Y - ( int ) ( radio );
                }
            }
            else if ( i.Y == f.Y )
            {
                if ( i.X < f.X )
                {
                    i.X = i.X - ( int ) ( radio );
                    f.X = f.X + ( int ) ( radio );
                }
                else
                {
                    i.X = i.X + ( int ) ( radio );
                    f.X = f.X - ( int ) ( radio );
                }
            }
            else
            {
                // RESOLVER Y = Mx + B;
                // DETERMINAR CUAL PUNTO ESTA ARRIBA
                double m;
                double b;

                Linea.GetLineFunction( i, f, out m, out b );

                // Tomar y despejar x para obtener una distancia 'radio'
                // donde x es igual a el cateto opuesto, m el adyacente;
                // una vez obtenido el cateto opuesto,
                // calcular el cateto adyacente (radio) utilizando pitagoras.
                // hallar el coseno desde el valor de la pendiente
                var ang = Math.Cos( Math.Atan( m ) ) * radio;

                // Example of the sloped case: from (0,0) to (10,10) with radio 10, m is 1 and the
                // x shift is about 7.07, truncated to 7, giving (-7,-7) and (17,17).
                if ( i.X < f.X )
                {
                    i.X = i.X - ( int ) ( ang );
                    f.X = f.X + ( int ) ( ang );
                }
                else
                {
                    i.X = i.X + ( int ) ( ang );
                    f.X = f.X - ( int ) ( ang );
                }
                i.Y = ( int ) ( ( ( i.X * m ) + b ) );
                f.Y = ( int ) ( ( ( f.X * m ) + b ) );
            }
        }

        /// <summary>
        /// Stretches only the Y extent by radio at both ends and leaves X untouched; horizontal
        /// segments stay unchanged. From (5,10) to (5,20) with radio 3 it gives (5,7) and (5,23).
        /// </summary>
        private void ExpandTrayectoVerticalmente( ref Point i, ref Point f, double radio )
        {
            if ( i.Y == f.Y )
                return;

            if ( i.Y < f.Y )
            {
                i.Y = i.Y - ( int ) ( radio );
                f.Y = f.Y + ( int ) ( radio );
            }
            else
            {
                i.Y = i.Y + ( int ) ( radio );
                f.Y = f.Y - ( int ) ( radio );
            }
        }

        /// <summary>
        /// Like ExpandTrayecto, but only the end point f moves, extending the segment forward by
        /// radio along its direction; i never changes.
        /// </summary>
        private void ExpandTrayectoHaciaAdelante( ref Point i, ref Point f, double radio )
        {
            if ( i == f )
                return;

            if ( i.X == f.X )
            {
                if ( i.Y < f.Y )
                {
                    f.Y = f.Y + ( int ) ( radio );
                }
                else
                {
                    f.Y = f.Y - ( int ) ( radio );
                }
            }
            else if ( i.Y == f.Y )
            {
                if ( i.X < f.X )
                {
                    f.X = f.X + ( int ) ( radio );
                }
                else
                {
                    f.X = f.X - ( int ) ( radio );
                }
            }
            else
            {
                double m;
                double b;

                Linea.GetLineFunction( i, f, out m, out b );
                var ang = Math.Cos( Math.Atan( m ) ) * radio;

                if ( i.X < f.X )
                {
                    f.X = f.X + ( int ) ( ang );
                }
                else
                {
                    f.X = f.X - ( int ) ( ang );
                }
                // y is recomputed from the line through the original points, so f stays on that
                // line after its x shift.
                f.Y = ( int ) ( ( ( f.X * m ) + b ) );
            }
        }

        /// <summary>
        /// Pushes f further from i along X by radio; vertical segments and Y are left unchanged.
        /// </summary>
        private void ExpandTrayectoHaciaAdelanteHorizontal( ref Point i, ref Point f, double radio )
        {
            if ( i.X == f.X )
                return;
            if ( i.X < f.X )
                f.X = f.X + ( int ) ( radio );
            else
                f.X = f.X - ( int ) ( radio );
        }

        public List<HitPoint> HitpointsHittingMap
        {
            get { return _hitpointsHittingMap; }
            set { _hitpointsHittingMap = value; }
        }

        /// <summary>
        /// Set by the collision methods when the current pass touched map geometry. HittingWall is
        /// set only by the tile-grid variant, when the contact is classified as a wall.
        /// </summary>
        public bool HittingMap
        {
            get { return _hittingMap; }
            set { _hittingMap = value; }
        }

        public bool HittingWall
        {
            get { return _hittingWall; }
            set { _hittingWall = value; }
        }

        /// <summary>
        /// Last tile touched in VerifyCollisionV6WithTileGrid. It is not reset when a pass finds
        /// nothing, so it can refer to an earlier update.
        /// </summary>
        private TileGrid.Tile _tileHit = default( TileGrid.Tile );

        public TileGrid.Tile TileHit
        {
            get { return _tileHit; }
            set { _tileHit = value; }
        }

        /// <summary>
        /// Classifies an angle in degrees using AnguloNormal and AnguloSubida. With the defaults 30
        /// and 47: (30,47] or (210,227] is SubidaIzquierda; (120,137] or (300,317] is
        /// SubidaDerecha; [0,30], [150,210] or [330,360] is Plano; anything else, such as 60, 90 or
        /// a negative angle, is Pared. Only the two slope results are also stored in _tipoPiso.
        /// </summary>
        private EnumTipoPiso GetTipoPiso( double ang )
        {
            if ( ( ang > this.AnguloNormal && ang <= this.AnguloSubida ) ||
                ( ang > 180 + this.AnguloNormal && ang <= 180 + this.AnguloSubida ) )
            {
                return this._tipoPiso = EnumTipoPiso.SubidaIzquierda;
            }
            else if ( ( ang > 90 + this.AnguloNormal && ang <= 90 + this.AnguloSubida ) ||
                ( ang > 270 + this.AnguloNormal && ang <= 270 + this.AnguloSubida ) )
            {
                return this._tipoPiso = EnumTipoPiso.SubidaDerecha;
            }
            else
            {
                if ( ( ( ang >= 0 && ang <= this.AnguloNormal ) ) ||
                    ( ( ang >= 180 - this.AnguloNormal && ang <= 180 + this.AnguloNormal ) ) ||
                    ( ( ang >= 360 - this.AnguloNormal && ang <= 360 ) ) )
                {
                    return EnumTipoPiso.Plano;
                }
                else
                {
                    return EnumTipoPiso.Pared;
                }
            }
        }

        /// <summary>
        /// Flat-floor collision. It moves by velocity (X also scaled by Speed1), assumes the
        /// character is airborne, and rebuilds the frame bound box at the new Position with
        /// mirroring. If the box bottom goes below the PISO floor Y, the character is pushed up
        /// onto it. Only that one Y is used; walls and slopes play no part.
        /// </summary>
        public void VerifyCollisionV7( float timeSpeed )
        {
            this.PositionX += ( DireccionX * timeSpeed * this.Speed1 );
            this.PositionY += ( DireccionY * timeSpeed );

            State = CharState.OnAir;
            HittingMap = false;
            _tipoPiso = EnumTipoPiso.Aire;

            m_SecPlayer.Frame.CalculateBoundBox();
            m_SecPlayer.Frame.Position = this.Position;
            m_SecPlayer.Frame.GetBoundBox( this.Invertido );
            var bounding = m_SecPlayer.Frame.BoundBox;

            if ( bounding.Bottom > this._pisoV7.Y )
            {
                // The character is lifted by exactly the overlap: a floor at 500 and a box bottom
                // at 512 subtract 12 from PositionY. Only downward velocity is cancelled, so
                // upward velocity is kept.
                PositionY = ( PositionY - ( ( m_SecPlayer.Frame.BoundBox.Bottom ) - ( this._pisoV7.Y ) ) );
                HittingMap = true;
                AtachToLedge = true;
                if ( DireccionY > 0 )
                {
                    this.DireccionY = 0;
                }
                State = CharState.OnGround;
            }

            // Ledge release: while grounded, a vertical speed above 4 in either direction detaches
            // the character only once the box is more than JumpDistanceToGroundOffset (default 10)
            // above the floor.
            if ( AtachToLedge )
            {
                if ( DireccionY > 4 || DireccionY < -4 )
                {
                    if ( this.DistanceToGround() > this.JumpDistanceToGroundOffset )
                        AtachToLedge = false;
                }
            }
        }

        /// <summary>
        /// Segment collision. After moving, the map reports floor segments overlapping the bound
        /// box, and each active frame line listed in LimitMap is placed in map coordinates and
        /// tested against them. Each hit nudges the character by one pixel and restarts the scan,
        /// looping until no listed line touches any segment, so a deep overlap takes many passes.
        /// </summary>
        public void VerifyCollisionV6( float timeSpeed )
        {
            PositionX += ( DireccionX * timeSpeed );
            PositionY += ( DireccionY * timeSpeed );

            State = CharState.OnAir;
            HittingMap = false;
            _tipoPiso = EnumTipoPiso.Aire;

            m_SecPlayer.Frame.CalculateBoundBox();
            m_SecPlayer.Frame.Position = this.Position;
            var boundBox = m_SecPlayer.Frame.GetBoundBox( this.Invertido );

            double newPointX = 0.0;
            bool corregirX = false;

            if ( this.Mapa.PisosQueColisionanConBoundBox( boundBox, this._listaDePisosQueCollisionan ) )
            {
                double Ix = 0, Iy = 0;

                do
                {
                    corregirX = false;

                    foreach ( Piso.Segmento piso in _listaDePisosQueCollisionan )
                    {
                        foreach ( Linea l in m_SecPlayer.Frame.m_Lineas )
                        {
                            if ( l != null && l.Active )
                            {
                                bool esValida = false;
                                for ( int i = 0; i < LimitMap.Count; i++ )
                                {
                                    if ( LimitMap[ i ] == l.id )
                                    {
                                        esValida = true;
                                        break;
                                    }
                                }

                                if ( esValida )
                                {
                                    var PI = l.Inicio;
                                    var PF = l.Fin;
                                    PI.X += ( int ) PositionX;
                                    PI.Y += ( int ) PositionY;
                                    PF.X += ( int ) PositionX;
                                    PF.Y += ( int ) PositionY;
                                    // Mirroring reflects line points about PositionX: with
                                    // PositionX 100, a point at X 110 moves to 90.
                                    if ( this.Invertido )
                                    {
                                        PI.X = ( int ) ( ( 2 * this.PositionX ) - ( PI.X ) );
                                        PF.X = ( int ) ( ( 2 * this.PositionX ) - ( PF.X ) );
                                    }

                                    if ( Linea.DoesLinesIntersectAndReturnIntersection( PI, PF, piso.P1, piso.P2, out Ix, out Iy ) )
                                    {
                                        EnumTipoPiso tPiso = GetTipoPiso( Linea.GetAngleGrad( piso.P1, piso.P2 ) );

                                        // A wall pushes the character horizontally away from the
                                        // intersection side by one pixel and bounces velocity to
                                        // -0.3 times its value (5 becomes -1.5). Later hits in the
                                        // same call reuse that first push direction without
                                        // further damping. Any other class counts as floor: lift
                                        // one pixel, stop falling, mark grounded.
                                        if ( tPiso == EnumTipoPiso.Pared )
                                        {
                                            if ( newPointX == 0 )
                                            {
                                                if ( Ix < PositionX )
                                                {
                                                    newPointX = 1;
                                                    PositionX += 1;
                                                    DireccionX *= -.3;
                                                }
                                                if ( Ix > PositionX )
                                                {
                                                    newPointX = -1;
                                                    PositionX -= 1;
                                                    DireccionX *= -.3;
                                                }
                                            }
                                            else
                                            {
                                                PositionX += newPointX;
                                            }
                                        }
                                        else
                                        {
                                            PositionY -= 1;
                                            if ( DireccionY > 0 )
                                            {
                                                DireccionY = 0;
                                            }
                                            State = CharState.OnGround;
                                            AtachToLedge = true;
                                        }

                                        corregirX = true;
                                        HittingMap = true;
                                        break;
                                    }
                                }
                            }
                        }
                        if ( corregirX )
                            break;
                    }
                } while ( corregirX );
            }

            // Only contact-free positions are remembered in m_lastPosition.
            if ( !HittingMap )
            {
                m_lastPosition = Position;
            }

            if ( AtachToLedge )
            {
                if ( DireccionY > 4 || DireccionY < -4 )
                {
                    if ( this.DistanceToGround() > this.JumpDistanceToGroundOffset )
                        AtachToLedge = false;
                }
            }
        }

        /// <summary>
        /// Tile-grid version of VerifyCollisionV6: listed frame lines are tested against the map's
        /// tile grid instead of segments, and HittingWall and TileHit are recorded. The
        /// wall-or-floor decision uses the angle of the character's own line, not of the tile it
        /// hit.
        /// </summary>
        public void VerifyCollisionV6WithTileGrid( float timeSpeed )
        {
            HittingWall = false;
            PositionX += ( DireccionX * timeSpeed );
            PositionY += ( DireccionY * timeSpeed );

            State = CharState.OnAir;
            HittingMap = false;
            _tipoPiso = EnumTipoPiso.Aire;

            m_SecPlayer.Frame.CalculateBoundBox();
            m_SecPlayer.Frame.Position = this.Position;
            var boundBox = m_SecPlayer.Frame.GetBoundBox( this.Invertido );
            double newPointX = 0.0;
            bool corregirX = false;
            double Ix = 0, Iy = 0;

            do
            {
                corregirX = false;
                foreach ( Linea l in m_SecPlayer.Frame.m_Lineas )
                {
                    // As in V6, null entries in m_Lineas are skipped.
                    if ( l == null || l.Active == false )
                        continue;
                    // Membership uses IDLEqualityComparer instead of the == comparison used in
                    // VerifyCollisionV6.
                    bool esValida = LimitMap.Contains( l.id, IDLEqualityComparer.Default );
                    if ( esValida == false )
                        continue;

                    var PI = l.Inicio;
                    var PF = l.Fin;
                    PI.X += ( int ) PositionX;
                    PI.Y += ( int ) PositionY;
                    PF.X += ( int ) PositionX;
                    PF.Y += ( int ) PositionY;

                    if ( this.Invertido )
                    {
                        PI.X = ( int ) ( ( 2 * this.PositionX ) - ( PI.X ) );
                        PF.X = ( int ) ( ( 2 * this.PositionX ) - ( PF.X ) );
                    }

                    TileGrid.Tile t;
                    if ( this.Mapa.DoesLineIntersectWithTileGrid( PI, PF, out t, out Ix, out Iy ) )
                    {
                        EnumTipoPiso tPiso = GetTipoPiso( Linea.GetAngleGrad( l.Inicio, l.Fin ) );

                        if ( tPiso == EnumTipoPiso.Pared )
                        {
                            HittingWall = true;
                            if ( newPointX == 0 )
                            {
                                if ( Ix < PositionX )
                                {
                                    newPointX = 1;
                                    PositionX += 1;
                                    DireccionX *= -.3;
                                }
                                if ( Ix > PositionX )
                                {
                                    newPointX = -1;
                                    PositionX -= 1;
                                    DireccionX *= -.3;
                                }
                            }
                            else
                            {
                                PositionX += newPointX;
                            }
                        }
                        else
                        {
                            PositionY -= 1;
                            if ( DireccionY > 0 )
                            {
                                DireccionY = 0;
                            }
                            State = CharState.OnGround;
                            AtachToLedge = true;
                        }

                        corregirX = true;
                        HittingMap = true;
                        TileHit = t;
                        break;
                    }
                }
            } while ( corregirX );

            if ( !HittingMap )
            {
                m_lastPosition = Position;
            }

            // Unlike the other collision methods, any vertical speed beyond 4 in either direction
            // detaches here, without checking the distance to the ground.
            if ( AtachToLedge )
            {
                if ( DireccionY > 4 || DireccionY < -4 )
                {
                    AtachToLedge = false;
                }
            }
        }

        /// <summary>
        /// Hitpoint of the player's current frame by name. It may be null, which DispararRayo
        /// checks.
        /// </summary>
        public HitPoint GetHitpoint( idh name )
        {
            return m_SecPlayer.HitPoints[ name ];
        }

        public void VerifyCollisionWithMapFarseer()
        {
            m_SecPlayer.RecalcularHitpoints();
            var hipoints = m_SecPlayer.HitPoints;
        }

        private List<HitPoint> _hitpointsHittingMap = new List<HitPoint>();

        private bool _hittingMap = false;

        private bool _hittingWall = false;

        private void ActualizarGeom( ListaDeHitPoints hipoints )
        {
            return;
        }

        /// <summary>
        /// Entry point when another character's attack lands. The attack's direction is copied and
        /// its X negated when the attacker faces right, so (3,-2) becomes (-3,-2); it then goes to
        /// the GotHit override and afterwards to the AI, if any. Vector2 is a value type, so the
        /// attack's own Direction is not changed.
        /// </summary>
        public void YouGotHit( Character charHityou, HitPoint charHityouHitpoint, HitPoint hittedHitpoint, AttackInfoClass Attack )
        {
            bool InTransition = m_SecPlayer.IsInTransition;

            Vector2 direction = Attack.Direction;

            if ( charHityou.Face == Character.CharDir.Right )
            {
                direction.X *= -1;
            }
            GotHit( charHityou, charHityouHitpoint, hittedHitpoint, Attack, direction );
            if ( _ai != null )
                _ai.YouGotHit( charHityou, charHityouHitpoint, hittedHitpoint, Attack );
        }

        /// <summary>
        /// Override hook that receives the direction already adjusted by YouGotHit.
        /// </summary>
        public virtual void GotHit( Character charHityou, HitPoint hHityou, HitPoint hGotHit, AttackInfoClass Attack, Vector2 Direction )
        {
        }

        /// <summary>
        /// Sets HittingSomeone, which stays true until other code clears it, then calls the
        /// OnHitSomeone override.
        /// </summary>
        public void YouHitSomeone( Character charYouHit, HitPoint hitpointYouHit, HitPoint yourHitpoint, AttackInfoClass attack )
        {
            this.HittingSomeone = true;
            OnHitSomeone( charYouHit, hitpointYouHit, yourHitpoint, attack );
        }

        public virtual void OnHitSomeone( Character charYouHit, HitPoint hitpointYouHit, HitPoint yourHitpoint, AttackInfoClass attack )
        {
        }

        /// <summary>
        /// Accelerates toward the facing by aceleration plus Friction while below maxspeed times
        /// PlayerMotionSpeed; adding Friction offsets what AplicarFriccion removes on the ground.
        /// With the defaults at timeSpeed 1: +1.6 then -0.6 gives a net +1 per tick, up to 5. The
        /// cap is checked before adding, so speed can overshoot by one step, e.g. 4.5 becomes 6.1.
        /// </summary>
        public void Walk( double aceleration, double maxspeed )
        {
            if ( Face == CharDir.Right )
            {
                if ( DireccionX < maxspeed * PlayerMotionSpeed )
                    DireccionX = DireccionX + ( ( float ) ( aceleration + Friction ) );
            }
            else if ( Face == CharDir.Left )
            {
                if ( DireccionX > -maxspeed * PlayerMotionSpeed )
                    DireccionX = DireccionX - ( ( float ) ( aceleration + Friction ) );
            }
        }

        /// <summary>
        /// Setea los hitspeed de direccion x con la aceleracion y el maxspeed.
        /// Settea el PlayerMotionSpeed para ir viendo el maxspeed.
        /// </summary>
        /// <param name="aceleration"></param>
        /// <param name="maxspeed"></param>
        /// <param name="minPlayerMotionSpeed"></param>
        /// <param name="maxPlayerMontionSpeed"></param>
        public void Run( double aceleration, double maxspeed, double minPlayerMotionSpeed, double maxPlayerMontionSpeed )
        {
            // The speed is read from and written to DireccionX, and the PlayerMotionSpeed formula
            // below depends on that same component.
            if ( Face == CharDir.Right )
            {
                if ( DireccionX < maxspeed )
                    DireccionX = DireccionX + ( ( float ) ( aceleration ) );
            }
            else if ( Face == CharDir.Left )
            {
                if ( DireccionX > -maxspeed )
                    DireccionX = DireccionX - ( ( float ) ( aceleration ) );
            }
            // Maps speed linearly onto the animation rate: with maxspeed 10, a range from 1 to 2
            // and |DireccionX| 5, PlayerMotionSpeed is 0.5 × 1 + 1 = 1.5. No friction compensation
            // is added here, unlike Walk.
            PlayerMotionSpeed = ( ( Math.Abs( DireccionX ) / maxspeed ) * ( maxPlayerMontionSpeed - minPlayerMotionSpeed ) ) + minPlayerMotionSpeed;
        }

        public void Walk()
        {
            Walk( WalkAcceleration, WalkMaxSpeed );
        }

        public bool IsInTransition
        {
            get
            {
                return this.m_SecPlayer.IsInTransition;
            }
            set
            {
                this.m_SecPlayer.IsInTransition = value;
            }
        }

        /// <summary>
        /// Blends from the current frame into another sequence over totalTransitionFrames,
        /// deactivating attacks first, as a sequence change does. The third overload stays in the
        /// current sequence and leaves attacks active.
        /// </summary>
        public void Transition( ids anim, ids framelabel, float totalTransitionFrames )
        {
            this.Attacks.DeactivateAll();
            m_SecPlayer.StartTransitionFromCurrentFrame( totalTransitionFrames, anim, framelabel );
        }

        public void Transition( ids anim, int framenumber, float totalTransitionFrames )
        {
            this.Attacks.DeactivateAll();
            m_SecPlayer.StartTransitionFromCurrentFrame( totalTransitionFrames, anim, framenumber );
        }

        public void Transition( ids framelabel, float totalTransitionFrames )
        {
            m_SecPlayer.StartTransitionFromCurrentFrame( totalTransitionFrames, NombreSecuenciaActual, framelabel );
        }

        /// <summary>
        /// Casts a ray through the map from a hitpoint of the current frame, at an angle in degrees
        /// over distance, returning what was hit and the floor contact through the out values. A
        /// missing hitpoint displays an error and returns Nada with all out values cleared.
        /// </summary>
        public EnumGolpeoRayo DispararRayo( idh hitpointNameDesde, double AngleGrad, double distance, out Character chr, out HitPoint hit, out double pisoX, out double pisoY )
        {
            HitPoint hp = this.GetHitpoint( hitpointNameDesde );
            chr = null;
            hit = null;
            pisoX = 0;
            pisoY = 0;

            if ( hp == null )
            {
                XnaGeneral.DisplayError( "Se esta intentando disparar un rayo desde el hitpoint '" + hitpointNameDesde + "' el cual no existe en este momento" );
            }
            else
            {
                double rads = AngleGrad * ( Math.PI / 180 );
                // When the sprite is mirrored, the angle is rebuilt from (-cos, sin) scaled by
                // 10000, which reflects it across the vertical axis; 30 degrees gives about
                // (-8660, 5000).
                if ( ( CharFileFacingLeft && !FaceLeft ) || ( !CharFileFacingLeft && FaceLeft ) )
                {
                    // CAUTION:Angulo al reves
                    double X = Math.Cos( rads );
                    double Y = Math.Sin( rads );

                    X *= -10000.0;
                    Y *= 10000.0;
                    rads = Convert.ToDouble( Linea.GetAngleRadians( new Vector2( 0, 0 ), new Vector2( ( float ) X, ( float ) Y ) ) );
                }
                return this.Mapa.DipararRayo( this, hp.Position, rads, distance, out chr, out hit, out pisoX, out pisoY );
            }

            return EnumGolpeoRayo.Nada;
        }

        #region HandleInventory

        /// <summary>
        /// Items the character carries, looked up by name; entries come from the global
        /// XnaGeneral.InventoryItems table.
        /// </summary>
        private GalveviaCollection<InventoryItem> _inventoryItems = new GalveviaCollection<InventoryItem>();

        public GalveviaCollection<InventoryItem> InventoryItems
        {
            get { return _inventoryItems; }
        }

        /// <summary>
        /// Adds the global item with that name; a name unknown to the game throws.
        /// </summary>
        public void AddItem( string nombreItem )
        {
            if ( XnaGeneral.InventoryItems.Exist( nombreItem ) )
            {
                _inventoryItems.Add( XnaGeneral.InventoryItems[ nombreItem ] );
            }
            else
                throw new Exception( "El Item '" + nombreItem + "' no es un elemento de inventario valido" );
        }

        /// <summary>
        /// Throws for unknown names and for items the character does not carry, so callers can
        /// check HasItem first.
        /// </summary>
        public void RemoveItem( string nombreItem )
        {
            if ( XnaGeneral.InventoryItems.Exist( nombreItem ) )
            {
                if ( _inventoryItems.Exist( nombreItem ) )
                {
                    _inventoryItems.Remove( nombreItem );
                }
                else
                    throw new Exception( "El Item '" + nombreItem + "' es valido pero no esta en posesion del character '" + m_nombre + "'" );
            }
            else
                throw new Exception( "El Item '" + nombreItem + "' no es un elemento de inventario valido" );
        }

        /// <summary>
        /// Removal runs first, so when it throws, the receiver's inventory is left unchanged.
        /// </summary>
        public void GiveItem( Character to, string nombreItem )
        {
            this.RemoveItem( nombreItem );
            to.AddItem( nombreItem );
        }

        /// <summary>
        /// An unknown item name throws instead of returning false; for known names the method
        /// reports whether the character holds the item.
        /// </summary>
        public bool HasItem( string nombreItem )
        {
            if ( XnaGeneral.InventoryItems.Exist( nombreItem ) )
            {
                if ( _inventoryItems.Exist( nombreItem ) )
                {
                    return true;// NOTA: este caso es extraño, pero puede existir...
                }
                else
                    return false;
            }
            else
                throw new Exception( "El Inventario de nombre '" + nombreItem + "' no existe en el juego" );
        }

        #endregion HandleInventory
    }
}
