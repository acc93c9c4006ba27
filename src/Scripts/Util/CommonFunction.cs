/*
 * Static class with one parameterless method whose body performs no work.
 */
using UnityEngine;

public class CommonFunction
{
	public static void CheckBeginnerLocalNotification()
	{
	}
}
