/*
 * Stores a public SelectableObject reference on this object for other code to read.
 */
using UnityEngine;
using PowerUI;


public class HitboxScript : MonoBehaviour
{
	public SelectableObject sel;
}
