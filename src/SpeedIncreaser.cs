/*
 * When its section starts, multiplies the player's speed by increaseFactor and shows the message.
 * Repeated starts compound the effect, so 1.1 applied twice gives 1.21.
 */
using UnityEngine;

public class SpeedIncreaser : MonoBehaviour
{
    [Tooltip("Factor to increase the speed by")]
    public float increaseFactor = 1.1f;
    [Tooltip("Message to display")]
    public string message = "Speed Increased!";

    public void OnSectionStarted()
    {
        GameManager.Player.speed *= increaseFactor;
        GameManager.ShowInfo(message);
    }
}
