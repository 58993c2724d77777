/*
 * Wraps one UPnP device, found through a description address, as a bean whose .NET events mirror
 * the device's services. Building the object, or setting Uri, shuts down any earlier factory and
 * starts a new UPnPDeviceFactory. When that factory resolves the device, _FireDeviceOK stores the
 * service handles and subscribes to the evented services, and each subscription callback hooks its
 * state variables' OnModified to a Fire_*_Evented method that raises the value again as a typed
 * event. Get* methods start asynchronous actions whose success callbacks raise the matching
 * *_Return event with the first argument's value, while Set* methods send an action and expect no
 * reply. Every public action first checks that its service handle is non-null, so before a device
 * is found it does nothing.
 */
using System;
using System.Threading;
using WComp.Beans;

namespace WComp.UPnPDevice
{
	[WComp.Beans.BeanAttribute("UPnP Device")]
	public class Smart_Drying : WComp.Beans.IProxyBean
	{
		/// <summary>
		/// Each handler type carries one value as received from the device: a string for the
		/// barometer, GPS, humidity, temperature and light values, and a bool only for the
		/// HaveClothes pair.
		/// </summary>
		public delegate void _upnporgIdBarometerService_Altitude_Handler(string NewValue);
		public delegate void _upnporgIdBarometerService_GetAltitude_ReturnHandler(string Altitude);
		public delegate void _upnporgIdBarometerService_GetPressure_ReturnHandler(string Presure);
		public delegate void _upnporgIdBarometerService_Presure_Handler(string NewValue);
		public delegate void _upnporgIdGPSService_GetLocalisation_ReturnHandler(string Localisation);
		public delegate void _upnporgIdGPSService_Localisation_Handler(string NewValue);
		public delegate void _upnporgIdHumidityTempService_GetHumidity_ReturnHandler(string Humidity);
		public delegate void _upnporgIdHumidityTempService_GetTemp_ReturnHandler(string Temp);
		public delegate void _upnporgIdHumidityTempService_Humidity_Handler(string NewValue);
		public delegate void _upnporgIdHumidityTempService_Temp_Handler(string NewValue);
		public delegate void _upnporgIdLed_GetGreenLightStatus_ReturnHandler(string Green_Status);
		public delegate void _upnporgIdLed_GetRedLightStatus_ReturnHandler(string Red_Status);
		public delegate void _upnporgIdMagneticService_GetHaveClothesState_ReturnHandler(bool HaveClothes);
		public delegate void _upnporgIdMagneticService_HaveClothes_Handler(bool NewValue);

		/// <summary>
		/// Set true only in _FireDeviceOK, and set false by every failure other than the ignored
		/// description-fetch timeout, including each _Disconnect.
		/// </summary>
		private bool _isConnected = false;
		private OpenSource.UPnP.UPnPDevice _device;
		/// <summary>
		/// Kept so that a later _Disconnect, including the one inside _TryToConnect, can shut down
		/// the discovery this instance started.
		/// </summary>
		private OpenSource.UPnP.UPnPDeviceFactory _factory;
		/// <summary>
		/// The service handles stay null until the device is first found, and the public Get and
		/// Set methods use that null as their not-ready test.
		/// </summary>
		private OpenSource.UPnP.UPnPService _upnporgIdBarometerService;
		/// <summary>
		/// Assigned in the subscribe callbacks; each of these objects is the one that receives the
		/// OnModified handler.
		/// </summary>
		private OpenSource.UPnP.UPnPStateVariable _Altitude_Subscription;
		private OpenSource.UPnP.UPnPStateVariable _Presure_Subscription;
		private OpenSource.UPnP.UPnPArgument _Altitude_from_GetAltitude;
		private OpenSource.UPnP.UPnPArgument _Presure_from_GetPressure;
		private OpenSource.UPnP.UPnPService _upnporgIdGPSService;
		private OpenSource.UPnP.UPnPStateVariable _Localisation_Subscription;
		private OpenSource.UPnP.UPnPArgument _Localisation_from_GetLocalisation;
		private OpenSource.UPnP.UPnPService _upnporgIdHumidityTempService;
		private OpenSource.UPnP.UPnPStateVariable _Humidity_Subscription;
		private OpenSource.UPnP.UPnPStateVariable _Temp_Subscription;
		private OpenSource.UPnP.UPnPArgument _Humidity_from_GetHumidity;
		private OpenSource.UPnP.UPnPArgument _Temp_from_GetTemp;
		private OpenSource.UPnP.UPnPService _upnporgIdLed;
		private OpenSource.UPnP.UPnPArgument _Green_Status_from_GetGreenLightStatus;
		private OpenSource.UPnP.UPnPArgument _Red_Status_from_GetRedLightStatus;
		private OpenSource.UPnP.UPnPService _upnporgIdMagneticService;
		private OpenSource.UPnP.UPnPStateVariable _HaveClothes_Subscription;
		private OpenSource.UPnP.UPnPArgument _HaveClothes_from_GetHaveClothesState;

