/*
 * Maps raw Unity input to menu queries and per-player gameplay actions for an online scheme and
 * two local players, each with keyboard and gamepad variants. The class keeps no state: every
 * method reads UnityEngine.Input afresh, so callers must poll it each frame, and
 * GetKeyDown/GetButtonDown checks are true only on the frame the key or button goes down. The bool
 * methods answer menu questions. The void methods take a _Player and drive it through MoveH,
 * MoveV, SlowMoveH, SlowMoveV, Shoot, Burst, ZeroXVel and the model flips. The caller chooses
 * which keyboard or controller method set runs for each player.
 */
using UnityEngine;

public static class InputManager
{   
    /// <summary>
    /// Gameplay keys for the online keyboard scheme: arrows move, A and D shoot while held, S
    /// bursts once per press. A, D and S are also the menu Enter, Back and Extra keys below, so one
    /// key can act in both contexts.
    /// </summary>
    const KeyCode KeyboardUp = KeyCode.UpArrow;
    const KeyCode KeyboardDown = KeyCode.DownArrow;
    const KeyCode KeyboardLeft = KeyCode.LeftArrow;
    const KeyCode KeyboardRight = KeyCode.RightArrow;
    const KeyCode KeyboardShootL = KeyCode.A;
    const KeyCode KeyboardShootR = KeyCode.D;
    const KeyCode KeyboardBurst = KeyCode.S;

    /// <summary>
    /// Menu keys for the unnumbered menu queries; where an action has several keys, any one of them
    /// counts.
    /// </summary>
    const KeyCode Enter = KeyCode.A;
    const KeyCode Enter_2 = KeyCode.Return;
    const KeyCode Back = KeyCode.D;
    const KeyCode Back_2 = KeyCode.Backspace;
    const KeyCode Back_3 = KeyCode.Escape;
    const KeyCode Up = KeyCode.UpArrow;
    const KeyCode Down = KeyCode.DownArrow;
    const KeyCode Right = KeyCode.RightArrow;
    const KeyCode Left = KeyCode.LeftArrow;
    const KeyCode Extra = KeyCode.S;

    /// <summary>
    /// Button and axis names from Unity's Input Manager settings, and the _1 or _2 suffix picks the
    /// pad. Each name must be defined there, since Unity raises an error for an unknown input name.
    /// </summary>
    const string c1_enter = "A_1";
    const string c1_extra = "Y_1";
    const string c1_back = "B_1";
    const string c1_YAxis = "L_YAxis_1";
    const string c1_XAxis = "L_XAxis_1";

    /// <summary>
    /// Player 1 keyboard layout: WASD to move, V/B/N for menu enter, extra and back. In play V and
    /// N shoot left and right and B bursts, so the same three keys serve both.
    /// </summary>
    const KeyCode Enter_p1 = KeyCode.V;
    const KeyCode Extra_p1 = KeyCode.B;
    const KeyCode Back_p1 = KeyCode.N;
    const KeyCode Up_p1 = KeyCode.W;
    const KeyCode Down_p1 = KeyCode.S;
    const KeyCode Right_p1 = KeyCode.D;
    const KeyCode Left_p1 = KeyCode.A;

    const KeyCode KeyboardShootL_p1 = KeyCode.V;
    const KeyCode KeyboardShootR_p1 = KeyCode.N;

    const KeyCode KeyboardBurst_p1 = KeyCode.B;

    const string c2_enter = "A_2";
    const string c2_extra = "Y_2";
    const string c2_back = "B_2";
    const string c2_YAxis = "L_YAxis_2";
    const string c2_XAxis = "L_XAxis_2";

    /// <summary>
    /// Player 2 keyboard layout: arrows to move, keypad 1/2/3 for enter, extra and back, which in
    /// play shoot left, burst and shoot right. The player 2 methods also accept J, K and L as
    /// hard-coded alternates for those three roles.
    /// </summary>
    const KeyCode Enter_p2 = KeyCode.Keypad1;
    const KeyCode Extra_p2 = KeyCode.Keypad2;
    const KeyCode Back_p2 = KeyCode.Keypad3;
    const KeyCode Up_p2 = KeyCode.UpArrow;
    const KeyCode Down_p2 = KeyCode.DownArrow;
    const KeyCode Right_p2 = KeyCode.RightArrow;
    const KeyCode Left_p2 = KeyCode.LeftArrow;

