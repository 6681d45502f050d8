// Stand-in for the device sensor plug-in (Sensor): the gravity vector, set by the host's tilt command.
using UnityEngine;

public static class Sensor {
	public enum Type { Gravity }
	public enum Delay { Game }

	public static Vector3 gravity;

	public static void Activate(Type type, Delay delay) {
	}
}
