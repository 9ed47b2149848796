/*
 * Lists the keys that name game constant values; None comes first and so takes 0, and each later
 * key takes the next number in order.
 */
namespace ObmeRix
{
    /// <summary>
    /// 게임 상수값 이름 (키 값)
    /// </summary>
    public enum GameConstantNames
    {
        None,
        /// <summary>
        /// Values are positional, so inserting a key above this one shifts the number of every key
        /// after it.
        /// </summary>
        DEFAULT_PHYSICS_DEFAULT_GRAVITY,
        DEFAULT_PHYSICS_MAX_VELOCITY_Y,
        DEFAULT_POSITION_MAX_Y,
        DEFAULT_CHARACTER_JUMP_MIN_HEIGHT,
        DEFAULT_CHARACTER_JUMP_MAX_HEIGHT,
        DEFAULT_TIME_TO_JUMP_APEX,
        DEFAULT_CONDITION_DISTANCE_LANDING_FX,
        DEFAULT_CHARACTER_AIR_JUMP_COUNT,
        DEFAULT_CHARACTER_AIR_ATTACK_COUNT,
        DEFAULT_ACCELERATION_FOLLOWING,
        DEFAULT_ACCELERATION_TIME_AIRBORNE,
        DEFAULT_ACCELERATION_TIME_GROUNDED,
        DEFAULT_WALL_SLIDE_MAX_SPEED,
        DEFAULT_WALL_STICK_TIME,
        DEFAULT_STAGE_RISK_LEVEL_MAX,
        DEFAULT_PLAYER_CHARACTER_EXP_MAX,
        DEFAULT_PLAYER_CHARACTER_EXP_GROWTH,
        DEFAULT_GAME_CLEAR_STAGE_TID,
    }
}
