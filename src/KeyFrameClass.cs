/*
 * Holds one animation key frame as a table of up to 71 line slots indexed by line id, plus hit
 * points, timing and jump data, and a bounding box and radius for on-screen tests. A frame is
 * filled from a text block, from a binary stream, or by copying another frame or a KeyFrameClassS
 * value. Loading and copying place each line through AddLinea, which puts it in the slot of its
 * own id. CalcularLinkPoints can then snap linked lines onto their parents, and CalculateBoundBox
 * and CalcularBoundCircleRadius measure the lines in coordinates that are offset by Position.
 * Copies share the palette, translator and z-order array by reference, while lines and hit points
 * are copied through their own GetCopy or CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace XnaAnimationCreator
{
    public class KeyFrameClass
    {
        public int FramesEntreKeyFrames { get; set; }
        /// <summary>
        /// Number of line slots. Each line lives at the index given by casting its id, so every idl
        /// value used must be below 71.
        /// </summary>
        public const int MAX_LINEAS = 71;

        public int NumeroFrameEmpieza { get; set; }
        public Point NewPosReferencePoint { get; set; }
        public string Script4 { get; set; }
        public double ReferencePointAngle { get; set; }
        public bool InvertidoHorizontal { get; set; }
        public ids KeyFrameLabel { // identificador único del keyframe
            get { return _keyFrameLabel; }
            set { 
                _keyFrameLabel = value; }
        }
        public string GotoKeyFrameLabel { get; set; }
        public int GotoKeyframeVeces { get; set; }

        /// <summary>
        /// Line ids in drawing order. Copies of the frame hold this same array rather than a new
        /// one, so a change to its elements is seen by every copy.
        /// </summary>
        public idl[] LineZOrder; 
        /// <summary>
        /// Slot table indexed by line id. Empty slots are null, and the loops over it skip them.
        /// </summary>
        public Linea[] m_Lineas = new Linea[MAX_LINEAS];
        public PaletaDeSpritesClass PaletaDeSprites { get; set; }
        public PaletaDeSpritesClass PaletaDeSpritesImportada { get; set; }
        public bool SaltoBruscoEntreCuadros { get; set; }
        public TraductorClass Traductor { get; set; }
      
        /// <summary>
        /// Posición donde debe aparecer el frame, la posición del reference point
        /// </summary>
        public Point Position
        {
            // Moves the stored box by the same amount as the position, so it stays in world
            // coordinates without being recalculated. Moving from (10,5) to (30,5) moves a box at
            // X 12 to X 32.
            set
            {
                _boundBox.X += value.X - _position.X;
                _boundBox.Y += value.Y - _position.Y;
                _position = value;
            }
            get
            {
                return _position;
            }
        }

        /// <summary>
        /// Radius set by CalcularBoundCircleRadius or copied from another frame; nothing else in
        /// this class changes it.
        /// </summary>
        public double _boundCircle;
        public double BoundCircle
        {
            get { return _boundCircle; }
        }

        /// <summary>
        /// Rectangulo entero que contiene todas las líneas del KeyFrame.
        /// Este BoundBox es un rectangulo calculado alrededor
        /// de todo el Keyframe (y NO por línea), y se mueve con la posición del keyframe.
        /// </summary>
        public Rectangle _boundBox = new Rectangle();
        /// <summary>
        /// BoundBox de todo el keyframe.
        /// </summary>
        public Rectangle BoundBox
        {
            get { return _boundBox; }
        }
        /// <summary>
        /// Obtiene el BoundBox girado horizontalmente, si corresponde.
        /// </summary>
        public Rectangle GetBoundBox(bool invertido)
        {
            Rectangle r = _boundBox;
            // Mirrors the box about the vertical line through Position.X, so the new X is
            // 2·Position.X − X − Width. With Position.X 100 and a box from 110 to 130 (width 20),
            // the result runs from 70 to 90, the same distance on the other side.
            if (invertido)
            { // SOLO PARA INVERTIDO CON RESPECTO AL EJE HORIZONTAL (PARA IZQUIERDA-DERECHA)
                // invertir en x significa la posición de la línea mirrored menos su propia posición (X) mas su ubicación,
                r.X = Position.X - _boundBox.X // lo invertido en x (en cuanto a posición)
                    + Position.X // mas su ubicación
                    - r.Width; // menos el ancho de la línea para alinear a la izquierda
            }
            return r;
        }

        ids _keyFrameLabel = ids.NINGUNO;
        Point _position = new Point(0,0);

        /// <summary>
        /// Starts with no lines, an empty hit point list and no palette. The palette must be
        /// assigned before ApplyLineExceptions meets a sprite name.
        /// </summary>
        public KeyFrameClass()
        {
            InvertidoHorizontal = false;
            GotoKeyFrameLabel = "";
            KeyFrameLabel = ids.NINGUNO;
            GotoKeyframeVeces = 0;
            Hitpoints = new ListaDeHitPoints();
            PaletaDeSprites = null;
        }

        /// <summary>
        /// Calcula los link points de las líneas
        /// </summary>
        public void CalcularLinkPoints()
        {
            // Every line starts unprocessed. Each pass marks unlinked lines as done and moves a
            // linked line only once its parent is done, and passes repeat while any line still
            // waits. For a chain C→B→A where A is unlinked, B is placed in the first pass; C is
            // placed in that same pass if B sits before C in the table, otherwise in the next
            // pass.
            bool faltan;
            foreach (Linea l in m_Lineas)
            {
                if (l != null)
                {
                    l.procesado = false;
                }
            }
            do
            {
                faltan = false;
                foreach (Linea l in m_Lineas)
                {
                    if (l != null )
                    {// si la línea no esta linkeada la doy por procesada
                        if (!l.estaLinkeado)
                            l.procesado = true;
                        else
                        { // la línea está linkeada
                            // Parent slots are read without a null check, so the idLink of a
                            // linked line must name a filled slot.
                            if (m_Lineas[(int)l.idLink].estaLinkeado)
                            { // la línea a la cual esta linkeada esta linkeada,
                                // entonces tengo que ver si la línea anterior está procesada
                                if (m_Lineas[(int)l.idLink].procesado
                                    || l.id == l.idLink)
                                { // si esta procesada, muevo esta línea al punto de link
                                    // A line linked to itself has no parent to follow, so it
                                    // becomes an unlinked line and later calls treat it as one.
                                    if (l.id == l.idLink)
                                    {// la línea esta linkeada a ella misma,
                                        // entonces la considero procesada y no linkeada.
                                        l.estaLinkeado = false;
                                        l.idLink = idl.NINGUNO;
                                    }
                                    else
                                    {
                                        // The child's origin goes onto the parent's start or end
                                        // point. With UsarAnguloDelPadre set, the child also takes
                                        // the parent's angle.
                                        if (l.linkeadoAInicio)
                                            l.Move(m_Lineas[(int)l.idLink].Inicio);
                                        else
                                            l.Move(m_Lineas[(int)l.idLink].Fin);
                                        if (l.UsarAnguloDelPadre)
                                            l.Angulo = m_Lineas[(int)l.idLink].Angulo;
                                    }
                                    l.procesado = true;
                                }
                                else
                                { // si no esta procesada, debo volver a procesar
                                    // The parent has not been placed yet, so another pass is
                                    // needed; moving now would use the parent's old point.
                                    faltan = true;
                                }
                            }
                            else
                            { // la línea a la que esta linkedada no esta linkeada,
                                // entonces muevo a esta línea al punto de link, y el nuevo ángulo, y la doy por procesada
                                if (l.linkeadoAInicio)
                                    l.Move(m_Lineas[(int)l.idLink].Inicio);
                                else
                                    l.Move(m_Lineas[(int)l.idLink].Fin);
                                if (l.UsarAnguloDelPadre)
                                    l.Angulo = m_Lineas[(int)l.idLink].Angulo;
                                l.procesado = true;
                            }
                        }
                    }
                }
            } while (faltan);
        }
       /// <summary>
       /// Mueve las líneas del frame con el reference point
       /// </summary>
       public void MoveWithReferencePoint(Point newRefPos)
       {
           // Each line is told the new reference point. The frame's own Position and box are not
           // changed here.
           foreach (Linea l in m_Lineas)
           {
               if (l != null)
               {
                   l.RefPointPosChanged(newRefPos);
               }
           }
       }

       public void AddLinea(Linea linea)
       {
           // The line's id picks the slot, so a second line with the same id replaces the first.
           m_Lineas[(int)linea.id] = linea;
       }

       /// <summary>
       /// Desactiva todas las líneas
       /// </summary>
       public void DeactivateAllLines()
       {
           foreach (Linea l in m_Lineas)
           {
               if (l != null)
               {
                   l.Active = false;
               }
           }
       }

       /// <summary>
       /// Obtiene una copia del frame
       /// </summary>
       public KeyFrameClass GetCopy()
       {
           // The new frame shares the palette, the imported palette, the translator and the
           // z-order array with this one. Lines and hit points are copied through their own
           // GetCopy.
           KeyFrameClass c = new KeyFrameClass();
           c.PaletaDeSprites = this.PaletaDeSprites;
           long t = System.Diagnostics.Stopwatch.GetTimestamp();

           foreach (Linea l in m_Lineas)
           {
               if (l != null)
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
           c.Hitpoints = this.Hitpoints.GetCopy();
           // Position is set before _boundBox is copied. The setter shifts the new frame's default
           // box, and the next line overwrites it with this frame's box, so the copy ends with an
           // identical box.
           c.Position = Position;
           c._boundBox = _boundBox;
           c._boundCircle = _boundCircle;
           c.Traductor = Traductor;
           c.KeyFrameLabel = KeyFrameLabel;
           c.GotoKeyFrameLabel = GotoKeyFrameLabel;
           c.GotoKeyframeVeces = GotoKeyframeVeces;
           c.InvertidoHorizontal = InvertidoHorizontal;
           c.LineZOrder = LineZOrder;
         
           return c;
       }

       /// <summary>
       /// Copia el entero frame
       /// </summary>
       public void CopyFrom(KeyFrameClass k)
       {
           long t = System.Diagnostics.Stopwatch.GetTimestamp();
           // All existing lines are made inactive first, so lines that k does not have stay
           // inactive after the copy.
           DeactivateAllLines();
           t = System.Diagnostics.Stopwatch.GetTimestamp() - t;
               
           this.PaletaDeSprites = k.PaletaDeSprites;
           t = System.Diagnostics.Stopwatch.GetTimestamp();
           foreach (Linea l in k.m_Lineas)
           {
               if (l != null)
               {
                   // A line object already in a slot is reused and overwritten in place; a new
                   // copy is made only for an empty slot.
                   if (m_Lineas[(int)l.id] != null)
                   {
                       m_Lineas[(int)l.id].CopyFrom(l);
                   }
                   else
                   {
                       AddLinea(l.GetCopy());
                   }
               }
           }
           t = System.Diagnostics.Stopwatch.GetTimestamp() - t;

           this.NewPosReferencePoint = k.NewPosReferencePoint;
           this.NumeroFrameEmpieza = k.NumeroFrameEmpieza;
           this.ReferencePointAngle = k.ReferencePointAngle;
           this.FramesEntreKeyFrames = k.FramesEntreKeyFrames;
           this.SaltoBruscoEntreCuadros = k.SaltoBruscoEntreCuadros;
           this.PaletaDeSpritesImportada = k.PaletaDeSpritesImportada;
           this.Traductor = k.Traductor;
           // As in GetCopy, Position comes before _boundBox, so the shift done by the setter is
           // replaced by k's box.
           this.Position = k.Position;
           KeyFrameLabel = k.KeyFrameLabel;
           GotoKeyFrameLabel = k.GotoKeyFrameLabel;
           GotoKeyframeVeces = k.GotoKeyframeVeces;
           InvertidoHorizontal = k.InvertidoHorizontal;
           _boundCircle = k._boundCircle;
           _boundBox = k._boundBox;
           // Hit points are copied into this frame's existing list object rather than replacing
           // it.
           this.Hitpoints.CopyFrom(k.Hitpoints);
           LineZOrder = k.LineZOrder;
       }

       /// <summary>
       /// Copiar el entero frame en estructura
       /// </summary>
       /// <param name="k"></param>
       public void CopyFrom(KeyFrameClassS k)
       {
           // Follows the same steps as the class overload. The struct marks used slots with Activo
           // instead of leaving them null, so inactive entries are skipped.
           DeactivateAllLines();
           this.PaletaDeSprites = k.PaletaDeSprites;
           foreach (LineaS l in k.m_Lineas)
           {
               if (l.Activo)
               {
                   if (m_Lineas[(int)l.id] != null)
                   {
                       m_Lineas[(int)l.id].CopyFrom(l);
                   }
                   else
                   {
                       AddLinea(l.GetCopy());
                   }
               }
           }

           this.NewPosReferencePoint = k.NewPosReferencePoint;
           this.NumeroFrameEmpieza = k.NumeroFrameEmpieza;
           this.ReferencePointAngle = k.ReferencePointAngle;
           this.FramesEntreKeyFrames = k.FramesEntreKeyFrames;
           this.SaltoBruscoEntreCuadros = k.SaltoBruscoEntreCuadros;
           this.PaletaDeSpritesImportada = k.PaletaDeSpritesImportada;
           this.Traductor = k.Traductor;
           // Position comes before _boundBox for the same reason as in the overload above.
           this.Position = k.Position;
           KeyFrameLabel = k.KeyFrameLabel;
           GotoKeyFrameLabel = k.GotoKeyFrameLabel;
           GotoKeyframeVeces = k.GotoKeyframeVeces;
           InvertidoHorizontal = k.InvertidoHorizontal;
           _boundCircle = k._boundCircle;
           _boundBox = k._boundBox;
           this.Hitpoints.CopyFrom(k.Hitpoints);
           LineZOrder = k.LineZOrder;
       }

        // Hitpoints
       public ListaDeHitPoints Hitpoints
       {
           get;set;
       }

        // Utilidades:
        public void RotarKeyFrame(double angleRad)
        {
            // Transformación de reference point, para rotar los keyframe.
            Point nuevoInicio = new Point(0, 0), nuevoFin = new Point(0, 0);
            bool inverted = false;

            Dictionary<ids, Linea> lineas = new Dictionary<ids, Linea>(IDSEqualityComparer.Default);

            bool invertHorizontal;
            foreach (Linea l in m_Lineas)
            {
                if (l != null)
                {
                    invertHorizontal = inverted;
                    if (l.InvertirContenidoH)
                        invertHorizontal = !inverted;

                    if (invertHorizontal)
                        nuevoInicio = l.Inicio;
                    nuevoFin = l.Fin;
                    // After getRotatedPointFromRef updates both points by reference, each is
                    // offset by minus the line's reference point and stored back. With a reference
                    // point of (4,2), a result of (10,7) is stored as (6,5).
                    l.getRotatedPointFromRef(
                        angleRad, /* angle to rotate with */
                        l.referencePoint, /* Vector to rotate with */
                        ref nuevoInicio, /* origin */
                        ref nuevoFin, /* final point */
                        inverted,
                        false);
                    nuevoInicio.X -= l.referencePoint.X;
                    nuevoInicio.Y -= l.referencePoint.Y;
                    nuevoFin.X -= l.referencePoint.X;
                    nuevoFin.Y -= l.referencePoint.Y;
                    l.Inicio = nuevoInicio;
                    l.Fin = nuevoFin;
                }
            }
        }

        public void RecalcularHitpoints(bool invertir)
        {
            // The list is rebuilt from the current lines first, and each hit point is then placed
            // relative to Position using its Inicio.
            Hitpoints.RecalcularHitPoints(m_Lineas);
            foreach (HitPoint h in Hitpoints)
            {
                if (h != null)
                {
                    // Without mirroring, a hit point with Inicio (10,0) and Position (100,50) is
                    // moved to (110,50).
                    if (!invertir)
                        h.Move(new Point(Position.X + h.Inicio.X, Position.Y + h.Inicio.Y));
                    else
                    {
                        // When mirrored, Fin's X is reflected around Inicio.X (2·Inicio.X − Fin.X)
                        // before the move, and the hit point goes to the opposite side of
                        // Position. Inicio (10,0), Fin (15,0) and Position (100,50) give Fin (5,0)
                        // and a move to (90,50).
                        h.Fin = new Point(h.Inicio.X - h.Fin.X + h.Inicio.X, h.Fin.Y);
                        h.Move(new Point(Position.X - h.Inicio.X, Position.Y + h.Inicio.Y));
                    }
                }
            }
        }

        public void ReadInfoFromFile(StreamReader r)
        {
            char[] sep = { '=' };
            string[] subS;
            string s = "";

            // Reads key=value lines until a line that trims to </KEYFRAME> in any letter case, or
            // until the end of the stream. All line slots and hit points are cleared first, so
            // only the lines in this block remain.
            for (int i = 0; i < MAX_LINEAS; i++)
            {
                m_Lineas[i] = null;
            }
            Hitpoints.Clear();
            do
            {
                if (r.EndOfStream)
                    return;
                s = r.ReadLine();
                // The key is the text before the first '='. Only the text between that '=' and any
                // second '=' is used as the value. Keys are compared lowercased but not trimmed.
                subS = s.Split(sep);
                if (subS.Length == 0)
                {
                    subS = new string[1];
                    subS[0] = "";
                }

                switch (subS[0].ToLower())
                {
                    case "keyframelabel":
                        // Only the two label keys check for a value. For the numeric and boolean
                        // keys, a line with no '=' makes subS[1] throw.
                        if (subS.Length > 1)
                        {
                            KeyFrameLabel = TraductorClass.GetIds(subS[1].Trim().ToUpper());
                        }
                        break;
                    case "framesentrekeyframes":
                        FramesEntreKeyFrames = int.Parse(subS[1], Culture.Get);
                        break;
                    case "numeroframeempieza":
                        NumeroFrameEmpieza = int.Parse(subS[1], Culture.Get);
                        break;
                    case "newposreferencepointy":
                        // The reference point's X and Y arrive as separate keys, and each keeps
                        // the other coordinate already read.
                        NewPosReferencePoint = new Point(NewPosReferencePoint.X, int.Parse(subS[1], Culture.Get));
                        break;
                    case "newposreferencepointx":
                        NewPosReferencePoint = new Point(int.Parse(subS[1], Culture.Get), NewPosReferencePoint.Y);
                        break;
                    case "referencepointangle":
                        ReferencePointAngle = double.Parse(subS[1], Culture.Get);
                        break;
                    case "invertidohorizontal":
                        InvertidoHorizontal = bool.Parse(subS[1]);
                        break;
                    case "gotokeyframelabel":
                        if (subS.Length > 1)
                        {
                            GotoKeyFrameLabel = subS[1].ToUpper().Trim();
                        }
                        break;
                    case "gotokeyframeveces":
                        GotoKeyframeVeces = int.Parse(subS[1], Culture.Get);
                        break;
                    case "saltobruscoentrecuadros":
                        SaltoBruscoEntreCuadros = bool.Parse(subS[1]);
                        break;
                    case "paletadespritesimportada":
                        PaletaDeSpritesImportada = XnaGeneral.AbrirObtenerPaleta(subS[1], "IMAGENES\\");
                        break;
                    case "<script>":
                        // The nested reader receives the same stream and continues from the line
                        // after the tag.
                        ScriptInfoClass s2 = new ScriptInfoClass();
                        s2.ReadInfoFromFile(r);
                        break;
                    case "<linea>":
                        Linea l = new Linea(new Point(0, 0), new Point(0, 0));
                        l.ReadInfoFromFile(r);
                        AddLinea(l);
                        break;
                    case "<listadehitpoints>":
                        ListaDeHitPoints d = new ListaDeHitPoints();
                        d.ReadInfoFromFile(r);
                        // The block's list replaces the Hitpoints object itself, not just its
                        // contents.
                        Hitpoints = d;
                        break;
                }
            } while (s.Trim().ToUpper() != "</KEYFRAME>");
        }

        private int _mark;
        public int Mark { get { return _mark; } set { _mark = value; } }

        public void ReadInfoFromBinary(BinaryReader b)
        {    
            // Fields are read in a fixed order: label, frame counts, reference point X then Y,
            // angle, mirror flag, goto label and count, jump flag, a line count and that many
            // lines, then hit points. The writer must use the same order and types. Slots are not
            // cleared first, so earlier lines stay unless an incoming line has the same id.
            KeyFrameLabel = (ids)b.ReadInt32();
            FramesEntreKeyFrames = b.ReadInt32();
            double fps = Math.Ceiling((double)FramesEntreKeyFrames);
            FramesEntreKeyFrames = (int)fps;
            NumeroFrameEmpieza = b.ReadInt32();
            NewPosReferencePoint = new Point(b.ReadInt32(),b.ReadInt32());
            ReferencePointAngle = b.ReadDouble();
            InvertidoHorizontal = b.ReadBoolean();
            GotoKeyFrameLabel = b.ReadString();
            GotoKeyframeVeces = b.ReadInt32();
            SaltoBruscoEntreCuadros = b.ReadBoolean();
            int lineS = b.ReadInt32();
            for (int i = 0; i < lineS; i++)
            {
                Linea l = new Linea(new Point(0,0),new Point(0,0));
                l.ReadInfoFromFileBinary(b);
                AddLinea(l);
            }
            // The translator is handed to the hit point list before the list reads.
            Hitpoints.Traductor = Traductor;
            Hitpoints.ReadInfoFromFileBinary(b);
        }

        public void ApplyLineExceptions(GalveviaCollection2<LineException> excepciones)
        {
            Linea l;
            foreach (LineException le in excepciones)
            {
                // Each exception addresses a slot by casting its Name. Exceptions for empty slots
                // are ignored, and only the values that are set are applied.
                if (m_Lineas[(int)le.Name] != null)
                {
                    l = m_Lineas[(int)le.Name];
                    if (le.CurrentFrame.HasValue)
                    {
                        l.CurrentFrame = le.CurrentFrame.Value;
                    }
                    if (le.Opacity.HasValue)
                    {
                        l.Opacity = le.Opacity.Value;
                    }
                    if (le.PlusAngle.HasValue)
                    {
                        // The angle is added, not assigned, so applying the same exceptions twice
                        // adds the increase twice.
                        l.Angulo += le.PlusAngle.Value;
                    }
                    if (le.NombreSprite != null)
                    {
                        // Sprite names become ids through the palette's translator, so
                        // PaletaDeSprites must be set.
                        l.NombreDeSpriteCargada = PaletaDeSprites.Traductor.GetId(le.NombreSprite);
                    }
                }
            }
        }

        public void CalculateBoundBox()
        {
            // Starts from opposite extremes, so the first active line's points become both the
            // minimum and the maximum. Inactive and empty slots are ignored.
            int minX = int.MaxValue;
            int minY = int.MaxValue;
            int maxX = int.MinValue;
            int maxY = int.MinValue;
            for (int i = 0; i < m_Lineas.Length; i++)
            {
                if (m_Lineas[i] != null && m_Lineas[i].Active)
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
            // Takes the min and max of both endpoints in line coordinates, then offsets them by
            // the position. Lines spanning (-5,0) to (10,20) with Position (100,100) give X 95, Y
            // 100, width 15 and height 20.
            _boundBox.X = minX;
            _boundBox.Y = minY;
            _boundBox.Width = maxX - minX;
            _boundBox.Height = maxY - minY;
            _boundBox.X += _position.X;
            _boundBox.Y += _position.Y;
        }

        public bool IsInsideScreen(Point Scroll, double Zoom)
        {
            // The box is moved by the scroll, scaled about the screen centre by Zoom and tested
            // against the screen box. With centre X 400, box X 500 after scrolling and Zoom 2, X
            // becomes 600 and the width doubles. The int casts drop the fraction toward zero.
            Rectangle myRect = _boundBox;
            myRect.X -= Scroll.X;
            myRect.Y -= Scroll.Y;

            myRect.X = (int)((myRect.X - XnaDisplay.ScreenCenter.X) * Zoom) + XnaDisplay.ScreenCenter.X;
            myRect.Y = (int)((myRect.Y - XnaDisplay.ScreenCenter.Y) * Zoom) + XnaDisplay.ScreenCenter.Y;
            myRect.Width = (int)(myRect.Width * Zoom);
            myRect.Height = (int)(myRect.Height * Zoom);

            return myRect.Intersects(XnaDisplay.ScreeenBoundBox);
        }

        public void CalcularBoundCircleRadius()
        {
            // Tracks the largest squared distance of any line's start point from the local origin
            // and takes the root once at the end. A start at (3,4) gives 25 and a radius of 5.
            // Lines that are inactive but not null are included.
            double max = 0;
            double distancia;
            foreach (Linea l in m_Lineas)
            {
                if (l != null)
                {
                    distancia = l.Inicio.X * l.Inicio.X + l.Inicio.Y * l.Inicio.Y;
                    if (distancia > max)
                        max = distancia;
                }
            }
            _boundCircle = Math.Sqrt(max);
        }
    }
}
