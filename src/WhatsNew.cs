/*
 * Shows the What's New button on any launch where a version string had been stored before, then
 * stores the version that is currently displayed.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhatsNew : MonoBehaviour
{
    [SerializeField] private GameObject button;
    [SerializeField] private Text versionText;

    private void Start()
    {
        string version = PlayerPrefs.GetString("Version");
        // The stored value is overwritten before the check, but the check uses the old value read
        // just above. So the first launch hides the button.
        PlayerPrefs.SetString("Version", versionText.text);

        if (!string.IsNullOrEmpty(version))
            button.SetActive(true);          
        else
            button.SetActive(false);
    }
}
