/*
 * Holds Android handle fields and vibration entry points. As written, the vibrate and cancel
 * methods do nothing, and HasVibrator reports false because isAndroid returns false.
 */
using UnityEngine;

public static class Vibration {

	public static AndroidJavaClass unityPlayer;
	public static AndroidJavaObject currentActivity;
	public static AndroidJavaObject vibrator;

	public static void ResetValues(){
		unityPlayer = null;
		currentActivity = null;
		vibrator = null;
	}

	public static void Vibrate() {
	}

	public static void Vibrate(long milliseconds) {
	}

	public static void Vibrate(long[] pattern, int repeat) {
	}

	public static bool HasVibrator() {
		return isAndroid();
	}

	public static void Cancel() {
	}

	private static bool isAndroid() {
		return false;
	}

}
