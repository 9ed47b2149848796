/*
 * Spawns at most one tutorial manual for CommandName under this transform and despawns it on
 * request. The cached reference stops repeated Spawn calls from creating duplicates.
 */
using ObmeRix.UI;
using UnityEngine;

namespace ObmeRix {
    public class ManualPoint : XBehaviour {
        public CommandNames CommandName;

        UITutorialManual m_tutorialManual;

        public void Spawn() {
            if (m_tutorialManual == null) {
                m_tutorialManual = ResourceManager.SpawnTutorialManual(CommandName, transform);
            }
        }

        public void Despawn() {
            if (m_tutorialManual != null) {
                m_tutorialManual.Despawn();
                m_tutorialManual = null;
            }
        }
    }
}