		/// <summary>
		/// Default description address, used by the constructor's first connection attempt until
		/// Uri replaces it.
		/// </summary>
		private string _uri = "http://192.168.1.108:44449/";

		/// <summary>
		/// _DeviceFailed is also raised by every _Disconnect, so a listener sees it before each
		/// reconnection as well as on real failures.
		/// </summary>
		public event VoidDelegateHandler _DeviceOK;
		public event VoidDelegateHandler _DeviceFailed;
		/// <summary>
		/// Raised only on request through _GetUDN, never on connection.
		/// </summary>
		public event StringDelegateHandler _UDN;

		/// <summary>
		/// The *_Event events carry values the device pushes through subscriptions; the *_Return
		/// events carry the answer to the matching Get call.
		/// </summary>
		public event _upnporgIdBarometerService_Altitude_Handler Altitude_Event;
		public event _upnporgIdBarometerService_Presure_Handler Presure_Event;
		public event _upnporgIdBarometerService_GetAltitude_ReturnHandler GetAltitude_Return;
		public event _upnporgIdBarometerService_GetPressure_ReturnHandler GetPressure_Return;
		public event _upnporgIdGPSService_Localisation_Handler Localisation_Event;
		public event _upnporgIdGPSService_GetLocalisation_ReturnHandler GetLocalisation_Return;
		public event _upnporgIdHumidityTempService_Humidity_Handler Humidity_Event;
		public event _upnporgIdHumidityTempService_Temp_Handler Temp_Event;
		public event _upnporgIdHumidityTempService_GetHumidity_ReturnHandler GetHumidity_Return;
		public event _upnporgIdHumidityTempService_GetTemp_ReturnHandler GetTemp_Return;
		public event _upnporgIdLed_GetGreenLightStatus_ReturnHandler GetGreenLightStatus_Return;
		public event _upnporgIdLed_GetRedLightStatus_ReturnHandler GetRedLightStatus_Return;
		public event _upnporgIdMagneticService_HaveClothes_Handler HaveClothes_Event;
		public event _upnporgIdMagneticService_GetHaveClothesState_ReturnHandler GetHaveClothesState_Return;

		public Smart_Drying()
		{
			// Connection starts at construction with the default address; setting Uri later
			// restarts it with the new one.
			_TryToConnect();
		}

		public virtual void _GetUDN()
		{
			// Does nothing until _FireDeviceOK has stored a device, or while nobody listens to
			// _UDN.
			if(_UDN != null && _device != null)
			{
				_UDN(_device.UniqueDeviceName);
			}
		}

		public bool IsConnected
		{
			get
			{
				return _isConnected;
			}
		}

		public string Uri
		{
			get
			{
				return _uri;
			}
			set
			{
				// The setter disconnects first, so null or an empty string leaves the bean
				// disconnected with _DeviceFailed raised once. A non-empty value raises it twice,
				// because _TryToConnect disconnects again before building the factory.
				_Disconnect();
				_uri = value;
				if (!string.IsNullOrEmpty(_uri))
				{
					_TryToConnect();
				}
			}
		}

