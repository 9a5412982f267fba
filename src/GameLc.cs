/*
 * Global settings: the package name sent to the server and current screen state.
 */
using UnityEngine;

public class GameLc
{
	public static string packageName = "test";
	public static GameStateLc gameState=GameStateLc.MENU;
}
