// Stand-in for the Neocortex ad SDK: no ads exist here, so every placement answers no-fill to the ad event receiver.
using UnityEngine;

namespace NeocortexData
{
    public class Neocortex
    {
        public enum AdPlacement { SUCCESS_SCREEN }

        static Neocortex instance;

        Neocortex()
        {
            Send("onAdSessionStarted", "");
        }

        public static Neocortex getInstance()
        {
            if (instance == null)
                instance = new Neocortex();
            return instance;
        }

        public static void onMainMenuG(AdPlacement placement) { Send("onFullScreenAdNoFill", placement.ToString()); }
        public static void onPauseMenuG(AdPlacement placement) { Send("onFullScreenAdNoFill", placement.ToString()); }
        public static void onGameoverG(AdPlacement placement) { Send("onFullScreenAdNoFill", placement.ToString()); }
        public static void onPlayingG(AdPlacement placement) { Send("onFullScreenAdNoFill", placement.ToString()); }
        public static void showMoreAppsG() { Send("onMoreAdNoFill", "MoreApps"); }

        static void Send(string adEvent, string channel)
        {
            GameObject receiver = GameObject.Find("NCAdsEventHandler");
            if (receiver)
                receiver.SendMessage(adEvent, channel);
        }
    }
}
