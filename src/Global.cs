/*
 * Static state for the process: infinite mode, boss completion and the current song number.
 */
using UnityEngine;

public class Global
{
	public static bool infiniteMode = false;
	
	public static bool finishedBoss = false;
	public static int songNum;

}
