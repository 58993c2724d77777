using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tests
{
	public class ExampleTests
	{
		[Fact]
		public void ClothesSensorDrivesTheDryingTimer()
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"));
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			ConcurrentQueue<string> printed = new ConcurrentQueue<string>();
			using (Process example = Process.Start(start))
			{
				example.OutputDataReceived += (sender, e) => printed.Enqueue(e.Data);
				example.BeginOutputReadLine();
				SmartDryingTests.Until(() => printed.Contains("_DeviceOK"));

				// The bean hooks the sensor's changes once its subscription has answered.
				SmartDryingTests.Until(() => printed.Contains("PropertyChanged: True"), () => example.StandardInput.WriteLine("device HaveClothes true"), 200);
				Thread.Sleep(1100);
				example.StandardInput.WriteLine("device HaveClothes false");
				SmartDryingTests.Until(() => printed.Any(l => l != null && l.StartsWith("StringChanged")));
				TimeToDryTests.AssertAtLeastOneSecond("StringChanged:", printed.First(l => l != null && l.StartsWith("StringChanged")));

				example.StandardInput.Close();
				Assert.True(example.WaitForExit(10000));
			}
		}
	}
}
