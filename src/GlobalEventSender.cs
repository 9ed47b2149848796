/*
 * Sends a chosen parameterless global event from a component, at once or, when DelayTime is
 * positive, after waiting DelayTime seconds in a coroutine.
 */
using System.Collections;
using UnityEngine;


namespace ObmeRix
{
	public class GlobalEventSender : XBehaviour
	{
		public GlobalEventType SelectedGlobalEventType;
		public string SelectedGlobalEventString;

		public float DelayTime;

		public void Send()
		{
			if (0 < DelayTime)
			{
				base.StartCoroutine(ProcessSendWithDelayTime());
				return;
			}

			GlobalEvent.Send(SelectedGlobalEventType);
		}

		private void SendGlobalEvent()
		{
			GlobalEvent.Send(SelectedGlobalEventType);
		}

		private IEnumerator ProcessSendWithDelayTime()
		{
			yield return new WaitForSeconds(DelayTime);
			SendGlobalEvent();
		}
	}
}
