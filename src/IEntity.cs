namespace ObmeRix
{
    /// <summary>
    /// Entity에 구성 요소에 대한 인터페이스
    /// </summary>
    public interface IEntity
    {
        /// <summary>
        /// Loads the entity's data; this comes before Activate.
        /// </summary>
        void OnLoadData();

        void Activate();    //==StartBehave      시작
        void Deactivate();  //==EndBehave        종료
        /// <summary>
        /// Pushes loaded or changed data into the component.
        /// </summary>
        void Apply();       //==Apply            데이터 적용 및 반영
        void Release();     //==Release          사용 중지해제
        /// <summary>
        /// Per-frame work; runs between Activate and Deactivate.
        /// </summary>
        void Execute();     //==Execute          프레임 동작
    }
}
