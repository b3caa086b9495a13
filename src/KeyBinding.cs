/*
 * One row of the key menu; its buttons pass the clicked object to InputMenu for rebinding.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyBinding : MonoBehaviour
{
    public Text skill;
    public Text keyCode;
    public Text controller;

    public Button buttonKey;
    public Button buttonGamepad;

    public void ChangeKey(GameObject clicked)
    {
        FindObjectOfType<InputMenu>().ChangeKey(clicked);
    }
}
