// Stand-in for the drying rack's UPnP device, built on the OpenSource.UPnP stand-in: the five
// services, their state variables and actions, as the Smart_Drying bean names them. Its sensor
// values start empty (false for HaveClothes); whoever plays the rack's sensors sets them with Set.
using System;
using System.Collections.Generic;
using OpenSource.UPnP;

namespace DryingRack
{
	public class DryingRackDevice : UPnPDevice
	{
		private readonly Dictionary<string, UPnPStateVariable> variables = new Dictionary<string, UPnPStateVariable>();

		/// <summary>
		/// Builds the device and publishes it at its description address.
		/// </summary>
		public DryingRackDevice(Uri descriptionUrl) : base("uuid:" + Guid.NewGuid())
		{
			UPnPService barometer = Service("BarometerService", "", "Altitude", "Presure");
			barometer.AddAction("GetAltitude", "Altitude", false, "Altitude");
			barometer.AddAction("GetPressure", "Presure", false, "Presure");
			Service("GPSService", "", "Localisation").AddAction("GetLocalisation", "Localisation", false, "Localisation");
			UPnPService humidityTemp = Service("HumidityTempService", "", "Humidity", "Temp");
			humidityTemp.AddAction("GetHumidity", "Humidity", false, "Humidity");
			humidityTemp.AddAction("GetTemp", "Temp", false, "Temp");
			UPnPService led = Service("Led", "", "Green_Status", "Red_Status");
			led.AddAction("GetGreenLightStatus", "Green_Status", false, "Green_Status");
			led.AddAction("GetRedLightStatus", "Red_Status", false, "Red_Status");
			led.AddAction("SetLightGreen", "Status", true, "Green_Status");
			led.AddAction("SetLightRed", "Status", true, "Red_Status");
			led.AddAction("SetLightGreenAndRed", "Color", true, "Green_Status", "Red_Status");
			Service("MagneticService", false, "HaveClothes").AddAction("GetHaveClothesState", "HaveClothes", false, "HaveClothes");
			Publish(descriptionUrl);
		}

		private UPnPService Service(string name, object initialValue, params string[] variableNames)
		{
			UPnPService service = new UPnPService("urn:upnp-org:serviceId:" + name);
			foreach (string variableName in variableNames)
			{
				variables[variableName] = new UPnPStateVariable(variableName, initialValue);
				service.AddStateVariable(variables[variableName]);
			}
			AddService(service);
			return service;
		}

		/// <summary>
		/// Plays a sensor: sets the state variable with that name to the value given as text,
		/// converted to the variable's type.
		/// </summary>
		public void Set(string variable, string value)
		{
			if (!variables.ContainsKey(variable))
			{
				throw new ArgumentException("The drying rack has no state variable " + variable);
			}
			variables[variable].Value = Convert.ChangeType(value, variables[variable].ValueType);
		}
	}
}
