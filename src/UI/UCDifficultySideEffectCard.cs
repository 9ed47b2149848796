using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix.UI
{
    /// <summary>
    /// Empty placeholder component with no behaviour.
    /// </summary>
    public class UCDifficultySideEffectCard : XBehaviour
    {
        // Use this for initialization
        private void Start()
        {

        }

        // Update is called once per frame
        private void Update()
        {

        }
    }
}
