using System;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;

/// <summary>
/// The About screen's shared licence state: what the intro's checks found, the pay-per-play coins
/// and the addresses of the licence pages.
/// </summary>
[Serializable]
public class GUIAbout : MonoBehaviour
{
    [NonSerialized] public static bool macappstore;
    [NonSerialized] public static bool unlocked;
    [NonSerialized] public static bool coincharged;
    [NonSerialized] public static int koins;
    [NonSerialized] public static string expiration = string.Empty;

    // Subscription check, pay-per-play check, pay-per-play charge and full licence check.
    [NonSerialized] public static string thesaddress = "http://www.gamestudio.example/RastyPelican/licence/subscription.php";
    [NonSerialized] public static string thepaddress = "http://www.gamestudio.example/RastyPelican/licence/payperplay.php";
    [NonSerialized] public static string theppaddress = "http://www.gamestudio.example/RastyPelican/licence/charge.php";
    [NonSerialized] public static string themaddress = "http://www.gamestudio.example/RastyPelican/licence/licence.php";

    /// <summary>
    /// The key code for an e-mail and a kind of licence ("Subscription", "PayPerPlay" or "Rasty").
    /// </summary>
    public static string generatePassword(string email, string kind)
    {
        return Md5.Md5Sum(email.Trim().ToLowerInvariant() + ":" + kind);
    }

    /// <summary>
    /// This computer's network card address, as the licence server records it.
    /// </summary>
    public static string getMacAddress()
    {
        NetworkInterface card = NetworkInterface.GetAllNetworkInterfaces()
            .FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length > 0);
        return card == null ? string.Empty : string.Join(":", card.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
    }
}
