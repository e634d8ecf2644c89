/*
 * An empty component with no fields or methods of its own.
 */
using UnityEngine;

public class T4MPartSC : MonoBehaviour {
}
