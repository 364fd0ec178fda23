/*
 * Holds the active style name and scale as global static state.
 */
using UnityEngine;

public static class StyleManager 
{
	public static string activeStyle = "Default";
	public static float activeStyleScale = 1;
}
