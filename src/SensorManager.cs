/*
 * Holds a scene-wide registry of XSensor objects, reached through the static Instance set in
 * OnInit. Add and Remove keep each sensor in the list at most once. FindSensor maps a 2D collider
 * back to the first registered sensor whose CompareCollider accepts it, or returns null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ObmeRix
{
	/// <summary> Sensor를 저장하고 관리하는 매니저입니다. </summary>
	public class SensorManager : XBehaviour
	{
		#region public Function
		public static SensorManager Instance;

		public List<XSensor> Sensors = new List<XSensor>();

		public int SensorCount
		{
			get { return Sensors.Count; }
		}
		#endregion

		protected override void OnInit()
		{
			base.OnInit();

			Instance = this;
		}

		/// <summary> SensorManager에 추가한다. </summary>
		public void Add(XSensor sensor)
		{
			if(!Sensors.Contains(sensor))
			{
				Sensors.Add(sensor);
			}
		}

		/// <summary> SensorManager에 제거한다. </summary>
		public void Remove(XSensor sensor)
		{
			if(Sensors.Contains(sensor))
			{
				Sensors.Remove(sensor);
			}
		}

		public void ClearSensors()
		{
			Sensors.Clear();
		}

		public XSensor FindSensor(Collider2D collider)
		{
			// A linear scan, so lookup cost grows with the number of registered sensors.
			for(int i = 0; i < Sensors.Count; i++)
			{
				if(Sensors[i].CompareCollider(collider))
				{
					return Sensors[i];
				}
			}
			return null;
		}
	}
}
