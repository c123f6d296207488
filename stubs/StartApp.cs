// Stand-in for the StartApp ad plug-in: it shows no advert, so back is never taken by one.
using System;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void loadAd() => Console.WriteLine("StartAppWrapper.loadAd: advert requested");

        /// <summary>False: there is no advert to show, so the game decides what back does.</summary>
        public static bool onBackPressed(string gameObjectName) => false;
    }
}
