public static class SurfaceController {
	public static bool intercepted;
}
