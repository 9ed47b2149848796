/*
 * Base class for UI screens that read the shared UI command and turn it into virtual move, decide,
 * upgrade and cancel calls, plus feedback sounds. UpdateInput fetches the command from
 * InputManager and acts only when it is marked changed, then resets it in InputManager. Subclasses
 * override the empty hooks. The base class plays sounds by clip name and manages an input block,
 * which is either set directly or held for one real-time second after opening.
 */
using System.Collections;
using UnityEngine;
using ObmeRix.Audio;


namespace ObmeRix.UI
{


    public class XUIInputModule : XBehaviour
	{
		protected const float kInputBlockTimeOnOpen = 1f;

        // 인풋 블락 상태
        private bool inputBlock;

        // 입력 커멘드
        protected UICommandInfo UICommand = new UICommandInfo();

		// 이동 사운드 이름
		public string MoveSFXName = "UI Move";

		// 선택 사운드 이름
		public string SelectSFXName = "UI Select";

		// 성공 사운드 이름
		public string SucessedSFXName = "UI Purchase";

		// 실패 사운드 이름
		public string ErrorSFXName = "UI Error";

		// 최대 인덱스
		public int MaxIndex;

        // 키 입력 블락 하기
        public bool IsBlockInputClose;

        // 타임 스톱 블락 하기
        public bool IsBlockStopTimer;

        // 이동 여부 (내부용)
        protected bool m_isMove;

        // 방향 입력값 X, Y (내부용)
        protected float directionalX, directionalY;

        // 선택 인덱스(내부용)
        protected int m_selectedIndex;

        // 결정 인덱스(내부용)
        protected int m_decidedIndex;

        // 결정 여부 (내부용)
        protected bool m_isDecided;

        // 성공 여부 (내부용)
        protected bool m_isSuccessed;


        // true: 인풋을 받지 않는 다.
        public bool InputBlock
		{
			get
			{
				return inputBlock;
			}
		}

        public virtual void Activate()
        {
            m_isDecided = false;
            // Activation clears the block and the decided flag, but leaves the selected index and
            // other state to the subclass.
            inputBlock = false;
        }

        public virtual void Deactivate()
        {
        }

        public virtual void SetInputBlock(bool value)
        {
            inputBlock = value;
        }

        // 커맨드 입력 제어
        public virtual void UpdateInput()
        {
            if (InputBlock)
            {
                return;
            }

            UICommand = InputManager.GetUICommand();

            if (UICommand.isChanged)
            {
                UpdateInputResult();
                // Only a command flagged isChanged is handled and then reset in InputManager;
                // unchanged commands are left as they are.
                InputManager.ResetUICommand();
            }
        }

        // 입력 처리
        protected void UpdateInputResult()
        {
            // m_isMove starts false on every pass, and the base move methods are empty, so
            // OnMove's sound plays only if an override sets it.
            m_isMove = false;
            if (!Mathf.Approximately(UICommand.directionalX, 0f) && !Mathf.Approximately(UICommand.directionalY, 0f))
            {
                // With both axes non-zero, the larger magnitude wins and a tie goes to vertical: x
                // 0.3 with y -0.8 calls MoveDown, and x 0.5 with y 0.5 calls MoveUp.
                if (Mathf.Abs(UICommand.directionalX) > Mathf.Abs(UICommand.directionalY))
                {
                    if (UICommand.directionalX > 0f)
                    {
                        MoveRight();
                    }
                    else if (UICommand.directionalX < 0f)
                    {
                        MoveLeft();
                    }
                }
                else if (UICommand.directionalY > 0f)
                {
                    MoveUp();
                }
                else if (UICommand.directionalY < 0f)
                {
                    MoveDown();
                }
            }
            else if (!Mathf.Approximately(UICommand.directionalX, 0f))
            {
                if (UICommand.directionalX > 0f)
                {
                    MoveRight();
                }
                else if (UICommand.directionalX < 0f)
                {
                    MoveLeft();
                }
            }
            else if (!Mathf.Approximately(UICommand.directionalY, 0f))
            {
                if (UICommand.directionalY > 0f)
                {
                    MoveUp();
                }
                else if (UICommand.directionalY < 0f)
                {
                    MoveDown();
                }
            }

            if (m_isMove)
            {
                OnMove();
            }
            // When TryUpgrade is true, a drag upgrades; when it is false, a dragUp cancels the
            // upgrade instead.
            if (TryUpgrade())
            {
                if (UICommand.drag)
                {
                    Upgrade();
                }
            }
            else if (UICommand.dragUp)
            {
                CancelUpgrade();
            }
            // Submit and cancel are checked independently of movement, so one command can move,
            // decide and cancel in the same pass.
            if (UICommand.submit)
            {
                Decide();
            }
            if (UICommand.cancel)
            {
                // IsBlockInputClose stops only the cancel path; submit and movement still run.
                if (IsBlockInputClose == false)
                {
                    Cancel();
                }
            }
        }

        // 왼쪽 이동
        protected virtual void MoveLeft()
        {
        }

        // 오른쪽 이동
        protected virtual void MoveRight()
        {
        }

        // 위쪽 이동
        protected virtual void MoveUp()
        {
        }

        // 아래쪽 이동
        protected virtual void MoveDown()
        {
        }

        // 결정
        protected virtual void Decide()
        {
        }

        // 업그레이드 여부 확인
        protected virtual bool TryUpgrade()
        {
            return false;
        }

        // 업그레이드
        protected virtual void Upgrade()
        {
        }

        // 업그레이드 취소
        protected virtual void CancelUpgrade()
        {
        }

        /// <summary>
        /// This only acts when InputManager has an input system.
        /// </summary>
        protected void ResetHold()
        {
            if (InputManager.InputSystem != null)
            {
                InputManager.InputSystem.ResetUIHoldValue();
            }
        }

        // 취소
        public virtual void Cancel()
        {
        }

        // 이동 처리
        protected virtual void OnMove()
		{
			AudioManager.PlaySFXOneShot(ResourceManager.LoadClip(MoveSFXName));
		}

		// 선택 처리
		protected virtual void OnSeclet()
		{
			AudioManager.PlaySFXOneShot(ResourceManager.LoadClip(SelectSFXName));
		}

		// 선택 성공
		protected virtual void OnSucessed()
		{
			AudioManager.PlaySFXOneShot(ResourceManager.LoadClip(SucessedSFXName));
			// Only OnSucessed and OnFailed change m_isSuccessed, so it reflects whichever of the
			// two ran last.
			m_isSuccessed = true;
		}

		// 선택 실패
		protected virtual void OnFailed()
		{
			AudioManager.PlaySFXOneShot(ResourceManager.LoadClip(ErrorSFXName));
			m_isSuccessed = false;
		}

		// 조작시 Deactivate 문제 해결
		protected void StartInputBlockTimeOnOpen()
        {
            // Coroutines cannot start on an inactive object, so when this object is not active in
            // the hierarchy, no timed block is set at all.
            if (ActiveInHierarchy)
            {
                StartCoroutine(ProcessReleaseBlock(kInputBlockTimeOnOpen));
            }
        }

        protected IEnumerator ProcessReleaseBlock(float blockDuration)
        {
            inputBlock = true;

            // Real time is used so the block ends even while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(blockDuration);

            UICommand.Reset(); // 실시간 입력 값 초기화
            inputBlock = false;
        }
    }
}
