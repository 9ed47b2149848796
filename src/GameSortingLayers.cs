/*
 * Names the sorting layers, from Default through the background, field, projectile and effect
 * groups; the values are implicit, so each member's number is its position, with Default at 0.
 */
namespace ObmeRix
{
    /// <summary>
    /// 유니티 SortingLayers
    /// </summary>
    public enum GameSortingLayers
    {
        Default,
        // 배경
        Background5,
        Background4,
        Background3,
        Background2,
        Background1,
        // 필드
        MapObject,
        MonsterBehind,
        Monster,
        MonsterFront,
        PlayerBehind,
        Player,
        PlayerFront,
        // 발사체
        Projectile,
        ForeMapObject,
        // 이펙트
        Effect,
        Foreground2,
        Foreground1,
        ForeEffect
    }
}
