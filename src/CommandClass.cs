/*
 * Shows timed on-screen text: each TextToDraw holds one or more lines of text, a position, a
 * color, a font key and a lifetime measured from when it was built. TextToDrawCollection stores
 * these entries by name and draws them each frame. When an entry's lifetime has passed, the
 * collection takes it out and raises its OnTimeExpired event with the entry's name. Every
 * constructor reads XnaGeneral.GameTime, so that value must be set before any entry is created.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XnaAnimationCreator
{
    public class TextToDraw
    {
        public Vector2 Position { get; set; }
        public Color Color { get; set; }
        public String FontName { get; set; }        
        /// <summary>
        /// A value of -1 makes the entry never expire. Any other value is compared against the game
        /// time that has passed since the constructor ran.
        /// </summary>
        public double TotalSeconds { get; set; }
        /// <summary>
        /// Taken from XnaGeneral.GameTime.TotalGameTime in every constructor, so the countdown
        /// starts when the object is built, not when it is first drawn.
        /// </summary>
        private TimeSpan _startTime;
        public String Name { get { return _name; } set { _name = value; } }
        public List<String> Text { get; set; }
        /// <summary>
        /// The vertical gap in pixels between lines. With Position (10,10) and the default 30,
        /// three lines are drawn at y 10, 40 and 70.
        /// </summary>
        public int SepInRows { get; set; }
        
        public TextToDraw(string name, string text)
        {
            Position = new Vector2(10, 10);
            FontName = "Arial";
            Color = Color.White;
            TotalSeconds = 10;
            _startTime = XnaGeneral.GameTime.TotalGameTime;
            Name = name;
            Text = new List<string>();
            Text.Add(text);
            SepInRows = 30;
            
        }
        public TextToDraw(string name, string text, Vector2 position, double totalSeconds, Color color)
        {
            Name = name;
            Position = position;
            Text = new List<string>();
            Text.Add(text);
            Color = color;
            TotalSeconds = totalSeconds;
            Name = name;
            FontName = "ARIAL";
            _startTime = XnaGeneral.GameTime.TotalGameTime;
            SepInRows = 30;
        }
        /// <summary>
        /// The list passed in is stored as it is, not copied, so later changes the caller makes to
        /// it show up on screen.
        /// </summary>
        public TextToDraw(string name,List<string> text, Vector2 position, double totalSeconds, Color color)
        {
            Name = name;
            Position = position;
            Text = text;
            Color = color;
            TotalSeconds = totalSeconds;
            Name = name;
            FontName = "ARIAL";
            _startTime = XnaGeneral.GameTime.TotalGameTime;
            SepInRows = 30;
        }
        public TextToDraw(string name, List<string> text, Vector2 position, double totalSeconds, Color color,DeletingDelegate onTimeExpired)
        {
            Name = name;
            Position = position;
            Text = text;
            Color = color;
            TotalSeconds = totalSeconds;
            Name = name;
            FontName = "ARIAL";
            OnTimeExpired = onTimeExpired;
            _startTime = XnaGeneral.GameTime.TotalGameTime;
            SepInRows = 30;
        }
        public delegate void DeletingDelegate(String name);
        public event DeletingDelegate OnTimeExpired;
        public bool TimeExpired
        {
            get
            {
                if (TotalSeconds == -1)
                    return false;
                // Uses a strict greater-than, so with TotalSeconds 10 the entry still counts as
                // alive when exactly 10 seconds have passed.
                if ((XnaGeneral.GameTime.TotalGameTime - _startTime).TotalSeconds > TotalSeconds)
                    return true;
                else
                    return false;
            }
        }
        public void CallTimeExpired()
        {
            if (OnTimeExpired != null)
                OnTimeExpired(_name);
        }
        
        public void Draw(SpriteBatch spriteBatch)
        {
            if (!TimeExpired)
            {
                for (int i = 0; i < Text.Count; i++)
                {
                    // FontName is used as a key into XnaGeneral.Fonts, so the font must already be
                    // registered under that exact key.
                    spriteBatch.DrawString(XnaGeneral.Fonts[FontName],
                        Text[i], new Vector2(Position.X, Position.Y + i*SepInRows), Color);
                }
            }
            else
            {
                if (OnTimeExpired != null)
                    OnTimeExpired(_name);
            }           
        }
        private string _name="";
    }
    public class TextToDrawCollection
    {
        private List<TextToDraw> _texts = new List<TextToDraw>();
        /// <summary>
        /// Matches names with case-sensitive equality and swaps in the new entry at the same
        /// position, so no two entries share the exact same name. Remove and Exist, by contrast,
        /// ignore case.
        /// </summary>
        public void Add(TextToDraw text)
        {
            for (int i = 0; i < _texts.Count; i++)
            {
                if (_texts[i].Name == text.Name)
                {
                    _texts[i] = text;
                    return;
                }
            }
            _texts.Add(text);
        }
        public void Remove(string name)
        {
            for (int i = 0; i < _texts.Count; i++)
            {
                if (String.Compare(_texts[i].Name, name, true) == 0)
                {
                    TextToDraw ttd = _texts[i];
                    _texts.RemoveAt(i);
                    // Removing by name also raises the entry's expiry event, so its handlers run
                    // just as they would for a timeout.
                    ttd.CallTimeExpired();
                    return;
                }
            }
        }
        public bool Exist(string name)
        {
            foreach (TextToDraw txt in _texts)
            {
                if (String.Compare(txt.Name, name, true) == 0)
                    return true;
            }
            return false;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // Walks backwards so that RemoveAt does not shift entries that are still to be
            // visited. As a result, entries added later are drawn first, and earlier entries end
            // up on top.
            for (int i = _texts.Count - 1; i >= 0; i--)
            {
                if (_texts[i].TimeExpired)
                {
                    TextToDraw ttd = _texts[i];
                    _texts.RemoveAt(i);
                    ttd.CallTimeExpired();                                        
                }
                else
                {
                    _texts[i].Draw(spriteBatch);
                }
            }
        }
    }
}
