/*
 * An achievement is a mission in the "achievement" group with level and reward zero, plus a title;
 * it registers through the base constructor before its title and picture are set.
 */
using UnityEngine;

public class AchievementVO : MissionVO {
	public string title;

	public AchievementVO(string title, string description, string trigger, string pic, int goal)
		: base("achievement", trigger, 0, description, goal, 0) {
		this.title = title;
		this.pic = pic;
	}
}
