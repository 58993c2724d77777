/*
 * Runs the compiled example as a child process, with its standard input written by the tests and
 * each output line queued by the reader thread. Start waits for the "_DeviceOK" line that the
 * example prints when its bean connects. One test then plays the clothes sensor and checks the
 * drying time that the timer prints. The other closes the input and expects the process to exit on
 * its own.
 */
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
		// Starts the example and waits for its bean to connect.
		private static Process Start(ConcurrentQueue<string> printed)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"));
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			Process example = Process.Start(start);
			// e.Data is null once the output stream ends, so searches of the queue skip null
			// entries.
			example.OutputDataReceived += (sender, e) => printed.Enqueue(e.Data);
			example.BeginOutputReadLine();
			SmartDryingTests.Until(() => printed.Contains("_DeviceOK"));
			return example;
		}

		[Fact]
		public void ClothesSensorDrivesTheDryingTimer()
		{
			ConcurrentQueue<string> printed = new ConcurrentQueue<string>();
			using (Process example = Start(printed))
			{
				// The bean hooks the sensor's changes once its subscription has answered.
				SmartDryingTests.Until(() => printed.Contains("PropertyChanged: True"), () => example.StandardInput.WriteLine("device HaveClothes true"), 200);
				// Sleeping past one second makes the printed elapsed time at least 1s, the lower
				// bound that AssertAtLeastOneSecond checks.
				Thread.Sleep(1100);
				example.StandardInput.WriteLine("device HaveClothes false");
				SmartDryingTests.Until(() => printed.Any(l => l != null && l.StartsWith("StringChanged")));
				// The expected prefix carries a colon because the example prints events with one
				// argument as "name: value".
				TimeToDryTests.AssertAtLeastOneSecond("StringChanged:", printed.First(l => l != null && l.StartsWith("StringChanged")));

				example.StandardInput.Close();
				Assert.True(example.WaitForExit(10000));
			}
		}

		[Fact]
		public void EndsWithItsInputWhenNoDryingWasTimed()
		{
			using (Process example = Start(new ConcurrentQueue<string>()))
			{
				// TimeToDry's worker thread, never stopped here, doesn't keep the process alive.
				example.StandardInput.Close();
				bool exited = example.WaitForExit(10000);
				if (!exited)
				{
					// A child that is still running is killed, so it does not outlive the failed
					// test.
					example.Kill();
				}
				Assert.True(exited);
			}
		}
	}
}
