namespace ObmeRix
{
    /// <summary>
    /// 입력 버튼에 대한 이미지
    /// </summary>
    public enum InputButtons : int
    {
        /// <summary>
        /// Values are grouped by device in numeric ranges: 1 to 113 for the keyboard and 1000 to
        /// 1110 for the pad. New icons must stay inside their device's range. The numbers are fixed
        /// explicitly, so an existing value must never be renumbered, because stored data refers to
        /// these numbers.
        /// </summary>
        None = 0,

        // 키보드
        Keyboard = 1,               // 키보드 기본    
        Input_Icon_Directional = 2, // 방향키

        /// <summary>
        /// Keyboard key icons start at 101, leaving 3 to 100 free for more keyboard groupings.
        /// </summary>
        Input_Icon_A = 101,         // A
        Input_Icon_S = 102,         // S
        Input_Icon_D = 103,         // D
        Input_Icon_Q = 104,         // Q
        Input_Icon_W = 105,         // W
        Input_Icon_E = 106,         // E
        Input_Icon_LeftShift = 107, //  LeftShift
        Input_Icon_Escape = 108,    //  Escape
        Input_Icon_Tab = 109,       //  Tab
        Input_Icon_Z = 110,         // Z
        Input_Icon_X = 111,         // X
        Input_Icon_C = 112,         // C
        Input_Icon_Space = 113,     // Space

        // XboxPad
        Pad = 1000,                 // 패드
        /// <summary>
        /// Pad stick and cross icons are 1001 to 1003; pad button icons start at 1101.
        /// </summary>
        Pad_Directional_L = 1001,   // 패드 왼쪽 스틱
        Pad_Directional_R = 1002,   // 패드 오른쪽 스틱
        Pad_Directional_Cross = 1003,   // 패드 방향 키

        /// <summary>
        /// The button comments give the Xbox face label for each joystick button index.
        /// </summary>
        Input_Icon_JoyStick1Button0 = 1101, // A
        Input_Icon_JoyStick1Button1 = 1102, // B
        Input_Icon_JoyStick1Button2 = 1103, // X
        Input_Icon_JoyStick1Button3 = 1104, // Y
        /// <summary>
        /// LT and RT sit between the numbered buttons in the order LT, LB, RT, RB, so the values
        /// 1105 to 1108 are not in joystick-button order.
        /// </summary>
        Pad_LT = 1105, // LT
        Input_Icon_JoyStick1Button4 = 1106, // LB
        Pad_RT = 1107, // RT
        Input_Icon_JoyStick1Button5 = 1108, // RB
        Input_Icon_JoyStick1Button6 = 1109, // Select
        Input_Icon_JoyStick1Button7 = 1110, // Start
    }
}