    const KeyCode KeyboardShootL_p2 = KeyCode.Keypad1;
    const KeyCode KeyboardShootR_p2 = KeyCode.Keypad3;

    const KeyCode KeyboardBurst_p2 = KeyCode.Keypad2;



    /// <summary>
    /// Menu confirm: true on the frame pad 1's A_1 button, A or Return goes down. The checks are
    /// OR-ed, so their order only decides which one short-circuits.
    /// </summary>
    public static bool isEnter() 
    {
        if (Input.GetButtonDown(c1_enter)) 
        {
            return true;
        }
        if (Input.GetKeyDown(Enter)) 
        {
            return true;
        }
        if (Input.GetKeyDown(Enter_2)) 
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Menu back: true on the press frame of D, Backspace, Escape or pad 1's B_1 button.
    /// </summary>
    public static bool isBack() 
    {
        if (Input.GetKeyDown(Back)) 
        {
            return true;
        }
        if (Input.GetKeyDown(Back_2))
        {
            return true;
        }
        if (Input.GetKeyDown(Back_3)) 
        {
            return true;
        }
        if (Input.GetButtonDown(c1_back)) 
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Menu extra: S or pad 1's Y_1, press frame only.
    /// </summary>
    public static bool isExtra() 
    {
        if (Input.GetKeyDown(Extra)) 
        {
            return true;
        }
        if (Input.GetButtonDown(c1_extra)) 
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The key check fires once per press, but GetAxis stays non-zero while the stick is held, so a
    /// held stick returns true on every frame. A negative Y value counts as up, here and in every
    /// Y-axis check in this class.
    /// </summary>
    public static bool isUp() 
    {
        if (Input.GetKeyDown(Up)) 
        {
            return true;
        }
        if (Input.GetAxis(c1_YAxis) < 0) 
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Mirror of isUp: Down arrow on press, or a positive pad 1 Y value on every held frame.
    /// </summary>
    public static bool isDown() 
    {
        if (Input.GetKeyDown(Down)) 
        {
            return true;
        }
        if (Input.GetAxis(c1_YAxis) > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any X value below zero counts, however small, so even a slight tilt reads as left.
    /// </summary>
    public static bool isLeft() 
    {
        if (Input.GetKeyDown(Left)) 
        {
            return true;
        }
        if (Input.GetAxis(c1_XAxis) < 0)
        {
            return true;
        }
        return false;
    }

    public static bool isRight() 
    {
        if (Input.GetKeyDown(Right)) 
        {
            return true;
        }
        if (Input.GetAxis(c1_XAxis) > 0) 
        {
            return true;
        }
        return false;
    }





    /// <summary>
    /// Player 1 confirm: pad 1's A_1 or V. The _p1 queries read the same pad as the unnumbered ones
    /// and differ only in their keyboard keys.
    /// </summary>
    public static bool isEnter_p1() 
    {
        if (Input.GetButtonDown(c1_enter))
        {
            return true;
        }
        if (Input.GetKeyDown(Enter_p1)) 
        {
            return true;
        }
        return false;
    }

    public static bool isExtra_p1() 
    {
        if (Input.GetKeyDown(Extra_p1)) 
        {
            return true;
        }
        if (Input.GetButtonDown(c1_extra)) 
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Player 1 back: N or pad 1's B_1; Backspace and Escape are not accepted here, unlike isBack.
    /// </summary>
    public static bool isBack_p1() 
    {
        if (Input.GetKeyDown(Back_p1)) 
        {
            return true;
        }
        if (Input.GetButtonDown(c1_back)) 
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// W on press, or pad 1's stick at a negative Y on every held frame.
    /// </summary>
    public static bool isUp_p1() 
    {
        if (Input.GetKeyDown(Up_p1)) 
        {
            return true;
        }
        if (Input.GetAxis(c1_YAxis) < 0) 
        {
            return true;
        }
        return false;
    }

    public static bool isDown_p1() 
    {
        if (Input.GetKeyDown(Down_p1)) 
        {
            return true;
        }
        if (Input.GetAxis(c1_YAxis) > 0) 
        {
            return true;
        }
        return false;
    }

    public static bool isLeft_p1() 
    {
        if (Input.GetKeyDown(Left_p1)) 
        {
            return true;
        }
        if (Input.GetAxis(c1_XAxis) < 0)
        {
            return true;
        }
        return false;
    }

    public static bool isRight_p1() 
    {
        if (Input.GetKeyDown(Right_p1)) 
        {
            return true;
        }
        if (Input.GetAxis(c1_XAxis) > 0)
        {
            return true;
        }
        return false;
    }





    /// <summary>
    /// Player 2 confirm: pad 2's A_2, keypad 1, or J.
    /// </summary>
    public static bool isEnter_p2() 
    {
        if (Input.GetButtonDown(c2_enter))
        {
            return true;
        }
        if (Input.GetKeyDown(Enter_p2))
        {
            return true;
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Player 2 extra: keypad 2, K, or pad 2's Y_2.
    /// </summary>
    public static bool isExtra_p2() 
    {
        if (Input.GetKeyDown(Extra_p2))
        {
            return true;
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            return true;
        }
        if (Input.GetButtonDown(c2_extra)) 
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Escape alone, with no pad button or other key; isBack accepts Escape along with D, Backspace
    /// and B_1.
    /// </summary>
    public static bool isBack_Esc()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Player 2 back: keypad 3, pad 2's B_2, or L.
    /// </summary>
    public static bool isBack_p2() 
    {
        if (Input.GetKeyDown(Back_p2))
        {
            return true;
        }
        if (Input.GetButtonDown(c2_back)) 
        {
            return true;
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Up arrow is also isUp's key, so one press satisfies both queries on that frame.
    /// </summary>
    public static bool isUp_p2() 
    {
        if (Input.GetKeyDown(Up_p2)) 
        {
            return true;
        }
        if (Input.GetAxis(c2_YAxis) < 0) 
        {
            return true;
        }
        return false;
    }

    public static bool isDown_p2() 
    {
        if (Input.GetKeyDown(Down_p2)) 
        {
            return true;
        }
        if (Input.GetAxis(c2_YAxis) > 0) 
        {
            return true;
        }
        return false;
    }

    public static bool isLeft_p2() 
    {
        if (Input.GetKeyDown(Left_p2)) 
        {
            return true;
        }
        if (Input.GetAxis( c2_XAxis) < 0) {
            return true;
        }
        return false;
    }

    public static bool isRight_p2() 
    {
        if (Input.GetKeyDown(Right_p2)) 
        {
            return true;
        }
        if (Input.GetAxis(c2_XAxis) > 0)
        {
            return true;
        }
        return false;
    }





    /// <summary>
    /// GetKey is true on every held frame, so movement repeats while the arrow is down. Left is
    /// tested first, so holding both moves left, and with neither held ZeroXVel is called.
    /// </summary>
    public static void MoveHorizontalCheckKeyBoard_Online(_Player p) 
    {
        if (Input.GetKey(KeyboardLeft))
        {
            p.MoveH(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetKey(KeyboardRight))
        {
            p.MoveH(Direction.RIGHT);
            p.FlipModelRight();
        }
        else
        {
            p.ZeroXVel();
        }
    }

    /// <summary>
    /// Vertical movement reuses Direction: RIGHT stands for up and LEFT for down, here and in every
    /// vertical method below.
    /// </summary>
    public static void MoveVerticalCheckKeyBoard_Online(_Player p)
    {
        if (Input.GetKey(KeyboardUp))
        {
            p.MoveV(Direction.RIGHT);
        }
        else if (Input.GetKey(KeyboardDown))
        {
            p.MoveV(Direction.LEFT);
        }
        else
        {
            p.ZeroXVel();
        }
    }

    /// <summary>
    /// Shoot is called on every frame a key is held, and left wins when both are held. The model is
    /// flipped toward the shot after each Shoot call.
    /// </summary>
    public static void ShootCheckKeyBoard_Online(_Player p) 
    {
        if (Input.GetKey(KeyboardShootL))
        {
            p.Shoot(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetKey(KeyboardShootR))
        {
            p.Shoot(Direction.RIGHT);
            p.FlipModelRight();
        }
    }

    /// <summary>
    /// GetKeyDown means holding S bursts once, not every frame.
    /// </summary>
    public static void BurstCheckKeyBoard_Online(_Player p) 
    {
        if (Input.GetKeyDown(KeyboardBurst)) 
        {
            p.Burst();
        }
    }







    /// <summary>
    /// Player 1 horizontal check on A and D; A is tested first, and with neither held ZeroXVel is
    /// called.
    /// </summary>
    public static void MoveHorizontalCheckKeyBoardP1(_Player p) 
    {
        if (Input.GetKey(Left_p1))
        {
            p.MoveH(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetKey(Right_p1))
        {
            p.MoveH(Direction.RIGHT);
            p.FlipModelRight();
        }
        else 
        {
            p.ZeroXVel();
        }
    }

    /// <summary>
    /// W moves up and S moves down. There is no else branch, so with neither key held no vertical
    /// call is made.
    /// </summary>
    public static void MoveVerticalCheckKeyBoardP1(_Player p) 
    {
        if (Input.GetKey(Up_p1))
        {
            p.MoveV(Direction.RIGHT);
        }
        else if (Input.GetKey(Down_p1))
        {
            p.MoveV(Direction.LEFT);
        }
    }

    /// <summary>
    /// V shoots left and N shoots right on every held frame; V wins when both are held.
    /// </summary>
    public static void ShootCheckKeyBoardP1(_Player p) 
    {
        if (Input.GetKey(KeyboardShootL_p1))
        {
            p.Shoot(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetKey(KeyboardShootR_p1))
        {
            p.Shoot(Direction.RIGHT);
            p.FlipModelRight();
        }
    }

    /// <summary>
    /// B bursts once per press.
    /// </summary>
    public static void BurstCheckKeyBoardP1(_Player p) 
    {
        if (Input.GetKeyDown(KeyboardBurst_p1)) 
        {
            p.Burst();
        }
    }







    /// <summary>
    /// Arrow-key horizontal movement for player 2, in the same pattern as player 1.
    /// </summary>
    public static void MoveHorizontalCheckKeyBoardP2(_Player p) 
    {
        if (Input.GetKey(Left_p2))
        {
            p.MoveH(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetKey(Right_p2))
        {
            p.MoveH(Direction.RIGHT);
            p.FlipModelRight();
        }
        else 
        {
            p.ZeroXVel();
        }
    }

    /// <summary>
    /// These are two separate ifs, not else-if. Holding both arrows calls MoveV up and then down in
    /// the same frame, and with neither held nothing is called.
    /// </summary>
    public static void MoveVerticalCheckKeyBoardP2(_Player p) 
    {
        if (Input.GetKey(Up_p2))
        {
            p.MoveV(Direction.RIGHT);
        }
        if (Input.GetKey(Down_p2))
        {
            p.MoveV(Direction.LEFT);
        }
    }

    /// <summary>
    /// Held keys are tested in priority order: keypad 1, keypad 3, J, L. Only the first match
    /// shoots, so at most one Shoot call happens per frame.
    /// </summary>
    public static void ShootCheckKeyBoardP2(_Player p) 
    {
        if (Input.GetKey(KeyboardShootL_p2))
        {
            p.Shoot(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetKey(KeyboardShootR_p2))
        {
            p.Shoot(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetKey(KeyCode.J))
        {
            p.Shoot(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetKey(KeyCode.L))
        {
            p.Shoot(Direction.RIGHT);
            p.FlipModelRight();
        }
    }

    /// <summary>
    /// Separate ifs: pressing keypad 2 and K on the same frame calls Burst twice.
    /// </summary>
    public static void BurstCheckKeyBoardP2(_Player p) 
    {
        if (Input.GetKeyDown(KeyboardBurst_p2)) 
        {
            p.Burst();
        }
        if (Input.GetKeyDown(KeyCode.K))
        {
            p.Burst();
        }
    }






    /// <summary>
    /// Pad 1's left stick drives two speeds. Beyond 0.6 either way calls MoveH, a smaller non-zero
    /// value calls SlowMoveH, and exactly 0 calls ZeroXVel. For example 0.8 moves right at full
    /// speed and 0.3 moves right slowly. -0.6 is not below -0.6, so it falls through to the slow
    /// left branch.
    /// </summary>
    public static void MoveHorizontalCheckController_Online(_Player p) 
    {
        if (Input.GetAxis(c1_XAxis) > 0.6f)
        {
            p.MoveH(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis(c1_XAxis) < -0.6f)
        {
            p.MoveH(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetAxis(c1_XAxis) > 0)
        {
            p.SlowMoveH(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis(c1_XAxis) < 0)
        {
            p.SlowMoveH(Direction.LEFT);
            p.FlipModelLeft();
        }
        else
        {
            p.ZeroXVel();
        }
    }

    /// <summary>
    /// Same two-speed scheme on Y, with negative values meaning up (Direction.RIGHT). There is no
    /// zero branch, so a centred stick makes no call.
    /// </summary>
    public static void MoveVerticalCheckController_Online(_Player p) 
    {
        if (Input.GetAxis(c1_YAxis) < -0.6f)
        {
            p.MoveV(Direction.RIGHT);
        }
        else if (Input.GetAxis(c1_YAxis) > 0.6f)
        {
            p.MoveV(Direction.LEFT);
        }
        else if (Input.GetAxis(c1_YAxis) < 0)
        {
            p.SlowMoveV(Direction.RIGHT);
        }
        else if (Input.GetAxis(c1_YAxis) > 0)
        {
            p.SlowMoveV(Direction.LEFT);
        }
    }

    /// <summary>
    /// The first active source sets the fire direction. Triggers_1 comes first (negative shoots
    /// right, positive left), then the LB_1 and RB_1 bumpers, then the right stick's X value.
    /// Else-if allows one Shoot per frame, and every source is a held-state check, so firing
    /// repeats while held.
    /// </summary>
    public static void ShootCheckController_Online(_Player p) 
    {
        if (Input.GetAxis("Triggers_1") < 0)
        {
            p.Shoot(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis("Triggers_1") > 0)
        {
            p.Shoot(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetButton("LB_1"))
        {
            p.Shoot(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetButton("RB_1"))
        {
            p.Shoot(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis("R_XAxis_1") > 0)
        {
            p.Shoot(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis("R_XAxis_1") < 0)
        {
            p.Shoot(Direction.LEFT);
            p.FlipModelLeft();
        }
    }

    /// <summary>
    /// Bursts on pad 1's A_1 press, the same button isEnter and isEnter_p1 read, so one press
    /// satisfies all of them on that frame.
    /// </summary>
    public static void BurstCheckController_Online(_Player p) 
    {
        if (Input.GetButtonDown(c1_enter))
        {
            p.Burst();
        }
    }






    /// <summary>
    /// Same logic as the online controller method: pad 1, a 0.6 threshold between full and slow
    /// speed, and ZeroXVel at zero.
    /// </summary>
    public static void MoveHorizontalCheckControllerP1(_Player p) 
    {
        if (Input.GetAxis(c1_XAxis) > 0.6f)
        {
            p.MoveH(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis(c1_XAxis) < -0.6f) 
        {
            p.MoveH(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetAxis(c1_XAxis) > 0)
        {
            p.SlowMoveH(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis(c1_XAxis) < 0)
        {
            p.SlowMoveH(Direction.LEFT);
            p.FlipModelLeft();
        }
        else 
        {
            p.ZeroXVel();
        }
    }

    /// <summary>
    /// Y below -0.6 moves up at full speed and Y between -0.6 and 0 moves up slowly. Positive
    /// values mirror that downward, and a centred stick makes no call.
    /// </summary>
    public static void MoveVerticalCheckControllerP1(_Player p) 
    {
        if (Input.GetAxis(c1_YAxis) < -0.6f)
        {
            p.MoveV(Direction.RIGHT);
        }
        else if (Input.GetAxis(c1_YAxis) > 0.6f)
        {
            p.MoveV(Direction.LEFT);
        }
        else if (Input.GetAxis(c1_YAxis) < 0)
        {
            p.SlowMoveV(Direction.RIGHT);
        }
        else if (Input.GetAxis(c1_YAxis) > 0)
        {
            p.SlowMoveV(Direction.LEFT);
        }
    }

    /// <summary>
    /// Same priority chain as the online version, reading pad 1's Triggers_1, LB_1, RB_1 and
    /// R_XAxis_1.
    /// </summary>
    public static void ShootCheckControllerP1(_Player p) 
    {
        if (Input.GetAxis("Triggers_1") < 0)
        {
            p.Shoot(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis("Triggers_1") > 0)
        {
            p.Shoot(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetButton("LB_1"))
        {
            p.Shoot(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetButton("RB_1"))
        {
            p.Shoot(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis("R_XAxis_1") > 0)
        {
            p.Shoot(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis("R_XAxis_1") < 0)
        {
            p.Shoot(Direction.LEFT);
            p.FlipModelLeft();
        }
    }

    /// <summary>
    /// Bursts on pad 1's A_1 press.
    /// </summary>
    public static void BurstCheckControllerP1(_Player p) 
    {
        if (Input.GetButtonDown(c1_enter))
        {
            p.Burst();
        }
    }







    /// <summary>
    /// Pad 2 copy of the two-speed horizontal check with the same 0.6 threshold. For example -0.9
    /// gives MoveH left and -0.2 gives SlowMoveH left.
    /// </summary>
    public static void MoveHorizontalCheckControllerP2(_Player p) 
    {
        if (Input.GetAxis(c2_XAxis) > 0.6f)
        {
            p.MoveH(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis(c2_XAxis) < -0.6f)
        {
            p.MoveH(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetAxis(c2_XAxis) > 0)
        {
            p.SlowMoveH(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis(c2_XAxis) < 0)
        {
            p.SlowMoveH(Direction.LEFT);
            p.FlipModelLeft();
        }
        else
        {
            p.ZeroXVel();
        }
    }

    /// <summary>
    /// Pad 2 vertical check: negative Y is up, 0.6 separates full from slow speed, and a centred
    /// stick makes no call.
    /// </summary>
    public static void MoveVerticalCheckControllerP2(_Player p) 
    {
        if (Input.GetAxis(c2_YAxis) < -0.6f)
        {
            p.MoveV(Direction.RIGHT);
        }
        else if (Input.GetAxis(c2_YAxis) > 0.6f)
        {
            p.MoveV(Direction.LEFT);
        }
        else if (Input.GetAxis(c2_YAxis) < 0)
        {
            p.SlowMoveV(Direction.RIGHT);
        }
        else if (Input.GetAxis(c2_YAxis) > 0)
        {
            p.SlowMoveV(Direction.LEFT);
        }
    }

    /// <summary>
    /// Pad 2 chain: Triggers_2, then LB_2 and RB_2, then R_XAxis_2, with at most one Shoot per
    /// frame.
    /// </summary>
    public static void ShootCheckControllerP2(_Player p) 
    {
        if (Input.GetAxis("Triggers_2") < 0)
        {
            p.Shoot(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis("Triggers_2") > 0)
        {
            p.Shoot(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetButton("LB_2"))
        {
            p.Shoot(Direction.LEFT);
            p.FlipModelLeft();
        }
        else if (Input.GetButton("RB_2"))
        {
            p.Shoot(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis("R_XAxis_2") > 0)
        {
            p.Shoot(Direction.RIGHT);
            p.FlipModelRight();
        }
        else if (Input.GetAxis("R_XAxis_2") < 0)
        {
            p.Shoot(Direction.LEFT);
            p.FlipModelLeft();
        }
    }

    /// <summary>
    /// Bursts on the press frame of pad 2's A_2, which isEnter_p2 also reads.
    /// </summary>
    public static void BurstCheckControllerP2(_Player p) 
    {
        if (Input.GetButtonDown(c2_enter))
        {
            p.Burst();
        }
    }


}
