using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RaceTimeTests
{
	[Fact]
	public void FormattedTimePadsMinutesAndSeconds()
	{
		Host.Reset();
		RaceTimeManager timer = new GameObject("RaceTimeManager").AddComponent<RaceTimeManager>();

		Assert.Equal("01:15.500", timer.GetFormattedTime(75.5f, true));
		Assert.Equal("00:09", timer.GetFormattedTime(9.2f, false));
	}
}
