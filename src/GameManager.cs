using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One per game scene. Hands the scene's player, buttons and info text to the statics that the other scripts use,
/// and paints the world in one of the stored world colours.
/// </summary>
public class GameManager : MonoBehaviour
{
    [Tooltip("The player of this scene")]
    public Player player;
    [Tooltip("The no ads button on the game screen")]
    public GameObject noAdsButton;
    [Tooltip("The no ads button in the settings")]
    public GameObject noAdsButton2;
    [Tooltip("The text that shows info messages")]
    public Text infoText;

    public static Player Player;
    public static GameObject NoAdsButton;
    public static GameObject NoAdsButton2;
    private static Text info;

    public static Color blue = new Color(0.2f, 0.4f, 0.9f);
    public static Color black = new Color(0.1f, 0.1f, 0.1f);
    public static Color cyan = new Color(0.3f, 0.8f, 0.9f);
    public static Color magenta = new Color(0.8f, 0.3f, 0.7f);
    public static Color red = new Color(0.9f, 0.3f, 0.3f);
    public static Color yellow = new Color(0.95f, 0.8f, 0.3f);
    public static Color green = new Color(0.3f, 0.8f, 0.4f);

    /// <summary>
    /// The default world colours: all eight of the colour screen.
    /// </summary>
    public static Color[] worldColors = { blue, black, cyan, magenta, red, yellow, green, Color.gray };

    public static void ShowInfo(string message)
    {
        info.text = message;
    }

    void Awake()
    {
        Player = player;
        NoAdsButton = noAdsButton;
        NoAdsButton2 = noAdsButton2;
        info = infoText;
    }

    void Start()
    {
        if (IAPManager.noads == 1)
        {
            NoAdsButton.SetActive(false);
            NoAdsButton2.SetActive(false);
        }
        else
        {
            Appodeal.show(Appodeal.BANNER);
        }

        // The colour screen removes the colours that are turned off from the stored array.
        Color[] colors = PlayerPrefsX.GetColorArray("worldColors", worldColors);
        Camera.main.backgroundColor = colors[Random.Range(0, colors.Length)];
    }
}
