/*
 * Each frame, when a Text is assigned, shows the two dead-zone bounds, the raw value and its
 * remapped result on that Text. The remap works on the magnitude of value and then puts its sign
 * back, so negative inputs mirror positive ones.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix
{
    public class InverseLerpTester : MonoBehaviour
    {
        public Text Text;

        public float lowerDeadZone;
        public float upperDeadZone = 1;

        [Range(-1, 1)]
        public float value;

        /// <summary>
        /// Kept as a field and cleared each frame, so the same builder is reused for every update.
        /// </summary>
        private StringBuilder stringBuilder = new StringBuilder();

        private void Update()
        {
            if (this.Text != null)
            {
                this.stringBuilder.Clear();
                // InverseLerp clamps to 0..1, so magnitudes below lowerDeadZone give 0 and above
                // upperDeadZone give 1; e.g. lower 0.2, upper 1, value -0.6 gives InverseLerp 0.5,
                // times sign -1, so -0.5.
                var inverseLerpValue = Mathf.InverseLerp(this.lowerDeadZone, this.upperDeadZone, Mathf.Abs(this.value)) * Mathf.Sign(this.value);
                this.stringBuilder.Append("LowerDeadZone: ");
                this.stringBuilder.AppendLine(this.lowerDeadZone.ToString());
                this.stringBuilder.Append("UpperDeadZone: ");
                this.stringBuilder.AppendLine(this.upperDeadZone.ToString());
                this.stringBuilder.Append("Value: ");
                this.stringBuilder.AppendLine(this.value.ToString());
                this.stringBuilder.Append("InverseLerpValue: ");
                this.stringBuilder.Append(StringGetter.ToSelectString(inverseLerpValue, 0f));
                Text.text = this.stringBuilder.ToString();
            }
        }
    }
}
