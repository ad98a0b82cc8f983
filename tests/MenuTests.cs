using System;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void TimeLeftIsTheSameOnEveryCall()
	{
		Start("MainMenu");
		DateTime now = DateTime.Now;
		int hours = now.Hour <= 19 ? 19 - now.Hour : 43 - now.Hour;
		Assert.Equal(hours * 3600 + (60 - now.Minute) * 60, FindTimeLeft.instance.getTimer());
		Assert.Equal(FindTimeLeft.instance.getTimer(), FindTimeLeft.instance.getTimer());
	}
}
