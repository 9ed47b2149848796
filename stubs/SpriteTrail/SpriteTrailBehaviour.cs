// Small working replacement for SpriteTrail's SpriteTrailBehaviour (SpriteTrail), written from the game's calls: a
// plain component holding the sprite renderer whose afterimages it trails; the game switches the trail by activating
// its GameObject. The trail's enums are the game's own (src/SpriteTrail/SpriteTrail.cs).
using UnityEngine;

namespace SpriteTrail
{
	public class SpriteTrailBehaviour : MonoBehaviour
	{
		public SpriteRenderer m_SpriteToDuplicate;
	}
}
