namespace ObmeRix.UI {
    /// <summary>
    /// Common row contract for the settings menu; Index is the cursor position that selects this
    /// row.
    /// </summary>
    public abstract class UCSettingControlItem : XBehaviour {
        public enum Types {
            ProgressBar,
            Option,
            Initializer,
        }

        public int Index;

        // 데이터 설정.
        public abstract void Setup();
        // 데이터 갱신.
        public abstract void Refresh();
        // 선택될 때
        public abstract void Select();
        // 선택 해제될 때
        public abstract void Deselect();
        // 선택시 활성
        public abstract bool Decide();
        // 취소시 비활성 
        public abstract void Cancel();
        // 정상 처리시 동작
        public abstract void Execute();

        public virtual Types Type {
            get { return Types.ProgressBar; }
        }
    }
}
