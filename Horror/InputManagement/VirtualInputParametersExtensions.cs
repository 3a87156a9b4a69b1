using System;

namespace Horror.InputManagement
{
	public static class VirtualInputParametersExtensions
	{
		/// <summary>
		/// Registers one axis for every name in the enum, named as GetActionName names it ("in_" prefix),
		/// which is how every reader looks it up.
		/// </summary>
		public static void RegisterAxis<TActionEnum>(this IVirtualInput input) 
			where TActionEnum : struct, IConvertible => input.Register<TActionEnum>(RegisterAxis);

		public static void RegisterButtons<TActionEnum>(this IVirtualInput input) 
			where TActionEnum : struct, IConvertible => input.Register<TActionEnum>(RegisterButton);

		private static void RegisterButton(this IVirtualInput input, string name) => 
			input.RegisterButton(new VirtualButton(name));

		private static void RegisterAxis(this IVirtualInput input, string name) => 
			input.RegisterAxis(new VirtualAxis(name));
		
		/// <summary>
		/// The enum check happens at run time because the constraint cannot require an enum type.
		/// </summary>
		private static void Register<TActionEnum>(this IVirtualInput input, Action<IVirtualInput, string> registrator)
			where TActionEnum : struct, IConvertible
		{
			if (input == null)
				throw new ArgumentNullException(nameof(input));
            if (!typeof(TActionEnum).IsEnum)
				throw new ArgumentException("TActionEnum must be an enumerated type");

			var actions = Enum.GetNames(typeof(TActionEnum));
			
			foreach (var action in actions)
			{
				registrator(input, InputManagerUtility.GetActionName(action));
			}
		}
	}
}
