/*
 * Starts up the app and routes it into the game scene, handling ad consent along the way. Awake
 * sets a 60 fps target and keeps the screen awake. It also initializes or activates the Facebook
 * SDK and schedules a local notification. Start looks up the consent panel objects and reads the
 * stored choice from PlayerPrefs. A stored choice, or a system language not treated as EU, skips
 * the panel, starts ads and loads scene 1 after a delay. Otherwise the localized panel is shown,
 * and the yes/no handlers save the choice, start ads and load the scene asynchronously, showing
 * the load percentage on the yes label.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Init : MonoBehaviour
{
    private GameObject learnMore;
    private GameObject agreement;
    private GameObject yes, no;

    private AsyncOperation asyncScene;
    /// <summary>
    /// These strings are only used by NoticeInAnHour, which picks the notification title, message
    /// and ticker from them at random.
    /// </summary>
    private string[] emoticons = new string[] {"( ͡° ͜ʖ ͡°)" ,"( ͡°╭͜ʖ╮͡° )", "¯(ツ)_/¯", "ʕ•ᴥ•ʔ", "(づ｡◕‿‿◕｡)づ", "(｡◕‿◕｡)",
        "◉_◉", "｡◕‿‿◕｡", "(●̮̮̃●̃)", "٩(͡๏̯͡๏)۶", "٩(-̮̮̃•̃)۶", "٩(͡๏̯͡๏)۶"};
    
    /// <summary>
    /// Stored consent state: 0 means unset (the default when the key is missing), 1 means accepted
    /// and 2 means declined. The setter only writes the key, so callers call PlayerPrefs.Save to
    /// flush it.
    /// </summary>
    public static int valueGDPR
    {
        get => PlayerPrefs.GetInt("GDPR", 0);
        set => PlayerPrefs.SetInt("GDPR", value);
    }
    
    // Инициализируем FB и выставляем целевую частоту кадров
    private void Awake()
    {
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
        // On a later Awake with the SDK already initialized, only activation runs. Otherwise
        // InitCallback activates the app once initialization finishes, and OnHideUnity pauses time
        // while the SDK hides the game.
        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback, OnHideUnity);
        }
        else
            FB.ActivateApp();

        // A notification is scheduled on every Awake. The fixed id means repeated calls share one
        // notification.
        NoticeInAnHour();
    }

    private void Start()
    {
        // GameObject.Find only returns active objects, so these paths must match the canvas
        // hierarchy and the objects must still be active here. If they are not, the fields stay
        // null and the calls below throw.
        GameObject gdpr = GameObject.Find("Canvas/GDPR");
        learnMore = GameObject.Find("Canvas/learnMore");
        agreement = GameObject.Find("Canvas/GDPR/agreement");
        // yes and no hold the Text child objects of the buttons, not the buttons themselves.
        // gotoGame2 rewrites the yes text with load progress and hides the no text.
        yes = GameObject.Find("Canvas/GDPR/yes/Text");
        no = GameObject.Find("Canvas/GDPR/no/Text");
        
        // learnMore is hidden only after it has been found, because Find cannot locate it once it
        // is inactive.
        learnMore.SetActive(false);

        // A stored choice never shows the panel again. The saved flag is passed on as the consent
        // value for ads.
        if (valueGDPR == 1)
        {
            gdpr.SetActive(false);
            startGame(true, 1);
        }
        else if (valueGDPR == 2)
        {
            gdpr.SetActive(false);
            startGame(false, 1);
        }
        else if (!geoEU())
        {
            laungueGDPR();
            gdpr.SetActive(false);
            valueGDPR = 1;
            PlayerPrefs.Save();
            startGame(true, 1);
        }
        else
        {
            // The flow stops here until the player taps a button, which calls yesGDPR or noGDPR.
            laungueGDPR();
            gdpr.SetActive(true);
        }
    }

    /// <summary>
    /// value is passed to Appodeal.initialize as its consent flag. shema 1 selects the delayed
    /// blocking load and any other value selects the async load with progress. For example, Start
    /// uses (true, 1) and yesGDPR uses (true, 2).
    /// </summary>
    private void startGame(bool value, int shema)
    {
        string key = "YOUR_APPODEAL_APP_KEY";
        AppodealAds.Unity.Api.Appodeal.initialize(key, AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO | 
                                                    AppodealAds.Unity.Api.Appodeal.INTERSTITIAL | 
                                                    AppodealAds.Unity.Api.Appodeal.BANNER, value);

        switch (shema)
        {
            case 1:
                // The coroutines are started by name string, so renaming gotoGame or gotoGame2
                // stops them from starting without any compile error.
                StartCoroutine("gotoGame"); 
                break;
            default:
                StartCoroutine("gotoGame2"); 
                break;
        }
    }

    #region coroutins

    private IEnumerator gotoGame()
    {
        // Waits three seconds before loading build index 1 synchronously.
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene(1);
    }
    
    private IEnumerator gotoGame2()
    {
        // Yields one frame first, then hides the panel text and the no label before loading
        // starts.
        yield return null;
        learnMore.SetActive(false);
        agreement.SetActive(false);
        no.SetActive(false);
        
        AsyncOperation asyncScene = SceneManager.LoadSceneAsync(1);

        while (!asyncScene.isDone)
        {
            // progress is scaled to a rounded percentage, so a progress of 0.456 shows as "46%".
            // The text is refreshed once per frame until isDone.
            yes.GetComponent<Text>().text = Math.Round(asyncScene.progress * 100) + "%";
            yield return null;
        }
    }

    #endregion
    
    #region Facebook

    /// <summary>
    /// Appodeal is told to resume every time the app regains focus.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
            AppodealAds.Unity.Api.Appodeal.onResume();
    }
    
    private void InitCallback ()
    {
        if (FB.IsInitialized)
            FB.ActivateApp();
        else
            Debug.Log("Failed to Initialize the Facebook SDK");
    }
    
    /// <summary>
    /// Game time is frozen while the Facebook UI hides the game, and set back to normal speed when
    /// the game is shown again.
    /// </summary>
    private void OnHideUnity (bool isGameShown)
    {
        if (!isGameShown)
            Time.timeScale = 0;
        else
            Time.timeScale = 1;
    }

    #endregion
    
    #region Notice Myself

    private void NoticeInAnHour()
    {
        // A notification is scheduled only when the current hour is from 10 to 21 inclusive. At
        // 09:30 Hour is 9 and nothing is sent; at 21:59 Hour is 21 and one is scheduled.
        if (DateTime.Now.Hour < 22)
        {
            if (DateTime.Now.Hour > 9)
            {
                // Time this notification will be delivered.
                TimeSpan deliverTime = TimeSpan.FromMilliseconds(DateTime.Now.Millisecond) + TimeSpan.FromHours(1);
 
                // A fixed Id of 2 means repeated calls share one notification id. Title, message
                // and ticker are each picked at random from emoticons.
                NotificationParams param = new NotificationParams
                {
                    Id = 2,
                    Delay = deliverTime,
                    Title = emoticons[UnityEngine.Random.Range(0,11)],
                    Message = emoticons[UnityEngine.Random.Range(0,11)],
                    Ticker = emoticons[UnityEngine.Random.Range(0,11)],
                    Sound = true,
                    Vibrate = true,
                    Vibration = new[] { 500, 500 },
                    Light = true,
                    LightOnMs = 1000,
                    LightOffMs = 1000,
                    LightColor = Color.red,
                    SmallIcon = NotificationIcon.Event,
                    SmallIconColor = Color.red,
                    LargeIcon = "app_icon",
                    ExecuteMode = NotificationExecuteMode.Inexact,
                    Repeat = false,
                    RepeatInterval = TimeSpan.FromDays(1),
                };
                //Send notification with params.
                NotificationManager.SendCustom(param);
            }
        }
}
    #endregion

    #region GDPR

    /// <summary>
    /// EU membership is guessed from the system language alone, with some languages also checked
    /// against the local UTC offset. Because &amp;&amp; binds tighter than ||, Portuguese counts
    /// only with an offset of +1 or 0, and English only with +1. The offset is compared as TimeSpan
    /// text: "01:00:00" means +1 hour, and negative offsets carry a leading minus, so they never
    /// match.
    /// </summary>
    private bool geoEU()
    {
        if (Application.systemLanguage == SystemLanguage.Basque
            || Application.systemLanguage == SystemLanguage.Bulgarian
            || Application.systemLanguage == SystemLanguage.Catalan
            || Application.systemLanguage == SystemLanguage.Czech
            || Application.systemLanguage == SystemLanguage.Danish
            || Application.systemLanguage == SystemLanguage.Dutch
            || Application.systemLanguage == SystemLanguage.Estonian
            || Application.systemLanguage == SystemLanguage.Faroese
            || Application.systemLanguage == SystemLanguage.Finnish
            || Application.systemLanguage == SystemLanguage.French
            || Application.systemLanguage == SystemLanguage.German
            || Application.systemLanguage == SystemLanguage.Greek
            || Application.systemLanguage == SystemLanguage.Italian
            || Application.systemLanguage == SystemLanguage.Latvian
            || Application.systemLanguage == SystemLanguage.Lithuanian
            || Application.systemLanguage == SystemLanguage.Romanian
            || Application.systemLanguage == SystemLanguage.SerboCroatian
            || Application.systemLanguage == SystemLanguage.Slovak
            || Application.systemLanguage == SystemLanguage.Slovenian
            || Application.systemLanguage == SystemLanguage.Swedish
            || Application.systemLanguage == SystemLanguage.Hungarian
            || Application.systemLanguage == SystemLanguage.Polish
            || Application.systemLanguage == SystemLanguage.Portuguese 
                && DateTimeOffset.Now.Offset.ToString() == "01:00:00" 
            || Application.systemLanguage == SystemLanguage.Portuguese 
                && DateTimeOffset.Now.Offset.ToString() == "00:00:00" 
            || Application.systemLanguage == SystemLanguage.English 
                && DateTimeOffset.Now.Offset.ToString() == "01:00:00" 
            || Application.systemLanguage == SystemLanguage.German 
                && DateTimeOffset.Now.Offset.ToString() == "02:00:00" )
                 
            return true;
        // Every language not listed above, and Portuguese or English with another offset, counts
        // as non-EU.
        return false;
    }

    /// <summary>
    /// Button handlers: save the choice, then start ads and the async load. Once a choice is
    /// stored, further taps while the scene loads are ignored.
    /// </summary>
    public void yesGDPR()
    {
        if (valueGDPR == 1 || valueGDPR == 2) return;
        valueGDPR = 1;
        PlayerPrefs.Save();
        // shema 2 selects the async path, which hides the consent text and reuses the yes label
        // for load progress.
        startGame(true, 2);
    }

    public void noGDPR()
    {
        if (valueGDPR == 1 || valueGDPR == 2) return;
        valueGDPR = 2;
        PlayerPrefs.Save();
        // Passing false gives Appodeal a declined consent flag.
        startGame(false, 2);
    }

    /// <summary>
    /// Nothing in this code hides the learnMore panel again except the async load path.
    /// </summary>
    public void learnMoreGDPR()
    {
        learnMore.SetActive(true);
    }

    /// <summary>
    /// Replaces the consent text and the button labels according to the system language. Languages
    /// without a branch, such as English, Dutch, Portuguese, Basque, Catalan and Faroese, keep the
    /// text already in the scene. agreement, yes and no must already be assigned, so this only runs
    /// from Start after the lookups.
    /// </summary>
    private void laungueGDPR()
    {
        if (Application.systemLanguage == SystemLanguage.Bulgarian)
        {
            agreement.GetComponent<Text>().text = "С приемането си потвърждавате, че имате навършени 16 години и бихте искали да получавате персонализации. Научете повече.";
            yes.GetComponent<Text>().text = "АЗ СЪМ СЪГЛАСЕН ДА";
            no.GetComponent<Text>().text = "Не благодаря";
        }
        else if (Application.systemLanguage == SystemLanguage.Czech)
        {
            agreement.GetComponent<Text>().text = "Udělením svého souhlasu potvrzujete, že jste starší 16 let a že si přejte reklamu uzpůsobenou osobním potřebám. Získejte více informací.";
            yes.GetComponent<Text>().text = "ANO, SOUHLASÍM S TÍM";
            no.GetComponent<Text>().text = "Ne, děkuji";
        }
        else if (Application.systemLanguage == SystemLanguage.Danish)
        {
            agreement.GetComponent<Text>().text = "Ved at acceptere bekræfter du, at du er over 16 år, og at du ønsker en personlig oplevelse med reklamer. Lær mere.";
            yes.GetComponent<Text>().text = "JA JEG ER ENIG";
            no.GetComponent<Text>().text = "Nej tak";
        }
        else if (Application.systemLanguage == SystemLanguage.Estonian)
        {
            agreement.GetComponent<Text>().text = "Nõustudes kinnitate, et olete üle 16 aasta vana ning soovite personaliseeritud reklaamikogemust. Rohkem infot.";
            yes.GetComponent<Text>().text = "JAH, MA NÕUSTUN";
            no.GetComponent<Text>().text = "Ei aitäh";
        }
        else if (Application.systemLanguage == SystemLanguage.Finnish)
        {
            agreement.GetComponent<Text>().text = "Hyväksymällä vahvistat olevasi yli 16-vuotias ja haluavasi yksilöllisen mainoskokemuksen. Lue lisää.";
            yes.GetComponent<Text>().text = "KYLLÄ OLEN SAMAA MIELTÄ";
            no.GetComponent<Text>().text = "Ei kiitos";
        }
        else if (Application.systemLanguage == SystemLanguage.French)
        {
            agreement.GetComponent<Text>().text = "En acceptant, vous confirmez que vous avez plus de 16 ans et que vous souhaitez obtenir une expérience publicitaire personnalisée. En savoir plus.";
            yes.GetComponent<Text>().text = "OUI JE SUIS D'ACCORD";
            no.GetComponent<Text>().text = "Non, merci";
        }
        else if (Application.systemLanguage == SystemLanguage.German)
        {
            agreement.GetComponent<Text>().text = "Indem Sie zustimmen, bestätigen Sie, dass Sie mindestens 16 Jahre alt sind und personalisierte Werbeanzeigen sehen möchten. Weitere Infos.";
            yes.GetComponent<Text>().text = "JA, ICH STIMME ZU";
            no.GetComponent<Text>().text = "Nein danke";
        }
        else if (Application.systemLanguage == SystemLanguage.Greek)
        {
            agreement.GetComponent<Text>().text = "Συμφωνώντας, επιβεβαιώνετε ότι είστε άνω των 16 ετών και επιθυμείτε μια εξατομικευμένη εμπειρία διαφήμισης. Μάθετε περισσότερα.";
            yes.GetComponent<Text>().text = "ΝΑΙ ΕΓΩ ΣΥΜΦΩΝΩ";
            no.GetComponent<Text>().text = "Οχι ευχαριστώ";
        }
        else if (Application.systemLanguage == SystemLanguage.Italian)
        {
            agreement.GetComponent<Text>().text = "Nell'accettare, confermate di avere più di 16 anni e che desiderate un'esperienza pubblicitaria personalizzata. Maggiori informazioni.";
            yes.GetComponent<Text>().text = "SI, SONO D'ACCORDO";
            no.GetComponent<Text>().text = "No grazie";
        }
        else if (Application.systemLanguage == SystemLanguage.Latvian)
        {
            agreement.GetComponent<Text>().text = "Piekrītot, jūs apstiprināt to, ka esat vecāki par 16 gadiem un vēlaties personalizēt reklāmas. Uzzināt vairāk.";
            yes.GetComponent<Text>().text = "JĀ, ES PIEKRĪTU";
            no.GetComponent<Text>().text = "Nē paldies";
        }
        else if (Application.systemLanguage == SystemLanguage.Lithuanian)
        {
            agreement.GetComponent<Text>().text = "Sutikdami jūs patvirtinate, kad jums yra daugiau negu 16 metų ir kad norite reklamavimo patirtį pritaikyti sau. Sužinokite daugiau.";
            yes.GetComponent<Text>().text = "TAIP, AŠ SUTINKU";
            no.GetComponent<Text>().text = "Ne ačiū";
        }
        else if (Application.systemLanguage == SystemLanguage.Romanian)
        {
            agreement.GetComponent<Text>().text = "Fiind de acord, confirmați că aveți peste 16 ani și că doriți o experiență privind reclamele personalizată. Aflați mai multe.";
            yes.GetComponent<Text>().text = "DA, SUNT DE ACORD";
            no.GetComponent<Text>().text = "Nu, mulțumesc";
        }
        else if (Application.systemLanguage == SystemLanguage.SerboCroatian)
        {
            agreement.GetComponent<Text>().text = "Pristankom potvrđujete da ste stariji od 16 godina i da želite personalizovano reklamno iskustvo. Saznajte više.";
            yes.GetComponent<Text>().text = "DA, SLAŽEM SE";
            no.GetComponent<Text>().text = "Ne hvala";
        }
        else if (Application.systemLanguage == SystemLanguage.Slovak)
        {
            agreement.GetComponent<Text>().text = "Svojím súhlasom potvrdzujete, že ste starší ako 16 rokov a chceli by ste funkciu personalizovaných reklám. Zistiť viac.";
            yes.GetComponent<Text>().text = "ÁNO, súhlasím";
            no.GetComponent<Text>().text = "Nie ďakujem";
        }
        else if (Application.systemLanguage == SystemLanguage.Slovenian)
        {
            agreement.GetComponent<Text>().text = "S tem, ko se strinjate, potrjujete, da ste starejši od 16 let in želite prilagojeno izkušnjo z oglasi. Preberite več.";
            yes.GetComponent<Text>().text = "DA, SOGLAŠAMO";
            no.GetComponent<Text>().text = "Ne, hvala";
        }
        else if (Application.systemLanguage == SystemLanguage.Swedish)
        {
            agreement.GetComponent<Text>().text = "Genom att godkänna bekräftar du att du är över 16 år gammal och att du vill ha en anpassad annonsupplevelse. Läs mer.";
            yes.GetComponent<Text>().text = "Ja, jag godkänner";
            no.GetComponent<Text>().text = "Nej tack";
        }
        else if (Application.systemLanguage == SystemLanguage.Hungarian)
        {
            agreement.GetComponent<Text>().text = "Egyetértésével igazolja, hogy 16 évesnél idősebb, és személyre szabott hirdetéseket szeretne kapni. Tudjon meg többet.";
            yes.GetComponent<Text>().text = "IGEN, MEGÁLLAPODT";
            no.GetComponent<Text>().text = "Nem, köszönöm";
        }
        else if (Application.systemLanguage == SystemLanguage.Polish)
        {
            agreement.GetComponent<Text>().text = "Wyrażając zgodę, użytkownik potwierdza, że ma ukończone 16 lat i chcę spersonalizowanego doświadczenia w zakresie reklam. Dowiedz się więcej.";
            yes.GetComponent<Text>().text = "TAK, ZGADZAM SIĘ";
            no.GetComponent<Text>().text = "Nie, dziękuję";
        }
    }

    #endregion
}
