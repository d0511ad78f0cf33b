/*
 * Polls up to four gamepads and the keyboard once per frame into PadInfo snapshots. Each snapshot
 * holds press-edge flags, which are true only on the frame an input goes down, and held flags,
 * which are the H fields. Update clears the snapshots, refills them from the pads, ORs the
 * keyboard into player one, and then binds virtual player VP1 to a pad whose Start edge fires.
 * Edge detection depends on the previous pad and keyboard states kept in static fields. Update
 * should therefore run once per frame; a second call in the same frame sees no change and reports
 * no edges.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace XnaAnimationCreator
{
    public static class XNAInput
    {
        /// <summary>
        /// Previous frame's state for each pad, compared by FillP to detect presses and then
        /// overwritten with the current state.
        /// </summary>
        static GamePadState _lastP1;
        static GamePadState _lastP2;
        static GamePadState _lastP3;
        static GamePadState _lastP4;
        
        public  static PadInfo P1;
        public  static PadInfo P2;
        public  static PadInfo P3;
        public  static PadInfo P4;
        /// <summary>
        /// VP1 is a copy of the pad bound by Start, refreshed each Update once bound.
        /// </summary>
        public static PadInfo VP1;
        public static PadInfo VP2;

        /// <summary>
        /// Keyboard state from the previous FillK call, used by Tecla to spot key-down edges.
        /// </summary>
        public static KeyboardState _lastks;
        /// <summary>
        /// Default key layout for the keyboard half of player one; FillK only reads keys from it.
        /// </summary>
        static KeyboardAssignationClass _teclas = new KeyboardAssignationClass();

        /// <summary>
        /// Once VP1Asigned is true, Update stops scanning for Start and just copies the bound pad.
        /// </summary>
        public static bool VP1Asigned = false;
        public static bool VP2Asigned = false;

        public static PlayerIndex PIndexOfVP1 = PlayerIndex.One;
        public static PlayerIndex PIndexOfVP2 = PlayerIndex.Two;


        /// <summary>
        /// Returns the stored snapshot for a real pad; a PlayerIndex outside One to Four yields an
        /// all-false PadInfo.
        /// </summary>
        public static PadInfo GetPadInfoOfPlayer(PlayerIndex PInd)
        {
            switch (PInd)
            {
                case PlayerIndex.One: return P1;
                case PlayerIndex.Two: return P2;
                case PlayerIndex.Three: return P3;
                case PlayerIndex.Four: return P4;
                default: return new PadInfo();
            }

        }


        /// <summary>
        /// Unsuffixed button and direction fields are press edges and H fields are held states; LS
        /// fields track the left stick pushed past 0.3 in each direction.
        /// </summary>
        public struct PadInfo
        {
            public bool X;
            public bool Y;
            public bool A;
            public bool B;
            public bool LB;
            public bool LSDownH;
            public bool LSLeftH;
            public bool LSRightH;
            public bool LSUpH;

            public bool LSDown;
            public bool LSLeft;
            public bool LSRight;
            public bool LSUp;


            public bool RB;
            public bool Start;
            public bool Back;

            public bool StartH;
            public bool BackH;
            public bool XH;
            public bool YH;
            public bool AH;
            public bool BH;
            public bool LBH;
            public bool RBH;


            public bool Up;
            public bool Down;
            public bool Left;
            public bool Right;

            public bool UpH;
            public bool DownH;
            public bool LeftH;
            public bool RightH;

            public bool IsConnected;


        }

        /// <summary>
        /// Resets flags before each refill. FillP writes a button's edge flag only when the button
        /// changes, so without this a press would stay true until release.
        /// </summary>
        static void ClearPadInfo(ref PadInfo pad)
        {
            pad.X = false;
            pad.Y = false;
            pad.A = false;
            pad.B = false;
            pad.LB = false;
            pad.RB = false;
            pad.Start = false;
            pad.Back = false;

            pad.Up = false;
            pad.Down = false;
            pad.Left = false;
            pad.Right = false;

            pad.UpH = false;
            pad.DownH = false;
            pad.LeftH = false;
            pad.RightH = false;
            pad.RBH = false;  
                    
            pad.XH = false;
            pad.YH = false;
            pad.BH = false;
            pad.AH = false;
            pad.LBH = false;
            pad.RBH = false;
            pad.LBH = false;
  
        }

        public static void Update()
        {
            ClearPadInfo(ref P1);
            ClearPadInfo(ref P2);
            ClearPadInfo(ref P3);
            ClearPadInfo(ref P4);

            // Pad one is filled before the keyboard so FillK can OR keys into the pad values
            // instead of being overwritten by them.
            FillP(PlayerIndex.One, ref _lastP1, ref P1);
            FillK(Keyboard.GetState(), ref P1);
            FillP(PlayerIndex.Two, ref _lastP2, ref P2);
            FillP(PlayerIndex.Three, ref _lastP3, ref P3);
            FillP(PlayerIndex.Four, ref _lastP4, ref P4);
            
            if ( VP1Asigned )
            {
                // PadInfo is a struct, so VP1 receives a copy of the pad's values for this frame.
                VP1 = GetPadInfoOfPlayer (PIndexOfVP1);
            }
            else
            {
                ClearPadInfo(ref VP1);
              
                // Scans every pad except VP2's, if VP2 is bound. The loop does not stop at the
                // first match, so when pads One and Three press Start in the same frame, Three
                // becomes VP1.
                for (PlayerIndex pi = PlayerIndex.One; pi <= PlayerIndex.Four; pi++)
                {
                    if ((VP2Asigned == false ) || (pi != PIndexOfVP2))
                    {
                        PadInfo pa = GetPadInfoOfPlayer(pi);
                        if (pa.Start == true)
                        {
                            PIndexOfVP1 = pi;
                            VP1 = pa;
                            VP1Asigned = true;
                        }
                    }
                }
            }

        }


        private static void FillP(PlayerIndex index, ref GamePadState lastState, ref PadInfo pinfo)
        {
            GamePadState state = GamePad.GetState(index);
           
            pinfo.IsConnected = state.IsConnected;

            // An edge field is written only when the button changed since last frame: true on the
            // press, false on the release; unchanged frames keep the cleared false.
            if (state.Buttons.A != lastState.Buttons.A) pinfo.A = state.Buttons.A == ButtonState.Pressed;
            if (state.Buttons.B != lastState.Buttons.B) pinfo.B = state.Buttons.B == ButtonState.Pressed;

            if (state.Buttons.X != lastState.Buttons.X) pinfo.X = state.Buttons.X == ButtonState.Pressed;
            if (state.Buttons.Y != lastState.Buttons.Y) pinfo.Y = state.Buttons.Y == ButtonState.Pressed;

            if (state.Buttons.LeftShoulder != lastState.Buttons.LeftShoulder) pinfo.LB = state.Buttons.LeftShoulder == ButtonState.Pressed;
            if (state.Buttons.RightShoulder != lastState.Buttons.RightShoulder) pinfo.RB = state.Buttons.RightShoulder == ButtonState.Pressed;

            if (state.Buttons.Start != lastState.Buttons.Start) pinfo.Start = state.Buttons.Start == ButtonState.Pressed;
            if (state.Buttons.Back != lastState.Buttons.Back) pinfo.Back = state.Buttons.Back == ButtonState.Pressed;
                
            if (state.DPad.Up != lastState.DPad.Up) pinfo.Up = state.DPad.Up == ButtonState.Pressed;
            if (state.DPad.Down != lastState.DPad.Down) pinfo.Down = state.DPad.Down == ButtonState.Pressed;
            if (state.DPad.Left != lastState.DPad.Left) pinfo.Left = state.DPad.Left == ButtonState.Pressed;
            if (state.DPad.Right != lastState.DPad.Right) pinfo.Right = state.DPad.Right == ButtonState.Pressed;

            // Stick edges fire when the axis crosses 0.3 this frame. X going from -0.1 to -0.5
            // sets LSLeft and LSLeftH; staying at -0.6 the next frame leaves only LSLeftH true.
            if (state.ThumbSticks.Left.X < -0.3 && !(lastState.ThumbSticks.Left.X < -0.3)) pinfo.LSLeft = true; else pinfo.LSLeft = false;
            if (state.ThumbSticks.Left.X > 0.3 && !(lastState.ThumbSticks.Left.X > 0.3)) pinfo.LSRight = true; else pinfo.LSRight = false;
            if (state.ThumbSticks.Left.Y > 0.3  && !(lastState.ThumbSticks.Left.Y > 0.3)) pinfo.LSUp = true; else pinfo.LSUp = false;
            if (state.ThumbSticks.Left.Y < -0.3 && !(lastState.ThumbSticks.Left.Y < -0.3)) pinfo.LSDown = true; else pinfo.LSDown = false;

            pinfo.LSLeftH = state.ThumbSticks.Left.X < -0.3;
            pinfo.LSRightH = state.ThumbSticks.Left.X > 0.3;
            pinfo.LSUpH = state.ThumbSticks.Left.Y > 0.3 ;
            pinfo.LSDownH = state.ThumbSticks.Left.Y < -0.3 ;



            pinfo.AH = state.Buttons.A == ButtonState.Pressed;
            pinfo.BH = state.Buttons.B == ButtonState.Pressed;

            pinfo.XH = state.Buttons.X == ButtonState.Pressed;
            pinfo.YH = state.Buttons.Y == ButtonState.Pressed;
            pinfo.UpH = state.DPad.Up == ButtonState.Pressed;
            pinfo.DownH = state.DPad.Down == ButtonState.Pressed;
            pinfo.LeftH = state.DPad.Left == ButtonState.Pressed;
            pinfo.RightH = state.DPad.Right == ButtonState.Pressed;
            pinfo.LBH = state.Buttons.LeftShoulder == ButtonState.Pressed;
            pinfo.RBH = state.Buttons.RightShoulder == ButtonState.Pressed;

            pinfo.StartH = state.Buttons.Start == ButtonState.Pressed;
            pinfo.BackH = state.Buttons.Back == ButtonState.Pressed;
                    
            // Storing the state last makes the next call compare against this frame.
            lastState = state;

        }

        /// <summary>
        /// Adds the keyboard to a pad: the default KeyboardAssignationClass keys, plus Enter for
        /// Start, with press edges against _lastks. The keyboard counts as a connected pad.
        /// </summary>
        public static void FillK(KeyboardState ks, ref PadInfo p)
        {
            Tecla(ks, _teclas.Jump, ref p.A, ref p.AH);
            Tecla(ks, _teclas.Atack, ref p.X, ref p.XH);
            Tecla(ks, _teclas.Secondary, ref p.LB, ref p.LBH);
            Tecla(ks, _teclas.Button1, ref p.B, ref p.BH);
            Tecla(ks, _teclas.Button2, ref p.Y, ref p.YH);
            Tecla(ks, _teclas.Button3, ref p.RB, ref p.RBH);
            Tecla(ks, _teclas.Up, ref p.Up, ref p.UpH);
            Tecla(ks, _teclas.Down, ref p.Down, ref p.DownH);
            Tecla(ks, _teclas.Left, ref p.Left, ref p.LeftH);
            Tecla(ks, _teclas.Right, ref p.Right, ref p.RightH);
            // Enter is fixed to Start, so the keyboard can also claim VP1 through the Start scan
            // in Update.
            Tecla(ks, Keys.Enter, ref p.Start, ref p.StartH);
            p.IsConnected = true;
            // Saved after all keys are checked so every Tecla call this frame compares against the
            // previous frame; a second FillK in the same frame would report no key edges.
            _lastks = ks;
        }

        /// <summary>
        /// pulsada becomes true on the frame the key goes down, and apretada stays true while it is
        /// down. Both are ORed, so a pad press already recorded is kept.
        /// </summary>
        static void Tecla(KeyboardState ks, Keys k, ref bool pulsada, ref bool apretada)
        {
            pulsada |= ks.IsKeyDown(k) && _lastks.IsKeyUp(k);
            apretada |= ks.IsKeyDown(k);
        }

       

    }
}
