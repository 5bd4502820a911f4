/*
 * Plays one-shot sound effects: each Sounds value with a case maps to one assigned AudioClip
 * field, played through the AudioSource on the same GameObject. Inicialization must run before any
 * PlaySound call, because it fetches that source. The string overload parses a name into Sounds
 * and forwards it to the enum overload.
 */
using UnityEngine;
using System;

public class SoundManager : MonoBehaviour {

    public static SoundManager Instance;
    public AudioClip OpenPanel, ClosePanel, ButtonClick, OnLevelUp, NotEnough, BoosterActivated, OnUpgrade, OnFloorUnlocked, OnGotMoneyFromTruck, RateMePanelAppear,
    GetCoinsReward, OnVideoWatched, AccelerationWorkers, LoadBoxesToTruck, Upgrade;
    AudioSource _audioSource;

    /// <summary>
    /// Caches this GameObject's AudioSource; until this runs, _audioSource is null and PlaySound
    /// throws.
    /// </summary>
    public void Inicialization() {
        _audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// PlayOneShot layers the clip over anything already playing on the source rather than
    /// replacing it; a Sounds value without a case plays nothing.
    /// </summary>
    public void PlaySound (Sounds sound) {
        switch(sound) {
            case Sounds.OpenPanel:
             _audioSource.PlayOneShot (OpenPanel);
            break;

            case Sounds.ClosePanel:
             _audioSource.PlayOneShot (ClosePanel);
            break;

            case Sounds.ButtonClick:
             _audioSource.PlayOneShot (ButtonClick);
            break;

            case Sounds.OnLevelUp:
             _audioSource.PlayOneShot (OnLevelUp);
            break;

            case Sounds.NotEnough:
             _audioSource.PlayOneShot (NotEnough);
            break;

            case Sounds.BoosterActivated:
             _audioSource.PlayOneShot (BoosterActivated);
            break;

            case Sounds.OnUpgrade:
             _audioSource.PlayOneShot (OnUpgrade);
            break;

            case Sounds.OnFloorUnlocked:
             _audioSource.PlayOneShot (OnFloorUnlocked);
            break;

            case Sounds.OnGotMoneyFromTruck:
             _audioSource.PlayOneShot (OnGotMoneyFromTruck);
            break;

            case Sounds.RateMePanelAppear:
            _audioSource.PlayOneShot (RateMePanelAppear);
            break;

            case Sounds.GetCoinsReward:
            _audioSource.PlayOneShot (GetCoinsReward);
            break;

            case Sounds.OnVideoWatched:
            _audioSource.PlayOneShot (OnVideoWatched);
            break;

            case Sounds.AccelerationWorkers:
            _audioSource.PlayOneShot (AccelerationWorkers);
            break;

            case Sounds.LoadBoxesToTruck:
            _audioSource.PlayOneShot (LoadBoxesToTruck);
            break;

            case Sounds.Upgrade:
            _audioSource.PlayOneShot (Upgrade);
            break;

        }
    }

    /// <summary>
    /// Parsing ignores case, so "buttonclick" selects Sounds.ButtonClick; a name matching no member
    /// makes Enum.Parse throw ArgumentException.
    /// </summary>
    public void PlaySound(string sound) {
        PlaySound((Sounds)Enum.Parse(typeof(Sounds), sound, true));
    }
}
