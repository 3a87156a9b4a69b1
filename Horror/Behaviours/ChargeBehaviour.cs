/*
 * Counts charge down from MaxCharge. Discharge subtracts and clamps to [0, MaxCharge], then fires
 * the change event, the full-discharge event when zero is reached, and finally the discharge
 * event. SetCharge fires nothing when the value is already current.
 */
using System;
using UnityEngine.Events;
using UnityEngine;

namespace Horror.Behaviours
{
	[Serializable]
	public class ChargeBehaviour : MonoBehaviour
	{
		[SerializeField]
		private int m_MaxCharge = 0;

		[SerializeField]
		private UnityEvent m_OnChargeChangedEvent = new UnityEvent();
		[SerializeField]
		private UnityEvent m_OnDischargeEvent = new UnityEvent();
		[SerializeField]
		private UnityEvent m_OnFullDischargedEvent = new UnityEvent();

		private int m_Charge = 1;

		[SerializeField]
		public int MaxCharge
		{
			get => m_MaxCharge; 
			// Only this setter clamps to at least 1; the serialized field defaults to 0, and in
			// that case Awake leaves Charge at 0.
			set => m_MaxCharge = Mathf.Clamp(value, 1, int.MaxValue);
		}

		public int Charge 
		{ 
			get => m_Charge;
			set
			{
				// Example: at charge 3, Discharge(5) asks for -2 and stores 0.
				m_Charge = Mathf.Clamp(value, 0, MaxCharge);
			}
		}

		public UnityEvent OnChargeChangedEvent => m_OnChargeChangedEvent;

		public UnityEvent OnDischargeEvent => m_OnDischargeEvent;

		public UnityEvent OnFullDischargedEvent => m_OnFullDischargedEvent;

		protected virtual void Awake()
		{
			Charge = MaxCharge;
		}

		public void Discharge(int value)
		{
			// Once charge is at zero, Discharge fires no events.
			if (Charge <= 0)
			{
				return;
			}
			SetCharge(Charge - value);
			// Discharge(0) still fires this event even though SetCharge returned early.
			OnDischarge();
		}

		public void SetCharge(int value)
		{
			// Compared before clamping, so SetCharge(-3) at zero stores 0 again and fires the
			// change and full-discharge events once more.
			if (Charge == value)
			{
				return;
			}
			Charge = value;
			OnChargeChanged();
			if(Charge <= 0)
			{
				OnFullDischarged();
			}
		}

		public void ResetCharge()
		{
			SetCharge(MaxCharge);
		}

		protected virtual void OnChargeChanged()
		{
			OnChargeChangedEvent.Invoke();
		}

		protected virtual void OnFullDischarged()
		{
			OnFullDischargedEvent.Invoke();
		}

		protected virtual void OnDischarge()
		{
			OnDischargeEvent.Invoke();
		}
	}
}
