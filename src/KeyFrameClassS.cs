/*
 * Holds key frame data as a value type, with lines in a fixed array of structs where the Activo
 * flag marks used slots instead of null. ReadInfoFromBinary fills every field from a stream,
 * builds the hit point table and derives the drawing order. GetCopy turns the result into a
 * KeyFrameClass with newly created lines and hit points, and KeyFrameClass.CopyFrom can also take
 * a value of this type directly. The line, hit point and z-order tables are arrays, so copies of
 * this struct share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace XnaAnimationCreator
{
    public struct KeyFrameClassS
    {
        /// <summary>
        /// Uses the same slot count as KeyFrameClass, so a line's id indexes both tables.
        /// </summary>
        public const int MAX_LINEAS = KeyFrameClass.MAX_LINEAS;
        public int FramesEntreKeyFrames { get; set; }
        public int NumeroFrameEmpieza { get; set; }
        public Microsoft.Xna.Framework.Point NewPosReferencePoint { get; set; }
        public double ReferencePointAngle { get; set; }
        public bool InvertidoHorizontal { get; set; }
        private ids _keyFrameLabel;
        public ids KeyFrameLabel
        { // identificador único del keyframe
            get { return _keyFrameLabel; }
            set { _keyFrameLabel = value; }
        }

        public PaletaDeSpritesClass PaletaDeSprites { get; set; }
        public PaletaDeSpritesClass PaletaDeSpritesImportada { get; set; }
        public bool SaltoBruscoEntreCuadros { get; set; }
        public TraductorClass Traductor { get; set; }

        public Microsoft.Xna.Framework.Rectangle _boundBox;
        public double _boundCircle;
        public Microsoft.Xna.Framework.Point _position;
        public string GotoKeyFrameLabel;
        public int GotoKeyframeVeces;

        /// <summary>
        /// Null until ReadInfoFromBinary allocates it; the other methods index it directly.
        /// </summary>
        public LineaS[] m_Lineas;
        public idl[] LineZOrder;

        public Microsoft.Xna.Framework.Point Position
        {
            get { return _position; }
            // Shifts the box along with the position, as in KeyFrameClass. Since this is a struct,
            // only the instance the setter runs on changes.
            set
            {
                _boundBox.X += value.X - _position.X;
                _boundBox.Y += value.Y - _position.Y;
                _position = value;
            }
        }
        /// <summary>
        /// BoundCircle de todo el keyframe, para los Culling tests
        /// Este círculo DEBE calcularse cuando se carga el keyframe y su posición
        /// es umodificable.
        /// </summary>
        public double BoundCircle
        {
            get { return _boundCircle; }
        }
        /// <summary>
        /// BoundBox de todo el keyframe.
        /// </summary>
        public Microsoft.Xna.Framework.Rectangle BoundBox
        {
            get { return _boundBox; }
        }
        public Microsoft.Xna.Framework.Rectangle GetBoundBox(bool invertido)
        {
            Microsoft.Xna.Framework.Rectangle r = _boundBox;
            if (invertido) // SOLO PARA INVERTIDO CON RESPECTO AL EJE HORIZONTAL (PARA IZQUIERDA-DERECHA)
                r.X = Position.X - _boundBox.X // lo invertido en x (en cuanto a posición)
                    + Position.X // mas su ubicación
                    - r.Width; // menos el ancho de la línea para alinear a la izquierda
            return r;
        }

        public void ReadInfoFromBinary(BinaryReader b)
        {
            // Resets the fields and allocates a fresh line array, so no lines from earlier content
            // survive the read.
            InvertidoHorizontal = false;
            GotoKeyFrameLabel = "";
            KeyFrameLabel = ids.NINGUNO;
            GotoKeyframeVeces = 0;
            m_Lineas = new LineaS[MAX_LINEAS];
            for (int i = 0; i < m_Lineas.Length; i++)
                m_Lineas[i].Activo = false;

            // Field order and types match KeyFrameClass.ReadInfoFromBinary up to the end of the
            // line records.
            KeyFrameLabel = (ids)b.ReadInt32();
            FramesEntreKeyFrames = b.ReadInt32();
            double fps = Math.Ceiling((double)FramesEntreKeyFrames);
            FramesEntreKeyFrames = (int)fps;
            NumeroFrameEmpieza = b.ReadInt32();
            NewPosReferencePoint = new Microsoft.Xna.Framework.Point(b.ReadInt32(), b.ReadInt32());
            ReferencePointAngle = b.ReadDouble();
            InvertidoHorizontal = b.ReadBoolean();
            GotoKeyFrameLabel = b.ReadString();
            GotoKeyframeVeces = b.ReadInt32();
            SaltoBruscoEntreCuadros = b.ReadBoolean();
            int lineS = b.ReadInt32();
            for (int i = 0; i < lineS; i++)
            {
                LineaS l = new LineaS();
                l.ReadInfoFromFileBinary(b);
                AddLinea(l);
            }
            // Hit points go into a table sized MAX_HITPOINTS, each at the index of its own Id. Two
            // records with the same Id leave only the later one.
            int hCount = b.ReadInt32();
            Hitpoints = new HitPointS[ListaDeHitPoints.MAX_HITPOINTS];
            for (int i = 0; i < hCount; i++)
            {
                HitPointS h = new HitPointS();
                h.ReadInfoInFileBinary(b);
                Hitpoints[(int)h.Id] = h;
            }
            // Active lines sorted by zOrder from highest to lowest give the drawing order; ids A,
            // B, C with zOrder 3, 7, 5 yield B, C, A. The descending sort is stable, so equal
            // zOrder values keep table order.
            var l2 = from lin in m_Lineas.Cast<LineaS>()
                     where lin.Activo
                     orderby lin.zOrder descending
                     select lin.id;
            List<idl> temp = new List<idl>();
            foreach (idl i in l2)
            {
                temp.Add(i);
            }
            LineZOrder = new idl[temp.Count];
            for (int j = 0; j < temp.Count; j++)
            {
                LineZOrder[j] = temp[j];
            }
        }


        public KeyFrameClass GetCopy()
        {
            // Only active slots become Linea objects. The palette and translator are shared with
            // the new frame.
            KeyFrameClass c = new KeyFrameClass();
            c.PaletaDeSprites = this.PaletaDeSprites;
            long t = System.Diagnostics.Stopwatch.GetTimestamp();
            foreach (LineaS l in m_Lineas)
            {
                if (l.Activo)
                {
                    c.AddLinea(l.GetCopy());
                }
            }
            t = System.Diagnostics.Stopwatch.GetTimestamp() - t;
            c.NewPosReferencePoint = this.NewPosReferencePoint;
            c.NumeroFrameEmpieza = this.NumeroFrameEmpieza;
            c.ReferencePointAngle = this.ReferencePointAngle;
            c.FramesEntreKeyFrames = this.FramesEntreKeyFrames;
            c.SaltoBruscoEntreCuadros = this.SaltoBruscoEntreCuadros;
            c.PaletaDeSpritesImportada = this.PaletaDeSpritesImportada;
            c.Hitpoints = new ListaDeHitPoints();
            // Only the hit point slots that were read, which are the active ones, are copied
            // into the list; empty slots are skipped.
            for (int i = 0; i < Hitpoints.Length; i++)
            {
                if (Hitpoints[i].Active)
                    c.Hitpoints.Add(Hitpoints[i].GetCopy());
            }
            // Position is set before _boundBox, so the copy ends with this box rather than a
            // shifted default one.
            c.Position = Position;
            c._boundBox = _boundBox;
            c._boundCircle = _boundCircle;
            c.Traductor = Traductor;
            c.KeyFrameLabel = KeyFrameLabel;
            c.GotoKeyFrameLabel = GotoKeyFrameLabel;
            c.GotoKeyframeVeces = GotoKeyframeVeces;
            c.InvertidoHorizontal = InvertidoHorizontal;
            return c;
        }

        public HitPointS[] Hitpoints
        {
            get;
            set;
        }

        public void AddLinea(LineaS linea)
        {
            // Copies the struct into the slot chosen by its id; a later line with the same id
            // replaces it.
            m_Lineas[(int)linea.id] = linea;
        }

        public void CalculateBoundBox()
        {
            // Uses the same computation as in KeyFrameClass but picks slots by Activo. The box is
            // in line coordinates offset by _position.
            int minX = int.MaxValue;
            int minY = int.MaxValue;
            int maxX = int.MinValue;
            int maxY = int.MinValue;
            for (int i = 0; i < m_Lineas.Length; i++)
            {
                if (m_Lineas[i].Activo)
                {
                    if (m_Lineas[i].Inicio.X < minX)
                        minX = m_Lineas[i].Inicio.X;
                    if (m_Lineas[i].Inicio.X > maxX)
                        maxX = m_Lineas[i].Inicio.X;
                    if (m_Lineas[i].Fin.X < minX)
                        minX = m_Lineas[i].Fin.X;
                    if (m_Lineas[i].Fin.X > maxX)
                        maxX = m_Lineas[i].Fin.X;

                    if (m_Lineas[i].Inicio.Y < minY)
                        minY = m_Lineas[i].Inicio.Y;
                    if (m_Lineas[i].Inicio.Y > maxY)
                        maxY = m_Lineas[i].Inicio.Y;
                    if (m_Lineas[i].Fin.Y < minY)
                        minY = m_Lineas[i].Fin.Y;
                    if (m_Lineas[i].Fin.Y > maxY)
                        maxY = m_Lineas[i].Fin.Y;
                }
            }
            _boundBox.X = minX;
            _boundBox.Y = minY;
            _boundBox.Width = maxX - minX;
            _boundBox.Height = maxY - minY;
            _boundBox.X += _position.X;
            _boundBox.Y += _position.Y;
        }
    }
}
