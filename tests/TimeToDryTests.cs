/*
 * Calls TimeToDry directly and records its three events in order as "name value" strings.
 * Time(true) raises PropertyChanged True. Time(false) raises StringChanged with the elapsed time
 * and then PropertyChanged False. getInstantTime raises getTime. TimesADrying also captures the
 * console to check the start and end lines that the bean writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using WComp.Beans;
using Xunit;

namespace Tests
{
	public class TimeToDryTests
	{
		private readonly List<string> events = new List<string>();

		private TimeToDry NewBean()
		{
			TimeToDry bean = new TimeToDry();
			bean.PropertyChanged += val => events.Add("PropertyChanged " + val);
			bean.StringChanged += val => events.Add("StringChanged " + val);
			bean.getTime += val => events.Add("getTime " + val);
			return bean;
		}

		// Timings are real: at least one second has passed, an exact second is never asserted.
		internal static void AssertAtLeastOneSecond(string expectedEvent, string actual)
		{
			// For example, "StringChanged 0h 0min 3s" matches with 3 captured; hours and minutes
			// are zero because each timing lasts only about a second.
			Match m = Regex.Match(actual, "^" + expectedEvent + @" 0h 0min (\d+)s$");
			Assert.True(m.Success, actual);
			Assert.InRange(int.Parse(m.Groups[1].Value), 1, 59);
		}

		[Fact]
		public void TimesADrying()
		{
			TimeToDry bean = NewBean();
			// The real console writer is restored in finally, so later output is not lost to the
			// StringWriter if the bean throws.
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try
			{
				bean.Time(true);
				Thread.Sleep(1100);
				bean.Time(false);
			}
			finally
			{
				Console.SetOut(console);
			}

			Assert.Equal(3, events.Count);
			Assert.Equal("PropertyChanged True", events[0]);
			// The elapsed time comes between the two property changes.
			AssertAtLeastOneSecond("StringChanged", events[1]);
			Assert.Equal("PropertyChanged False", events[2]);
			Assert.Matches(@"^StartTime : \d+h \d+Min \d+s\r?\nendTime : \d+h\d+min \d+s\r?\n$", log.ToString());
		}

		[Fact]
		public void GivesTheElapsedTimeSinceTheStart()
		{
			TimeToDry bean = NewBean();
			bean.Time(true);
			Thread.Sleep(1100);
			bean.getInstantTime();

			// Index 1, because events[0] is the PropertyChanged True raised by Time(true).
			AssertAtLeastOneSecond("getTime", events[1]);
			bean.Time(false);
		}

		[Fact]
		public void ClothesFlagNeitherStartsNorStopsTheTiming()
		{
			TimeToDry bean = NewBean();
			bean.haveClothesProperty = true;
			Assert.True(bean.haveClothesProperty);
			Assert.Equal(new[] { "PropertyChanged True" }, events);

			// A timing started before is neither stopped by clearing the flag nor restarted by
			// setting it again.
			bean.haveClothesProperty = false;
			bean.Time(true);
			Thread.Sleep(1100);
			bean.haveClothesProperty = false;
			bean.haveClothesProperty = true;
			bean.Time(false);

			// The seven events are: True, False and True from the flag and Time(true), False and
			// True from the flag, then StringChanged at index 5 and PropertyChanged False from
			// Time(false).
			Assert.Equal(7, events.Count);
			AssertAtLeastOneSecond("StringChanged", events[5]);
		}

		[Fact]
		public void IgnoresARepeatedStartAndAStopWithoutClothes()
		{
			TimeToDry bean = NewBean();
			bean.Time(false);
			// A stop with no running timing raises nothing.
			Assert.Empty(events);

			bean.Time(true);
			Thread.Sleep(1100);
			bean.Time(true);
			bean.Time(false);

			// Three events, the same as a single start and stop, because the repeated Time(true)
			// added none.
			Assert.Equal(3, events.Count);
			AssertAtLeastOneSecond("StringChanged", events[1]);
		}
	}
}
