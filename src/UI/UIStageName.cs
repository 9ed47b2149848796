/*
 * When a stage starts, shows that stage's localized name and plays the Enable animation, unless
 * the stage asset turns the name display off.
 */
using ObmeRix;
using ObmeRix.Data;
using UnityEngine;

namespace ObmeRix.UI {
    public class UIStageName : XBehaviour {
        [SerializeField]
        public XAnimator Animator;

        [Header("[ Text ]")]
        public UCBaseText StageNameText;

        protected override void RegisterGlobalEvent() {
            base.RegisterGlobalEvent();

            GlobalEvent.Register(GlobalEventType.STAGE_STARTED, OnStageStarted);
        }

        protected override void UnregisterGlobalEvent() {
            base.UnregisterGlobalEvent();

            GlobalEvent.Unregister(GlobalEventType.STAGE_STARTED, OnStageStarted);
        }

        void OnStageStarted() {
            StageNames stageName = GameApp.data.stage.CurrentStageName;
            StageAsset stageAsset = AssetManager.GetStageAsset(stageName);

            // A missing asset does not block the display; only an asset whose flag is false does.
            if (stageAsset != null) {
                if (!stageAsset.Data.ShowStageName) {
                    return;
                }
            }

            string name = StringGetter.GetStageName(stageName);
            // With an empty name, neither the text nor the animation changes, so the previous name
            // stays in the text.
            if (!string.IsNullOrEmpty(name)) {
                if (StageNameText != null) {
                    StageNameText.SetText(name);
                }

                if (Animator != null) {
                    Animator.Play("Enable");
                }
            }
        }
    }
}
