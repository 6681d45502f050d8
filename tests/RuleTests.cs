/*
 * Checks pure game rules by calling statics and methods directly, with no frames run. GameHelper
 * is made with GetUninitializedObject, so its constructor never runs, and timify must work without
 * it.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xunit;

public class RuleTests {
	[Fact]
	public void spacifyPutsACommaEveryThreeDigitsButNotAfterTheSign() {
		Assert.Equal("1,234,567", FPI.spacify(1234567));
		// The sign stays unseparated: -1234 groups only the digits, and -123 has three digits, so
		// it gets no comma.
		Assert.Equal("-1,234", FPI.spacify(-1234));
		Assert.Equal("-123", FPI.spacify(-123));
		Assert.Equal("0", FPI.spacify(0));
	}

	[Fact]
	public void timifyShowsTenthsOfASecondAsMinutesSecondsAndTenths() {
		GameHelper helper = (GameHelper)RuntimeHelpers.GetUninitializedObject(typeof(GameHelper));
		// 754 tenths is 75.4 seconds, which is 1 minute, 15 seconds and 4 tenths, and the last
		// field prints those tenths as "40".
		Assert.Equal("01:15:40", helper.timify(754));
		Assert.Equal("00:00:00", helper.timify(0));
	}

	[Fact]
	public void spawnerRangesLeaveOutTheirMaxAndPositionsCentreOnThePlayArea() {
		// Positions are computed from these play-area bounds, so they are set before the spawner
		// is used.
		Master.minX = 0;
		Master.maxX = 1024;
		SVO zero = new SVO("0-0", new string[] { "basicLv1" });
		SVO wide = new SVO("0-60", new string[] { "basicLv1" });
		TimelineSpawner spawner = new TimelineSpawner();
		spawner.init(new List<BC> { new BC(new List<List<SVO>> { new List<SVO> { zero, wide } }, 100) });
		Assert.Equal(0, zero.delay);
		// The range "0-60" leaves out 60, so its largest base is 59, which is scaled by 1.33 to
		// give the upper bound of the delay.
		Assert.InRange(wide.delay, 0, (int)(59 * 1.33f));
		// The sides sit 50 beyond the bounds: 1024 + 50 = 1074 on the right and 0 - 50 = -50 on
		// the left.
		Assert.Equal(1074, spawner.getXtoSpawn("sides", "right"));
		Assert.Equal(-50, spawner.getXtoSpawn("sides", "left"));
		// "300-301" leaves out 301, so the only possible result is 300.
		Assert.Equal(300, spawner.getXtoSpawn("300-301"));
		// Around the middle of 0..1024, which is 512, roughly 100 either way.
		Assert.InRange(spawner.getXtoSpawn("center"), 410, 613);
	}

	[Fact]
	public void infiniteDoorsWidenBy5000EachAndAlwaysIncludeTheNextOne() {
		Assert.Equal(new float[] { 10000 }, LevelEventMonitor.simulateDoorsUpTo(0));
		// The gaps are 10000, then 15000, 20000 and 25000, each 5000 wider, and 70000 is included
		// as the next door past 45000.
		Assert.Equal(new float[] { 10000, 25000, 45000, 70000 }, LevelEventMonitor.simulateDoorsUpTo(45000));
	}
}
