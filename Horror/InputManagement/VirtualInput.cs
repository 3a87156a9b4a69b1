/*
 * Keeps named virtual buttons and axes in two dictionaries, so code can register them, drive them
 * with SetButton and SetAxis, and read them back with the Get methods. Every lookup goes through
 * GetButtonReference or GetAxisReference, which return null for an unregistered name. The getters
 * then fall back to 0 or false, and the setters do nothing instead of throwing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Horror.InputManagement {
	public class VirtualInput : IVirtualInput {
		private Dictionary<string, VirtualButton> m_ButtonParameters = new Dictionary<string, VirtualButton>();
		private Dictionary<string, VirtualAxis> m_AxisParameters = new Dictionary<string, VirtualAxis>();

		public bool AxisExists(string name) => m_AxisParameters.ContainsKey(name);

		public bool ButtonExists(string name) => m_ButtonParameters.ContainsKey(name);

		/// <summary>
		/// A second axis whose name is already taken is logged as an error and dropped, so the
		/// first one stays registered.
		/// </summary>
		public void RegisterAxis(VirtualAxis axis) {
			if (m_AxisParameters.ContainsKey(axis.Name)) {
				Debug.LogError($"There is already a parameter axis named {axis.Name} registered.");
				return;
			}

			m_AxisParameters.Add(axis.Name, axis);
		}

		public void RegisterButton(VirtualButton button) {
			if (m_ButtonParameters.ContainsKey(button.Name)) {
				Debug.LogError($"There is already a parameter button named {button.Name} registered.");
				return;
			}

			m_ButtonParameters.Add(button.Name, button);
		}

		public void UnRegisterAxis(string name) {
			if (!m_AxisParameters.ContainsKey(name)) return;

			m_AxisParameters.Remove(name);
		}

		public void UnRegisterButton(string name) {
			if (!m_ButtonParameters.ContainsKey(name)) return;

			m_ButtonParameters.Remove(name);
		}

		public float GetAxis(string name) => GetAxisReference(name)?.Value ?? 0f;

		/// <summary>
		/// Reports the held state, while GetButtonDown and GetButtonUp report the one-frame edges
		/// that VirtualButton works out from its frame stamps.
		/// </summary>
		public bool GetButton(string name) => GetButtonReference(name)?.IsPressed ?? false;

		public bool GetButtonDown(string name) => GetButtonReference(name)?.IsDown ?? false;

		public bool GetButtonUp(string name) => GetButtonReference(name)?.IsUp ?? false;

		public void SetAxis(string name, float value) {
			var axis = GetAxisReference(name);
			
			if (axis == null) {
				return;
			}

			axis.Update(value);
		}

		public void SetButton(string name, bool pressState) {
			var button = GetButtonReference(name);
			
			if (button == null) {
				return;
			}

			// Press and Release ignore repeats, so setting true every frame records only the first
			// frame of the press.
			if (pressState) {
				button.Press();
			} else {
				button.Release();
			}
		}

		public VirtualButton GetButtonReference(string name) => ButtonExists(name) ? m_ButtonParameters[name] : null;
		public VirtualAxis GetAxisReference(string name) => AxisExists(name) ? m_AxisParameters[name] : null;
	}
}
