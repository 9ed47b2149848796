/*
 * Shows one buff icon: at init the buff is parsed from the game object's name, and its sprite is
 * loaded by the lowercased buff name; show and hide toggle the whole object.
 */
using UnityEngine.UI;
using UnityEngine;

namespace ObmeRix.UI
{
	public class UIEliteAbility : XBehaviour
	{
		public BuffNames BuffName;
		public Image IconImage;
        private SID m_ownerSID;
        private Character m_owner;

		protected override void OnInit()
		{
			base.OnInit();

			if (gameObject.name != BuffName.ToString())
			{
				// Enum.Parse throws when the object name is not a BuffNames member.
				BuffName = (BuffNames)System.Enum.Parse(typeof(BuffNames), gameObject.name);

				Set(BuffName);
			}
		}

		public void Activate()
		{
			gameObject.SetActive(true);
		}

		public void Deactivate()
		{
			gameObject.SetActive(false);
		}

		public void Set(BuffNames buffName)
		{
			Sprite sprite = ResourceManager.LoadSprite($"abnormal_state_icon_{buffName.ToString().ToLower()}");

			if (IconImage != null)
			{
				IconImage.sprite = sprite;
			}
		}
	}
}
