/*
 * Base for paged tutorial screens. It holds the navigation buttons, the page objects and the
 * current PageIndex, and shows one page at a time. Subclasses wire the buttons to these protected
 * handlers and may override them. The base handlers run their action inside the click-sound
 * callback, and Next on the last page opens the close popup instead of advancing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Allavex.BlockCoding.BrainBlockMode
{
   public class GP_MainTutorial : MonoBehaviour
    {
        [Header("<color=green> Buttons")]
        public Button PrevButton;
        public Button NextButton;
        public Button ExitButton;
        public Button RetryButton;
        public Button CloseButton;

        [SerializeField] private GameObject[] tutorialPages;
        [SerializeField] private GameObject closePopup;
        public GameObject[] TutorialPages
        {
            get { return tutorialPages; }
        }

        public GameObject ClosePopup
        {
            get { return closePopup; }
        }

        /// <summary>
        /// Index into tutorialPages; Prev and Next keep it between 0 and Length - 1.
        /// </summary>
        public int PageIndex = 0;

        #region Event Function

        protected virtual void Func_PrevPage()
        {
            GP_SoundManager.Instance.Func_ButtonClick(() =>
            {
                if (PageIndex > 0)
                {
                    PageIndex--;
                    Func_PageShow();
                }
            });
        }

        protected virtual void Func_NextPage()
        {
            GP_SoundManager.Instance.Func_ButtonClick(() =>
            {
                // Example: with 3 pages, Next from page 1 shows page 2, and Next from page 2 opens
                // closePopup.
                if (PageIndex < tutorialPages.Length - 1)
                {
                    PageIndex++;
                    Func_PageShow();
                }
                else if (PageIndex == tutorialPages.Length - 1)
                {
                    closePopup.SetActive(true);
                }
            });
        }

        protected void Func_PageInit()
        {
            foreach (GameObject page in tutorialPages)
            {
                page.SetActive(false);
            }
        }

        protected virtual void Func_PageShow()
        {
            // Hides every page first, so only the current page stays visible.
            Func_PageInit();
            switch (PageIndex)
            {
                // Prev is hidden on the first page. Indices above 4 leave both buttons as they
                // were.
                case 0:
                    PrevButton.gameObject.SetActive(false);
                    NextButton.gameObject.SetActive(true);
                    break;
                case 1:
                case 2:
                case 3:
                case 4:
                    PrevButton.gameObject.SetActive(true);
                    NextButton.gameObject.SetActive(true);
                    break;
            }
            // Skips activation when the index is past the last page.
            if (PageIndex < tutorialPages.Length)
            {
                tutorialPages[PageIndex].SetActive(true);
            }
        }
        protected virtual void Func_Exit()
        {
            GP_SoundManager.Instance.Func_ButtonClick(() =>
            {
                SceneManager.LoadScene("Tutorial Select");
            });
        }

        protected virtual void Func_ReTry()
        {
            GP_SoundManager.Instance.Func_ButtonClick(() =>
            {
                // Reloads the active scene by build index, which resets its state.
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            });
        }
        #endregion
    }
}
