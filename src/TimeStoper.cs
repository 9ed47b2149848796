using UnityEngine;
using ObmeRix.UI;


namespace ObmeRix
{
    /// <summary>
    /// Holds the game in slow motion until CommandName arrives from either the UI or the character
    /// input. It then restores time scale and can replay that command on the player character.
    /// </summary>
    public class TimeStoper : XBehaviour
    {
        // 커맨드 이름
        public CommandNames CommandName;

        // 커스텀 문구 키
        public string CustomStringKey;

        // 슬로우 타입
        public SlowDownTypes SlowDownType;

        // 대기 상태 종료시 플레이어의 커맨드 실행
        public bool UsePlayerCommand;

        // 상호작용 용 인터랙션 만들기
        public bool UseInteraction;

        // 인터랙션을 만들 때 필요한 Vector
        public Vector3 InteractionOffset;

        // 대기 시작시 호출
        public XEvent OnStartStandByCallback;

        // 대기 종료시 호출
        public XEvent OnEndStandByCallback;

        // 생성한 UIInteraction 캐싱
        private UIInteraction interaction;

        // 대기 상태
        private bool onStandBy;

        // 캐릭터 커맨드 변수
        private CommandInfo characterCommand;

        // UI 커맨드 변수
        private UICommandInfo uiCommand;


        // 타임 딜레이 시작
        public void StartStandBy()
        {
            // A refused slowdown (type None, paused, or a running slowdown of equal or higher
            // priority) still enters standby; only the time scale change is skipped.
            if (XTimeManager.Instance.TrySlowMotion(SlowDownType))
            {
                XTimeManager.Instance.DoSlowMotion(SlowDownType);
            }

            onStandBy = true;
            // Set before the interaction and callbacks so they already see the waiting state;
            // EndStandBy clears it the same way.
            GameOption.SetWaitingInputForTimeStoper(onStandBy);

            // 인터랙션 만들기
            if (UseInteraction)
            {
                SpawnInteraction();
            }

            if (OnStartStandByCallback != null)
            {
                // Callbacks run a frame later, not inside this call.
                CoroutineNextFrame(OnStartStandByCallback.Invoke);
            }
        }

        //   대기 종료
        public void EndStandBy()
        {
            // Sets time scale to 1 unconditionally, which also ends a slowdown this stopper did
            // not start.
            XTimeManager.Instance.StopSlowMotion();

            onStandBy = false;
            GameOption.SetWaitingInputForTimeStoper(onStandBy);

            // 인터랙션 없애기
            DespawnInteraction();

            if (OnEndStandByCallback != null)
            {
                CoroutineNextFrame(OnEndStandByCallback.Invoke);
            }
        }

        private void LateUpdate()
        {
            // 대기 중이 아니면 업데이트 끝
            if (onStandBy == false)
            {
                return;
            }

            // UI 커맨드의 초기화를 위해 매 프레임 가져온다.
            uiCommand = InputManager.GetUICommand();
            // The UI command is read first; the character command is only read when the UI one
            // lacks CommandName. Either source ends the wait.
            if (uiCommand.Get(CommandName) == false)
            {
                // 캐릭터 커맨드의 초기화를 위해 매프레임 가져온다.
                characterCommand = InputManager.GetCharacterCommand();
                if (characterCommand.Get(CommandName) == false)
                {
                    return;
                }
            }

            // 여기 도달 했음설라무네 커맨드를 받았다!
            EndStandBy();
            // Standby ends before the command is forwarded, so the player character acts at normal
            // time scale with the waiting flag already cleared.
            if (UsePlayerCommand)
            {
                AddCommandOfPlayerCharacter();
            }
        }

        // 플레이어 캐릭터에 커맨드 전달
        private void AddCommandOfPlayerCharacter()
        {
            CommandInfo itemInfo = new CommandInfo();
            itemInfo.Add(CommandName);
            CharacterManager.playerCharacter.commandSystem.AddCurrentCommandInfo(itemInfo);
            CharacterManager.playerCharacter.commandSystem.ExecuteCommand();
        }

        // 인터랙션 만들기
        private void SpawnInteraction()
        {
            // At most one interaction exists; a repeated StartStandBy reuses it.
            if (interaction == null)
            {
                interaction = ResourceManager.SpawnInteractionCommand(CommandName, InteractionOffset);
                if (string.IsNullOrEmpty(CustomStringKey) == false)
                {
                    interaction.SetTextStringKey(CustomStringKey);
                }
            }
        }

        // 인터랙션 없애기
        private void DespawnInteraction()
        {
            if (interaction != null)
            {
                // Despawn is delayed by one frame's deltaTime.
                ResourceManager.Despawn(interaction.gameObject, Time.deltaTime);
                interaction = null;
            }
        }
    }
}
