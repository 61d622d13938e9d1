using UnityEngine;

// The HUD's lobby status panel (HudController.statusPanel); the HUD only holds it.
public class Lobby : MonoBehaviour
{
}
