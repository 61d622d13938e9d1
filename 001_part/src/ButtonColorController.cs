/*
 * Tints a weapon's body sprite to show an on/off state and plays a particle burst when that state
 * changes. Awake caches the WeaponController and the body's FadeableEffect, and Start applies the
 * primary off colour. While the weapon has an owner, Update re-tints the body every frame from the
 * owner's colour variant and isOn.
 */
using UnityEngine;

public class ButtonColorController : MonoBehaviour
{
    public ParticleSystem offParticles;
    public ParticleSystem onParticles;
    private bool isOn;
    private WeaponController weaponController;
    private FadeableEffect bodyEffect;

    public void SetState(bool value)
    {
        // A repeated call with the same value does nothing, so the particles play only on a real
        // change.
        if (isOn == value) {
            return;
        }

        isOn = value;

        if (isOn == true) {
            onParticles.Play();
        }
        else {
            offParticles.Play();
        }
    }

    private void Awake()
    {
        weaponController = GetComponent<WeaponController>();
        // The WeaponController must be on this same object, and the FadeableEffect on the object
        // of its body sprite.
        bodyEffect = weaponController.BodySprite().GetComponent<FadeableEffect>();
    }

    void Start()
    {
        bodyEffect.SetTint(primaryOffColor);
    }

    void Update()
    {
        // Without an owner the tint stays at whatever was last applied.
        if (weaponController.owner) {
            setLight();
        }
    }

    void setLight() {
        Color lightColor = GetLightColor();
        bodyEffect.SetTint(lightColor);
    }

    Color GetLightColor() {
        Color lightColor;
        // Colour variant 0 uses the primary pair and every other variant uses the secondary pair.
        if (weaponController.owner.GetCreateData().GetColorVariant() == 0) {
            lightColor = isOn ? primaryOnColor : primaryOffColor;
        }
        else {
            lightColor = isOn ? secondaryOnColor : secondaryOffColor;
        }
        return lightColor;
    }

    public Color primaryOnColor = Color.white;
    public Color primaryOffColor = new Color(0.4f, 0.4f, 0.4f, 1f);
    public Color secondaryOnColor = Color.white;
    public Color secondaryOffColor = new Color(0.4f, 0.4f, 0.4f, 1f);
}
