/*
 * Holds the grab state of one character from both sides: whether it can be grabbed or is being
 * grabbed, whether it is trying to grab or holding something, who is involved on each side, and
 * the hitpoint names in use. All values start false, null or empty.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XnaAnimationCreator;
#endregion


namespace XnaAnimationCreator
{
    public class GrabInfoClass
    {
        public bool CanBeGrabed { get; set; }
        public bool IsBeingGrabed { get; set; }
        public bool IsTryingToGrab { get; set; }
        public bool IsGrabingSomething { get; set; }

        public Character WhoIsGrabingMe { get; set; }
        public Character WhoAmIGrabing { get; set; }

        /// <summary>
        /// Hitpoint names here are plain strings, unlike the idh values in AttackInfoClass.
        /// </summary>
        public List<string> HitpointNamesCanGrab { get; set; }

        public string HitPointNameImGrabing { get; set; }
        public string HitPointNameImBeingGrabed { get; set; }



        public GrabInfoClass()
        {
            CanBeGrabed = false;
            IsBeingGrabed = false;
            IsTryingToGrab = false;
            IsGrabingSomething = false;
            WhoAmIGrabing = null;
            WhoIsGrabingMe = null;
            HitpointNamesCanGrab = new List<string>();
            HitPointNameImGrabing = "";
            HitPointNameImBeingGrabed = "";
        }

    }
}
