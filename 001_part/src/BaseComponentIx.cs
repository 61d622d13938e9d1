using UnityEngine;

// The HUD's score panel (HudController.scorePanel); the HUD only holds it.
public class BaseComponentIx : MonoBehaviour
{
}
