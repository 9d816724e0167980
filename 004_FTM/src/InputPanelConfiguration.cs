using System;
using System.Reflection;

namespace FTM
{
	/// <summary>
	/// Touch keyboard settings: focus tracking through the Windows input panel configuration object,
	/// and switching off WPF's own tablet support (it removes every tablet device WPF registered).
	/// </summary>
	public static class InputPanelConfiguration
	{
		private static readonly Guid InputPanelConfigurationClsid = new Guid("2853ADD3-F096-4C63-A78F-7FA3EA837FB7");

		public static int EnableFocusTracking()
		{
			var config = (IInputPanelConfiguration)Activator.CreateInstance(Type.GetTypeFromCLSID(InputPanelConfigurationClsid));
			return config.EnableFocusTracking();
		}

		public static void DisableWPFTabletSupport()
		{
			var devices = System.Windows.Input.Tablet.TabletDevices;
			if (devices.Count == 0)
			{
				return;
			}
			Type inputManagerType = typeof(System.Windows.Input.InputManager);
			object stylusLogic = inputManagerType.InvokeMember("StylusLogic",
				BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.NonPublic,
				null, System.Windows.Input.InputManager.Current, null);
			if (stylusLogic == null)
			{
				return;
			}
			Type stylusLogicType = stylusLogic.GetType();
			while (devices.Count > 0)
			{
				stylusLogicType.InvokeMember("OnTabletRemoved",
					BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.NonPublic,
					null, stylusLogic, new object[] { (uint)0 });
			}
		}
	}
}
