/*
 * Implements A* path search over a grid of zone numbers, where a cell is walkable only if it holds
 * the same zone number as the start node. CNodo carries the path cost G, the Manhattan estimate H
 * and the priority F, links back through CameFrom, and creates its walkable neighbours in eight
 * directions. OpenSet keeps candidate nodes sorted by ascending F with one node per position.
 * ClosedSet records expanded nodes and rebuilds the route by walking CameFrom back from its
 * last-added node. Every node made from a parent shares that parent's map, goal, zone and
 * ClosedSet, so a closed cell is rejected by every later neighbour check.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
  

namespace XnaAnimationCreator
{
    public class CNodo
    {
        /// <summary>
        /// The map value every cell on the path must equal; it is copied unchanged from parent to
        /// child.
        /// </summary>
        private int _zona;
        private double _g;
        private double _h;
        private double _f;
        private int[,] _map;
    
        private CNodo _cameFrom;
        private Point _pos;
        private Point _goal;
        /// <summary>
        /// Shared by reference across all nodes of one search, so closing a node anywhere hides its
        /// cell from every later isValid.
        /// </summary>
        private ClosedSet _closedSet;

        public double G { get { return _g; } set { _g = value; } }
        public double H { get { return _h; } set { _h = value; } }
        public double F { get { return _f; } set { _f = value; } }
        public int[,] Map { get { return _map; } set { _map = value; } }
        internal CNodo CameFrom { get { return _cameFrom; } set { _cameFrom = value; } }
        public Point Pos { get { return _pos; } set { _pos = value; } }
        public Point Goal { get { return _goal; } set { _goal = value; } }
        /// <summary>
        /// Takes over costs and parent from n but keeps this node's own position, goal, map, set
        /// and zone.
        /// </summary>
        public void CopyFrom(CNodo n)
        {
            _g = n.G;
            _h = n.H;
            _f = n.F;
            _cameFrom = n.CameFrom;
        }
        public CNodo(CNodo cameFrom, Point pos)
        {
            _cameFrom = cameFrom;
            // A step that keeps X or Y costs 1, and a diagonal costs 1.5, so moving from (2,2) to
            // (3,3) raises G by 1.5. With goal (5,2), H = 2 + 1 = 3 and F = G + 9; child nodes
            // weight H by 3, while the start node weights it by 2.
            if (_cameFrom.Pos.X == pos.X || _cameFrom.Pos.Y == pos.Y)
                G = _cameFrom.G + 1;
            else
                G = _cameFrom.G + 1.5d;
            _goal = cameFrom._goal;
            H = (Math.Abs(pos.X - _goal.X) + Math.Abs(pos.Y - _goal.Y));
            F = G + H * 3;
            _pos = pos;
            _map = cameFrom.Map;
            _closedSet = _cameFrom._closedSet;
            _zona = cameFrom._zona;
        }
        public CNodo(Point pos, Point goal, int[,] map, ClosedSet closedSet, int zona)
        {
            // A null CameFrom marks the start and ends the walk in ClosedSet.GetCamino; G starts
            // at 0.
            _cameFrom = null;
            G = 0;
            H = (Math.Abs(pos.X - goal.X) + Math.Abs(pos.Y - goal.Y));
            F = G + H * 2;
            _goal = goal;
            _map = map;
            _pos = pos;
            _closedSet = closedSet;
            _zona = zona;
        }

        /// <summary>
        /// Tries the four straight neighbours and then the four diagonals. Collecting them through
        /// an OpenSet returns them ordered by ascending F.
        /// </summary>
        public List<CNodo> GetNeightbords()
        {
            OpenSet s = new OpenSet();

            int x = _pos.X-1;
            int y = _pos.Y;
            if (isValid(x,y))
                s.AddOActualizar(new CNodo(this, new Point(x, y)));

            x = _pos.X + 1;
            y = _pos.Y;
            if (isValid(x, y))
                s.AddOActualizar(new CNodo(this, new Point(x, y)));

            x = _pos.X;
            y = _pos.Y+1;
            if (isValid(x, y))
                s.AddOActualizar(new CNodo(this, new Point(x, y)));

            x = _pos.X;
            y = _pos.Y-1;
            if (isValid(x, y))
                s.AddOActualizar(new CNodo(this, new Point(x, y)));

            x = _pos.X-1;
            y = _pos.Y-1;
            if (isValid(x, y))
                s.AddOActualizar(new CNodo(this, new Point(x, y)));

            x = _pos.X + 1;
            y = _pos.Y - 1;
            if (isValid(x, y))
                s.AddOActualizar(new CNodo(this, new Point(x, y)));

            x = _pos.X - 1;
            y = _pos.Y + 1;
            if (isValid(x, y))
                s.AddOActualizar(new CNodo(this, new Point(x, y)));

            x = _pos.X + 1;
            y = _pos.Y + 1;
            if (isValid(x, y))
                s.AddOActualizar(new CNodo(this, new Point(x, y)));

            return s.Nodos;
        }
        /// <summary>
        /// Rejects cells outside the array, cells in another zone, and cells already in the closed
        /// set; a diagonal step is also rejected unless both orthogonal cells beside it are in the
        /// zone.
        /// </summary>
        private bool isValid(int x, int y)
        {
            int lenx = Map.GetLength(0);
            int leny = Map.GetLength(1);
            if (x < 0 || y < 0)
                return false;
            if (x >= lenx || y >= leny)
                return false;
            if (Map[x, y] != _zona)
                return false;
            if (_closedSet.Exist(new Point(x, y)))
                return false;

            //evitar que el personaje pueda cruzar centrado entre diagonales
            if (Pos.X != x && Pos.Y != y)
                if (Map[x, Pos.Y] != _zona || Map[Pos.X, y] != _zona)
                    return false;
            return true;
        }

    }
    public class ClosedSet
    {
        private List<CNodo> _nodos = new List<CNodo>();

        public void Add(CNodo n)
        {
            _nodos.Add(n);
        }
        public bool Exist(Point position)
        {
            foreach (CNodo n in _nodos)
                if (position == n.Pos)
                    return true;
            return false;
        }
        public List<Point> GetCamino()
        {
            List<Point> camino = new List<Point>();
            // The last added node is taken as the route's end, so an empty set throws
            // ArgumentOutOfRangeException. Inserting each parent at index 0 yields points ordered
            // from start to end.
            CNodo n = _nodos[_nodos.Count - 1];
            camino.Insert(0, n.Pos);
            while (n != null)
            {
                n = n.CameFrom;
                if (n != null)
                    camino.Insert(0, n.Pos);
            }
            return camino;
        }       
    }
    public class OpenSet
    {
        private List<CNodo> _nodos = new List<CNodo>();

        internal List<CNodo> Nodos { get { return _nodos; } }
        /// <summary>
        /// Keeps one node per position. A duplicate with lower G replaces the stored node and is
        /// re-inserted by the recursive call; otherwise it is dropped. A new node goes before the
        /// first node with strictly greater F, so equal-F nodes keep arrival order.
        /// </summary>
        public void AddOActualizar(CNodo n)
        {
            for (int i = 0; i < _nodos.Count; i++)
            {
                if (n.Pos == _nodos[i].Pos)
                {
                    if (n.G < _nodos[i].G)
                    {
                        _nodos.RemoveAt(i);
                        AddOActualizar(n);
                    }
                    return;
                }
            }

            for (int i = 0; i < _nodos.Count; i++)
            {
                if (n.F < _nodos[i].F)
                {
                    _nodos.Insert(i, n);
                    return;
                }
            }

            _nodos.Add(n);
        }
        public CNodo GetNextAndRemove()
        {
            // Index 0 holds the lowest F because AddOActualizar keeps the list sorted; null
            // signals an empty set.
            if (_nodos.Count > 0)
            {
                CNodo n = _nodos[0];
                _nodos.RemoveAt(0);
                return n;
            }
            else
                return null;
        }
        public bool IsEmpty()
        {
            if (_nodos.Count == 0)
                return true;
            return false;
        }
        public bool Exist(CNodo n)
        {
            foreach (CNodo n2 in _nodos)
                if (n.Pos == n2.Pos)
                    return true;
            return false;
        }
        
        public bool Exist(Point pos)
        {
            foreach (CNodo n2 in _nodos)
                if (pos == n2.Pos)
                    return true;
            return false;
        }
        public void AddOActualizaLista(List<CNodo> nodos)
        {
            foreach (CNodo n in nodos)
                AddOActualizar(n);
        }
    }
}
