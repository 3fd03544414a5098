// Stand-in for the Google Mobile Ads plug-in: only what GoogleMobileAdsDemoScript uses. No ad network is
// reached; a load answers on the next frame, and each answer, show, hide and destroy prints one line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api;

public class AdRequest
{
    readonly Dictionary<string, string> extras = new();

    internal string Npa => extras.GetValueOrDefault("npa");

    /// <summary>
    /// No ad network picks ads here, so keywords and the child-directed tag change nothing.
    /// </summary>
    public class Builder
    {
        readonly AdRequest request = new();

        public Builder AddKeyword(string keyword) => this;

        public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) => this;

        public Builder AddExtra(string key, string value)
        {
            request.extras[key] = value;
            return this;
        }

        public AdRequest Build() => request;
    }
}

public class AdSize
{
    public static readonly AdSize SmartBanner = new();
}

public enum AdPosition
{
    Bottom
}

public class AdFailedToLoadEventArgs : EventArgs
{
    public string Message { get; set; }
}

/// <summary>
/// What both kinds of ad share: the five events, LoadAd and Destroy.
/// </summary>
public abstract class Ad
{
    readonly string adUnitId;
    protected bool loaded;

    public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
    public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    protected Ad(string adUnitId) => this.adUnitId = adUnitId;

    /// <summary>
    /// Answers on the next frame, never inside this call: loaded, or failed for an empty ad unit id.
    /// </summary>
    public void LoadAd(AdRequest request) => Engine.Later(() =>
    {
        if (string.IsNullOrEmpty(adUnitId))
        {
            Print("failed to load");
            OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
        }
        else
        {
            loaded = true;
            Print("loaded, npa " + request.Npa);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
    });

    public void Destroy() => Print("destroyed");

    /// <summary>
    /// Opens the ad to a player who closes it at once.
    /// </summary>
    protected void OpenAndClose()
    {
        OnAdOpening?.Invoke(this, EventArgs.Empty);
        OnAdClosed?.Invoke(this, EventArgs.Empty);
    }

    protected void Print(string what) => Debug.Log(GetType().Name + " " + adUnitId + ": " + what);
}

public class BannerView : Ad
{
    public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId)
    {
    }

    public void Show() => Print("shown");

    public void Hide() => Print("hidden");
}

public class InterstitialAd : Ad
{
    public InterstitialAd(string adUnitId) : base(adUnitId)
    {
    }

    public bool IsLoaded() => loaded;

    public void Show()
    {
        loaded = false;
        Print("shown");
        OpenAndClose();
    }
}

public class NativeExpressAdView
{
}

public class RewardBasedVideoAd
{
}
