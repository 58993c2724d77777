/*
 * Tests Smart_Drying against DryingRackDevice instances published in the test process. Each test
 * uses its own address, because published devices are held in one static table keyed by address.
 * Answers arrive on other threads, so handlers store them in the concurrent got dictionary, keyed
 * by state variable name, and Until polls it. Connect returns only after the bean has connected
 * and answered a Get made from inside its _DeviceOK handler.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using DryingRack;
using WComp.Beans;
using WComp.UPnPDevice;
using Xunit;

namespace Tests
{
	public class SmartDryingTests
	{
		private readonly ConcurrentDictionary<string, object> got = new ConcurrentDictionary<string, object>();

		// Answers come on other threads: repeat the action until the condition holds, or fail.
		internal static void Until(Func<bool> done, Action act = null, int interval = 50)
		{
			// With the default interval of 50 ms the loop runs at most 200 rounds, about 10 s;
			// with 200 ms it runs 50. done is checked before each action, so the action stops once
			// done holds.
			for (int i = 0; i < 10000 / interval && !done(); i++)
			{
				act?.Invoke();
				Thread.Sleep(interval);
			}
			// Checks done again so that a timeout fails as an assertion.
			Assert.True(done());
		}

		// A device of the test's own, and a bean pointed at it as a container does.
		private Smart_Drying Connect(string name, out DryingRackDevice device)
		{
			string address = "http://127.0.0.1:44449/" + name + "/";
			device = new DryingRackDevice(new Uri(address));
			Smart_Drying bean = new Smart_Drying();
			// A Get called by a handler of _DeviceOK, the ordinary reaction to a connection, is answered.
			bean._DeviceOK += () =>
			{
				got["_DeviceOK"] = true;
				bean.GetHaveClothesState();
			};
			bean.GetHaveClothesState_Return += val => got["HaveClothes"] = val;
			((IProxyBean) bean).Uri = address;
			// Waits for the answer to the Get, which comes after _DeviceOK, so the device has been
			// reached when Connect returns.
			Until(() => got.ContainsKey("HaveClothes"));
			return bean;
		}

		private static void PlaySensors(DryingRackDevice device)
		{
			// Set converts the text to the type of the variable's initial value: most variables
			// start as "", so "212" stays the string "212", while HaveClothes starts false, so
			// "true" becomes the bool true, as AssertSensorValues expects.
			device.Set("Altitude", "212");
			device.Set("Presure", "1013");
			device.Set("Localisation", "45.19N 5.72E");
			device.Set("Humidity", "55");
			device.Set("Temp", "21");
			device.Set("HaveClothes", "true");
		}

		private void AssertSensorValues()
		{
			Assert.Equal(new object[] { "212", "1013", "45.19N 5.72E", "55", "21", true },
				new[] { got["Altitude"], got["Presure"], got["Localisation"], got["Humidity"], got["Temp"], got["HaveClothes"] });
		}

		[Fact]
		public void ConnectsToTheDevice()
		{
			DryingRackDevice device;
			Smart_Drying bean = Connect("connect", out device);
			Assert.True(bean.IsConnected);

			int failed = 0;
			// _Disconnect raises _DeviceFailed before it returns, so the count is checked at once
			// without waiting.
			bean._DeviceFailed += () => failed++;
			bean._Disconnect();
			Assert.Equal(1, failed);
			Assert.False(bean.IsConnected);

			// Clears got so that the wait below sees only a new _DeviceOK.
			got.Clear();
			bean._TryToConnect();
			Until(() => got.ContainsKey("_DeviceOK"));
			Assert.True(bean.IsConnected);
		}

		[Fact]
		public void StaysDisconnectedWithoutADevice()
		{
			Smart_Drying bean = new Smart_Drying();
			// Shuts the constructor's attempt at the built-in address down.
			bean.Uri = "";
			int failed = 0;
			bean._DeviceOK += () => got["_DeviceOK"] = true;
			// Interlocked is used because failures are also reported on the factory's thread.
			bean._DeviceFailed += () => Interlocked.Increment(ref failed);

			// Two disconnects, then the factory finds nothing at the address.
			bean.Uri = "http://127.0.0.1:44449/nothing/";
			Until(() => failed == 3);
			Assert.False(bean.IsConnected);
			Assert.False(got.ContainsKey("_DeviceOK"));

			// An empty Uri disconnects and makes no new attempt.
			bean.Uri = "";
			// The empty Uri's disconnect is counted before the setter returns, which raises the
			// count from 3 to 4.
			Assert.Equal(4, failed);
			Assert.False(bean.IsConnected);
		}

		[Fact]
		public void AnswersNothingBeforeAConnection()
		{
			Smart_Drying bean = new Smart_Drying();
			bean.Uri = "";
			bean._UDN += val => got["_UDN"] = val;
			bean.GetAltitude_Return += val => got["Altitude"] = val;
			bean.GetGreenLightStatus_Return += val => got["Green_Status"] = val;
			bean.GetHaveClothesState_Return += val => got["HaveClothes"] = val;
			bean._GetUDN();
			bean.GetAltitude();
			bean.GetGreenLightStatus();
			bean.GetHaveClothesState();
			// Nothing is expected to arrive, so a fixed pause replaces Until and gives late
			// answers from other threads time to show up.
			Thread.Sleep(200);
			Assert.Empty(got);
		}

		[Fact]
		public void GivesTheDeviceIdentity()
		{
			DryingRackDevice device;
			Smart_Drying bean = Connect("udn", out device);
			bean._UDN += val => got["_UDN"] = val;
			bean._GetUDN();
			// Read with no wait, so _GetUDN raises _UDN before it returns.
			Assert.Equal(device.UniqueDeviceName, got["_UDN"]);
		}

		[Fact]
		public void ReadsTheSensorsOnDemand()
		{
			DryingRackDevice device;
			Smart_Drying bean = Connect("get", out device);
			got.Clear();
			bean.GetAltitude_Return += val => got["Altitude"] = val;
			bean.GetPressure_Return += val => got["Presure"] = val;
			bean.GetLocalisation_Return += val => got["Localisation"] = val;
			bean.GetHumidity_Return += val => got["Humidity"] = val;
			bean.GetTemp_Return += val => got["Temp"] = val;
			PlaySensors(device);
			bean.GetAltitude();
			bean.GetPressure();
			bean.GetLocalisation();
			bean.GetHumidity();
			bean.GetTemp();
			bean.GetHaveClothesState();

			// Six entries are the five handlers added here plus Connect's
			// GetHaveClothesState_Return handler, which is still hooked and stores "HaveClothes"
			// again after the clear.
			Until(() => got.Count == 6);
			AssertSensorValues();
		}

		[Fact]
		public void RelaysSensorChanges()
		{
			DryingRackDevice device;
			Smart_Drying bean = Connect("events", out device);
			got.Clear();
			bean.Altitude_Event += val => got["Altitude"] = val;
			bean.Presure_Event += val => got["Presure"] = val;
			bean.Localisation_Event += val => got["Localisation"] = val;
			bean.Humidity_Event += val => got["Humidity"] = val;
			bean.Temp_Event += val => got["Temp"] = val;
			bean.HaveClothes_Event += val => got["HaveClothes"] = val;

			// The bean hooks the changes once each subscription has answered.
			Until(() => got.Count == 6, () => PlaySensors(device));
			AssertSensorValues();
		}

		[Fact]
		public void DrivesTheLights()
		{
			DryingRackDevice device;
			Smart_Drying bean = Connect("lights", out device);
			string green = null, red = null;
			bean.GetGreenLightStatus_Return += val => green = val;
			bean.GetRedLightStatus_Return += val => red = val;
			Action read = () =>
			{
				bean.GetGreenLightStatus();
				bean.GetRedLightStatus();
			};

			bean.SetLightGreen("on");
			bean.SetLightRed("off");
			// Reads are repeated each round because the sets and the reads both complete on other
			// threads.
			Until(() => green == "on" && red == "off", read);
			// The device's SetLightGreenAndRed action writes its single Color argument to both
			// Green_Status and Red_Status.
			bean.SetLightGreenAndRed("orange");
			Until(() => green == "orange" && red == "orange", read);
		}
	}
}
