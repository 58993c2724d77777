// Does the WComp container's part, which can't be had here: creates the beans, points the proxy
// bean at the drying rack's device stand-in, links the clothes sensor to the drying timer, prints
// every event and runs the commands typed on standard input.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using DryingRack;
using WComp.Beans;
using WComp.UPnPDevice;

namespace Example
{
	class Program
	{
		static void Main()
		{
			DryingRackDevice device = new DryingRackDevice(new Uri("http://127.0.0.1:44449/"));
			Smart_Drying smartDrying = new Smart_Drying();
			TimeToDry timeToDry = new TimeToDry();
			object[] beans = { smartDrying, timeToDry };
			foreach (object bean in beans)
			{
				PrintEvents(bean);
			}
			// The rack's assembly: the clothes sensor drives the drying timer.
			smartDrying.HaveClothes_Event += timeToDry.Time;
			((IProxyBean) smartDrying).Uri = "http://127.0.0.1:44449/";

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				try
				{
					Run(line.Trim(), beans, device);
				}
				catch (Exception e)
				{
					Console.WriteLine(line + ": " + e.GetBaseException().Message);
				}
			}
		}

		// Prints each event of the bean as "<event name>: <value>", or its name alone.
		static void PrintEvents(object bean)
		{
			foreach (EventInfo e in bean.GetType().GetEvents())
			{
				ParameterExpression[] parameters = e.EventHandlerType.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
				Expression text = Expression.Constant(e.Name);
				if (parameters.Length == 1)
				{
					text = Expression.Call(typeof(string).GetMethod("Concat", new[] { typeof(object), typeof(object) }), Expression.Constant(e.Name + ": "), Expression.Convert(parameters[0], typeof(object)));
				}
				e.AddEventHandler(bean, Expression.Lambda(e.EventHandlerType, Expression.Call(typeof(Console).GetMethod("WriteLine", new[] { typeof(string) }), text), parameters).Compile());
			}
		}

		// "device <variable> <value>" plays the rack's sensors; "<name> [value]" calls the method or
		// sets or prints the property of either bean with that name.
		static void Run(string line, object[] beans, DryingRackDevice device)
		{
			string[] words = line.Split(' ', 3);
			if (words[0] == "device" && words.Length == 3)
			{
				device.Set(words[1], words[2]);
				return;
			}
			words = line.Split(' ', 2);
			string value = words.Length == 2 ? words[1] : null;
			foreach (object bean in beans)
			{
				MethodInfo method = bean.GetType().GetMethod(words[0]);
				PropertyInfo property = bean.GetType().GetProperty(words[0]);
				if (method != null)
				{
					method.Invoke(bean, method.GetParameters().Select(p => Convert.ChangeType(value, p.ParameterType)).ToArray());
					return;
				}
				if (property != null && value == null)
				{
					Console.WriteLine(words[0] + " = " + property.GetValue(bean));
					return;
				}
				if (property != null)
				{
					property.SetValue(bean, Convert.ChangeType(value, property.PropertyType));
					return;
				}
			}
			Console.WriteLine("Unknown command: " + line);
		}
	}
}
