/*
 * Tutorial selection screen. The lobby button loads the Lobby scene, and button index 0, 1 or 2
 * loads Tutorial 1, 2 or 3 directly, without the click sound the lobby uses.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Allavex.BlockCoding.BrainBlockMode
{
    public class GP_TutorialSelect : MonoBehaviour
    {
        [SerializeField] private Button lobbyButton;
        [SerializeField] private Button[] tutorialButtons;

        private void Start()
        {
            lobbyButton.onClick.AddListener(Func_ReturnLobby);
            for (int i = 0; i < tutorialButtons.Length; i++)
            {
                // A per-iteration copy, so each lambda passes its own index.
                int index = i;
                tutorialButtons[index].onClick.AddListener(() => Func_TutorialShow(index));
            }
        }

        private void OnDestroy()
        {
            for (int i = 0; i < tutorialButtons.Length; i++)
            {
                int index = i;
                tutorialButtons[index].onClick.RemoveListener(() => Func_TutorialShow(index));
            }
        }
        private void Func_ReturnLobby()
        {
            SceneManager.LoadScene("Lobby");
        }

        public void Func_TutorialShow(int index)
        {
            // Indices beyond 2 load nothing.
            switch (index)
            {
                case 0:
                    SceneManager.LoadScene("Tutorial 1");
                    break;
                case 1:
                    SceneManager.LoadScene("Tutorial 2");
                    break;
                case 2:
                    SceneManager.LoadScene("Tutorial 3");
                    break;
            }
        }
    }
}
