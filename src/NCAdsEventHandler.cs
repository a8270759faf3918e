/*
 * Receives ad lifecycle events as string-argument methods and writes each one to the Unity
 * console; there is no other handling or state. Each event method builds its message as
 * "AdsEvent", an ad kind (Banner, Full, More or Video), an event word, " : " and the channel
 * string it was given. Awake runs once when the component starts, fixes the object's name and
 * keeps it alive across scene changes, so these methods stay reachable on the same object for the
 * whole session.
 */
using System.Timers;

using UnityEngine;

using NeocortexData;

public class NCAdsEventHandler : MonoBehaviour {
  /// <summary>
  /// Renames the GameObject to the class name, "NCAdsEventHandler", whatever it was created as, so
  /// any lookup by object name must use that exact string.
  /// </summary>
  void Awake() {
    gameObject.name = GetType().ToString();
    // Passing the component makes Unity keep its whole GameObject across scene loads; Unity only
    // honours this for root objects.
    DontDestroyOnLoad(this);
  }

  /// <summary>
  /// Passes the text to the console unchanged, with no "AdsEvent" prefix.
  /// </summary>
  public void sendLog(string str){
    Debug.Log(str); 
  }

  /// <summary>
  /// Session events carry no ad kind in their message, only "Session Started" or "Session Failed".
  /// A null channel concatenates as an empty string, so the line ends with " : ".
  /// </summary>
  public void onAdSessionStarted(string ofChannel){
    Debug.Log("AdsEvent Session Started : " + ofChannel);
  }

  public void onAdSessionFailed(string ofChannel){
    Debug.Log("AdsEvent Session Failed : " + ofChannel);
  }

  public void onBannerAdLoaded(string ofChannel){
    Debug.Log("AdsEvent Banner Loaded : " + ofChannel);
  }

  public void onBannerAdFailed(string ofChannel){
    Debug.Log("AdsEvent Banner Failed : " + ofChannel);
  }

  public void onBannerAdNoFill(string ofChannel){
    Debug.Log("AdsEvent Banner NoFill : " + ofChannel);
  }

  /// <summary>
  /// The method name says BannerScreen, but the logged text is "Banner Shown", so searching the log
  /// for the method name will not find it.
  /// </summary>
  public void onBannerScreenAdShown(string ofChannel){
    Debug.Log("AdsEvent Banner Shown : " + ofChannel);
  }

  public void onBannerAdClicked(string ofChannel){
    Debug.Log("AdsEvent Banner Clicked : " + ofChannel);
  }

  public void onBannerAdExpanded(string ofChannel){
    Debug.Log("AdsEvent Banner Expanded : " + ofChannel);
  }

  public void onBannerAdCollapsed(string ofChannel){
    Debug.Log("AdsEvent Banner Collapsed : " + ofChannel);
  }

  public void onBannerAdDismissed(string ofChannel){
    Debug.Log("AdsEvent Banner Dismissed : " + ofChannel);
  }

  /// <summary>
  /// The Full handlers log the short word "Full", not "FullScreen", and add Closed and Cached
  /// events that the banner group lacks.
  /// </summary>
  public void onFullScreenAdLoaded(string ofChannel){
    Debug.Log("AdsEvent Full Loaded : " + ofChannel);
  }

  public void onFullScreenAdFailed(string ofChannel){
    Debug.Log("AdsEvent Full Failed : " + ofChannel);
  }

  public void onFullScreenAdNoFill(string ofChannel){
    Debug.Log("AdsEvent Full NoFill : " + ofChannel);
  }

  public void onFullScreenAdShown(string ofChannel){
    Debug.Log("AdsEvent Full Shown : " + ofChannel);
  }

  public void onFullScreenAdClicked(string ofChannel){
    Debug.Log("AdsEvent Full Clicked : " + ofChannel);
  }

  public void onFullScreenAdDismissed(string ofChannel){
    Debug.Log("AdsEvent Full Dismissed : " + ofChannel);
  }
  
  public void onFullScreenAdClosed(string ofChannel){
    Debug.Log("AdsEvent Full Closed : " + ofChannel);
  }

  public void onFullScreenAdCached(string ofChannel){
    Debug.Log("AdsEvent Full Cached : " + ofChannel);
  }
  
  /// <summary>
  /// The More group has the same eight events as the Full group, in the same order.
  /// </summary>
  public void onMoreAdLoaded(string ofChannel){
    Debug.Log("AdsEvent More Loaded : " + ofChannel);
  }

  public void onMoreAdFailed(string ofChannel){
    Debug.Log("AdsEvent More Failed : " + ofChannel);
  }

  public void onMoreAdNoFill(string ofChannel){
    Debug.Log("AdsEvent More NoFill : " + ofChannel);
  }

  public void onMoreAdShown(string ofChannel){
    Debug.Log("AdsEvent More Shown : " + ofChannel);
  }

  public void onMoreAdClicked(string ofChannel){
    Debug.Log("AdsEvent More Clicked : " + ofChannel);
  }

  public void onMoreAdDismissed(string ofChannel){
    Debug.Log("AdsEvent More Dismissed : " + ofChannel);
  }
  
  public void onMoreAdClosed(string ofChannel){
    Debug.Log("AdsEvent More Closed : " + ofChannel);
  }

  public void onMoreAdCached(string ofChannel){
    Debug.Log("AdsEvent More Cached : " + ofChannel);
  }
  
  /// <summary>
  /// Video events use their own words (View, CacheAvailable, Unavailable, Start, End) instead of
  /// the Loaded/Shown/Clicked set of the other kinds.
  /// </summary>
  public void onVideoAdView(string ofChannel){
    Debug.Log("AdsEvent Video View : " + ofChannel);
  }
  
  public void onVideoAdCacheAvailable(string ofChannel){
    Debug.Log("AdsEvent Video CacheAvailable : " + ofChannel);
  }

  public void onVideoAdUnavailable(string ofChannel){
    Debug.Log("AdsEvent Video Unavailable : " + ofChannel);
  }
  
  public void onVideoAdStart(string ofChannel){
    Debug.Log("AdsEvent Video Start : " + ofChannel);
  }
  
  public void onVideoAdEnd(string ofChannel){
    Debug.Log("AdsEvent Video End : " + ofChannel);
  }

}
