/*
 * When its section starts, shows the message through GameManager.ShowInfo after a one-second
 * delay, using Invoke by method name.
 */
using UnityEngine;

public class SectionMessage : MonoBehaviour
{
    [Tooltip("The message to display when this section is approaching")]
    public string message;

    public void OnSectionStarted()
    {
        Invoke("ShowMessage", 1f);
    }

    void ShowMessage()
    {
        GameManager.ShowInfo(message);
    }
}
