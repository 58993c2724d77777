// Stand-in for the OpenSource.UPnP control-point library, which no registry serves here: the
// members that the Smart_Drying bean calls, and what the drying rack's device stand-in needs to be
// built and published. Everything stays in this process and nothing goes over any network: a
// device is found only at the description address it was published at.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace OpenSource.UPnP
{
	public class UPnPDeviceFactory
	{
		public delegate void UPnPDeviceHandler(UPnPDeviceFactory sender, UPnPDevice device, Uri URL);
		public delegate void UPnPDeviceFailedHandler(UPnPDeviceFactory sender, Uri URL, Exception e);

		private readonly object gate = new object();
		private bool shutDown;

		/// <summary>
		/// Looks for the device published at url and reports on another thread, as an answer from a
		/// network would. No timeout is needed: an absent device is known at once.
		/// </summary>
		public UPnPDeviceFactory(Uri url, int timeout, UPnPDeviceHandler onDevice, UPnPDeviceFailedHandler onFailed)
		{
			new Thread(() =>
			{
				lock (gate)
				{
					UPnPDevice device;
					if (shutDown)
					{
						return;
					}
					if (UPnPDevice.Published.TryGetValue(url, out device))
					{
						onDevice(this, device, url);
					}
					else
					{
						onFailed(this, url, new Exception("No device answers at " + url));
					}
				}
			}).Start();
		}

		/// <summary>
		/// Once this has returned, the factory reports nothing more.
		/// </summary>
		public void Shutdown()
		{
			lock (gate)
			{
				shutDown = true;
			}
		}
	}

	public class UPnPDevice
	{
		internal static readonly ConcurrentDictionary<Uri, UPnPDevice> Published = new ConcurrentDictionary<Uri, UPnPDevice>();

		private readonly Dictionary<string, UPnPService> services = new Dictionary<string, UPnPService>();

		public UPnPDevice(string uniqueDeviceName)
		{
			UniqueDeviceName = uniqueDeviceName;
		}

		public string UniqueDeviceName { get; private set; }

		public void AddService(UPnPService service)
		{
			services[service.ServiceID] = service;
		}

		/// <summary>
		/// Makes the device answer at its description address, in this process only.
		/// </summary>
		public void Publish(Uri descriptionUrl)
		{
			Published[descriptionUrl] = this;
		}

		public UPnPService GetService(string serviceId)
		{
			UPnPService service;
			services.TryGetValue(serviceId, out service);
			return service;
		}
	}

	public class UPnPService
	{
		public delegate void UPnPEventSubscribeHandler(UPnPService sender, bool SubscribeOK);
		public delegate void UPnPServiceInvokeHandler(UPnPService sender, string MethodName, UPnPArgument[] Args, object ReturnValue, object Tag);
		public delegate void UPnPServiceInvokeErrorHandler(UPnPService sender, string MethodName, UPnPArgument[] Args, UPnPInvokeException e, object Tag);

		private readonly Dictionary<string, UPnPStateVariable> variables = new Dictionary<string, UPnPStateVariable>();
		private readonly Dictionary<string, (string Argument, bool In, string[] Variables)> actions = new Dictionary<string, (string Argument, bool In, string[] Variables)>();

		public UPnPService(string serviceId)
		{
			ServiceID = serviceId;
		}

		public string ServiceID { get; private set; }

		public void AddStateVariable(UPnPStateVariable variable)
		{
			variables[variable.Name] = variable;
		}

		/// <summary>
		/// An action with one argument: an in-argument sets its related state variables, an
		/// out-argument gets its related state variable's value.
		/// </summary>
		public void AddAction(string name, string argument, bool input, params string[] relatedVariables)
		{
			actions[name] = (argument, input, relatedVariables);
		}

		public UPnPStateVariable GetStateVariableObject(string name)
		{
			UPnPStateVariable variable;
			variables.TryGetValue(name, out variable);
			return variable;
		}

		public void Subscribe(int seconds, UPnPEventSubscribeHandler onSubscribed)
		{
			new Thread(() => onSubscribed(this, true)).Start();
		}

		public void InvokeAsync(string MethodName, UPnPArgument[] InVarArr)
		{
			InvokeAsync(MethodName, InVarArr, null, null, null);
		}

		public void InvokeAsync(string MethodName, UPnPArgument[] InVarArr, object Tag, UPnPServiceInvokeHandler onSuccess, UPnPServiceInvokeErrorHandler onError)
		{
			new Thread(() =>
			{
				(string Argument, bool In, string[] Variables) action;
				if (!actions.TryGetValue(MethodName, out action))
				{
					if (onError != null)
					{
						onError(this, MethodName, InVarArr, new UPnPInvokeException(ServiceID + " has no action " + MethodName), Tag);
					}
					return;
				}
				foreach (UPnPArgument arg in InVarArr)
				{
					foreach (string name in arg.Name == action.Argument ? action.Variables : new string[0])
					{
						if (action.In)
						{
							variables[name].Value = arg.DataValue;
						}
						else
						{
							arg.DataValue = variables[name].Value;
						}
					}
				}
				if (onSuccess != null)
				{
					onSuccess(this, MethodName, InVarArr, null, Tag);
				}
			}).Start();
		}
	}

	public class UPnPStateVariable
	{
		public delegate void ModifiedHandler(UPnPStateVariable sender, object NewValue);

		public event ModifiedHandler OnModified;

		private object value;

		public UPnPStateVariable(string name, object initialValue)
		{
			Name = name;
			ValueType = initialValue.GetType();
			value = initialValue;
		}

		public string Name { get; private set; }

		public Type ValueType { get; private set; }

		/// <summary>
		/// Setting it, by the device or by an action, raises OnModified on each hooked handler.
		/// </summary>
		public object Value
		{
			get
			{
				return value;
			}
			set
			{
				this.value = value;
				ModifiedHandler handlers = OnModified;
				if (handlers != null)
				{
					handlers(this, value);
				}
			}
		}
	}

	public class UPnPArgument
	{
		public UPnPArgument(string name, object value)
		{
			Name = name;
			DataValue = value;
		}

		public string Name { get; private set; }

		public object DataValue { get; set; }
	}

	public class UPnPInvokeException : Exception
	{
		public UPnPInvokeException(string message) : base(message)
		{
		}
	}
}
