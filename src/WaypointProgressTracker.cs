using UnityEngine;

// Marks a car that follows the track's waypoints. Callers only look it up with GetComponent and
// use none of its members, so it has none.
public class WaypointProgressTracker : MonoBehaviour
{
}
