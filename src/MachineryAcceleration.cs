/*
 * Keeps an energy value between 0 and 2: each OnActiveAcceleration adds 0.1 and Update removes 0.1
 * once per second. The bar shows energy / 2, and acceleration is 0.5 whenever any energy remains.
 * The component disables itself at zero, so decay stops until the next click turns it back on
 * through ChangeBar.
 */
using UnityEngine;
using UnityEngine.UI;

public class MachineryAcceleration : MonoBehaviour
{
    private float time;
    private float accelerationVolume;
    [SerializeField]
    private Image barVolumeAcceleration;

    public float currentVolumeAcceleration;
    public float acceleration;
    private float frequencyReduction = 1;
    private float valueReduction = 0.1f;
    private float maxVolumeAcceleration = 2;
    private float clickAddEnergy = 0.1f;

    public void OnActiveAcceleration()
    {
        ChangeBar(clickAddEnergy);
    }

    void Update()
    {
        // time starts at 0, so the first enabled frame removes energy at once.
        if (time > 0)
        {
            time -= Time.deltaTime;
        }

        if(time <= 0)
        {
            ChangeBar(-valueReduction);
            time = frequencyReduction;
        }
    }

    private void ChangeBar(float modifiedValue)
    {      
        currentVolumeAcceleration += modifiedValue;

        if (currentVolumeAcceleration <= 0)
        {
            currentVolumeAcceleration = 0;
            this.enabled = false;
        }
        else
            this.enabled = true;

        // E.g. five clicks give 0.5 energy and a bar of 0.25, drained again in about five seconds.
        currentVolumeAcceleration = Mathf.Clamp(currentVolumeAcceleration, 0, maxVolumeAcceleration);

        float amountAcceleration = currentVolumeAcceleration / maxVolumeAcceleration;
        amountAcceleration = Mathf.Clamp(amountAcceleration, 0, 1.1f);
        barVolumeAcceleration.fillAmount = amountAcceleration;


        // The value is a fixed 0.5 for any nonzero fill, not proportional to the bar.
        acceleration = amountAcceleration > 0 ? 0.5f : 0;
    }
}
