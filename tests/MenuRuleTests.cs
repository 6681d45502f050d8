/*
 * Builds a slider by hand with a sliced-sprite child as its meter and checks how changeValue
 * clamps.
 */
using UnityEngine;
using Xunit;

public class MenuRuleTests {
	[Fact]
	public void aSliderClampsToItsRangeAndItsMeterKeepsASliver() {
		Slider slider = new GameObject("sfx slider").AddComponent<Slider>();
		slider.changeFunction = "changeSFXVolume";
		GameObject gauge = new GameObject("gauge");
		gauge.transform.parent = slider.transform;
		tk2dSlicedSprite meter = gauge.AddComponent<tk2dSlicedSprite>();
		meter.dimensions = new Vector2(200, 20);
		slider.init();
		// 1.5 clamps to 1, meter 200 wide; 0.25 gives 50; -3 gives 0, but the meter keeps 5.
		slider.changeValue(1.5f);
		Assert.Equal(1, slider.value);
		Assert.Equal(200, meter.dimensions.x);
		slider.changeValue(0.25f);
		Assert.Equal(50, meter.dimensions.x);
		slider.changeValue(-3);
		Assert.Equal(0, slider.percent);
		Assert.Equal(5, meter.dimensions.x);
	}
}