		/// <summary>
		/// Factory success callback; its factory and uri parameters are not read. Each Subscribe
		/// passes a timeout of 60, and the state variables are hooked only when each subscribe
		/// callback arrives, so pushed events can start after _DeviceOK. The Led service is fetched
		/// but never subscribed.
		/// </summary>
		private void _FireDeviceOK(OpenSource.UPnP.UPnPDeviceFactory factory, OpenSource.UPnP.UPnPDevice device, System.Uri uri)
		{
			_device = device;
			_isConnected = true;
			_upnporgIdBarometerService = _device.GetService("urn:upnp-org:serviceId:BarometerService");
			_upnporgIdBarometerService.Subscribe(60, new OpenSource.UPnP.UPnPService.UPnPEventSubscribeHandler(_upnporgIdBarometerService_SubscribeServiceOK));
			_upnporgIdGPSService = _device.GetService("urn:upnp-org:serviceId:GPSService");
			_upnporgIdGPSService.Subscribe(60, new OpenSource.UPnP.UPnPService.UPnPEventSubscribeHandler(_upnporgIdGPSService_SubscribeServiceOK));
			_upnporgIdHumidityTempService = _device.GetService("urn:upnp-org:serviceId:HumidityTempService");
			_upnporgIdHumidityTempService.Subscribe(60, new OpenSource.UPnP.UPnPService.UPnPEventSubscribeHandler(_upnporgIdHumidityTempService_SubscribeServiceOK));
			_upnporgIdLed = _device.GetService("urn:upnp-org:serviceId:Led");
			_upnporgIdMagneticService = _device.GetService("urn:upnp-org:serviceId:MagneticService");
			_upnporgIdMagneticService.Subscribe(60, new OpenSource.UPnP.UPnPService.UPnPEventSubscribeHandler(_upnporgIdMagneticService_SubscribeServiceOK));
			// _DeviceOK is raised once every service field is assigned, so a handler can call any
			// Get or Set method.
			if (_DeviceOK != null)
			{
				_DeviceOK();
			}
		}

		/// <summary>
		/// Factory failure callback, also called by _Disconnect with all nulls. A failure whose
		/// message equals the description-fetch timeout text returns early, leaving _isConnected
		/// and listeners untouched. Any other exception, or a null one, marks the bean disconnected
		/// and raises _DeviceFailed.
		/// </summary>
		private void _FireDeviceFailed(OpenSource.UPnP.UPnPDeviceFactory factory, System.Uri uri, System.Exception e)
		{
			if(e != null && e.Message.Equals("Timeout occured trying to fetch description documents"))
			{
				return;
			}

			_isConnected = false;
			if(_DeviceFailed != null)
			{
				_DeviceFailed();
			}
		}

		public void _TryToConnect()
		{
			_Disconnect();
			// new System.Uri throws UriFormatException on a malformed string, and that exception
			// reaches the caller, the constructor or the Uri setter, after _Disconnect has already
			// run.
			_factory = new OpenSource.UPnP.UPnPDeviceFactory(new System.Uri(_uri), 900, new OpenSource.UPnP.UPnPDeviceFactory.UPnPDeviceHandler(_FireDeviceOK), new OpenSource.UPnP.UPnPDeviceFactory.UPnPDeviceFailedHandler(_FireDeviceFailed));
		}

		public void _Disconnect()
		{
			// _DeviceFailed is reported whether or not a factory existed, so a first call on a
			// fresh instance also raises it.
			if (_factory != null)
			{
				_factory.Shutdown();
			}
			_FireDeviceFailed(null, null, null);
		}

		/// <summary>
		/// Runs when the barometer subscription answers and hooks both Altitude and Presure,
		/// reading them from the stored service handle rather than from sender.
		/// </summary>
		private void _upnporgIdBarometerService_SubscribeServiceOK(OpenSource.UPnP.UPnPService sender, bool OK)
		{
			_Altitude_Subscription = _upnporgIdBarometerService.GetStateVariableObject("Altitude");
			_Altitude_Subscription.OnModified += new OpenSource.UPnP.UPnPStateVariable.ModifiedHandler(Fire_Altitude_Evented);
			_Presure_Subscription = _upnporgIdBarometerService.GetStateVariableObject("Presure");
			_Presure_Subscription.OnModified += new OpenSource.UPnP.UPnPStateVariable.ModifiedHandler(Fire_Presure_Evented);
		}

		/// <summary>
		/// The cast needs the library to deliver this variable as a string; any other type throws
		/// InvalidCastException here.
		/// </summary>
		private void Fire_Altitude_Evented(OpenSource.UPnP.UPnPStateVariable sender, object NewValue)
		{
			if(Altitude_Event != null)
			{
				Altitude_Event((string) NewValue);
			}
		}

		private void Fire_Presure_Evented(OpenSource.UPnP.UPnPStateVariable sender, object NewValue)
		{
			if(Presure_Event != null)
			{
				Presure_Event((string) NewValue);
			}
		}

		/// <summary>
		/// Args[0] is the single out argument that GetAltitude placed in this call's array, holding
		/// the device's reply. ReturnValue is not read, because the action's result arrives as that
		/// argument.
		/// </summary>
		void GetAltitudeInvokeSuccess(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, object ReturnValue, object Tag)
		{
			if (GetAltitude_Return != null)
			{
				GetAltitude_Return((string) Args[0].DataValue);
			}
		}

