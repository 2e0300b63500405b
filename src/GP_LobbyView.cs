/*
 * Wires the lobby buttons: quitting, opening the tutorial selection, showing the port settings
 * object, toggling a language panel, and loading one of five step scenes. Scene loads run inside
 * the callback passed to GP_SoundManager.Func_ButtonClick. The chosen language is stored on
 * GP_LocalizationManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Allavex.BlockCoding.BrainBlockMode
{
    public class GP_LobbyView : MonoBehaviour
    {
        [SerializeField] private Button exitButton;
        [SerializeField] private Button tutorialButton;
        [SerializeField] private Button[] stepButtons;
        [SerializeField] private Button languageSettingButton;
        [SerializeField] private GameObject languageSetting;
        [SerializeField] private Button[] languageButtons;
        /// <summary>
        /// Mirrors languageSetting's active state; LanguageSettingOpen flips both together.
        /// </summary>
        private bool isLanguageSettingOpen;
        [SerializeField] private Button portSettingButton;

        private void Start()
        {
            tutorialButton.onClick.AddListener(Func_TutorialPanelOpen);
            exitButton.onClick.AddListener(Func_Exit);
            portSettingButton.onClick.AddListener(PortSettingOpen);
            languageSettingButton.onClick.AddListener(LanguageSettingOpen);
            for (int i = 0; i < languageButtons.Length; ++i)
            {
                // A copy of i per iteration, so each lambda keeps its own button index instead of
                // the loop's final value.
                int index = i;
                languageButtons[index].onClick.AddListener(() => SetLanguage(index));
            }
            for (int i = 0; i < stepButtons.Length; ++i)
            {
                int index = i;
                stepButtons[index].onClick.AddListener(() =>
                {
                        Func_StartStep(index);
                });
            }
        }

        private void OnDestroy()
        {
            tutorialButton.onClick.RemoveListener(Func_TutorialPanelOpen);
            for (int i = 0; i < stepButtons.Length; ++i)
            {
                int index = i;
                stepButtons[index].onClick.RemoveListener(() =>
                {
                    Func_StartStep(index);
                });
            }
        }

        private void PortSettingOpen()
        {
            // Shows the port settings object held by the shared GP_BrainBlockManager.
            GP_BrainBlockManager.Instance.PortController.gameObject.SetActive(true);
        }

        private void LanguageSettingOpen()
        {
            isLanguageSettingOpen = !isLanguageSettingOpen;
            languageSetting.SetActive(isLanguageSettingOpen);
        }

        private void SetLanguage(int index)
        {
            // Index 0 picks Korean and 1 picks English. Any other index leaves the language
            // unchanged but still closes the panel.
            switch(index)
            {
                case 0:
                    GP_LocalizationManager.Instance.CurrentLanguage = Language.Korean;
                    break;
                case 1:
                    GP_LocalizationManager.Instance.CurrentLanguage = Language.English;
                    break;
            }
            // Flips the flag back to closed when the panel was open, so the next
            // LanguageSettingOpen opens it again.
            isLanguageSettingOpen = !isLanguageSettingOpen;
            languageSetting.SetActive(false);
        }
        
        #region Event Fuction

        private void Func_Exit()
        {
            // Has no effect in the editor; only a built player quits.
            Application.Quit();
        }

        private void Func_TutorialPanelOpen()
        {
            // The scene loads from the sound manager's callback rather than directly.
            GP_SoundManager.Instance.Func_ButtonClick(() =>
            {
                SceneManager.LoadScene("Tutorial Select");
            });
        }

        private void Func_StartStep(int index)
        {
            // Button indices 0 to 4 load scenes Step 1 to Step 5; larger indices do nothing.
            switch(index)
            {
                case 0:
                    GP_SoundManager.Instance.Func_ButtonClick(()=>
                    {
                        SceneManager.LoadScene("Step 1");
                    });
                    break;
                case 1:
                    GP_SoundManager.Instance.Func_ButtonClick(() =>
                    {
                        SceneManager.LoadScene("Step 2");
                    });
                    break;
                case 2:
                    GP_SoundManager.Instance.Func_ButtonClick(() =>
                    {
                        SceneManager.LoadScene("Step 3");
                    });
                    break;
                case 3:
                    GP_SoundManager.Instance.Func_ButtonClick(() =>
                    {
                        SceneManager.LoadScene("Step 4");
                    });
                    break;
                case 4:
                    GP_SoundManager.Instance.Func_ButtonClick(() =>
                    {
                        SceneManager.LoadScene("Step 5");
                    });
                    break;
            }
        }
        #endregion


    }
}
