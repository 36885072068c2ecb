/*
 * At start, keeps the screen from sleeping and passes the inspector's game name and description
 * text to a native Android class's static setNotification.
 */
using UnityEngine;

public class LocalNotification : MonoBehaviour {

	public string gameName;
	public string descriptionText;
	private int i;

	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		AndroidJavaObject alarmReceiver = new AndroidJavaObject("com.myawesomenotifications.AlarmReceiver");
		alarmReceiver.CallStatic("setNotification", gameName, descriptionText);
	}
}
