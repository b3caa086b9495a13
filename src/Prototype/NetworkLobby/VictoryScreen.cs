/*
 * Writes the winner's name into the text, tints the Image on this same object, then activates the
 * object to show it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

namespace Prototype.NetworkLobby{
public class VictoryScreen : MonoBehaviour
{
    public Text victoryText;

    public void ShowVictoryScreen(string nameOfWinner, Color screenColor)
    {
        victoryText.text = nameOfWinner + " wins!";
        GetComponent<Image>().color = screenColor;
        gameObject.SetActive(true);
    }
}
}
