/*
 * Finds a route across a grid of int cells that stands for a screen rectangle, then steers a mover
 * along it one cell at a time. CrearRuta converts the real start and end points into cells with
 * ConvertPointToMap, runs the static BuscarCamino search and keeps the resulting cell list in
 * _camino. GetComando or GetDirAndAngleOfComando are then called repeatedly with the mover's
 * current position, and both share the _whatStep cursor into that list. The cursor starts at -1,
 * which makes the next steering call snap it to the nearest route cell; CrearRuta and ResetearRuta
 * put it back to -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    public class BusquedaCamino
    {
        /// <summary>
        /// Grid indexed [x, y]; dimension 0 is the column count and dimension 1 the row count.
        /// </summary>
        int[,] _map;
        List<Point> _camino;
        Rectangle _box;
        /// <summary>
        /// Width and height of one cell in real units, set once by the constructor.
        /// </summary>
        double _dx, _dy;
        Point _start, _end;
        bool _isLastRoutePossible;

        public Point Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }
        Point _offset = new Point(0, 0);

        public Point End
        {
            get { return _end; }
        }

        /// <summary>
        /// Index into _camino of the cell being steered toward; -1 means the mover has not yet been
        /// placed on the route.
        /// </summary>
        int _whatStep = -1;

        public BusquedaCamino(int[,] map, Rectangle BoundingBox)
        {
            _map = map;
            _box = BoundingBox;
            // Example: a box 800 wide over a map with 40 columns gives _dx = 20.
            _dx = (double)_box.Width / map.GetLength(0);
            _dy = (double)_box.Height / map.GetLength(1);
        }
        public bool ConvertPointToMap(Point real, out Point map)
        {
            // The cell is computed before the bounds check, so map is filled even when false is
            // returned. Example with _dx = 20: real.X = _box.X + 45 gives cell X 2, because the
            // cast truncates 2.25.
            map = new Point( (int)((real.X - _box.X) / _dx), (int)((real.Y - _box.Y) / _dy));
            // Right and Bottom are exclusive, so a point lying on the box's right or bottom edge
            // counts as outside.
            if ( real.X < _box.X || real.X >= _box.Right || real.Y < _box.Y || real.Y >= _box.Bottom)
            {
                return false;
            }
            return true;
        }
        public bool CrearRuta(Point start, Point end)
        {
            _whatStep = -1;
            _start = start;
            _end = end;
            Point startMap, endMap;
            // Either point outside the box ends the attempt and leaves the previous _camino
            // untouched.
            if (ConvertPointToMap(start, out startMap) == false ){ return _isLastRoutePossible=false;}
            if (ConvertPointToMap(end, out endMap) == false) { return _isLastRoutePossible=false;}
            _isLastRoutePossible = BuscarCamino(_map, startMap, endMap, out _camino);
            return _isLastRoutePossible;
        }
        public enum EnumComando {left,right,up,down,upleft,upright,downleft,downright,finish}
        
        /// <summary>
        /// Returns a one-cell compass command pointing from the mover's cell toward the current
        /// route cell.
        /// </summary>
        public EnumComando GetComando(Point actual, double offDist)
        {
            Point pActual;

            // The in-box result is ignored, so a point outside the box still yields a truncated
            // cell.
            ConvertPointToMap(actual, out pActual);

            if (_camino == null || _camino.Count == 0)
            {
                return EnumComando.finish;
            }
            if (_whatStep == -1)
            {//esto es para buscar el punto mas cercano a el
                // The linear scan keeps the first cell with the smallest distance, so ties go to
                // the earliest index.
                double min = Linea.GetDistance(pActual, _camino[0]);
                _whatStep = 0;
                for (int i = 0; i < _camino.Count; i++)
                {
                    double dist = Linea.GetDistance(pActual, _camino[i]);
                    if (dist < min)
                    {
                        _whatStep = i;
                        min = dist;
                    }
                }
            }

            if (_whatStep >= _camino.Count)
            {
                return EnumComando.finish;
            }
            double distGoal = Linea.GetDistance(pActual, _camino[_whatStep]);
            // Reaching the target cell advances the cursor and steers toward the next cell within
            // the same call.
            if ( distGoal < 1)
            {
                _whatStep++;
                if (_whatStep >= _camino.Count)
                {
                    return EnumComando.finish;
                }
            }  
            // These comparisons treat a larger Y as down and a larger X as right; a cell equal to
            // the target falls through all eight cases to finish.
            if (pActual.X == _camino[_whatStep].X && pActual.Y < _camino[_whatStep].Y)
            {
                return EnumComando.down;
            }
            if (pActual.X == _camino[_whatStep].X && pActual.Y > _camino[_whatStep].Y)
            {
                return EnumComando.up;
            }
            if (pActual.X < _camino[_whatStep].X && pActual.Y == _camino[_whatStep].Y)
            {
                return EnumComando.right;
            }
            if (pActual.X > _camino[_whatStep].X && pActual.Y == _camino[_whatStep].Y)
            {
                return EnumComando.left;
            }
            if (pActual.X < _camino[_whatStep].X && pActual.Y < _camino[_whatStep].Y)
            {
                return EnumComando.downright;
            }
            if (pActual.X > _camino[_whatStep].X && pActual.Y > _camino[_whatStep].Y)
            {
                return EnumComando.upleft;
            }
            if (pActual.X < _camino[_whatStep].X && pActual.Y > _camino[_whatStep].Y)
            {
                return EnumComando.upright;
            }
            if (pActual.X > _camino[_whatStep].X && pActual.Y < _camino[_whatStep].Y)
            {
                return EnumComando.downleft;
            }
            return EnumComando.finish;
        }

        /// <summary>
        /// Works in real coordinates: outputs the angle from Linea.GetAngleGrad and the distance to
        /// the next waypoint, and returns false when there is no route or it has been used up.
        /// </summary>
        public bool GetDirAndAngleOfComando(Point actual, double offDist, out double angle, out double distance)
        {
            angle = 0;
            distance = 0;
            Point pActual;
            ConvertPointToMap(actual, out pActual);
            
            if (_camino == null || _camino.Count == 0)
            {
                
                return false;
            }
            if (_whatStep == -1)
            {//esto es para buscar el punto mas cercano a el
                double min = Linea.GetDistance(pActual, _camino[0]);
                _whatStep = 0;
                for (int i = 0; i < _camino.Count; i++)
                {
                    double dist = Linea.GetDistance(pActual, _camino[i]);
                    if (dist < min)
                    {
                        _whatStep = i;
                        min = dist;
                    }
                }
            }

            if (_whatStep >= _camino.Count)
            {
                
                return false;
            }
            Point goalP;
            // The last route cell is replaced by the exact requested end point rather than its
            // cell corner.
            if (_whatStep == _camino.Count - 1)
            {
                goalP = _end;
            }
            else
            {
                // Cell to real gives the cell's top-left corner, e.g. cell X 2 with _dx = 20 and
                // _box.X = 100 gives 140.
                goalP = new Point((int)(_camino[_whatStep].X * _dx + _box.X), (int)(_camino[_whatStep].Y * _dy + _box.Y));
            }

            // Advances when within offDist of the waypoint, and also whenever the cursor is 0, so
            // steering moves straight on to the second route cell.
            if ((Linea.GetDistance(actual, goalP)<offDist && _whatStep < _camino.Count) || _whatStep == 0 )
            {
                _whatStep++;
                if (_whatStep >= _camino.Count)
                {
                    
                    return false;
                }
                // After advancing, the waypoint is always a cell corner, even when it is the last
                // cell.
                goalP = new Point((int)(_camino[_whatStep].X * _dx + _box.X), (int)(_camino[_whatStep].Y * _dy + _box.Y));
            }
            angle = Linea.GetAngleGrad(actual, goalP);
            distance = Linea.GetDistance(actual, goalP);
            
            return true;
        }

        public void ResetearRuta()
        {
            _whatStep = -1;
        }

        /// <summary>
        /// Stamps every route cell with one code, then overwrites the first and last entries with
        /// their own codes; camino must be non-empty or the indexing throws.
        /// </summary>
        public static void PutCaminoOnMap(int[,] map, List<Point> camino)
        {
            foreach (Point p in camino)
            {
                map[p.X, p.Y] = 79;
            }
            Point start = camino[0];
            Point finish = camino[camino.Count - 1];
            map[start.X, start.Y] = 83;
            map[finish.X, finish.Y] = 69;
        }
        #region estatico
        /// <summary>
        /// Returns false if either point lies outside the map or the two cells hold different
        /// values; otherwise it expands nodes from start until goal is closed or the open set runs
        /// empty.
        /// </summary>
        public static bool BuscarCamino(int[,] map, Point start, Point goal, out List<Point> camino)
        {
            
            camino = new List<Point>();

            OpenSet abiertos = new OpenSet();
            ClosedSet cerrados = new ClosedSet();
            int xLimit = map.GetLength(0);
            int yLimit = map.GetLength(1);
            if (start.X < 0 || start.Y < 0 || start.X >= xLimit || start.Y >= yLimit)
            {
                return false;
            }
            if (goal.X < 0 || goal.Y < 0 || goal.X >= xLimit || goal.Y >= yLimit)
            {
                return false;
            }
            // The start cell's value is handed to the start node, and the goal must hold the same
            // value.
            int tipo = map[start.X, start.Y];
            if (tipo != map[goal.X, goal.Y])
            {
                return false;
            }
            CNodo nStart = new CNodo(start, goal, map, cerrados, tipo);
            CNodo Actual = nStart;

            abiertos.AddOActualizar(nStart);

            do
            {
                // Each node taken from the open set is closed before the goal test, so GetCamino
                // reads the route from the closed set.
                Actual = abiertos.GetNextAndRemove();
                cerrados.Add(Actual);
                if (Actual.Pos == goal)
                {
                    camino = cerrados.GetCamino();
                    return true;
                }
                // Neighbours come from the node itself; the open set either adds them or updates
                // its existing entries.
                abiertos.AddOActualizaLista(Actual.GetNeightbords());
            } while (!abiertos.IsEmpty());

            return false;
        }
        #endregion

        /// <summary>
        /// True only while the cursor sits on the final route cell; false before the first steering
        /// call.
        /// </summary>
        public bool IsLastStep()
        {
            if ( _camino!=null && _whatStep >-1 && _whatStep == _camino.Count -1)
            {
                return true;
            }
            return false;
        }
    }
}
