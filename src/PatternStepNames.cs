/*
 * Names the steps of a pattern, with values grouped in bands: 10s for conditions, 100s for facing
 * and chasing, 200s for movement, and 300s for attacks and reloading.
 */
namespace ObmeRix
{
    public enum PatternStepNames
    {
        None = 0,

        ConditionalGround = 10,
        ConditionalPlatform = 11,

        Face = 101,
        FaceDirectional = 102,
        ChaseGround = 103,

        Dash = 201,
        DashWithFace = 202,

        Jump = 211,
        DownJump = 212,
        UpDownJump = 213,
        JumpWithFace = 214,

        Flash = 221,
        Blink = 222,

        Rise = 231,
        PathMove = 241,

        Attack = 301,
        AttackWithFace = 302,
        AttackWithCheckArea = 303,

        Reload = 311,

        _2_패턴2_VisibilityPower = 400,

        /// <summary>
        /// Complete is 999, above every other step value.
        /// </summary>
        Complete = 999,
    }
}
