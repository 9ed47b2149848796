using UnityEngine.Events;

namespace ObmeRix
{
    /// <summary>
    /// 피격 이벤트
    /// </summary>
    [System.Serializable]
    public class VitalDamageEvent : UnityEvent
    {
    }

    /// <summary>
    /// 사망 이벤트
    /// </summary>
    [System.Serializable]
    public class VitalDieEvent : UnityEvent
    {
    }

    /// <summary>
    /// 자동 사망 이벤트
    /// </summary>
    [System.Serializable]
    public class VitalSuicideEvent : UnityEvent
    {
    }
}
