/*
 * Works with named virtual axes and buttons. Callers can register or unregister them, set their
 * values, and read them back, including a button's down and up events, or fetch the registered
 * object itself.
 */
namespace Horror.InputManagement
{
    public interface IVirtualInput
    {
        bool AxisExists(string name);

        bool ButtonExists(string name);

        void RegisterAxis(VirtualAxis axis);

        void RegisterButton(VirtualButton button);

        void UnRegisterAxis(string name);

        void UnRegisterButton(string name);

        float GetAxis(string name);

        bool GetButton(string name);

        bool GetButtonDown(string name);

        bool GetButtonUp(string name);

        void SetAxis(string name, float value);

        void SetButton(string name, bool pressState);

        VirtualButton GetButtonReference(string name);

        VirtualAxis GetAxisReference(string name);
    }
}
