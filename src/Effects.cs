/*
 * Holds a static instance that plays a coin particle burst on demand and hides it again after five
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Effects : MonoBehaviour
{
    public static Effects In;

    [SerializeField]
    private ParticleSystem coinEffect;

    private void Awake()
    {
        In = this;
    }

    public void PlayCoinEffect()
    {
        coinEffect.gameObject.SetActive(true);
        coinEffect.Play();
        // Each call starts its own hide coroutine, timed from that call.
        StartCoroutine(HideEffect(coinEffect, 5));
    }

    private IEnumerator HideEffect(ParticleSystem particleSystem, float delay)
    {
        yield return new WaitForSeconds(delay);

        particleSystem.Stop();
        particleSystem.gameObject.SetActive(false);
    }
}
