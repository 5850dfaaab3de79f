// Stand-in for the Heyzap ads SDK: no ad is ever available, fetches find nothing, shows display nothing and give no reward.
namespace Heyzap
{
    public class HeyzapAds
    {
        public delegate void NetworkCallbackListener(string network, string callback);
    }

    public class HZShowOptions
    {
    }

    public class HZIncentivizedShowOptions : HZShowOptions
    {
        public string IncentivizedInfo;
    }

    public class HZInterstitialAd
    {
        public static void Fetch()
        {
        }

        public static void ShowWithOptions(HZShowOptions showOptions)
        {
        }
    }

    public class HZVideoAd
    {
        public static void Fetch()
        {
        }

        public static void ShowWithOptions(HZShowOptions showOptions)
        {
        }
    }

    public class HZIncentivizedAd
    {
        public static void Fetch()
        {
        }

        public static void ShowWithOptions(HZIncentivizedShowOptions showOptions)
        {
        }
    }
}
