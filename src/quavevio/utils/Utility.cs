namespace quavevio.utils {
	public static class Utility {
		/// <summary>
		/// Maps value from the range fromMin..fromMax onto toMin..toMax.
		/// </summary>
		public static float range(float fromMin, float fromMax, float toMin, float toMax, float value) {
			return toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
		}
	}
}
