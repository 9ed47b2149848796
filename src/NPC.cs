/*
 * Base behaviour for an interactive character that keeps lock, spawn and operated state, and
 * decides through NPCSensor which interaction, talk, price and quest-mark icons to show, using
 * tutorial progress and affinity from GameApp.data. Talking runs in a fixed order: TryTalk or
 * SetupTalkBox configures UITalkBox, then Talk opens a talk box or speech bubble and starts the
 * camera process. OnCloseTalkbox then completes the tutorial, restores input and icons, and undoes
 * the camera process. Operating follows TryOperate, Operate (spends currency, records the affinity
 * quest) and later Operated (fires the callback). Subclasses change behaviour by overriding the
 * virtual checks and hooks.
 */
using ObmeRix.Data;
using ObmeRix.ProCamera;
using ObmeRix.UI;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    public class NPC : XBehaviour
    {
        /// <summary>
        /// Returned by NpcName unless a subclass overrides it; TID and every affinity and talk
        /// lookup here go through NpcName, not this field directly.
        /// </summary>
        public NpcNames Name;
        [SerializeField]
        protected TutorialNames m_tutorialName;
#pragma warning disable CS0414
        [SerializeField]
        private string m_tutorialNameString; // 인스펙터 및 스크립트에서에서 문자열 검색을 위한 텍스트.
#pragma warning restore CS0414
        
        [Header("[ NPC DATA ]")]
        public BoxCollider2D Collider2D;
        public NPCRenderer Renderer;
        public NPCAnimator Animator;
        public NPCSensor Sensor;
        /// <summary>
        /// Optional; when null, CheckAppearenceCondition treats the NPC as always allowed to
        /// appear.
        /// </summary>
        public NPCAppearanceConditions AppearanceCondition;
        public Transform FloatyPoint;
        public Transform ExclamationPoint;
        public Transform PlayerPoint;

        [Space(1)]
        [Header("[ Characteristics ]")]
        public CurrencyNames Currency;
        /// <summary>
        /// Base GetPrice returns this unchanged; a value of 0 makes UseCurrency skip spending and
        /// TrySpawnPriceInteraction return false.
        /// </summary>
        public int Price = 0;
        /// <summary>
        /// Read only once, by AutoLock in OnStart; later state lives in m_isLocked.
        /// </summary>
        public bool IsLockedOnStart;

        [Header("퀘스트 마크 사용 여부")]
        public bool UseExclamation;

        [Header("함수 사용 조건")]
        public bool UseAffinityCondition = false;
        /// <summary>
        /// CheckAffinityCondition passes when Affinity is at least this value, e.g. 2 fails at
        /// affinity 1 and passes at 2.
        /// </summary>
        public int AffinityCondition = 0;
        /// <summary>
        /// None means no extra tutorial is required before the interaction icon may show; see
        /// TrySpawnInteraction.
        /// </summary>
        protected TutorialNames m_tutorialConditionForOperate = TutorialNames.None;
        public virtual TutorialNames TutorialConditionForOperate
        {
            get
            {
                return m_tutorialConditionForOperate;
            }
        }

        [Header("작동 이벤트")]
        public XEvent OnOperatedCallback;

        [Header("Talk Data")]
        public bool UseTalk = false;
        public bool UseSpeechBubble = false;
        public Transform[] SpeechBubblePoints;
        /// <summary>
        /// Applies to both the speech bubble and the talk box; the talk box adds
        /// DelayTimeForOpenTutorialTalk while the tutorial is incomplete, e.g. 0.5 + 1.0 gives a
        /// 1.5 second wait.
        /// </summary>
        public float DelayTimeForOpenTalk = 0.0f;
        public float DelayTimeForOpenTutorialTalk;
        /// <summary>
        /// Set only when the bubble or box actually opens and cleared by OnCloseTalkbox; Talk does
        /// nothing while it is true and OnCloseTalkbox ignores closes while it is false.
        /// </summary>
        public bool IsStartTalk = false;
        /// <summary>
        /// Invoked only when OpenTalkBox has to wait before opening, never on the immediate path.
        /// </summary>
        public XEvent PrevOpenTalkCallback;
        public XEvent OnOpenTalkCallback;
        public XEvent OnClosedTalkCallback;

        [Header("Cinematic Data")]
        public BattleCameraFollow CameraFollow;
        public BattleCameraZoom CameraZoom;
        public bool BlockCinematic = false;

        /// <summary>
        /// Integer form of NpcName, used as the key for affinity and affinity-quest lookups.
        /// </summary>
        public int TID
        {
            get
            {
                return BitConvert.Enum32ToInt<NpcNames>(NpcName);
            }
        }

        public virtual NpcNames NpcName
        {
            get
            {
                return Name;
            }
        }

        public virtual TutorialNames TutorialName
        {
            get
            {
                return m_tutorialName;
            }
        }

        /// <summary>
        /// Makes Animator.Spawn play only on the first Spawn call; later calls just reactivate and
        /// re-run OnSpawn.
        /// </summary>
        protected bool m_isSpawned;
        protected bool m_isLocked;
        /// <summary>
        /// Set by Operate; blocks TryOperate and is required by Operated. OnCloseTalkbox or a
        /// subclass must clear it before the NPC can be operated again.
        /// </summary>
        protected bool m_isOperated;

        public bool IsLocked
        {
            get
            {
                return m_isLocked;
            }
        }

        public bool IsOperated
        {
            get
            {
                return m_isOperated;
            }
        }

        /// <summary>
        /// Non-null means a quest mark is showing; SpawnExclamation will not create a second one
        /// and DespawnExclamation clears it.
        /// </summary>
        [SerializeField]
        protected UIExclamation m_exclamation;

        /// <summary>
        /// Falls back to 0 when game data is not loaded or no affinity entry exists for this NPC.
        /// </summary>
        public int Affinity
        {
            get
            {
                if (GameApp.data != null && GameApp.data.affinity.ContainsKey(NpcName))
                {
                    return GameApp.data.affinity.FindAffinity(NpcName);
                }

                return 0;
            }
        }

        /// <summary>
        /// Incremented on each Operate and never reset here; Sophia's price grows with it.
        /// </summary>
        protected int m_operatioonCount = 0;


        /// <summary>
        /// AutoLock goes through Lock or Unlock so subclass overrides such as Researcher.Unlock
        /// also run at start. Operated later moves the object from layer 10 to layer 0.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            AutoLock();
            m_isOperated = false;
            gameObject.layer = 10;
        }

        protected override void RegisterGlobalEvent()
        {
            base.RegisterGlobalEvent();

            // Every player spawn re-runs OnSpawn, so quest marks and price icons are re-evaluated
            // against the current save data.
            GlobalEvent.Register(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
        }

        protected override void UnregisterGlobalEvent()
        {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.PLAYER_CHARACTER_SPAWNED, OnPlayerCharacterSpawned);
        }

        protected virtual void OnPlayerCharacterSpawned()
        {
            OnSpawn();
        }


        #region Spawn/Despawn

        /// <summary>
        /// Activation comes first so SpawnExclamation's activeSelf check inside OnSpawn can pass.
        /// </summary>
        public virtual void Spawn()
        {
            SetActive(true);

            if (!m_isSpawned)
            {
                if (Animator != null)
                {
                    Animator.Spawn();
                }

                m_isSpawned = true;
            }

            OnSpawn();
        }

        /// <summary>
        /// The quest mark is always evaluated; interaction text and the price icon are refreshed
        /// only once this NPC's tutorial is complete.
        /// </summary>
        private void OnSpawn()
        {
            if (TrySpawnExclamation())
            {
                SpawnExclamation();
            }

            if (CheckCompleteTutorial())
            {
                RefreshInteractionText();
                SpawnPriceInteraction();
            }
        }

        public virtual void Despawn()
        {
            SetActive(false);
        }
        #endregion
        

        private void AutoLock()
        {
            if (IsLockedOnStart)
            {
                Lock();
            }
            else
            {
                Unlock();
            }
        }

        #region Verification
        /// <summary>
        /// Marks this NPC's own TutorialName; the protected overload completes any given tutorial.
        /// </summary>
        public void CompleteTutorial()
        {
            GameApp.data.tutorial.Complete(TutorialName);
        }

        protected void CompleteTutorial(TutorialNames tutorialName)
        {
            GameApp.data.tutorial.Complete(tutorialName);
        }

        public virtual void OnAnimatorSpawnStateEnter()
        {
        }

        public virtual void OnAnimatorDespawnStateEnter()
        {
        }

        public virtual void OnAnimatorSpawnStateExit()
        {
        }

        public virtual void OnAnimatorDespawnStateExit()
        {
        }

        public virtual void OnEnterPlayerSensor()
        {
            if (Animator != null)
            {
                Animator.OnEnterSensor();
            }
        }

        public virtual void OnExitPlayerSensor()
        {
            if (Animator != null)
            {
                Animator.OnExitSensor();
            }
        }

        /// <summary>
        /// Passed as the isCompleted flag when the talk box is set up; the base NPC never reports
        /// completion.
        /// </summary>
        public virtual bool CheckComplete()
        {
            return false;
        }

        /// <summary>
        /// An NPC without a tutorial counts as completed, so it skips tutorial dialogue and gets
        /// its interaction text and price icon on spawn.
        /// </summary>
        public virtual bool CheckCompleteTutorial()
        {
            if (TutorialName == TutorialNames.None)
            {
                return true;
            }

            return GameApp.data.tutorial.IsComplete(TutorialName);
        }

        /// <summary>
        /// Unlike the parameterless version there is no None shortcut; the value goes straight to
        /// the tutorial data.
        /// </summary>
        public bool CheckCompleteTutorial(TutorialNames customTutorialName)
        {
            return GameApp.data.tutorial.IsComplete(customTutorialName);
        }

        /// <summary>
        /// 발제 조건 확인
        /// </summary>
        protected bool CheckAffinityCondition()
        {
            if (AffinityCondition > Affinity)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 등장 조건 확인
        /// </summary>        
        protected bool CheckAppearenceCondition()
        {
            if (AppearanceCondition != null)
            {
                return AppearanceCondition.CheckAppearanceConditions();
            }

            return true;
        }
        #endregion
        

        #region Talk
        /// <summary>
        /// 대화 바로 열기
        /// </summary>
        public void TalkExtern()
        {
            // Skips TryTalk's lock and UseTalk checks and ignores whether Setup succeeded, then
            // opens the talk immediately.
            SetupTalkBox(CheckComplete());

            Talk();
        }

        /// <summary>
        /// 대화창 Setup
        /// </summary>
        public virtual bool TryTalk()
        {
            // Lock is checked before UseTalk; only after both pass is the talk box configured, and
            // Setup's result becomes the return value.
            if (m_isLocked)
            {
                LogWarning("대화할 수 없습니다. {0} 는 잠금상태입니다.", LogString.ToLogString(NpcName));
                return false;
            }

            if (!UseTalk)
            {
                LogWarning("대화할 수 없습니다. {0} 는 대화를 사용하지 않습니다.", LogString.ToLogString(NpcName));
                return false;
            }


            return SetupTalkBox(CheckComplete());
        }

        /// <summary>
        /// For the talk-box path, UITalkBox must already be configured by TryTalk or SetupTalkBox.
        /// ActivateProcess starts the camera at once, even when the box opens after a delay.
        /// </summary>
        public virtual void Talk()
        {
            if (IsStartTalk == false)
            {
                if (UseSpeechBubble)
                {
                    SpawnSpeechBubble();
                }
                else
                {
                    OpenTalkBox();
                }

                ActivateProcess();
            }
        }

        /// <summary>
        /// 완료 상태 대화창 Setup
        /// </summary>
        public virtual bool TryTalkInCompleted()
        {
            return SetupTalkBox(true);
        }

        /// <summary>
        /// 대화 완료시 바로 열기
        /// </summary>
        public virtual void TalkInCompleted()
        {
            if (IsStartTalk == false)
            {
                if (UseSpeechBubble)
                {
                    SpawnSpeechBubble();
                }
                else
                {
                    OpenTalkBox();
                }

                ActivateProcess();
            }
        }

        /// <summary>
        /// Uses only DelayTimeForOpenTalk, without the tutorial delay or PrevOpenTalkCallback that
        /// the talk box path uses.
        /// </summary>
        protected virtual void SpawnSpeechBubble()
        {
            if (DelayTimeForOpenTalk > 0.0f)
            {
                CoroutineNextTimer(DelayTimeForOpenTalk, SpawnSpeechBubbleImmediately);
            }
            else
            {
                SpawnSpeechBubbleImmediately();
            }
        }

        protected void SpawnSpeechBubbleImmediately()
        {
            IsStartTalk = true;

            // Input is locked only when the bubble appears, i.e. after the delay, whereas
            // OpenTalkBox locks before waiting.
            GameOption.LockCharacterInput();

            // Tutorial dialogue is requested only until the tutorial is complete; afterwards None
            // is passed. Closing the bubble routes into OnCloseTalkbox.
            if (CheckCompleteTutorial() == false)
            {
                ResourceManager.SpawnSpeechBubble(NpcName, TutorialName, CheckComplete(), Affinity, SpeechBubblePoints).OnCloseCallback = OnCloseTalkbox;
            }
            else
            {
                ResourceManager.SpawnSpeechBubble(NpcName, TutorialNames.None, CheckComplete(), Affinity, SpeechBubblePoints).OnCloseCallback = OnCloseTalkbox;
            }
        }

        protected virtual void OpenTalkBox()
        {
            // Input is locked before the delay so the player cannot move while waiting; the icons
            // below are removed immediately, not after the wait.
            GameOption.LockCharacterInput();

            float delayTimeForOpenTalk = DelayTimeForOpenTalk;
            if (CheckCompleteTutorial() == false)
            {
                delayTimeForOpenTalk += DelayTimeForOpenTutorialTalk;
            }

            if (delayTimeForOpenTalk > 0.0f)
            {
                CallPrevOpenTalkEvent();

                CoroutineNextTimer(delayTimeForOpenTalk, OpenTalkBoxImmediately);
            }
            else
            {
                OpenTalkBoxImmediately();
            }

            DespawnInteraction();
            DespawnTalkInteraction();
        }

        /// <summary>
        /// Same tutorial-or-None choice as the speech bubble, so tutorial lines are shown only
        /// until completion.
        /// </summary>
        protected virtual bool SetupTalkBox(bool isCompleted)
        {
            if (CheckCompleteTutorial() == false)
            {
                return UITalkBox.Instance.Setup(NpcName, TutorialName, isCompleted, Affinity);
            }
            else
            {
                return UITalkBox.Instance.Setup(NpcName, TutorialNames.None, isCompleted, Affinity);
            }
        }

        protected void CallPrevOpenTalkEvent()
        {
            if (PrevOpenTalkCallback != null)
            {
                PrevOpenTalkCallback.Invoke();
            }
        }

        protected virtual void OpenTalkBoxImmediately()
        {
            IsStartTalk = true;

            UITalkBox.Instance.Open();
            // The close callback is attached after Open, binding the next close of the shared talk
            // box to this NPC.
            UITalkBox.Instance.OnCloseCallback = OnCloseTalkbox;

            CallOnOpendTalkEvent();
        }

        /// <summary>
        /// Completing the tutorial first lets RefreshInteractionText and the TrySpawn checks below
        /// see the completed state. TrySpawnTalkInteraction calls TryTalk, which also sets up
        /// UITalkBox again for the next conversation. Clearing m_isOperated lets the NPC be
        /// operated again.
        /// </summary>
        protected virtual void OnCloseTalkbox()
        {
            if (IsStartTalk == true)
            {
                if (CheckCompleteTutorial() == false)
                {
                    CompleteTutorial();
                }

                GameOption.UnlockCharacterInput();

                RefreshInteractionText();

                if (TrySpawnInteraction())
                {
                    SpawnInteraction();
                }

                if (TrySpawnTalkInteraction())
                {
                    SpawnTalkInteraction();
                }

                SpawnPriceInteraction();

                DeactiveProcess();
                CallOnClosedTalkEvent();

                m_isOperated = false;
                IsStartTalk = false;
            }
        }

        protected void CallOnOpendTalkEvent()
        {
            if (OnOpenTalkCallback != null)
            {
                OnOpenTalkCallback.Invoke();
            }
        }

        protected void CallOnClosedTalkEvent()
        {
            if (OnClosedTalkCallback != null)
            {
                OnClosedTalkCallback.Invoke();
            }
        }
        #endregion
        

        #region Operate
        /// <summary>
        /// The lock check runs first, so a locked NPC logs the lock warning even if it was already
        /// operated.
        /// </summary>
        public virtual bool TryOperate()
        {
            if (m_isLocked)
            {
                LogWarning("작동할 수 없습니다. {0} 는 잠금상태입니다.", LogString.ToLogString(NpcName));
                return false;
            }

            if (m_isOperated)
            {
                LogWarning("작동할 수 없습니다. {0} 는 이미 작동완료 상태입니다.", LogString.ToLogString(NpcName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Spends currency without checking the balance; callers that need a check use
        /// TryUseCurrencyWithUI first, as Sophia.TryOperate does. The affinity quest is recorded
        /// with the current Affinity value.
        /// </summary>
        public virtual void Operate()
        {
            if (Animator != null)
            {
                Animator.Operate();
            }

            UseCurrency();

            m_isOperated = true;

            m_operatioonCount++;

            GameApp.data.affinity.SetAffinityQuest(TID, Affinity);
        }

        /// <summary>
        /// Does nothing unless Operate has set m_isOperated; it does not clear the flag.
        /// </summary>
        public virtual void Operated()
        {
            if (m_isOperated)
            {
                if (Animator != null)
                {
                    Animator.Operated();
                }

                if (OnOperatedCallback != null)
                {
                    OnOperatedCallback.Invoke();
                }

                gameObject.layer = 0;
            }
        }
        
        /// <summary>
        /// OnOperatedCallback must already be assigned, as there is no null check here.
        /// </summary>
        public void RegisterOperatedEvent(UnityAction callback)
        {
            OnOperatedCallback.AddListener(callback);
        }
        #endregion

        #region Locked
        public virtual void Lock()
        {
            m_isLocked = true;

            if (Animator != null)
            {
                Animator.Lock();
            }
        }

        public virtual void Unlock()
        {
            m_isLocked = false;

            if (Animator != null)
            {
                Animator.Unlock();
            }
        }
        #endregion

        #region Currency
        /// <summary>
        /// A currency of None always succeeds at no cost; otherwise the currency data decides using
        /// GetPrice.
        /// </summary>
        public bool TryUseCurrencyWithUI()
        {
            if (Currency == CurrencyNames.None)
            {
                return true;
            }

            int price = GetPrice();
            return GameApp.data.currency.TryUseWithUI(Currency, price);
        }

        protected virtual int GetPrice()
        {
            return Price;
        }

        /// <summary>
        /// Skips spending for a currency of None and for any price of 0 or less.
        /// </summary>
        protected void UseCurrency()
        {
            if (Currency != CurrencyNames.None)
            {
                int price = GetPrice();

                if (price > 0)
                {
                    GameApp.data.currency.Use(Currency, price);
                }
            }
        }
        #endregion

        #region Exclamation

        /// <summary>
        /// 퀘스트 마크 생성 조건 체크
        /// </summary>
        protected virtual bool TrySpawnExclamation()
        {
            if (UseExclamation == false)
            {
                LogWarning("퀘스트 마크를 사용하지 않습니다. {0}", LogString.ToLogString(NpcName));
                return false;
            }

            if (CheckCompleteTutorial())
            {
                int contractAffinity = GameApp.data.affinity.FindAffinity(TID);
                int questAffinity = GameApp.data.affinity.FindAffinityQuest(TID);
                if (questAffinity > contractAffinity)
                {
                    LogWarning("이미 완료한 퀘스트는 퀘스트 마크를 생성하지 않습니다. {0}, {1}/{2}",
                        LogString.ToLogString(NpcName), contractAffinity, questAffinity);
                    return false;
                }

                if (CheckAffinityCondition() == false)
                {
                    LogWarning("조건을 충족하지 않은 퀘스트는 퀘스트 마크를 생성하지 않습니다. {0}, {1}/{2}",
                        LogString.ToLogString(NpcName), contractAffinity, AffinityCondition);
                    return false;
                }
            }
            else
            {
                if (CheckAppearenceCondition() == false)
                {
                    LogWarning("등장 조건을 충족하지 않은 NPC는 퀘스트 마크를 생성하지 않습니다. {0}",
                        LogString.ToLogString(NpcName));
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 퀘스트 마크 표시
        /// </summary>
        protected virtual void SpawnExclamation()
        {
            // An inactive NPC gets no mark, an existing mark is kept instead of duplicated, and
            // the anchor falls back to this transform when ExclamationPoint is unset.
            if (gameObject.activeSelf == false)
            {
                return;
            }

            if (m_exclamation != null)
            {
                return;
            }

            if (ExclamationPoint != null)
            {
                m_exclamation = ResourceManager.SpawnUIExclamation(ExclamationPoint);
            }
            else
            {
                m_exclamation = ResourceManager.SpawnUIExclamation(transform);
            }
        }

        /// <summary>
        /// 퀘스트 마크 숨김
        /// </summary>
        protected bool TryDespawnExclamation()
        {
            if (UseExclamation == false)
            {
                LogWarning("퀘스트 마크를 사용하지 않습니다. {0}", LogString.ToLogString(NpcName));
                return true;
            }

            int contractAffinity = GameApp.data.affinity.FindAffinity(TID);
            int questAffinity = GameApp.data.affinity.FindAffinityQuest(TID);
            if (questAffinity > contractAffinity)
            {
                LogWarning("이미 완료한 퀘스트는 퀘스트 마크를 생성하지 않습니다. {0}, {1}/{2}",
                    LogString.ToLogString(NpcName), contractAffinity, questAffinity);
                return true;
            }

            if (CheckAffinityCondition() == false)
            {
                LogWarning("조건을 충족하지 않은 퀘스트는 퀘스트 마크를 생성하지 않습니다. {0}, {1}/{2}",
                    LogString.ToLogString(NpcName), contractAffinity, AffinityCondition);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 퀘스트 마크 숨김
        /// </summary>
        protected virtual void DespawnExclamation()
        {
            if (m_exclamation != null)
            {
                m_exclamation.Despawn();
                m_exclamation = null;
            }
        }
        #endregion
        

        #region Sensor
        /// <summary>
        /// Passes a string key, not display text, to the sensor.
        /// </summary>
        protected virtual void SetInteractionText(string title)
        {
            if (Sensor != null)
            {
                Sensor.SetInteractionTextStringKey(title);
            }
        }

        /// <summary>
        /// Empty hook; NPCPlayer overrides it to build its text.
        /// </summary>
        protected virtual void RefreshInteractionText()
        {
        }

        /// <summary>
        /// 상호작용 아이콘을 표시할 조건인지 확인
        /// </summary>
        public virtual bool TrySpawnInteraction()
        {
            if (TutorialConditionForOperate != TutorialNames.None)
            {
                if (CheckCompleteTutorial(TutorialConditionForOperate) == false)
                {
                    return false;
                }
            }

            return CheckCompleteTutorial();
        }

        protected virtual void SpawnInteraction()
        {
            if (Sensor != null)
            {
                Sensor.SpawnInteraction();
            }
        }

        protected virtual void DespawnInteraction()
        {
            if (Sensor != null)
            {
                Sensor.DespawnInteraction();
            }
        }

        /// <summary>
        /// 말 걸기 상호작용 아이콘을 표시할 조건인지 확인
        /// </summary>
        public virtual bool TrySpawnTalkInteraction()
        {
            if (UseTalk == false)
            {
                return false;
            }

            return TryTalk();
        }

        protected virtual void SpawnTalkInteraction()
        {
            if (Sensor != null)
            {
                Sensor.SpawnTalkInteraction();
            }
        }

        protected virtual void DespawnTalkInteraction()
        {
            if (Sensor != null)
            {
                Sensor.DespawnTalkInteraction();
            }
        }

        /// <summary>
        /// Empty hook; PhoneBooth overrides it to set its talk title.
        /// </summary>
        protected virtual void SetTalkInteractionTitle()
        {
        }

        /// <summary>
        /// Base SpawnPriceInteraction asks Sensor.TrySpawnPriceInteraction instead of this method.
        /// </summary>
        public virtual bool TrySpawnPriceInteraction()
        {
            if (Currency == CurrencyNames.None)
            {
                return false;
            }

            if (GetPrice() == 0)
            {
                return false;
            }

            return true;
        }

        protected virtual void SpawnPriceInteraction()
        {
            if (Sensor != null)
            {
                if (Sensor.TrySpawnPriceInteraction())
                {
                    Sensor.SpawnPriceInteraction(Currency, GetPrice());
                }
            }
        }

        protected virtual void DespawnPriceInteraction()
        {
            if (Sensor != null)
            {
                Sensor.DespawnPriceInteraction();
            }
        }
        #endregion
        

        #region Process

        /// <summary>
        /// Enables follow and zoom cameras when assigned, then plays the appear cinematic unless
        /// BlockCinematic is set; DeactiveProcess mirrors this.
        /// </summary>
        protected void ActivateProcess()
        {
            if (CameraFollow != null)
            {
                CameraFollow.Activate();
            }

            if (CameraZoom != null)
            {
                CameraZoom.Activate();
            }

            if (BlockCinematic == false)
            {
                CinematicInfo appearCinematic = CinematicInfo.AppearCinematic();
                StartCinematic(appearCinematic);
            }
        }

        protected void DeactiveProcess()
        {
            if (CameraFollow != null)
            {
                CameraFollow.Deactivate();
            }

            if (CameraZoom != null)
            {
                CameraZoom.Deactivate();
            }

            if (BlockCinematic == false)
            {
                CinematicInfo disppearCinematic = CinematicInfo.DisappearCinematic();
                StartCinematic(disppearCinematic);
            }
        }

        /// <summary>
        /// Any cinematics already playing are stopped before the new one starts.
        /// </summary>
        private void StartCinematic(CinematicInfo cinematic)
        {
            XMainCamera.Instance.StopCinematics();        
            XMainCamera.Instance.PlayCinematic(cinematic);
        }
        #endregion


        /// <summary>
        /// Both helpers route messages through the asset manager under the NPC log category.
        /// </summary>
        private void LogInfo(string format, params object[] args)
        {
            Data.AssetManager.LogInfo(LogInfoTypes.NPC, format, args);
        }

        private void LogWarning(string format, params object[] args)
        {
            Data.AssetManager.LogWarning(LogInfoTypes.NPC, format, args);
        }
    }
}
