/*
 * A MapObjectSensor that only adds the GearInformationOffset transform field.
 */
using UnityEngine;

namespace ObmeRix
{
	public class GearBoxSensor : MapObjectSensor
	{
		public Transform GearInformationOffset;
	}
}