		void GetAltitudeInvokeError(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, OpenSource.UPnP.UPnPInvokeException e, object Tag)
		{
		}

		/// <summary>
		/// Before a device is found this is a no-op. Otherwise the answer comes later through
		/// GetAltitude_Return, never as a return value, and several calls may be pending at once.
		/// </summary>
		public void GetAltitude()
		{
			if (_upnporgIdBarometerService != null)
			{
				// The success handler reads the value from the argument array of its own call, so
				// a later call, which replaces this field, doesn't change a pending answer.
				_Altitude_from_GetAltitude = new OpenSource.UPnP.UPnPArgument("Altitude", null);
				_upnporgIdBarometerService.InvokeAsync("GetAltitude", new OpenSource.UPnP.UPnPArgument[] {_Altitude_from_GetAltitude}, null, new OpenSource.UPnP.UPnPService.UPnPServiceInvokeHandler(GetAltitudeInvokeSuccess), new OpenSource.UPnP.UPnPService.UPnPServiceInvokeErrorHandler(GetAltitudeInvokeError));
			}
		}

		void GetPressureInvokeSuccess(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, object ReturnValue, object Tag)
		{
			if (GetPressure_Return != null)
			{
				GetPressure_Return((string) Args[0].DataValue);
			}
		}

		void GetPressureInvokeError(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, OpenSource.UPnP.UPnPInvokeException e, object Tag)
		{
		}

		/// <summary>
		/// The action name and the argument name are spelled differently here, and each must match
		/// the device's action description exactly.
		/// </summary>
		public void GetPressure()
		{
			if (_upnporgIdBarometerService != null)
			{
				_Presure_from_GetPressure = new OpenSource.UPnP.UPnPArgument("Presure", null);
				_upnporgIdBarometerService.InvokeAsync("GetPressure", new OpenSource.UPnP.UPnPArgument[] {_Presure_from_GetPressure}, null, new OpenSource.UPnP.UPnPService.UPnPServiceInvokeHandler(GetPressureInvokeSuccess), new OpenSource.UPnP.UPnPService.UPnPServiceInvokeErrorHandler(GetPressureInvokeError));
			}
		}

		/// <summary>
		/// Same pattern as the barometer callback, for the single Localisation variable.
		/// </summary>
		private void _upnporgIdGPSService_SubscribeServiceOK(OpenSource.UPnP.UPnPService sender, bool OK)
		{
			_Localisation_Subscription = _upnporgIdGPSService.GetStateVariableObject("Localisation");
			_Localisation_Subscription.OnModified += new OpenSource.UPnP.UPnPStateVariable.ModifiedHandler(Fire_Localisation_Evented);
		}

		private void Fire_Localisation_Evented(OpenSource.UPnP.UPnPStateVariable sender, object NewValue)
		{
			if(Localisation_Event != null)
			{
				Localisation_Event((string) NewValue);
			}
		}

		void GetLocalisationInvokeSuccess(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, object ReturnValue, object Tag)
		{
			if (GetLocalisation_Return != null)
			{
				GetLocalisation_Return((string) Args[0].DataValue);
			}
		}

		void GetLocalisationInvokeError(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, OpenSource.UPnP.UPnPInvokeException e, object Tag)
		{
		}

		/// <summary>
		/// The position comes back only through GetLocalisation_Return, as a string passed on
		/// unparsed.
		/// </summary>
		public void GetLocalisation()
		{
			if (_upnporgIdGPSService != null)
			{
				_Localisation_from_GetLocalisation = new OpenSource.UPnP.UPnPArgument("Localisation", null);
				_upnporgIdGPSService.InvokeAsync("GetLocalisation", new OpenSource.UPnP.UPnPArgument[] {_Localisation_from_GetLocalisation}, null, new OpenSource.UPnP.UPnPService.UPnPServiceInvokeHandler(GetLocalisationInvokeSuccess), new OpenSource.UPnP.UPnPService.UPnPServiceInvokeErrorHandler(GetLocalisationInvokeError));
			}
		}

