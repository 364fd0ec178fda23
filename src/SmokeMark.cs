using System;

/// <summary>
/// A class that holds information about where and when the explosions happen on the map
/// </summary>
[Serializable]
public class SmokeMark : TweenMark
{
}
