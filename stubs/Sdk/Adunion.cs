// Stand-in for the Adunion ad SDK (Adunion4Unity, AdVedioCallBack): keeps what was asked and plays a video as watched.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Adunion4Unity
{
    static Adunion4Unity instance;
    public static Adunion4Unity Instance { get { if (instance == null) instance = new Adunion4Unity(); return instance; } }

    public bool VideoLoaded = true;              // a test may set false: no video loaded
    public List<string> ShownPlacements = new List<string>();
    public bool VideoShowing;                    // a shown video is playing until its callback is set
    public int BannerClosed;
    public int WindowClosed;

    public bool IsVideoReadyPlay() { return VideoLoaded; }

    public void ShowVideoAd(string placement)
    {
        if (!VideoLoaded)
        {
            Debug.Log("Adunion: no video loaded for placement " + placement + ", nothing shown");
            return;
        }
        ShownPlacements.Add(placement);
        VideoShowing = true;
        Debug.Log("Adunion: showing rewarded video, placement " + placement);
    }

    public void CloseBanner() { BannerClosed++; Debug.Log("Adunion: banner closed"); }

    public void CloseWindow() { WindowClosed++; Debug.Log("Adunion: window closed"); }
}

public class AdVedioCallBack
{
    static AdVedioCallBack instance;
    public static AdVedioCallBack Instance { get { if (instance == null) instance = new AdVedioCallBack(); return instance; } }

    public string DelayFull;                     // last showDelayFull seconds

    public void showDelayFull(string seconds) { DelayFull = seconds; Debug.Log("Adunion: full-screen ad delay " + seconds + " s"); }

    /// <summary>If a video is showing it ends watched now and cb runs; otherwise nothing.</summary>
    public void SetCallback(Action cb)
    {
        Adunion4Unity ads = Adunion4Unity.Instance;
        if (!ads.VideoShowing) return;
        ads.VideoShowing = false;
        Debug.Log("Adunion: video watched to the end");
        if (cb != null) cb();
    }
}
