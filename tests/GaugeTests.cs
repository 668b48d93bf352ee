using UnityEngine;
using Xunit;

public class GaugeTests
{
	/// <summary>J17: the pitcher's gauge follows the value, clamped between 10 and its maximum.</summary>
	[Fact]
	public void GaugeLengthFollowsTheValueWithinItsBounds()
	{
		Host.Start("MAIN_GAME");
		Host.Do("wait 0.1");
		var gauge = Host.Get<ParamGauge>();
		var sprite = Host.Find("Gauge").GetComponent<tk2dSlicedSprite>();
		gauge.SetData(0.5f);
		Assert.Equal(100f, sprite.dimensions.x);
		gauge.SetData(0.01f);
		Assert.Equal(10f, sprite.dimensions.x);
		gauge.SetData(2f);
		Assert.Equal(200f, sprite.dimensions.x);
	}
}