		/// <summary>
		/// Hooks both Humidity and Temp on the one service, so a single subscription feeds two
		/// events.
		/// </summary>
		private void _upnporgIdHumidityTempService_SubscribeServiceOK(OpenSource.UPnP.UPnPService sender, bool OK)
		{
			_Humidity_Subscription = _upnporgIdHumidityTempService.GetStateVariableObject("Humidity");
			_Humidity_Subscription.OnModified += new OpenSource.UPnP.UPnPStateVariable.ModifiedHandler(Fire_Humidity_Evented);
			_Temp_Subscription = _upnporgIdHumidityTempService.GetStateVariableObject("Temp");
			_Temp_Subscription.OnModified += new OpenSource.UPnP.UPnPStateVariable.ModifiedHandler(Fire_Temp_Evented);
		}

		private void Fire_Humidity_Evented(OpenSource.UPnP.UPnPStateVariable sender, object NewValue)
		{
			if(Humidity_Event != null)
			{
				Humidity_Event((string) NewValue);
			}
		}

		private void Fire_Temp_Evented(OpenSource.UPnP.UPnPStateVariable sender, object NewValue)
		{
			if(Temp_Event != null)
			{
				Temp_Event((string) NewValue);
			}
		}

		void GetHumidityInvokeSuccess(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, object ReturnValue, object Tag)
		{
			if (GetHumidity_Return != null)
			{
				GetHumidity_Return((string) Args[0].DataValue);
			}
		}

		void GetHumidityInvokeError(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, OpenSource.UPnP.UPnPInvokeException e, object Tag)
		{
		}

		/// <summary>
		/// GetHumidity and GetTemp share a service but use separate argument fields and callbacks,
		/// so both can be pending without mixing their answers.
		/// </summary>
		public void GetHumidity()
		{
			if (_upnporgIdHumidityTempService != null)
			{
				_Humidity_from_GetHumidity = new OpenSource.UPnP.UPnPArgument("Humidity", null);
				_upnporgIdHumidityTempService.InvokeAsync("GetHumidity", new OpenSource.UPnP.UPnPArgument[] {_Humidity_from_GetHumidity}, null, new OpenSource.UPnP.UPnPService.UPnPServiceInvokeHandler(GetHumidityInvokeSuccess), new OpenSource.UPnP.UPnPService.UPnPServiceInvokeErrorHandler(GetHumidityInvokeError));
			}
		}

		void GetTempInvokeSuccess(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, object ReturnValue, object Tag)
		{
			if (GetTemp_Return != null)
			{
				GetTemp_Return((string) Args[0].DataValue);
			}
		}

		void GetTempInvokeError(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, OpenSource.UPnP.UPnPInvokeException e, object Tag)
		{
		}

		public void GetTemp()
		{
			if (_upnporgIdHumidityTempService != null)
			{
				_Temp_from_GetTemp = new OpenSource.UPnP.UPnPArgument("Temp", null);
				_upnporgIdHumidityTempService.InvokeAsync("GetTemp", new OpenSource.UPnP.UPnPArgument[] {_Temp_from_GetTemp}, null, new OpenSource.UPnP.UPnPService.UPnPServiceInvokeHandler(GetTempInvokeSuccess), new OpenSource.UPnP.UPnPService.UPnPServiceInvokeErrorHandler(GetTempInvokeError));
			}
		}

		void GetGreenLightStatusInvokeSuccess(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, object ReturnValue, object Tag)
		{
			if (GetGreenLightStatus_Return != null)
			{
				GetGreenLightStatus_Return((string) Args[0].DataValue);
			}
		}

		void GetGreenLightStatusInvokeError(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, OpenSource.UPnP.UPnPInvokeException e, object Tag)
		{
		}

		/// <summary>
		/// The Led service has no subscription, so these Get calls are the only way this class
		/// learns either light's status.
		/// </summary>
		public void GetGreenLightStatus()
		{
			if (_upnporgIdLed != null)
			{
				_Green_Status_from_GetGreenLightStatus = new OpenSource.UPnP.UPnPArgument("Green_Status", null);
				_upnporgIdLed.InvokeAsync("GetGreenLightStatus", new OpenSource.UPnP.UPnPArgument[] {_Green_Status_from_GetGreenLightStatus}, null, new OpenSource.UPnP.UPnPService.UPnPServiceInvokeHandler(GetGreenLightStatusInvokeSuccess), new OpenSource.UPnP.UPnPService.UPnPServiceInvokeErrorHandler(GetGreenLightStatusInvokeError));
			}
		}

		void GetRedLightStatusInvokeSuccess(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, object ReturnValue, object Tag)
		{
			if (GetRedLightStatus_Return != null)
			{
				GetRedLightStatus_Return((string) Args[0].DataValue);
			}
		}

