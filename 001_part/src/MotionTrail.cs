using UnityEngine;

// The motion trail drawn behind a thrown weapon while it is enabled (blank art: nothing is drawn).
public class MotionTrail : MonoBehaviour
{
}
