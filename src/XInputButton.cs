using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ObmeRix
{
	[System.Serializable]
	public class XInputButton
	{
		#region XInput(Button, KeyCode, Axis)
		/// <summary>
		/// At most one of Key, ButtonID or the AnalogID/AxisValue pair is in use at a time; every
		/// setter resets the other fields.
		/// </summary>
		public int		Key;		// Used to store the Keyboard or Mouse Key as an Enumeration(UnityEngine.KeyCode).
		public int		ButtonID;	// Used to store the Controller Button ID. If The ID is -1, The Button is Undefined.
		public string	Axis;		// Used to store the Axis Name.
		public int		AnalogID;	// The Controller Analog ID. If the ID is -1, The Analog is Undefined.
		/// <summary>
		/// This is the sign of the axis direction, -1 or +1, and 0 means "not an axis binding". It
		/// chooses between the button path and the axis path.
		/// </summary>
		public int		AxisValue;	// Specifies to Pressed Up or Down Axis.
		public int		AxisPrevValue;
		// A release GetAxisDown saw, kept for GetAxisUp, which the pads read after it in the same frame.
		private bool	m_axisReleased;

		public XInputButton()
		{
			Key = 0;
			ButtonID = -1;
			Axis = null;
			AnalogID = -1;
			AxisValue = 0;
			AxisPrevValue = 0;
		}

		public XInputButton(int buttonID)
		{
			Key = 0;
			ButtonID = buttonID;
			Axis = null;
			AnalogID = -1;
			AxisValue = 0;
			AxisPrevValue = 0;
		}

		public XInputButton(KeyCode keyCode)
		{
			Key = BitConvert.Enum32ToInt(keyCode);
			ButtonID = -1;
			Axis = null;
			AnalogID = -1;
			AxisValue = 0;
			AxisPrevValue = 0;
		}

		public XInputButton(int analogID, int axisValue)
		{
			AnalogID = analogID;
			AxisValue = axisValue;
			Key = 0;
			ButtonID = -1;
			Axis = null;
			AxisPrevValue = 0;
		}
		#endregion

		#region XInput Button
		/// <summary>컨트롤러 버튼 누른 프레임인지 검사.</summary>
		public bool GetButtonDown(int joystickID)
		{
			// A stored joystick KeyCode is converted to a button ID the first time it is read, and
			// Key is then cleared. After that the binding is no longer reported as a keyboard key.
			if(AxisValue == 0)
			{
				if(Key > 0 && ConvertKeyToButtonID() >= 0)
				{
					ButtonID = ConvertKeyToButtonID();
					Key = 0;
				}

				if(ButtonID >= 0 &&
					Input.GetButtonDown(string.Format("joystick {0} button {1}", joystickID, ButtonID)))
				{
					return true;
				}
				return false;
			}
			else
			{
				return GetAxisDown(joystickID);
			}
		}

		/// <summary>컨트롤러 버튼 누르고 있는지 검사.</summary>
		public bool GetButton(int joystickID)
		{
			if(AxisValue == 0)
			{
				if(Key > 0 && ConvertKeyToButtonID() >= 0)
				{
					ButtonID = ConvertKeyToButtonID();
					Key = 0;
				}

				if(ButtonID >= 0 &&
					Input.GetButton(string.Format("joystick {0} button {1}", joystickID, ButtonID)))
				{
					return true;
				}
				return false;
			}
			else
			{
				return false;
			}
		}

		/// <summary>컨트롤러 버튼에서 손 땐 프레임인지 검사.</summary>
		public bool GetButtonUp(int joystickID)
		{
			if(AxisValue == 0)
			{
				if(Key > 0 && ConvertKeyToButtonID() >= 0)
				{
					ButtonID = ConvertKeyToButtonID();
					Key = 0;
				}

				if(ButtonID >= 0 &&
					 Input.GetButtonUp(string.Format("joystick {0} button {1}", joystickID, ButtonID)))
				{
					return true;
				}
				return false;
			}
			else
			{
				return false;
			}
		}
		#endregion

		#region Keyboard Button
		/// <summary>키보드 버튼 누른 프레임인지 검사.</summary>
		public bool GetKeyDown()
		{
			if(Key == 0)
			{
				return false;
			}

			return Input.GetKeyDown(BitConvert.IntToEnum32<KeyCode>(Key));
		}

		/// <summary>키보드 버튼 누르고 있는지 검사.</summary>
		public bool GetKey()
		{
			if(Key == 0)
			{
				return false;
			}

			return Input.GetKey(BitConvert.IntToEnum32<KeyCode>(Key));
		}

		/// <summary>키보드 버튼에서 손 땐 프레임인지 검사.</summary>
		public bool GetKeyUp()
		{
			if(Key == 0)
			{
				return false;
			}

			return Input.GetKeyUp(BitConvert.IntToEnum32<KeyCode>(Key));
		}
		#endregion

		#region Key, Button, Axis
		/// <summary>버튼이 특정 KeyCode인지 검사.</summary>
		public bool CompareKey(KeyCode keyCode = KeyCode.None)
		{
			return Key == BitConvert.Enum32ToInt(keyCode);
		}

		/// <summary>버튼이 특정 버튼 ID인지 검사.</summary>
		public bool CompareButton(int buttonID = -1)
		{
			return ButtonID == buttonID;
		}

		/// <summary>버튼이 특정 Analog인지 검사.</summary>
		public bool CompareAnalog(int analogID = -1, int axisValue = 0)
		{
			return AnalogID == analogID && AxisValue == axisValue;
		}

		public void SetKey(KeyCode keyCode)
		{
			Key = BitConvert.Enum32ToInt(keyCode);
			ButtonID = -1;
			Axis = null;
			AnalogID = -1;
			AxisValue = 0;
			AxisPrevValue = 0;
		}

		public void SetButton(int buttonID)
		{
			ButtonID = buttonID;
			Key = 0;
			Axis = null;
			AnalogID = -1;
			AxisValue = 0;
			AxisPrevValue = 0;
		}

		public void SetAnalog(int analogID, int analogValue)
		{
			AnalogID = analogID;
			AxisValue = analogValue;
			Key = 0;
			ButtonID = -1;
			Axis = null;
			AxisPrevValue = 0;
		}

		/// <summary>축 버튼 현재 값 얻기.</summary>
		public float GetAxis(int joystickID)
		{
			if(!string.IsNullOrEmpty(Axis))
			{
				AnalogID = ConvertAxisToAnalogID();
				Axis = null;
			}

			// A joystickID of 0 (the keyboard) or a binding with no direction always reads 0.
			if(joystickID != 0 && Mathf.Abs(AxisValue) > 0)
			{
				return Input.GetAxis(string.Format("joystick {0} analog {1}", joystickID, AnalogID));
			}
			return 0;
		}

		/// <summary>축 버튼 눌렀는지 검사.</summary>
		public bool GetAxisDown(int joystickID)
		{
			if(!Mathf.Approximately(0.0f, AxisValue))
			{
				// Counts as held only when the axis reads exactly the bound direction, within
				// Approximately. A partial tilt such as 0.7 counts as released.
				if(!Mathf.Approximately(GetAxis(joystickID), AxisValue))
				{
					m_axisReleased |= AxisPrevValue == AxisValue;
					AxisPrevValue = 0;
				}
				else 
				{
					// AxisPrevValue latches the press, so a held axis reports "down" only on the
					// first frame, like GetButtonDown.
					if(AxisPrevValue != AxisValue)
					{
						AxisPrevValue = AxisValue;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>축 버튼에서 손 뗐는지 검사.</summary>
		public bool GetAxisUp(int joystickID)
		{
			if(!Mathf.Approximately(0.0f, AxisValue))
			{
				if(!Mathf.Approximately(GetAxis(joystickID), AxisValue))
				{
					bool wasHeld = AxisPrevValue == AxisValue || m_axisReleased;
					AxisPrevValue = 0;
					m_axisReleased = false;
					// Returns true only on the frame the axis leaves the bound direction.
					return wasHeld;
				}
				else
				{
					if(AxisPrevValue != AxisValue)
					{
						AxisPrevValue = AxisValue;
					}
				}
			}
			return false;
		}

		private int ConvertKeyToButtonID()
		{
			KeyCode keyCode = BitConvert.IntToEnum32<KeyCode>(Key);
			var keyCodeString = keyCode.ToString();
			if(keyCodeString.Contains("Joystick2"))
			{
				return BitConvert.Enum32ToInt(keyCode) % 370;
			}
			else if(keyCodeString.Contains("Joystick1"))
			{
				return BitConvert.Enum32ToInt(keyCode) % 350;
			}
			else if(keyCodeString.Contains("Joystick"))
			{
				return BitConvert.Enum32ToInt(keyCode) % 330;
			}
			return -1;
		}

		private int ConvertAxisToAnalogID()
		{
			if(Axis.Contains("JoystickHorizontal"))
			{
				return 0;
			}
			else if(Axis.Contains("JoystickVertical"))
			{
				return 1;
			}
			else if(Axis.Contains("JoystickAxis"))
			{
				// Drops the 12-character "JoystickAxis" prefix and parses the rest, so
				// "JoystickAxis5" becomes 5.
				var removeHead = Axis.Remove(0, 12);
				int axisIndex = -1;
				if(int.TryParse(removeHead, out axisIndex))
				{
					return axisIndex;
				}
			}
			return -1;
		}
		#endregion

		/// <summary>버튼 정보를 초기화 합니다.</summary>
		public void ResetValues()
		{
			Key = 0;
			ButtonID = -1;
			Axis = null;
			AnalogID = -1;
			AxisValue = 0;
			AxisPrevValue = 0;
		}
	}
}
