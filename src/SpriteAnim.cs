/*
 * Plays an animation made of an ordered list of key-frame sprites. Each sprite stays on screen for
 * its HowManyFramesToTheNext frames, and TotalFrames is the sum of these. The current frame is a
 * double, so playback can advance by fractional speeds, and the Goto methods wrap or hold at the
 * ends according to Loop. Every change to the list goes through CountTotalFrames, which clamps the
 * current frame again and recomputes MaxRectangle and each sprite's OffsetPosition for centering.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;



using System.Collections.Generic;
using System.Linq;


namespace XnaAnimationCreator
{
    public class SpriteAnim
    {
        public SpriteAnim() 
        {
            NombreDeAnimacion = "";
            Categoria = "";
            Loop = true;
            m_ListaDeSprites = new List<SpriteClass>();
            MaxRectangle = new Rectangle(0, 0, 0, 0);
        }
        private string m_nombredeAnimacion = "";
        public string NombreDeAnimacion
        {
            get { return m_nombredeAnimacion; }
            set { m_nombredeAnimacion = value; }
        }
        private double m_currentFrame;
        private double m_TotalFrames;

        private List<SpriteClass> m_ListaDeSprites = new List<SpriteClass>();
        public bool Loop { get; set; }
        public double CurrentFrame
        {
            get { return m_currentFrame; }
            // Clamps only the upper end; negative values are stored as given.
            set 
            {
                m_currentFrame = value;
                if (m_currentFrame > m_TotalFrames - 1)
                {
                    m_currentFrame = (m_TotalFrames - 1);
                }
            }
        }
        public string Categoria { get; set; }
        public double TotalFrames 
        {
            get { return m_TotalFrames; }
        }
        public int TotalKeyFrames
        {
            get { return m_ListaDeSprites.Count; }
        }
        public SpriteClass GetCurrentFrameSprite()
        {
            return GetFrameNumberSprite(m_currentFrame);
        }
        public bool Centered { get; set; }
        public Rectangle MaxRectangle { get; set; }
        /// <summary>
        /// The center of the largest rectangle, halved with integer division, so a width of 101
        /// gives 50.
        /// </summary>
        public Point OffsetCenter
        {
            get
            {
                return new Point(MaxRectangle.Width / 2, MaxRectangle.Height / 2);
            }
        }
        /// <summary>
        /// Moves one frame forward. Past the end it wraps to 0 when Loop is set, holds on the last
        /// frame otherwise, and goes to 0 when there are no frames.
        /// </summary>
        public void GotoNext()
        {
            m_currentFrame++;
            if (m_currentFrame > m_TotalFrames - 1)
            {
                if (!Loop)
                {
                    if (m_TotalFrames > 0)
                    {
                        m_currentFrame = m_TotalFrames-1;
                        return;
                    }
                }	
                m_currentFrame = 0;
            }
        }
        /// <summary>
        /// Returns false on the call that passes the end. With 10 total frames, current frame 8.5
        /// and speed 1, the frame becomes 9.5, above the last frame 9, so it wraps to 0 when
        /// looping and holds at 9 otherwise.
        /// </summary>
        public bool GotoNext( double speed)
        {
            m_currentFrame += speed;
            if (m_currentFrame > m_TotalFrames - 1)
            {
                if (!Loop)
                {
                    if (m_TotalFrames > 0)
                    {
                        m_currentFrame = m_TotalFrames - 1;
                    }
                }
                else
                {
                    m_currentFrame = 0;
                }
                return false;
            }
            return true;
        }
        public void GotoFirst()
        {
            m_currentFrame = 0;
        }
        public void GotoLast()
        {
            if (m_TotalFrames > 0)
            {
                m_currentFrame = m_TotalFrames - 1;
            }
            else
            {
                m_currentFrame = 0;
            }
        }
        /// <summary>
        /// Before frame 0 it wraps to the last frame when looping, and stays at 0 otherwise.
        /// </summary>
        public void GotoPrev()
        {
            m_currentFrame--;
            if (m_currentFrame < 0)
            {
                if (Loop)
                {
                    if (m_TotalFrames > 0)
                    {
                        m_currentFrame = m_TotalFrames - 1;
                        return;
                    }
                }
                m_currentFrame = 0;
            }
        }
        public void GotoFrameNumber(double frame)
        {
            if (frame > m_TotalFrames - 1)
            {
                frame = m_TotalFrames - 1;
            }
            if (frame < 0)
            {
                frame = 0;
            }
            m_currentFrame = frame;
        }
        /// <summary>
        /// Walks the key frames, adding up their durations, until it finds the range that holds
        /// frameNumber. With durations 2, 3 and 1, frame 3.5 is past sprite 0's range of 0 to 2 and
        /// inside sprite 1's range of 2 to 5, so sprite 1 is returned. If no range holds the frame,
        /// the last sprite is used.
        /// </summary>
        private SpriteClass GetFrameNumberSprite(double frameNumber)
        {	
            if (m_ListaDeSprites.Count == 0)
            {
                return null;

            }
            if (frameNumber > m_TotalFrames - 1)
            {
                frameNumber = m_TotalFrames - 1;
            }
            if (frameNumber < 0)
            {
                frameNumber = 0;
            }

            double framesAccountedFor = 0;
            int i = 0;
            for (i = 0; i < m_ListaDeSprites.Count; i++)
            {
                if (frameNumber >= framesAccountedFor && frameNumber < m_ListaDeSprites[i].HowManyFramesToTheNext + framesAccountedFor)
                {
                    break;
                }
                framesAccountedFor += m_ListaDeSprites[i].HowManyFramesToTheNext;
            }
            if (i >= m_ListaDeSprites.Count)
            {
                i = m_ListaDeSprites.Count - 1;
            }
            return m_ListaDeSprites[i];
        }
        public SpriteClass GetKeyFrameNumber(int keyNumber)
        {
            if (m_ListaDeSprites.Count == 0)
            {
                return null;

            }
            if (m_ListaDeSprites.Count == 0)
            {
                return null;
            }
            // Clamps only upward, so a negative key throws; the result comes from GetCopy of the
            // stored sprite.
            if (keyNumber >= m_ListaDeSprites.Count-1)
            {
                keyNumber = m_ListaDeSprites.Count-1;
            }
            return m_ListaDeSprites[keyNumber].GetCopy();	
        }
        public void AddSpriteToEnd(SpriteClass sprite)
        {
            // The sprite itself is stored, so later changes to its duration or size are not
            // counted until the list is counted again.
            m_ListaDeSprites.Add(sprite);
            m_TotalFrames = 0;
            CountTotalFrames();
        }
        public void InsertKeyFrameAt(SpriteClass sprite, int position)
        {
            // Positions are clamped to 0 through Count, so an out-of-range insert goes to the
            // nearest end.
            if (position > m_ListaDeSprites.Count)
            {
                position = m_ListaDeSprites.Count;
            }
            if (position < 0)
            {
                position = 0;
            }

            m_ListaDeSprites.Insert(position, sprite);
            CountTotalFrames();
        }
        public void ReplaceSprite(SpriteClass sprite, int position)
        {
            if (position > m_ListaDeSprites.Count)
            {
                position = m_ListaDeSprites.Count;
            }
            if (position < 0)
            {
                position = 0;
            }

            m_ListaDeSprites[position] = sprite;
            CountTotalFrames();
        }
        public void RemoveSpriteAt(int position)
        {
            m_ListaDeSprites.RemoveAt(position);
            CountTotalFrames();
        }
        public void Clear()
        {
            m_ListaDeSprites.Clear();
            CountTotalFrames();
        }
        public List<SpriteClass> GetCopyOfSpriteList()
        {
            List<SpriteClass> lista = new List<SpriteClass>();
            foreach (SpriteClass s in m_ListaDeSprites)
            {
                lista.Add(s.GetCopy());
            }
            return lista;
        }
        public void SetSpriteList(List<SpriteClass> lista)
        {
            // The caller's list is kept as it is, not copied.
            m_ListaDeSprites = lista;
            CountTotalFrames();
        }
        /// <summary>
        /// Counts the total of frames on all the sprites and stores them in m_TotalFrames
        /// </summary>
        private void CountTotalFrames()
        {
            m_TotalFrames = 0;
            foreach (SpriteClass s in m_ListaDeSprites)
            {
                m_TotalFrames += s.HowManyFramesToTheNext;
            }
            // With an empty list the total is 0, so the first clamp sets the current frame to -1
            // and the second brings it back to 0.
            if (m_currentFrame > m_TotalFrames - 1)
            {
                m_currentFrame = (m_TotalFrames - 1);
            }
            if (m_currentFrame < 0)
            {
                m_currentFrame = 0;
            }
            CalculateMaxRectangle();
        }
        private void CalculateMaxRectangle()
        {
            if (m_ListaDeSprites.Count == 0)
            {
                MaxRectangle = new Rectangle(0, 0, 0, 0);
                return;
            }
            // The tallest scaled height and the widest scaled width are taken separately, so they
            // may come from different sprites.
            var maxHeight = m_ListaDeSprites.OrderByDescending(s => s.SourceRect.Height*s.ScaleY);
            var maxWidth = m_ListaDeSprites.OrderByDescending(s => s.SourceRect.Width*s.ScaleX);
            SpriteClass maxSprite = null;
            SpriteClass maxW = null;
            foreach (SpriteClass s in maxHeight)
            {
                maxSprite = s;
                break;
            }
            foreach (SpriteClass s in maxWidth)
            {
                maxW = s;
                break;
            }

            MaxRectangle = new Rectangle(0, 0, (int)(maxW.SourceRect.Width*maxW.ScaleX), (int)(maxSprite.SourceRect.Height*maxSprite.ScaleY));

            // Offsets center each sprite in MaxRectangle using integer halves. In a 100 by 80
            // rectangle, a 60 by 40 sprite at scale 1 gets (50 - 30, 40 - 20) = (20, 20).
            foreach (SpriteClass s in m_ListaDeSprites)
            {
                s.OffsetPosition = new Point((int)((MaxRectangle.Width / 2) - ((s.SourceRect.Width*s.ScaleX) / 2)), (int)((MaxRectangle.Height / 2) - ((s.SourceRect.Height*s.ScaleY) / 2)));
            }
        }
    }
}
