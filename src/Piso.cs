/*
 * Models a floor as an ordered list of line segments. Each segment can be built on its own or
 * attached to the end of the previous one through LinkeadoAlAnterior. Runs of linked segments form
 * routes that ApplyPath marks and GetPath collects by walking forward from a named segment. Each
 * segment keeps its own bounding box and line coefficients from Linea, and these are refreshed
 * only when ActualizarBoundBoxAnLineInfo is called.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace XnaAnimationCreator
{
    public class Piso
    {
        /// <summary>
        /// BoundBox, A, C and Perpendicular stay at their default values until
        /// ActualizarBoundBoxAnLineInfo runs. The creation methods below do not call it.
        /// </summary>
        public class Segmento
        {
            // Generado a partir de los P1 y P2
            private double _a=0;
            private double _c=0;
            private bool _perpendicular=false;
            private bool _isPath = false;
            private Rectangle _boundBox = new Rectangle();
            private string _name = "";
            private bool _enabled = true;
            public Rectangle BoundBox
            {
                get { return _boundBox; }
            }
            public double A
            {
                get { return _a; }
            }
            public double C
            {
                get { return _c; }
            }
            public bool Perpendicular
            {
                get { return _perpendicular; }
                set { _perpendicular = value; }
            }
            
            // Parametros de un segmento del piso
            public Point P1{get;set;}
            public Point P2{get;set;}
            public TraspasableVerticalmente FlagVertical { get; set; }
            public TraspasableHorizontalmente FlagHorizontal { get; set; }
            public bool LinkeadoAlAnterior { get; set; }
            public Segmento()
            {
                P1 = new Point(0, 0);
                P2 = new Point(0, 0);
                FlagHorizontal = TraspasableHorizontalmente.NoTraspasable;
                FlagVertical = TraspasableVerticalmente.NoTraspasable;
                LinkeadoAlAnterior = false;
            }
            public String Name
            {
                get { return _name; }
                set { _name = value; }
            }
            public bool Enabled
            {
                get { return _enabled; }
                set { _enabled = value; }
            }
            public bool IsPath
            {
                get { return _isPath; }
                set { _isPath = value; }
            }
           
            // Actualiza los valores internos de a y c y los que calculan la perpendicularidad
            public void ActualizarBoundBoxAnLineInfo()
            {
                // Uses the smaller coordinates as the corner and the absolute differences as the
                // size. For example, P1 (10,50) and P2 (40,20) give X 10, Y 20, Width 30 and
                // Height 30.
                _boundBox.X = (P1.X > P2.X) ? P2.X : P1.X;
                _boundBox.Y = (P1.Y > P2.Y) ? P2.Y : P1.Y;
                _boundBox.Height = (int)Math.Abs((P1.Y-P2.Y));
                _boundBox.Width = (int)Math.Abs((P1.X - P2.X)); 

                // ax+by+c=0
                if (P1.X == P2.X)
                {
                    // For a vertical segment, A and C keep whatever values they last had.
                    _perpendicular=true;                    
                }
                else
                {
                    // Perpendicular is reset to false here, so a segment that was once
                    // vertical is no longer flagged after its points change.
                    _perpendicular = false;
                    Linea.GetLineFunction(P1, P2, out _a, out _c);                    
                }               
            }
        }
        private string m_CapaAsociada="";
        public string CapaAsociada
        {
            get { return m_CapaAsociada; }
            set { m_CapaAsociada = value; }
        }
        
        /// <summary>
        /// The value EnAmbasDirecciones, 3, matches the two one-way values, 1 and 2, combined as
        /// bits.
        /// </summary>
        public enum TraspasableHorizontalmente
        {
            NoTraspasable=0,
            DeIzquierdaADerecha=1,
            DeDerechaAIzquierda=2,
            EnAmbasDirecciones=3
        }
        public enum TraspasableVerticalmente
        {
            NoTraspasable = 0,
            DeArrivaHaciaAvajo = 1,
            DeAbajoHaciaArriva = 2,
            EnAmbasDirecciones = 3
        }
        private List<Segmento> m_segmentos=new List<Segmento>();
        public List<Segmento> Segmentos
        {
            get
            {
                return m_segmentos;
            }
        }
        public bool ExisteNombre(string nombre)
        {
            foreach(Segmento seg in Segmentos)
            {
                if (String.Compare(nombre, seg.Name, true) == 0)
                    return true;
            }
            return false;
        }
        public Segmento GetSegmentoByName(string nombre)
        {
            foreach (Segmento seg in Segmentos)
            {
                if (String.Compare(nombre, seg.Name, true) == 0)
                    return seg;
            }
            return null;
        }
        /// <summary>
        /// Sets the flag on the segment and on each following segment that is linked to the one
        /// before it, stopping at the first unlinked segment. If the segment is not in this floor,
        /// only the segment itself is changed.
        /// </summary>
        public void ApplyPath(Segmento seg,bool value)
        {
            seg.IsPath = value;
            
            int index=Segmentos.IndexOf(seg);
            if (index >= 0)
            {
                index++;
                for (; index < Segmentos.Count; index++)
                {
                    if (Segmentos[index].LinkeadoAlAnterior)
                        Segmentos[index].IsPath = value;
                    else
                        break;
                }
            }
        }

        /// <summary>
        /// Devuelve el segmento y los segmentos enlazados siguientes que forman su ruta.
        /// </summary>
        /// <param name="nombre">Nombre del segmento</param>
        public List<Segmento> GetPath(string nombre)
        {
            // After the name match, a following segment is added only if it is both linked and
            // marked as a path, so a gap in either flag ends the route.
            List<Segmento> lsegarr = new List<Segmento>();
            bool SegmentoEncontrado = false;
            foreach (Segmento seg in Segmentos)
            {
                if (String.Compare(seg.Name, nombre, true) == 0)
                {
                    lsegarr.Add(seg);
                    SegmentoEncontrado = true;
                }
                else
                    if (SegmentoEncontrado)
                    {
                        if (seg.LinkeadoAlAnterior && seg.IsPath)
                        {
                            lsegarr.Add(seg);
                        }
                        else
                            break;
                    }
            }
            return lsegarr;
        }

        /// <summary>
        /// Returns null when the floor has no segments. Otherwise the new segment starts at the
        /// last segment's P2, so the two share an endpoint, and it is added to the end of the list.
        /// </summary>
        public Segmento CrearSegmentoPegadoAlAnterior(Point P,TraspasableHorizontalmente flagHorizontal,
            TraspasableVerticalmente flagVertical)
        {
            if (m_segmentos.Count > 0)
            {
                Segmento segAnterior = m_segmentos[m_segmentos.Count - 1];

                Segmento seg = new Segmento();
                seg.LinkeadoAlAnterior = true;
                seg.P1 = segAnterior.P2;
                seg.P2 = P;
                seg.FlagHorizontal = flagHorizontal;
                seg.FlagVertical = flagVertical;
                Segmentos.Add(seg);
                return seg;
            }
            else
                return null;
        }
        /// <summary>
        /// The segment is added with LinkeadoAlAnterior set to false, so it starts a new run for
        /// ApplyPath and GetPath.
        /// </summary>
        public Segmento CrearSegmentoIndividual(Point P1, Point P2, 
            TraspasableHorizontalmente flagHorizontal, TraspasableVerticalmente flagVertical)
        {
            Segmento seg = new Segmento();
            seg.P1 = P1;
            seg.P2 = P2;
            seg.LinkeadoAlAnterior = false;
            seg.FlagHorizontal = flagHorizontal;
            seg.FlagVertical = flagVertical;
            Segmentos.Add(seg);
            return seg;
        }
        /// <summary>
        /// Returns the first segment in list order that is within the given distance, as measured
        /// by Linea, without checking Enabled or IsPath. Returns null if no segment is close
        /// enough.
        /// </summary>
        public Segmento GetSegmentoForPosition(Point Punto, double DistanciaMinima)
        {
            foreach(Segmento seg in m_segmentos)
            {
                if (Linea.GetDistanceFromPointToLine(Punto, seg.P1, seg.P2) <=
                    DistanciaMinima)                                    
                    return seg;
            }
            return null;
        }
    }
}
