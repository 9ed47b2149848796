/*
 * Text row for one battle mission. It looks up the mission's wording in the string table by
 * mission name, optionally formats numbers into it, and plays success or fail feedback. Spawn
 * resets the row to white text with no check mark. Success and Fail punch the text and colour it
 * yellow or red for 0.6 seconds before settling on gray; Success also shows the check mark and
 * fires its animator trigger.
 */
namespace ObmeRix.UI {

    using System.Collections;
    using ObmeRix.Data;
    using UnityEngine;

    public class UCMissionText : XBehaviour {
        private const float COMPLETE_TEXT_COLOR_DURATION = 0.6f;

        public UCBaseText Text;
        public UCBaseImage CheckImage;
        public Animator CheckAnimator;

        public void SetText(BattleMissions mission) {
            // The key is a fixed prefix followed by the enum name, i.e. BattleMissions_ then the
            // mission's name.
            string stringKey = string.Format("BattleMissions_{0}", mission.ToString());
            string missionText = JsonDataManager.FindStringClone(stringKey);
            if (Text != null) {
                Text.SetText(missionText);
            }
        }

        public void SetText(BattleMissions mission, int argument) {
            string stringKey = string.Format("BattleMissions_{0}", mission.ToString());
            string missionText = JsonDataManager.FindStringClone(stringKey);
            if (Text != null) {
                // The argument fills the {0} placeholder of the looked-up text.
                Text.SetText(string.Format(missionText, argument));
            }
        }

        public void SetText(BattleMissions mission, int[] arguments) {
            string stringKey = string.Format("BattleMissions_{0}", mission.ToString());
            StringData data = JsonDataManager.FindStringDataClone(stringKey);
            string missionText = null;

            // The string data's own Arguments count decides how many values are formatted, so
            // arguments must hold at least that many. For example, Arguments 2 with {3, 5} fills
            // {0} with 3 and {1} with 5. Counts outside 1 to 4 leave missionText null.
            switch (data.Arguments) {
                case 1:
                    missionText = string.Format(data.GetString(), arguments[0]);
                    break;

                case 2:
                    missionText = string.Format(data.GetString(), arguments[0], arguments[1]);
                    break;

                case 3:
                    missionText = string.Format(data.GetString(), arguments[0], arguments[1], arguments[2]);
                    break;

                case 4:
                    missionText = string.Format(data.GetString(), arguments[0], arguments[1], arguments[2], arguments[3]);
                    break;
            }

            if (Text != null) {
                Text.SetText(missionText);
            }
        }

        public void Spawn() {
            if (Text != null) {
                // Clears the colour left by a previous Success or Fail.
                Text.SetColor(Color.white);
                Text.Refresh();
            }

            if (CheckImage != null) {
                CheckImage.SetActive(false);
            }
        }

        public void Despawn() {
            ResourceManager.Despawn(this.gameObject);
        }

        public void Despawn(float delayTime) {
            ResourceManager.Despawn(this.gameObject, delayTime);
        }

        public void Success() {
            if (Text != null) {
                Text.PunchScale1Rewind();

                // StartCoroutine needs this object to be active. The colour change then runs over
                // time, while this method returns at once.
                StartCoroutine(ProcessTextColor(COMPLETE_TEXT_COLOR_DURATION, Color.yellow, Color.gray));
            }

            if (CheckImage != null) {
                CheckImage.SetActive(true);
            }

            if (CheckAnimator != null) {
                CheckAnimator.UpdateAnimatorTriggerIfExists("Success");
            }
        }

        public void Fail() {
            if (Text != null) {
                Text.PunchScale1Rewind();

                StartCoroutine(ProcessTextColor(COMPLETE_TEXT_COLOR_DURATION, Color.red, Color.gray));
            }
        }

        /// <summary>
        /// Sets the start colour immediately and the end colour after duration seconds of scaled
        /// time.
        /// </summary>
        private IEnumerator ProcessTextColor(float duration, Color startColor, Color endColor) {
            Text.SetColor(startColor);
            yield return new WaitForSeconds(duration);
            Text.SetColor(endColor);
        }
    }
}
