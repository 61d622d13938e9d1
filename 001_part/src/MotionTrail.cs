using UnityEngine;

/// <summary>
/// The motion trail drawn behind a thrown weapon while it is enabled (blank art: nothing is drawn).
/// </summary>
public class MotionTrail : MonoBehaviour
{
}
