/*
 * Holds the key bound to each action as a public field. Defaults are the arrows for movement; Q, W
 * and E for jump, attack and secondary; and A, S and D for the three buttons.
 */
using Microsoft.Xna.Framework.Input;

namespace XnaAnimationCreator
{
    public class KeyboardAssignationClass
    {
        public Keys Up;
        public Keys Down;
        public Keys Left;
        public Keys Right;
        public Keys Jump;
        public Keys Atack;
        public Keys Secondary;
        public Keys Button1;
        public Keys Button2;
        public Keys Button3;
        public bool isVirtualKeyboard;

        public KeyboardAssignationClass()
        {
            Up = Keys.Up;
            Down = Keys.Down;
            Left = Keys.Left;
            Right = Keys.Right;
            Atack = Keys.W;
            Jump = Keys.Q;
            Secondary = Keys.E;
            Button1 = Keys.A;
            Button2 = Keys.S;
            Button3 = Keys.D;

        }
    }
}
