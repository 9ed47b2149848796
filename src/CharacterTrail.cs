/*
 * Wraps one sprite trail under a name so it can be shown or hidden as a whole object and pointed
 * at the sprite it copies. If no trail was assigned, it searches its children for one, and it
 * starts hidden in OnStart.
 */
using SpriteTrail;

namespace ObmeRix
{
    public class CharacterTrail : XBehaviour
    {
        public CharacterTrailNames TrailName;
        public SpriteTrailBehaviour Trail;

        protected override void OnInit()
        {
            base.OnInit();

            if (Trail == null)
            {
                Trail = GetComponentInChildren<SpriteTrailBehaviour>();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            Deactivate();
        }

        public void Activate()
        {
            if (Trail != null)
            {
                Trail.gameObject.SetActive(true);
            }
        }

        public void Deactivate()
        {
            if (Trail != null)
            {
                Trail.gameObject.SetActive(false);
            }
        }

        public void SetRenderer(UnityEngine.SpriteRenderer renderer)
        {
            if (Trail != null)
            {
                // The trail then copies whatever this renderer draws.
                Trail.m_SpriteToDuplicate = renderer;
            }
        }
    }
}
