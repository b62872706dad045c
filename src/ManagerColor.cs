/*
 * Keeps a saved set of world colors in step with eight UI toggles. Each color has an int flag in
 * PlayerPrefs (1 on, 0 off, default 1), and Start copies those flags onto the toggles. Each click
 * handler loads the "worldColors" array through PlayerPrefsX, falling back to
 * GameManager.worldColors. It then adds or removes its own color, writes the array back and
 * updates its flag. After every change the toggles are checked so the last color left on cannot be
 * switched off, and turning any color on unlocks them again.
 */
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;



public class ManagerColor : MonoBehaviour
{
    /// <summary>
    /// These toggles are assigned from outside this code. Start, the click handlers and both lock
    /// helpers use all eight, so each must be set before Start runs.
    /// </summary>
    public Toggle blueToggle;
    public Toggle blackToggle;
    public Toggle caynToggle;
    public Toggle magentaToggle;
    public Toggle redToggle;
    public Toggle yellowToggle;
    public Toggle greenToggle;
    public Toggle grayToggle;

    /// <summary>
    /// Saved flag for blue. The default of 1 means a fresh install treats every color as on, and
    /// the seven properties below follow the same pattern with their own keys.
    /// </summary>
    public static int blueisON
    {
        get { return PlayerPrefs.GetInt("blueisON", 1); }
        set { PlayerPrefs.SetInt("blueisON", value); }
    }
    public static int blackisON
    {
        get { return PlayerPrefs.GetInt("blackisON", 1); }
        set { PlayerPrefs.SetInt("blackisON", value); }
    }
    public static int caynisON
    {
        get { return PlayerPrefs.GetInt("caynisON", 1); }
        set { PlayerPrefs.SetInt("caynisON", value); }
    }
    public static int magentaisON
    {
        get { return PlayerPrefs.GetInt("magentaisON", 1); }
        set { PlayerPrefs.SetInt("magentaisON", value); }
    }
    public static int redisON
    {
        get { return PlayerPrefs.GetInt("redisON", 1); }
        set { PlayerPrefs.SetInt("redisON", value); }
    }
    public static int yellowisON
    {
        get { return PlayerPrefs.GetInt("yellowisON", 1); }
        set { PlayerPrefs.SetInt("yellowisON", value); }
    }
    public static int greenisON
    {
        get { return PlayerPrefs.GetInt("greenisON", 1); }
        set { PlayerPrefs.SetInt("greenisON", value); }
    }
    public static int grayisON
    {
        get { return PlayerPrefs.GetInt("grayisON", 1); }
        set { PlayerPrefs.SetInt("grayisON", value); }
    }


    /// <summary>
    /// Maps each stored flag onto its toggle, so any value other than 1 shows as off.
    /// </summary>
    void Start() {

        if (blueisON == 1) { blueToggle.isOn = true; } else { blueToggle.isOn = false; }
        if (blackisON == 1) { blackToggle.isOn = true; } else { blackToggle.isOn = false; }
        if (caynisON == 1) { caynToggle.isOn = true; } else { caynToggle.isOn = false; }
        if (magentaisON == 1) { magentaToggle.isOn = true; } else { magentaToggle.isOn = false; }
        if (redisON == 1) { redToggle.isOn = true; } else { redToggle.isOn = false; }
        if (yellowisON == 1) { yellowToggle.isOn = true; } else { yellowToggle.isOn = false; }
        if (greenisON == 1) { greenToggle.isOn = true; } else { greenToggle.isOn = false; }
        if (grayisON == 1) { grayToggle.isOn = true; } else { grayToggle.isOn = false; }
    }






    /// <summary>
    /// Handler for the blue toggle, receiving its new state. The handlers below repeat this flow
    /// with their own color and flag.
    /// </summary>
    public void blueToggleClick(bool arg) {
        // The stored array is read again on each click. The GameManager.worldColors default is
        // used only while no array has been saved under this key.
        Color[] array = PlayerPrefsX.GetColorArray("worldColors", GameManager.worldColors);
        List<Color> list = new List<Color>(array);
        if (arg) {
            blueisON = 1;
            // The color is appended without checking for an existing entry, so if blue is already
            // in the array it ends up there twice.
            list.Add(GameManager.blue);
            PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
            // Unlocks any toggle locked by disable_last_toggle, since at least two colors are now
            // on.
            check_enabled();

        }
        else {
            blueisON = 0;
            // The loop indexes into array but removes from list. The two line up because list is
            // an unmodified copy and the loop stops after the first match. For example, with [red,
            // blue, blue] only index 1 is removed, leaving [red, blue].
            for (int i = 0; i < array.Length; i++) {
                if (array[i] == GameManager.blue) {
                    list.RemoveAt(i);
                    // The array is written back only when a match is found. If blue is absent, the
                    // stored array is left as it was, though the flag is still set to 0.
                    PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
                    break;
                }
            }
        }
        // Runs on both branches so the lock reflects the toggle states after every change.
        disable_last_toggle();
    }

    public void blackToggleClick(bool arg) {
        Color[] array = PlayerPrefsX.GetColorArray("worldColors", GameManager.worldColors);
        List<Color> list = new List<Color>(array);
        if (arg) {
            blackisON = 1;
            list.Add(GameManager.black);
            PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
            check_enabled();

        }
        else {
            blackisON = 0;
            for (int i = 0; i < array.Length; i++) {
                if (array[i] == GameManager.black) {
                    list.RemoveAt(i);
                    PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
                    break;
                }
            }
        }
        disable_last_toggle();
    }

