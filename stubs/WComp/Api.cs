// Stand-in for the WComp container's bean API: only the members that the beans and the example
// call. The container itself is not rebuilt; example/ does its part.
using System;

namespace WComp.Beans
{
	[AttributeUsage(AttributeTargets.Class)]
	public class BeanAttribute : Attribute
	{
		public BeanAttribute()
		{
		}

		public BeanAttribute(string category)
		{
			Category = category;
		}

		public string Category { get; set; }
	}

	/// <summary>
	/// A bean that proxies a device; the container points it at its device through Uri.
	/// </summary>
	public interface IProxyBean
	{
		string Uri { get; set; }
	}

	public delegate void VoidDelegateHandler();
	public delegate void StringDelegateHandler(string val);
}

namespace WComp.Util
{
	public static class Logger
	{
		public static void Info(string message)
		{
			Console.WriteLine(message);
		}
	}
}
