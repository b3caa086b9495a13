/*
 * Shows or hides a panel's own image and every direct child together when Escape is pressed, but
 * only while isInGame is true and the GameManager does not report a pause.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Prototype.NetworkLobby
{
    public class LobbyTopPanel : MonoBehaviour
    {
        public bool isInGame = false;

        protected Image panelImage;
        protected bool isDisplayed = true;

        void Start()
        {
            panelImage = GetComponent<Image>();
        }

        void Update()
        {
            if (!isInGame)
                return;

            //quand on appui sur escape on enleve le HUD indiquant qu'on a un serveur
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!GameManager.Get().GameIsPaused)
                {
                    // Inverts the stored flag rather than the objects' current state, so direct
                    // calls to ToggleVisibility keep later Escape presses in step.
                    ToggleVisibility(!isDisplayed);
                }
            }
        }

        public void ToggleVisibility(bool visible)
        {
            isDisplayed = visible;
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(isDisplayed);
            }

            if (panelImage != null)
                panelImage.enabled = isDisplayed;
        }
    }
}
