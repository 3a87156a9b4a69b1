/*
 * Models a code-driven button: Press and Release change the held state and record Time.frameCount,
 * and Turn flips between the two.
 */
using UnityEngine;

namespace Horror.InputManagement {
	public class VirtualButton : InputParameter {
		private int m_LastPressedFrame = -5;
		private int m_ReleasedFrame = -5;

		public VirtualButton(string name) : base(name) {}

		public bool IsPressed { get; private set; }

		/// <summary>
		/// A press at frame 10 makes this true only while frameCount is 11; the -5 start value
		/// keeps it false before any press.
		/// </summary>
		public bool IsDown => m_LastPressedFrame - Time.frameCount == -1;
		public bool IsUp => m_ReleasedFrame == Time.frameCount - 1;

		public void Press() {
			if (IsPressed) {
				return;
			}

			IsPressed = true;
			m_LastPressedFrame = Time.frameCount;
		}

		public void Release() {
			if (!IsPressed) {
				return;
			}

			IsPressed = false;
			m_ReleasedFrame = Time.frameCount;
		}

		public void Turn() {
			if (IsPressed) {
				Release();
			} else {
				Press();
			}
		}
	}
}