		void GetRedLightStatusInvokeError(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, OpenSource.UPnP.UPnPInvokeException e, object Tag)
		{
		}

		public void GetRedLightStatus()
		{
			if (_upnporgIdLed != null)
			{
				_Red_Status_from_GetRedLightStatus = new OpenSource.UPnP.UPnPArgument("Red_Status", null);
				_upnporgIdLed.InvokeAsync("GetRedLightStatus", new OpenSource.UPnP.UPnPArgument[] {_Red_Status_from_GetRedLightStatus}, null, new OpenSource.UPnP.UPnPService.UPnPServiceInvokeHandler(GetRedLightStatusInvokeSuccess), new OpenSource.UPnP.UPnPService.UPnPServiceInvokeErrorHandler(GetRedLightStatusInvokeError));
			}
		}

		/// <summary>
		/// The InvokeAsync overload used here takes no handlers, so no result or error reaches this
		/// class; Status is sent as given, without checks.
		/// </summary>
		public void SetLightGreen(string Status)
		{
			if (_upnporgIdLed != null)
			{
				_upnporgIdLed.InvokeAsync("SetLightGreen", new OpenSource.UPnP.UPnPArgument[] {new OpenSource.UPnP.UPnPArgument("Status", Status)});
			}
		}

		/// <summary>
		/// Sends one Color argument in a single action; which values are accepted is decided by the
		/// device, not checked here.
		/// </summary>
		public void SetLightGreenAndRed(string Color)
		{
			if (_upnporgIdLed != null)
			{
				_upnporgIdLed.InvokeAsync("SetLightGreenAndRed", new OpenSource.UPnP.UPnPArgument[] {new OpenSource.UPnP.UPnPArgument("Color", Color)});
			}
		}

		public void SetLightRed(string Status)
		{
			if (_upnporgIdLed != null)
			{
				_upnporgIdLed.InvokeAsync("SetLightRed", new OpenSource.UPnP.UPnPArgument[] {new OpenSource.UPnP.UPnPArgument("Status", Status)});
			}
		}

		/// <summary>
		/// Hooks the only evented variable of the magnetic service.
		/// </summary>
		private void _upnporgIdMagneticService_SubscribeServiceOK(OpenSource.UPnP.UPnPService sender, bool OK)
		{
			_HaveClothes_Subscription = _upnporgIdMagneticService.GetStateVariableObject("HaveClothes");
			_HaveClothes_Subscription.OnModified += new OpenSource.UPnP.UPnPStateVariable.ModifiedHandler(Fire_HaveClothes_Evented);
		}

		/// <summary>
		/// Unlike the other variables, HaveClothes is unboxed as bool, so the library must deliver
		/// a Boolean; a string would throw InvalidCastException.
		/// </summary>
		private void Fire_HaveClothes_Evented(OpenSource.UPnP.UPnPStateVariable sender, object NewValue)
		{
			if(HaveClothes_Event != null)
			{
				HaveClothes_Event((bool) NewValue);
			}
		}

		void GetHaveClothesStateInvokeSuccess(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, object ReturnValue, object Tag)
		{
			if (GetHaveClothesState_Return != null)
			{
				// The same unboxing rule applies to the action's out argument: its DataValue must
				// already be a bool.
				GetHaveClothesState_Return((bool) Args[0].DataValue);
			}
		}

		void GetHaveClothesStateInvokeError(OpenSource.UPnP.UPnPService sender, string MethodName, OpenSource.UPnP.UPnPArgument[] Args, OpenSource.UPnP.UPnPInvokeException e, object Tag)
		{
		}

		/// <summary>
		/// Answers through GetHaveClothesState_Return, while pushed changes of the same value
		/// arrive through HaveClothes_Event.
		/// </summary>
		public void GetHaveClothesState()
		{
			if (_upnporgIdMagneticService != null)
			{
				_HaveClothes_from_GetHaveClothesState = new OpenSource.UPnP.UPnPArgument("HaveClothes", null);
				_upnporgIdMagneticService.InvokeAsync("GetHaveClothesState", new OpenSource.UPnP.UPnPArgument[] {_HaveClothes_from_GetHaveClothesState}, null, new OpenSource.UPnP.UPnPService.UPnPServiceInvokeHandler(GetHaveClothesStateInvokeSuccess), new OpenSource.UPnP.UPnPService.UPnPServiceInvokeErrorHandler(GetHaveClothesStateInvokeError));
			}
		}

	}
}
