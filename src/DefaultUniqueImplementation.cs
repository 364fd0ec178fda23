using UnityEngine;

/// <summary>
/// Concrete subclass with no overrides, so UniqueLessonManager.Instance has a default type.
/// </summary>
public class DefaultUniqueImplementation : UniqueLessonManager {
	//Core code goes to the parent class
}
