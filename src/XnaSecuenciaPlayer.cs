/*
 * Plays a character's animation sequences frame by frame and draws the resulting pose with a
 * SpriteBatch. The constructor loads the character's sequences and sprites from a folder and
 * selects a first sequence. The float counter m_currentFrame is moved by GoToNextFrame (by
 * MotionSpeed), by the GoTo methods or by a transition, and each move ends in GetCurrentFrame,
 * which fills the shared Frame keyframe either from the sequence or, during a transition, by
 * blending two snapshot keyframes. DrawFrame and DrawFrameRegDoll then place each line's sprite
 * relative to Position, Scroll, Zoom and CharacterScale. Events report keyframe changes, the end
 * of a sequence and sequence switches, while hitpoints are rebuilt after drawing and shifted by
 * later movement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaAnimationCreator
{
    public class XnaSecuenciaPlayer
    {
        /// <summary>
        /// Rotation exceptions that are applied to Frame at the end of every unstopped
        /// GetCurrentFrame call.
        /// </summary>
        GalveviaCollection2<LineException> _lineExceptions = new GalveviaCollection2<LineException>();

        /// <summary>
        /// Position at the last draw that got past the early checks; RecalcularHitpoints shifts
        /// hitpoints by the movement since then.
        /// </summary>
        Point m_LastDrawPosition = new Point(0, 0); 
        /// <summary>
        /// Reference point of the current pose. When MovePosInSameDeltaThatRefPoint is set,
        /// GetCurrentFrame compares the new reference point against this one to move Position.
        /// </summary>
        Point m_RefPoint = new Point(0,0);
        Point m_Position = new Point(0,0);

        /// <summary>
        /// Keyframe recorded by the previous GoToNextFrame call; FrameReached fires when the new
        /// keyframe's start frame differs from this one's.
        /// </summary>
        KeyFrameClassS m_LastKeyFrame;
        
        /// <summary>
        /// Start and end poses of a transition. They are allocated once and refilled with CopyFrom
        /// each time a transition starts.
        /// </summary>
        KeyFrameClass m_startTranstionFrame = new KeyFrameClass();
        KeyFrameClass m_endTransitionFrame = new KeyFrameClass();

        public event FrameReachedDelegate FrameReached;
        public event FrameReachedDelegate LastFrameReached;
        public event FrameReachedDelegate CurrentSecHasChanged;
        /// <summary>
        /// Not set in the constructor, so it stays 0 until assigned; both draw methods multiply the
        /// sprite scale by it.
        /// </summary>
        public float Zoom { get; set;}
        public float CharacterScale { get; set; }
        public Point ScreenCenter {
            get {
                return XnaDisplay.ScreenCenter;
            } 
        
        }
        public GalveviaCollection2<LineException> LineExceptions
        {
            get
            {
                return _lineExceptions;
            }
        }

        public double AngleOffset { get; set; }
        
 
      /// <summary>
      /// The setter writes the flag directly, so clearing it from outside ends a transition without
      /// the FrameReached call that GoToNextFrame makes when a transition runs out.
      /// </summary>
      public bool IsInTransition
        {
            get { return m_isInTransition; }
            set { m_isInTransition = value; }
          

        }

        /// <summary>
        /// Pose for the current frame. GetCurrentFrame and GetCurrentKeyFrame overwrite it in
        /// place, so any caller holding this reference sees every change.
        /// </summary>
        private KeyFrameClass _frame = new KeyFrameClass();
        public KeyFrameClass Frame
        {
            get
            {
                return _frame;
            }
            set
            {
                _frame = value;
            }
        }

        /// <summary>
        /// Names the line that DrawFrame draws as a shrinking bar; it is NINGUNO by default.
        /// </summary>
        private idl _lineaBarra = idl.NINGUNO;
        public idl LineaBarra
        {
            get 
            {
                return _lineaBarra;
            }
            set
            {
                _lineaBarra = value;
            }
        }

        /// <summary>
        /// Per-frame execution counts, cleared when the sequence loops in GoToNextFrame and on
        /// ReStart.
        /// </summary>
        private Dictionary<int, int> m_VecesDeEjecucionDeCuadro = new Dictionary<int, int>();
        /// <summary>
        /// Hitpoints rebuilt from the line positions at the end of DrawFrameRegDoll;
        /// RecalcularHitpoints copies them into HitPoints.
        /// </summary>
        private ListaDeHitPoints m_HitPoints = new ListaDeHitPoints();
        private ListaDeHitPoints HitPointsSecActual
        {
            get
            {
                return Frame.Hitpoints;
            
            }

        }
        /// <summary>
        /// Output list refilled by RecalcularHitpoints; while it is null that method changes
        /// nothing and returns null.
        /// </summary>
        public ListaDeHitPoints HitPoints { get; set; }
        public Point Scroll { get; set; }

        public PaletaDeSpritesClass Paleta { get; set; }
     
        public ids NombreDeSecActual
        {
            get
            {
                if (m_Secuencia == null)
                    return ids.NINGUNO;
                return m_Secuencia.NombreDeEstaSecuanciaDeAnimacion;
            }
            set
            {
                // Switching by name clears the stop flag but keeps m_currentFrame, so the old
                // index carries into the new sequence. GetCurrentFrame resets it to 0 when it is
                // at or past the new sequence's TotalFrames.
                _stoped = false;
               
                  m_Secuencia = m_CharacterInfo[value];

                // Frame is overwritten with the raw current keyframe only when a listener is
                // attached. The event always passes 0 as the keyframe number.
                if (CurrentSecHasChanged != null)
                {
                    KeyFrameClass CF = GetCurrentKeyFrame();
                    CurrentSecHasChanged(m_Secuencia.NombreDeEstaSecuanciaDeAnimacion, CF.KeyFrameLabel, 0);
                }

            }
        }

        public SecuenciaDeAnimacion Secuencia
        {
            get
            {
                return m_Secuencia;
            }
            set
            {
                // Unlike the NombreDeSecActual setter, assigning the sequence object restarts at
                // frame 0, recomputes the pose and raises no event.
                m_Secuencia = value;
                m_currentFrame = 0;
                GetCurrentFrame();
            }
        }




        private SecuenciaDeAnimacion m_Secuencia;
        private CharacterInfoClass m_CharacterInfo;
        private PaletaDeSpritesClass m_Paleta;
        /// <summary>
        /// A float, so MotionSpeed can advance playback by fractions of a frame; it is truncated to
        /// an int wherever a keyframe is looked up. At speed 0.5, frame 3 is shown for two calls
        /// (3.0 and 3.5).
        /// </summary>
        private float m_currentFrame;
        /// <summary>
        /// Angle of the current pose. GetCurrentFrame sets it from Frame.ReferencePointAngle, and
        /// the draw methods adjust it by AngleOffset around their use.
        /// </summary>
        private double m_refAngle;
        /// <summary>
        /// Horizontal flip stored in the current keyframe; drawing mirrors the image when
        /// InvertirHorizontal differs from it.
        /// </summary>
        private bool m_InvertirH;
        private bool m_isInTransition;
        /// <summary>
        /// Transition progress. GoToNextFrame advances it by MotionSpeed and ends the transition
        /// once it reaches m_totalTransitionFrame.
        /// </summary>
        private float m_currentTransitionFrame;
        private float m_totalTransitionFrame;

        public float CurrentFrameNumber
        {
            get
            {
                return m_currentFrame;
            }
            set
            {
                m_currentFrame = value;
            }
        }

        public ids CurrentFrameLabel
        {
            get
            {
                if (m_Secuencia == null)
                    return ids.NINGUNO;
                return m_Secuencia.GetKeyFrameOfFrameNumber((int)m_currentFrame).KeyFrameLabel;
            }
        }

        public int CurrentKeyFrameNumber
        {
            get
            {
                if (m_Secuencia == null)
                    return 0;
                return m_Secuencia.GetKeyFrameNumOfFrameNumber((int)m_currentFrame);
            }
        }

        public Point ReferencePoint { get { return m_RefPoint; } }
        public double ReferenceAngle { get { return m_refAngle; } }
      
        public bool InvertirHorizontal { get; set; }

        public Point Position { get { return m_Position; } set { m_Position = value; } }
      
        public int PositionX { get { return m_Position.X; } set { m_Position.X = value; } }
        public int PositionY { get { return m_Position.Y; } set { m_Position.Y = value;} }

        /// <summary>
        /// Refills HitPoints with copies of m_HitPoints, each moved by how far Position has shifted
        /// since the last draw. For example, if the frame was drawn at (100,50) and Position is now
        /// (110,48), a hitpoint whose Inicio is (120,60) gets Move((130,58)). m_HitPoints itself is
        /// untouched, so repeated calls don't add the shift twice.
        /// </summary>
        public ListaDeHitPoints RecalcularHitpoints()
        {
            if (HitPoints != null)
            {
                HitPoints.Clear();
                int deltaX = m_Position.X - m_LastDrawPosition.X;
                int deltaY = m_Position.Y - m_LastDrawPosition.Y;
                foreach (HitPoint hp in m_HitPoints)
                {
                    if (hp != null)
                    {
                        HitPoint copia = hp.GetCopy();
                        copia.Move(new Point(copia.Inicio.X + deltaX, copia.Inicio.Y + deltaY));
                        HitPoints.Add(copia);
                    }
                }
            }
            return HitPoints;
        }

        private int _lastFrameNumber = -1;

        /// <summary>
        /// While set, GetCurrentFrame keeps the pose and GoToNextFrame doesn't advance.
        /// GoToFrameNumber, GoToKeyFrameLabel, the NombreDeSecActual setter and the transitions
        /// clear it; ReStart and GoToBeforeFrame don't.
        /// </summary>
        private bool _stoped = false;

        public bool Stoped
        {
            get { return _stoped; }
            set { _stoped = value; }
        }

        /// <summary>
        /// Owning character. When set, its hitpoints are recalculated on each GetCurrentFrame call,
        /// and during transitions its Invertido flag is passed to the blend.
        /// </summary>
        private Character _partentCharacter;
        public Character PartentCharacter
        {
            get { return _partentCharacter; }
            set { _partentCharacter = value; }
        }

        Game m_game;
        public XnaSecuenciaPlayer(Game game, string SpriteFolder, string ArchivoDeSecuencias, ids PrimeraSecuenciaACargar)
        {
            m_game = game;
            // Playback loops by default. MovePosInSameDeltaThatRefPoint starts off and
            // CharacterScale starts at 1.
            Loop = true;
            // The palette starts as a fresh one holding the folder's textures and is handed to the
            // loader. It is replaced below by the palette of the loaded character info.
            Paleta = new PaletaDeSpritesClass();
            Paleta.Imagenes = ListaDeTexturas.Instance(game, SpriteFolder);
            m_CharacterInfo = XnaGeneral.AbrirObtenerCharacter(SpriteFolder, Paleta, ArchivoDeSecuencias);
            Frame = new KeyFrameClass();
            AngleOffset = 0;
            m_Secuencia = m_CharacterInfo[PrimeraSecuenciaACargar];
            // Runs GetCurrentFrame once on the first sequence, which sets the reference point,
            // angle and flip. The Frame copies that follow replace the computed pose with the raw
            // first keyframe.
            GoToFrameNumber(0);
            Frame = m_Secuencia.m_CuadrosAnimacion[0].GetCopy();
            Scroll = new Point(0,0);
            Paleta = m_CharacterInfo.Paleta;
            if (m_Secuencia.m_CuadrosAnimacion.Count > 0)
                Frame = m_Secuencia.m_CuadrosAnimacion[0].GetCopy();
            MovePosInSameDeltaThatRefPoint = false;

            HitPoints = new ListaDeHitPoints();
            CharacterScale = 1f;

        }

        public void GetCurrentFrame()
        {
            // When stopped, the pose stays as it is and only the parent's hitpoints are refreshed.
            if (!_stoped)
            {
                // Starts as the stored reference point. In a transition the blend updates it;
                // otherwise it is replaced by the frame's NewPosReferencePoint.
                Point RefPointController = ReferencePoint;

                if (!m_isInTransition)
                {
                    // Wraps playback, so any index at or past TotalFrames restarts at 0. For
                    // example, with TotalFrames 20, frame 20.4 becomes 0.
                    if ((int)m_currentFrame >= m_Secuencia.TotalFrames)
                    {
                        m_currentFrame = 0;
                    }

                    // Fills the existing _frame in place and may update the reference point, angle
                    // and keyframe flip through the ref and out arguments.
                    m_Secuencia.GetFrame(m_currentFrame, _frame, ref m_RefPoint, ref m_refAngle, out m_InvertirH);
                    // The parent's hitpoints are recalculated right after the pose is filled,
                    // which is before rotation and the bound box.
                    if (this.PartentCharacter != null)
                        PartentCharacter.RecalcularHitpoints();

                    RefPointController = Frame.NewPosReferencePoint;

                    // Rotation runs only when the keyframe angle plus AngleOffset is nonzero. The
                    // bound box is computed afterwards, on the rotated lines.
                    if (m_refAngle + AngleOffset != 0)
                    {
                        Frame.RotarKeyFrame(m_refAngle + AngleOffset);
                    }

                    Frame.CalculateBoundBox();
                }
                else
                {
                    // During a transition the pose is blended from the snapshot taken at the start
                    // toward the destination keyframe, by m_currentTransitionFrame out of
                    // m_totalTransitionFrame.
                    m_Secuencia.GetFrameTransition(m_startTranstionFrame, m_endTransitionFrame, Frame, m_currentTransitionFrame, m_totalTransitionFrame, ref RefPointController, ref m_refAngle, out m_InvertirH, this.PartentCharacter != null && this.PartentCharacter.Invertido);
                    if (this.PartentCharacter != null)
                        PartentCharacter.RecalcularHitpoints();

                    if (m_refAngle + AngleOffset != 0)
                    {
                        Frame.RotarKeyFrame(m_refAngle + AngleOffset);
                    }

                    Frame.CalculateBoundBox();

                }

                // Le aplicamos las excepciones de rotación, si es que las hay.
                Frame.ApplyLineExceptions(_lineExceptions);

                // Moves Position by the same delta as the reference point. For example, if the old
                // point is (10,5) and the new one is (14,3), Position shifts by (4,-2). In the
                // plain branch the old value is m_RefPoint as GetFrame left it.
                if (MovePosInSameDeltaThatRefPoint)
                {
                    m_Position.X += RefPointController.X - m_RefPoint.X;
                    m_Position.Y += RefPointController.Y - m_RefPoint.Y;
                }

                m_RefPoint = RefPointController;
                // The angle is taken from the frame after rotation and line exceptions, not from
                // the value GetFrame returned.
                m_refAngle = Frame.ReferencePointAngle;
            }
            else
            {
                if (this.PartentCharacter != null)
                    PartentCharacter.RecalcularHitpoints();
            }
            _lastFrameNumber = (int)m_currentFrame;


        }

        /// <summary>
        /// Indexes Frame's lines by the enum value; the entry found there may be null.
        /// </summary>
        public Linea GetLinea(idl nombre)
        {
            if (Frame == null)
                return null;
            return Frame.m_Lineas[(int)nombre];
        }

        // Usar cuando se dibuja el personaje en el editor de animaciones.
        // Se usa la fórmula que transforma las coordenada virtuales del mapa en coords reales
        // de la palla. 
        public bool DrawFrame(SpriteBatch spriteBatch, double Parallax,bool debug, Character chr)
        {
         
            // The angle is zeroed first, so the off-screen test and every line's rotation use 0,
            // and on each return past the null check AngleOffset is subtracted from it. The method
            // returns false only when Frame is null. An off-screen frame returns true without
            // drawing and without updating m_LastDrawPosition.
            m_refAngle = 0;
            if (Frame == null)
                return false;
            Frame.Position = Position;
            if (m_refAngle == 0)
            {
                if (!Frame.IsInsideScreen(Scroll, Zoom))
                {
                    m_refAngle -= AngleOffset;
                    return true;
                }
            }
            m_LastDrawPosition = Position;
            Point p1 = new Point(0, 0);
            Point p2 = new Point(0, 0);
            // Como la función que rota la imagen con respecto al punto de referencia trabaja
            // con el frame al derecho, con respecto al eje coordenado x,y, tenemos que usar esta
            // variable InvertirH para nos diga cuando estamos inviertiendo la imagen para
            // usarla al revés.
            bool InvertirH = false;
            SpriteEffects En = 0;

            // True when the requested flip differs from the keyframe's own flip; it controls the
            // mirrored rotation and the image origin.
            if (InvertirHorizontal != m_InvertirH)
            {
                InvertirH = true;

            }

            // Tracks whether the batch is open with additive blending. The caller must pass a
            // batch that has already been begun, since this method ends and restarts it.
            bool OpenAdditive = false;
            // Lines are drawn in the order given by Frame.LineZOrder.
            for (int x = 0; x < Frame.LineZOrder.Length; x++)
            {
                Linea linea = Frame.m_Lineas[(int)Frame.LineZOrder[x]];

                if (linea != null && linea.Active)
                {
                     // A grabbed character is drawn when the line it follows comes up, so it
                     // appears between this character's lines.
                     if(chr.GrabbedCharacter != null)
                    if(linea.Is(chr.GrabLineToFollow))
                        chr.GrabbedCharacter.Draw(spriteBatch);
                    if (linea.Contenido != Linea.TipoDeContenido.Ninguno)
                    {
                        Texture2D t = null;
                        SpriteClass s = null;
                        // The per-line flag flips only that line's SpriteEffects; placement and
                        // rotation still use InvertirH.
                        bool lInvertirH = InvertirH;
                        if (linea.InvertirContenidoH)
                            lInvertirH = !InvertirH;
                        

                        if (lInvertirH)
                        {
                            p1 = linea.Inicio;
                        }
                        p2 = linea.Fin;
                        // El último false, que al final teníamos acompletar en false, es el 
                        // que indica si debemos rotar en el sentido de las agujas del reloj.
                        // Yo lo creí horario pero estaba cambiado. El cuarto chkbox es si es que
                        // el Ángulo del Reference point también debe rotarse, que en este caso no.
                        linea.getRotatedPointFromRef(m_refAngle, linea.referencePoint, ref p1, ref p2, InvertirH, false);

                        int xOffset = 0;

                        // Restamos el reference point de la línea para que la imagen
                        // quede centrada con respecto al reference point y no del X,Y
                        // de la línea.
                        p1.X -= linea.referencePoint.X;
                        p1.Y -= linea.referencePoint.Y;

                        p2.X -= linea.referencePoint.X;
                        p2.Y -= linea.referencePoint.Y;

                        
                        // For SpriteAnim lines, the sprite is the animation's keyframe at the
                        // line's own CurrentFrame, truncated to an int.
                        if (linea.Contenido == Linea.TipoDeContenido.Sprite)
                            s = Frame.PaletaDeSprites.SpriteArray[linea.NombreDeSpriteCargada];
                        else if (linea.Contenido == Linea.TipoDeContenido.SpriteAnim)
                            s = Frame.PaletaDeSprites.AnimArray[linea.NombreDeAnimacionCargada].GetKeyFrameNumber((int)linea.CurrentFrame);
                        if (linea.Contenido != Linea.TipoDeContenido.Ninguno)
                            t = Frame.PaletaDeSprites.GetTextFromSprite(s).Textura2D;

                        float rads = 0;
                        rads = (float)(linea.Angulo - linea.imagenOffsetAngulo + m_refAngle);

                        if (t != null)
                        {
                            // Mirroring reflects the angle as 2π minus the angle and measures the
                            // origin from the image's right edge. For example, a source width of
                            // 64 with offset X 10 gives origin X 54.
                            if (InvertirH)
                            {
                                rads = (float)(2 * Math.PI) - rads;
                                xOffset = s.SourceRect.Width - linea.imagenOffsetXY.X;
                            }
                            else
                            {
                                xOffset = linea.imagenOffsetXY.X;
                            }
                            // si esta invertido el personaje se invierte la imagen 
                            // la linea se propaga horizontalmente hacia el lado 
                            // contrario de la linea no la imagen
                            if (lInvertirH)
                            {
                                En = SpriteEffects.FlipHorizontally;
                            }
                            else
                            {
                                En = SpriteEffects.None;
                            }
                            // SpriteBatch keeps a single blend state per Begin, so switching
                            // between additive and non-premultiplied lines takes an End and a
                            // Begin. Within each batch, BackToFront sorting uses the line's zOrder
                            // as layer depth.
                            if (linea.DrawInAdditive && !OpenAdditive)
                            {
                                spriteBatch.End();
                                spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.Additive);
                                OpenAdditive = true;
                            }
                            if (!linea.DrawInAdditive)
                            {
                                if (OpenAdditive)
                                {
                                    spriteBatch.End();
                                    spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
                                    OpenAdditive = false;
                                }
                            }

                            // The line start is scaled by CharacterScale and offset by Position,
                            // then converted to the screen using ScreenCenter, Scroll and Zoom
                            // times Parallax.
                            Vector2 drawPointReal = XNAMap.ConvertirCoordenadasVirtualesAReales(new Vector2((float)(p1.X * CharacterScale) + m_Position.X, (float)(p1.Y * CharacterScale) + m_Position.Y), ScreenCenter,
                                 Scroll, Zoom * Parallax);

                            Rectangle srcRect = s.SourceRect;

                            // The bar line loses width in proportion to the frame number up to
                            // 100. For example, a width of 200 at frame 25 gives 150, frame 100
                            // gives 0, and past 100 the bar is drawn at full width.
                            if (m_currentFrame <= 100)
                            {
                                if (linea.nombreDeEstaLinea == (int)LineaBarra)
                                {
                                    srcRect.Width = (int)(((float)srcRect.Width) * (100 - m_currentFrame) / 100);
                                }

                            }

                            // Tint comes from the character's RGB and alpha from the line's
                            // opacity. Scale is Zoom times CharacterScale times the line's own X
                            // and Y scale.
                            spriteBatch.Draw(t, new Vector2((float)drawPointReal.X, (float)drawPointReal.Y), srcRect, new Color((float)chr.TintRed, (float)chr.TintGreen, (float)chr.TintBlue, (float)linea.Opacity),
                                rads, new Vector2(xOffset, linea.imagenOffsetXY.Y), new Vector2((float)(Zoom * CharacterScale * linea.ScaleXImagen), (float)(Zoom * CharacterScale * linea.ScaleYImagen)), En, (float)linea.zOrder);
                        }
                    }
                // After each active line, the batch is restarted in non-premultiplied mode if an
                // additive batch was opened, and OpenAdditive is cleared.
                if (OpenAdditive)
                {
                    spriteBatch.End();
                    spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);
                    OpenAdditive = false;
                }

                }               
            }
         
            m_refAngle -= AngleOffset;
           
          
            return true;
        }
        
        // Do the same as DrawFrame but taken into account the reference point offset
        public bool DrawFrameRegDoll(SpriteBatch spriteBatch, double Parallax)
        {
            // AngleOffset is added for drawing and subtracted before the final return. Unlike
            // DrawFrame, there is no off-screen check, lines go in descending zOrder, one flip
            // applies to every line, and textures are looked up by image name in Paleta.Imagenes.
            m_refAngle += AngleOffset;
            if (Frame == null)
                return false;

            m_LastDrawPosition = Position;
            Point p1 = new Point(0, 0);
            Point p2 = new Point(0, 0);
            bool invertH = false;
            SpriteEffects En = 0;

            if (InvertirHorizontal != m_InvertirH)
            {
                En = SpriteEffects.FlipHorizontally;
                invertH = true;
            }

            // En este dictionary guardamos los Reference Point de las líneas convertidas y las líneas originales
            // para el RegDoll.

            Dictionary<int, Linea> rvd = new Dictionary<int, Linea>(); 
            
            // OrderByDescending is stable, so lines with equal zOrder keep their array order.
            var LinOrderByZ = Frame.m_Lineas.Cast<Linea>().OrderByDescending(lin => lin.zOrder);

            foreach (Linea linea in LinOrderByZ)
            {

                // Lines with no content are skipped and add no entry to rvd.
                if (linea.Contenido == Linea.TipoDeContenido.Ninguno)
                    continue;

                p1 = linea.Inicio;
                p2 = linea.Fin;

                // El último false, que al final teníamos acompletar en false, es el 
                // que indica si debemos rotar en el sentido de las agujas del reloj.
                // Yo lo creí horario pero estaba cambiado. El cuarto chkbox es si es que
                // el Ángulo del Reference point también debe rotarse, que en este caso no.
                linea.getRotatedPointFromRef(m_refAngle, linea.referencePoint, ref p1, ref p2, invertH, false);

                int xOffset = 0;

                // Restamos el reference point de la línea para que la imagen
                // quede centrada con respecto al reference point y no del X,Y
                // de la línea.
                p1.X -= linea.referencePoint.X;
                p1.Y -= linea.referencePoint.Y;

                p2.X -= linea.referencePoint.X;
                p2.Y -= linea.referencePoint.Y;

                // Copy of the line in world coordinates, offset by Position and keyed by line
                // name; Dictionary.Add throws if two drawn lines share a name.
                Linea rvline = new Linea(new Point(p1.X + m_Position.X, p1.Y+m_Position.Y), new Point(p2.X + m_Position.X, p2.Y + Position.Y));
                rvline.nombreDeEstaLinea = linea.nombreDeEstaLinea;

                rvd.Add(rvline.nombreDeEstaLinea, rvline);

                Texture2D t = null;

                SpriteClass s = null;

                if (linea.Contenido == Linea.TipoDeContenido.Sprite)
                    s = Frame.PaletaDeSprites.SpriteArray[linea.NombreDeSpriteCargada];
                else if(linea.Contenido == Linea.TipoDeContenido.SpriteAnim)
                    s = Frame.PaletaDeSprites.AnimArray[linea.NombreDeAnimacionCargada].GetKeyFrameNumber((int)linea.CurrentFrame);

                t = Paleta.Imagenes.GetTextura(s.NombreDeImagen).Textura2D;

                float rads = 0;
                rads = (float)(linea.Angulo - linea.imagenOffsetAngulo + m_refAngle);
                // Same mirroring as DrawFrame. Here the SpriteEffects flip was already fixed for
                // the whole frame above.
                if (invertH)
                {
                    rads = (float)(2 * Math.PI) - rads;
                    xOffset = s.SourceRect.Width - linea.imagenOffsetXY.X;
                } else
                    xOffset = linea.imagenOffsetXY.X;

                if (t != null)
                {
                    // When both the combined scale and Parallax are 1, the sprite is drawn at the
                    // position minus Scroll with scale 1. Otherwise the map conversion is used,
                    // with a uniform scale of Zoom times CharacterScale.
                    if (Zoom * CharacterScale != 1 || Parallax != 1)
                    {
                        Vector2 drawPointReal = XNAMap.ConvertirCoordenadasVirtualesAReales(new Vector2((float)(p1.X * CharacterScale) + m_Position.X, (float)(p1.Y * CharacterScale) + m_Position.Y), ScreenCenter,
                             Scroll, Zoom * Parallax);

                        spriteBatch.Draw(t, new Vector2((float)drawPointReal.X, (float)drawPointReal.Y), s.SourceRect, new Color(255, 255, 255, (float)linea.Opacity),
                            rads, new Vector2(xOffset, linea.imagenOffsetXY.Y), (Zoom * CharacterScale), En, (float)linea.zOrder);
                    }
                    else
                    {
                        spriteBatch.Draw(t, new Vector2((float)(p1.X + m_Position.X - Scroll.X), (float)(p1.Y + m_Position.Y - Scroll.Y)), s.SourceRect, new Color(255, 255, 255, (float)linea.Opacity),
                            rads, new Vector2(xOffset, linea.imagenOffsetXY.Y), 1, En, (float)linea.zOrder);
                    }


                }
            }
            
            // After drawing, the current frame's hitpoints are copied and recomputed from its
            // lines. RecalcularHitpoints later shifts these by any movement since this draw.
            m_HitPoints = HitPointsSecActual.GetCopy();
            m_HitPoints.RecalcularHitPoints(Frame.m_Lineas);

            // Se retorna el ángulo para que no se hagan modificaciones extras a futuro
            m_refAngle -= AngleOffset;

            return true;
        }

        /// <summary>
        /// Returns the sequence's stored entry (not a copy) for the keyframe before the one
        /// covering the current frame. Throws when the current keyframe index is 0 or less.
        /// </summary>
        public KeyFrameClassS GetKeyFrameBeforeCurrent()
        {
            int n;
            m_Secuencia.GetKeyFrameOfFrameNumber((int)m_currentFrame, out n);
            if (n <= 0)
                throw new Exception("Error");
            return m_Secuencia.m_CuadrosAnimacion[n - 1];
        }

        /// <summary>
        /// Overwrites Frame with the raw keyframe covering the truncated current frame, discarding
        /// rotation and line exceptions, and returns that same Frame instance.
        /// </summary>
        public KeyFrameClass GetCurrentKeyFrame()
        {
            int n;
            Frame.CopyFrom(m_Secuencia.GetKeyFrameOfFrameNumber((int)m_currentFrame, out n));
            return Frame;
        }

        /// <summary>
        /// Outside a transition, advances by MotionSpeed unless stopped, handles the sequence end,
        /// recomputes the pose and reports keyframe changes. During a transition only the
        /// transition counter moves and m_currentFrame stays where it is.
        /// </summary>
        public void GoToNextFrame(bool ejecutarGotos, float MotionSpeed)
        {
            if (!m_isInTransition)
            {
                if (!_stoped)
                    m_currentFrame += MotionSpeed;

                // At the end, LastFrameReached gets the previous keyframe's label and the last
                // keyframe index. Looping restarts at exactly 0 and drops the fraction: with
                // TotalFrames 30, frame 29.5 and speed 1, the counter reaches 30.5 and becomes 0.
                // Without Loop it holds at 29.
                if (m_currentFrame >= m_Secuencia.TotalFrames)
                {
                    if (LastFrameReached != null)
                        LastFrameReached(m_Secuencia.NombreDeEstaSecuanciaDeAnimacion, m_LastKeyFrame.KeyFrameLabel, (m_Secuencia.TotalKeyFrames - 1));
                    if (Loop)
                    {
                        m_currentFrame = 0;
                        m_VecesDeEjecucionDeCuadro.Clear();
                    }
                    else
                    {
                        m_currentFrame = m_Secuencia.TotalFrames - 1;
                    }
                }

                int kfk = 0;
                KeyFrameClassS CF = m_Secuencia.GetKeyFrameOfFrameNumber((int)m_currentFrame, out kfk);

                GetCurrentFrame();
                // Fires when the keyframe's start frame changed since the last call, and on every
                // call while stopped.
                if (CF.NumeroFrameEmpieza != m_LastKeyFrame.NumeroFrameEmpieza || _stoped)
                {
                    if (FrameReached != null)
                        FrameReached(m_Secuencia.NombreDeEstaSecuanciaDeAnimacion, CF.KeyFrameLabel, kfk);
                }
                m_LastKeyFrame = CF;
                // The keyframe's flip is set after GetCurrentFrame, replacing the value GetFrame
                // gave, and the next draw uses it.
                m_InvertirH = CF.InvertidoHorizontal;
                ejecutarGotos = false;
            }
            else
            {
                // For example, with a total of 8 and speed 1, calls 1 to 7 blend. The 8th call
                // ends the transition, rebuilds the pose from the sequence and fires FrameReached.
                m_currentTransitionFrame += MotionSpeed;
                if (m_currentTransitionFrame >= m_totalTransitionFrame)
                {

                    m_isInTransition = false;
                    int nkf;
                    KeyFrameClassS CF = m_Secuencia.GetKeyFrameOfFrameNumber((int)m_currentFrame, out nkf);
                    m_LastKeyFrame = CF;
                    GetCurrentFrame();
                    if (FrameReached != null)
                        FrameReached(m_Secuencia.NombreDeEstaSecuanciaDeAnimacion, CF.KeyFrameLabel, nkf);

                }
                else
                {
                    GetCurrentFrame();
                }
            }

        }

        public void GoToBeforeFrame()
        {
            // Steps back one whole frame regardless of MotionSpeed; without Loop it stops at 0.
            m_currentFrame--;

            if (m_currentFrame < 0)
            {
                if (Loop)
                {
                    m_currentFrame = m_Secuencia.TotalFrames;
                }
                else
                {
                    m_currentFrame = 0;
                }
            }

            GetCurrentFrame();
        }
        
        /// <summary>
        /// Clears the stop flag and wraps by subtracting TotalFrames while the index is greater.
        /// For example, with TotalFrames 20, 45 becomes 25 and then 5. A value of 20 stays 20, and
        /// GetCurrentFrame then restarts it at 0. Negative values become 0.
        /// </summary>
        public void GoToFrameNumber(int num)
        {
            _stoped = false;
            m_currentFrame = num;
            while (m_currentFrame > m_Secuencia.TotalFrames)
            {
                m_currentFrame -= m_Secuencia.TotalFrames;
            }

            if (m_currentFrame < 0)
                m_currentFrame = 0;

            GetCurrentFrame();

        }
        public void GoToKeyFrameLabel(ids label)
        {
            _stoped = false;
            int n = m_Secuencia.GetFrameNumberOfLabel(label);
            // A result of -1 means the label wasn't found; the frame is left unchanged, but the
            // pose is still recomputed.
            if (n > -1)
                m_currentFrame = n;
            GetCurrentFrame();
        }
        public void ReStart()
        {
            // The stop flag isn't cleared, so while stopped GetCurrentFrame leaves the pose as it
            // was.
            m_currentFrame = 0;
            m_VecesDeEjecucionDeCuadro.Clear();            
            GetCurrentFrame();
           
        }

        /// <summary>
        /// Records whether the last transition switched to a different sequence; each
        /// StartTransition overload sets it.
        /// </summary>
        bool _transitionDifAnim = false;
        
        /// <summary>
        /// Ignored while a transition runs. The start snapshot is taken first, because the
        /// NombreDeSecActual setter and GoToKeyFrameLabel overwrite Frame. GoToKeyFrameLabel runs
        /// with the transition flag off, so it computes the destination normally. The end snapshot
        /// is the raw keyframe from GetCurrentKeyFrame, and the final GetCurrentFrame produces the
        /// blend at step 0.
        /// </summary>
        public void StartTransitionFromCurrentFrame(float TotalTransitonFrames, ids DestinationAnim, ids DestinationFrameLabel)
        { 
            if (IsInTransition)
                return;

            if (DestinationAnim != NombreDeSecActual)
            {
                _transitionDifAnim = true;
            }
            else
                _transitionDifAnim = false;
            
            _stoped = false;
            m_startTranstionFrame.CopyFrom(Frame);
            m_totalTransitionFrame = TotalTransitonFrames;
            m_currentTransitionFrame = 0;

            NombreDeSecActual = DestinationAnim;
            GoToKeyFrameLabel(DestinationFrameLabel);

            m_endTransitionFrame.CopyFrom(GetCurrentKeyFrame());
            m_isInTransition = true;
            GetCurrentFrame();

        }

        /// <summary>
        /// Same sequence of steps as the label overload, except the end snapshot is Frame after
        /// GoToFrameNumber. That is the computed, rotated pose rather than the raw keyframe.
        /// </summary>
        public void StartTransitionFromCurrentFrame(float TotalTransitonFrames, ids DestinationAnim, int DestinationNumber)
        {
            if (IsInTransition)
                return;
             _stoped = false;
            if (DestinationAnim != NombreDeSecActual)
            {
                _transitionDifAnim = true;
            }
            else
                _transitionDifAnim = false;
            m_startTranstionFrame.CopyFrom(Frame);
            m_totalTransitionFrame = TotalTransitonFrames;
            m_currentTransitionFrame = 0;
          
            NombreDeSecActual = DestinationAnim;
            GoToFrameNumber(DestinationNumber);
            m_endTransitionFrame.CopyFrom(Frame);
            m_isInTransition = true;
            GetCurrentFrame();
        }

        /// <summary>
        /// Stays in the current sequence. The flag is set before GoToKeyFrameLabel, so the
        /// GetCurrentFrame inside it takes the blend branch with the end snapshot left from the
        /// previous transition. The snapshot is refreshed afterwards, and the last GetCurrentFrame
        /// recomputes the blend with it.
        /// </summary>
        public void StartTransitionFromCurrentFrame(float TotalTransitonFrames, ids DestinationFrameLabel)
        {
            if (IsInTransition)
                return;

            _transitionDifAnim = false;
            _stoped = false;
           

         
            m_isInTransition = true;
            m_startTranstionFrame.CopyFrom(Frame);
            m_totalTransitionFrame = TotalTransitonFrames;
            m_currentTransitionFrame = 0;
           
            GoToKeyFrameLabel(DestinationFrameLabel);
            m_endTransitionFrame.CopyFrom(GetCurrentKeyFrame());


            m_isInTransition = true;
            GetCurrentFrame();
        }


        /// <summary>
        /// Arguments are the sequence name, the keyframe label and the keyframe index.
        /// </summary>
        public delegate void FrameReachedDelegate(ids AnimationName, ids FrameReached, int KeyFrameNumber);

        /// <summary>
        /// When true, GetCurrentFrame moves Position by each change of the reference point. Loop
        /// decides between wrapping and holding at the end of a sequence.
        /// </summary>
        public bool MovePosInSameDeltaThatRefPoint { get; set; }
        public bool Loop { get; set; }

        /// <summary>
        /// Returns null when no character info was loaded.
        /// </summary>
        public TraductorClass Traductor
        {
            get
            {
                if (m_CharacterInfo == null)
                    return null;
                return m_CharacterInfo.Traductor;
            }
        } 


    }
}
