/*
 * Stores four on/off options (music, sound, vibration and notifications) in PlayerPrefs, restores
 * them on Start and toggles them from UI buttons. Each toggle flips its bool, writes it back,
 * updates its button sprite or checkbox, applies the effect to an audio source or a manager, and
 * then plays a click. LoadSettings reads VibrationsManager.Instance, which that class assigns in
 * Awake, so loading has to wait until Start. SendEmail opens a mailto link with a fixed subject
 * and the displayed version in the body.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    [SerializeField] private Image musicImage;
    [SerializeField] private Image soundImage;
    [SerializeField] private Image vibrationImage;
    [SerializeField] private Sprite btnOn;
    [SerializeField] private Sprite btnOff;
    [SerializeField] private AudioSource soundsAS;
    [SerializeField] private AudioSource musicAS;
    [SerializeField] private Text versionText;
    [SerializeField] private MyNotificationsManager notificationsManager;
    [SerializeField] private GameObject notificationCheckbox;
    [SerializeField] private string email;

    /// <summary>
    /// The stored values are inverted, so 0 means on and 1 means off. PlayerPrefs.GetInt returns 0
    /// for a missing key, so every option starts on for a new player.
    /// </summary>
    private bool musicOn;
    private bool soundOn;
    private bool vibrationOn;
    private bool notificationOn;

    private void Start()
    {
        LoadSettings();
    }

    void LoadSettings()
    {
        musicOn = (PlayerPrefs.GetInt("MusicOn") == 0);
        soundOn = (PlayerPrefs.GetInt("SoundOn") == 0);
        vibrationOn = (PlayerPrefs.GetInt("VibrationOn") == 0);
        notificationOn = (PlayerPrefs.GetInt("NotificationOn") == 0);
        musicImage.sprite = musicOn ? btnOn : btnOff;
        soundImage.sprite = soundOn ? btnOn : btnOff;
        vibrationImage.sprite = vibrationOn ? btnOn : btnOff;
        notificationCheckbox.SetActive(notificationOn);
        // Only the off state is applied here. A source whose option is on keeps whatever volume
        // the scene gave it.
        if (!musicOn)
            musicAS.volume = 0f;
        if (!soundOn)
            soundsAS.volume = 0f;
        if (!vibrationOn)
            VibrationsManager.Instance.DisableVibration();
        if (!notificationOn)
            notificationsManager.DisableNotifications();
    }

    public void OnClick_Music()
    {
        musicOn = !musicOn;

        if (musicOn)
            PlayerPrefs.SetInt("MusicOn", 0);
        else
            PlayerPrefs.SetInt("MusicOn", 1);

        musicImage.sprite = musicOn ? btnOn : btnOff;
        // Turning music back on restores a fixed volume of 0.6 rather than a stored level. Sounds
        // go back to full volume.
        musicAS.volume = musicOn ? 0.6f : 0f;
        SoundManager.Instance.PlaySound(Sounds.ButtonClick);
    }

    public void OnClick_Sound()
    {
        soundOn = !soundOn;

        if (soundOn)
            PlayerPrefs.SetInt("SoundOn", 0);
        else
            PlayerPrefs.SetInt("SoundOn", 1);

        soundImage.sprite = soundOn ? btnOn : btnOff;
        soundsAS.volume = soundOn ? 1f : 0f;

        SoundManager.Instance.PlaySound(Sounds.ButtonClick);
    }

    public void OnClick_Vibration()
    {
        vibrationOn = !vibrationOn;

        if (vibrationOn)
        {
            PlayerPrefs.SetInt("VibrationOn", 0);
            VibrationsManager.Instance.EnableVibration();
        }
        else
        {
            PlayerPrefs.SetInt("VibrationOn", 1);
            VibrationsManager.Instance.DisableVibration();
        }

        vibrationImage.sprite = vibrationOn ? btnOn : btnOff;

        SoundManager.Instance.PlaySound(Sounds.ButtonClick);
    }

    public void OnClick_Notification()
    {
        notificationOn = !notificationOn;

        notificationCheckbox.SetActive(notificationOn);

        // Turning notifications on only records the preference. The manager is called only when
        // they are switched off.
        if (notificationOn)
            PlayerPrefs.SetInt("NotificationOn", 0);
        else
        {
            PlayerPrefs.SetInt("NotificationOn", 1);
            notificationsManager.DisableNotifications();
        }

        SoundManager.Instance.PlaySound(Sounds.ButtonClick);
    }

    public void SendEmail()
    {
        string subject = MyEscapeURL("Feedback");
        string body = MyEscapeURL("Version: " + versionText.text);
        // The address goes into the link as it is. Only the subject and the body pass through
        // MyEscapeURL.
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        AnalyticsManager.In.SendEvent(AnalyticsEvent.SendEmail);
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
