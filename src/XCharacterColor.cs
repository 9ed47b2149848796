/*
 * One active character color: its name, its data looked up by name, the coroutine playing it, and
 * a callback run when that coroutine ends.
 */
using ObmeRix.Data;
using UnityEngine;
using UnityEngine.Events;

namespace ObmeRix
{
    public class XCharacterColor
    {
        public ColorNames Name;
        public ColorData Data;
        public Coroutine ColorCoroutine;
        public UnityAction<XCharacterColor> CallbackDespawn;

        public XCharacterColor()
        {
            Name = ColorNames.None;
            Data = null;
        }

        public XCharacterColor(ColorNames colorName)
        {
            Name = colorName;
            Data = JsonDataManager.FindColorDataClone(colorName);
        }
    }
}
