/*
 * Captures the screen to a PNG in persistent storage and, one second later, opens a panel that
 * shows the image and offers coins worth fifty seconds of offline earnings. Sharing sends the file
 * and a message through NativeShare, hides the panel and passes the reward amount to the
 * ShareReward component on the same GameObject, which grants it later. The capture, preview and
 * share steps all use the same screenshot file path.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Share : MonoBehaviour
{
    public string MessageToShare;
    [SerializeField] private GameObject sharePanel;
    [SerializeField] private Text descriptionText;
    [SerializeField] private Image screenshotImg;
    [SerializeField] private string linkToPlayMarket;
    [SerializeField] private string linkToAppStore;

    private double shareReward;

    public void OpenSharePanelWithDelay()
    {
        StartCoroutine(TakeScreenshotAndShare());
    }

    private IEnumerator TakeScreenshotAndShare()
    {
        // Waiting for the end of the frame lets ReadPixels capture the fully rendered frame
        // instead of a partly drawn one.
        yield return new WaitForEndOfFrame();

        Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenshot.Apply();
        string filePath = Path.Combine(Application.persistentDataPath, "screenshot.png");
        File.WriteAllBytes(filePath, screenshot.EncodeToPNG());
        // The PNG bytes are already on disk, so the temporary texture is destroyed to free its
        // memory.
        Destroy(screenshot);
        // OpenSharePanel is called by its name as a string, so renaming the method breaks this
        // call without any compile error.
        Invoke("OpenSharePanel", 1f);
    }

    private void OpenSharePanel()
    {
        sharePanel.SetActive(true);
        // For example, earnings of 2.5 coins per second give a reward of 125.
        shareReward = GameManager.GM.offlineEarningsOneSecond * 50;
        descriptionText.text = "SHARE SCREENSHOT WITH FRIENDS AND GET  <color=#ffa500ff>" + NumberSystem.Output(shareReward) + " COINS</color> FOR FREE";

        screenshotImg.sprite = LoadSprite(Application.persistentDataPath + "/screenshot.png");
    }

    private Sprite LoadSprite(string path)
    {
        if (string.IsNullOrEmpty(path)) return null;
        
        if (File.Exists(path))
        {
            byte[] fileData = File.ReadAllBytes(path);
            // LoadImage replaces the 1x1 size with the PNG's own dimensions, so the sprite rect
            // below covers the whole image.
            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(fileData);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        return null;
    }

    public void OnClick_Share()
    {
        // The store link is appended directly after the message, with no separator.
        string message = MessageToShare + linkToPlayMarket; // Android

        new NativeShare()
            .AddFile(Application.persistentDataPath + "/screenshot.png")
            .SetSubject(string.Empty).SetText(message)
            .Share();

        sharePanel.SetActive(false);
        // This needs a ShareReward component on this same GameObject. It receives the amount that
        // was computed when the panel opened.
        GetComponent<ShareReward>().ShowRewardPanelWithDelay(shareReward);
    }

    public void OnClick_Close()
    {
        sharePanel.SetActive(false);
    }
}
