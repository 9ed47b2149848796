using UnityEngine;

namespace ObmeRix
{
    /// <summary>
    /// This renderer holds only a back-reference to its NPC. Drawing is left to XSpriteRenderer.
    /// </summary>
    public class NPCRenderer : XSpriteRenderer
    {
        public NPC Owner;                       // 이 컴포넌트를 소유하는 NPC
    }
}
