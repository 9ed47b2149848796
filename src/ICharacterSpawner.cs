namespace ObmeRix
{
    /// <summary>
    /// 캐릭터를 소환할 수 있는 인터페이스
    /// </summary>
    public interface ICharacterSpawner
    {
        /// <summary>
        /// The character produced by the last spawn.
        /// </summary>
        Character SpawnedCharacter { get; }

        /// <summary>
        /// Returns whether a spawn may happen now; callers check it before DoSpawn.
        /// </summary>
        bool TrySpawn();
        void DoSpawn();
        void StartSpawn();
    }
}