    public void caynToggleClick(bool arg) {
        Color[] array = PlayerPrefsX.GetColorArray("worldColors", GameManager.worldColors);
        List<Color> list = new List<Color>(array);
        if (arg) {
            caynisON = 1;
            list.Add(GameManager.cyan);
            PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
            check_enabled();

        }
        else {
            caynisON = 0;
            for (int i = 0; i < array.Length; i++) {
                if (array[i] == GameManager.cyan) {
                    list.RemoveAt(i);
                    PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
                    break;
                }
            }
        }
        disable_last_toggle();
    }

    public void magentaToggleClick(bool arg) {
        Color[] array = PlayerPrefsX.GetColorArray("worldColors", GameManager.worldColors);
        List<Color> list = new List<Color>(array);
        if (arg) {
            magentaisON = 1;
            list.Add(GameManager.magenta);
            PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
            check_enabled();

        }
        else {
            magentaisON = 0;
            for (int i = 0; i < array.Length; i++) {
                if (array[i] == GameManager.magenta) {
                    list.RemoveAt(i);
                    PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
                    break;
                }
            }
        }
        disable_last_toggle();
    }

    public void redToggleClick(bool arg) {
        Color[] array = PlayerPrefsX.GetColorArray("worldColors", GameManager.worldColors);
        List<Color> list = new List<Color>(array);
        if (arg) {
            redisON = 1;
            list.Add(GameManager.red);
            PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
            check_enabled();

        }
        else {
            redisON= 0;
            for (int i = 0; i < array.Length; i++) {
                if (array[i] == GameManager.red) {
                    list.RemoveAt(i);
                    PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
                    break;
                }
            }
        }
        disable_last_toggle();
    }

    public void yellowToggleClick(bool arg) {

        Color[] array = PlayerPrefsX.GetColorArray("worldColors", GameManager.worldColors);
        List<Color> list = new List<Color>(array);
        if (arg) {
            yellowisON = 1;
            list.Add(GameManager.yellow);
            PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
            check_enabled();

        }
        else {
            yellowisON = 0;
            for (int i = 0; i < array.Length; i++) {
                if (array[i] == GameManager.yellow) {
                    list.RemoveAt(i);
                    PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
                    break;
                }
            }
        }
        disable_last_toggle();
    }

    public void greenToggleClick(bool arg) {

        Color[] array = PlayerPrefsX.GetColorArray("worldColors", GameManager.worldColors);
        List<Color> list = new List<Color>(array);
        if (arg) {
            greenisON = 1;
            list.Add(GameManager.green);
            PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
            check_enabled();

        }
        else {
            greenisON = 0;
            for (int i = 0; i < array.Length; i++) {
                if (array[i] == GameManager.green) {
                    list.RemoveAt(i);
                    PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
                    break;
                }
            }
        }
        disable_last_toggle();
    }

    /// <summary>
    /// Same add-or-remove flow as the other handlers, but its color is the built-in Color.gray
    /// instead of a GameManager field.
    /// </summary>
    public void grayToggleClick(bool arg) {

        Color[] array = PlayerPrefsX.GetColorArray("worldColors", GameManager.worldColors);
        List<Color> list = new List<Color>(array);
        if (arg) {
            grayisON = 1;
            list.Add(Color.gray);
            PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
            check_enabled();

        }
        else {
            grayisON = 0;
            for (int i = 0; i < array.Length; i++) {
                if (array[i] == Color.gray) {
                    list.RemoveAt(i);
                    PlayerPrefsX.SetColorArray("worldColors", list.ToArray());
                    break;
                }
            }
        }
        disable_last_toggle();
    }


    /// <summary>
    /// Counts the toggles that are off, reading the UI rather than the PlayerPrefs flags. With
    /// eight toggles, a count of 7 means exactly one is on. That toggle is disabled so it no longer
    /// takes clicks, which keeps at least one color selected. Example: if every toggle except red
    /// is off, offCount is 7, so only redToggle.enabled becomes false.
    /// </summary>
    void disable_last_toggle() {
        int offCount = 0;
        if (!blueToggle.isOn) { offCount++; }
        if (!blackToggle.isOn) { offCount++; }
        if (!caynToggle.isOn) { offCount++; }
        if (!magentaToggle.isOn) { offCount++; }
        if (!redToggle.isOn) { offCount++; }
        if (!yellowToggle.isOn) { offCount++; }
        if (!greenToggle.isOn) { offCount++; }
        if (!grayToggle.isOn) { offCount++; }

        // Any other count, including 8, changes nothing here.
        if (offCount == 7) {
            if (blueToggle.isOn) { blueToggle.enabled = false; }
            if (blackToggle.isOn) { blackToggle.enabled = false; }
            if (caynToggle.isOn) { caynToggle.enabled = false; }
            if (magentaToggle.isOn) { magentaToggle.enabled = false; }
            if (redToggle.isOn) { redToggle.enabled = false; }
            if (yellowToggle.isOn) { yellowToggle.enabled = false; }
            if (greenToggle.isOn) { greenToggle.enabled = false; }
            if (grayToggle.isOn) { grayToggle.enabled = false; }
           
        }

    }

    /// <summary>
    /// Re-enables every toggle. The checks leave already-enabled toggles as they are, so afterwards
    /// all eight are enabled.
    /// </summary>
    void check_enabled() {
        if (blueToggle.enabled == false) { blueToggle.enabled = true; }
        if (blackToggle.enabled == false) { blackToggle.enabled = true; }
        if (caynToggle.enabled == false) { caynToggle.enabled = true; }
        if (magentaToggle.enabled == false) { magentaToggle.enabled = true; }
        if (redToggle.enabled == false) { redToggle.enabled = true;}
        if (yellowToggle.enabled == false) { yellowToggle.enabled = true; }
        if (greenToggle.enabled == false) { greenToggle.enabled = true; }
        if (grayToggle.enabled == false) { grayToggle.enabled = true; }

    
    }

}
