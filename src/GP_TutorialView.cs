/*
 * Runs a paged tutorial screen: the buttons step through page objects, static events choose which
 * description text is visible, and the first block move is judged right or wrong. Start subscribes
 * this view to the two static events and wires the buttons, and OnDestroy undoes both. A failed
 * move raises OnTutorialEvent with index 1, which comes back into Func_DescriptionChange. Showing
 * page 1 or 2 swaps the descriptions array for a move-specific set, so later description indices
 * point into that set. The exit and retry buttons hand off to tutorialController.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using UnityEngine.SceneManagement;

namespace Allavex.BlockCoding.BrainBlockMode
{
    // Viewer Script
    public class GP_TutorialView : MonoBehaviour
    {
        /// <summary>
        /// Static, so every subscribed view receives the same int, which Func_DescriptionChange
        /// uses as an index into its current descriptions array.
        /// </summary>
        public static Action<int> OnTutorialEvent = null;

        // 블록 이동 체크
        public static Action<Direction /*방향 정보를 전해줌*/> OnBrainBlockCheckEvent = null;

        /// <summary>
        /// CharacterControl hides the next button when moving forward and keeps the previous button
        /// hidden on pages 1 and 2.
        /// </summary>
        public TutorialType TutorialType;

        [SerializeField] private GP_TutorialController tutorialController;

        #region UI Buttons
        [SerializeField] private Button prevButton;
        [SerializeField] private Button nextButton;
        [SerializeField] private Button exitButton;
        [SerializeField] private Button initButton;
        [SerializeField] private Button closeButton;
        [SerializeField] private Button returnButton;
        #endregion

        #region Description, Pages, Popups
        [SerializeField] private TMP_Text[] descriptions;
        [SerializeField] private TMP_Text[] moveDescriptions1; // 앞, 좌 이동 설명
        [SerializeField] private TMP_Text[] moveDescriptions2; // 우, 뒤 이동 설명

        [SerializeField] private GameObject[] tutorialPages;
        #endregion
        [SerializeField] private GameObject closePopup;

        /// <summary>
        /// Start does not call Func_PageShow, so whichever pages are active in the scene stay that
        /// way until the first page change.
        /// </summary>
        int pageIndex = 0;
        int inputCount = 1;


        #region Unity Callbacks
        private void Start()
        {
            // 특정 인덱스에 해당하는 메시지를 보여주자
            OnTutorialEvent += Func_DescriptionChange;
            OnBrainBlockCheckEvent += Func_BrainBlockCheck;

            if (returnButton != null) { returnButton.onClick.AddListener(Func_Init); }

            prevButton.onClick.AddListener(Func_PrevPage);
            nextButton.onClick.AddListener(Func_NextPage);
            exitButton.onClick.AddListener(Func_Exit);
            initButton.onClick.AddListener(Func_Init); // 다시풀기
            closeButton.onClick.AddListener(Func_Exit);
        }
        /// <summary>
        /// The static delegates outlive this object, so without these removals a later event would
        /// call back into a destroyed view.
        /// </summary>
        private void OnDestroy()
        {
            OnTutorialEvent -= Func_DescriptionChange;
            OnBrainBlockCheckEvent -= Func_BrainBlockCheck;

            if (returnButton != null) { returnButton.onClick.RemoveListener(Func_Init); }

            prevButton.onClick.RemoveListener(Func_PrevPage);
            nextButton.onClick.RemoveListener(Func_NextPage);
            exitButton.onClick.RemoveListener(Func_Exit);
            initButton.onClick.RemoveListener(Func_Init);
            closeButton.onClick.RemoveListener(Func_Exit);
        }
        #endregion

        private void Func_Exit() // 튜토리얼 종료
        {
            tutorialController.Func_ReturnTutorialSelect();
        }

        #region Pages 전환 스크립트
        private void Func_PrevPage()
        {
            if (pageIndex > 0)
            {
                pageIndex--;
                Func_PageShow(pageIndex);
            }
        }
        /// <summary>
        /// In CharacterControl mode, going from page 0 to 1 leaves next hidden, because case 1
        /// never re-shows it, until Func_DescriptionChange(2) turns it on. On the last page this
        /// opens closePopup instead of advancing.
        /// </summary>
        private void Func_NextPage()
        {
            if (TutorialType == TutorialType.CharacterControl)
            {
                nextButton.gameObject.SetActive(false);
            }

            if (pageIndex < tutorialPages.Length - 1)
            {
                pageIndex++;
                Func_PageShow(pageIndex);
            }
            else if (pageIndex == tutorialPages.Length - 1)
            {
                closePopup.SetActive(true);
            }
        }

        // 버튼에 따른 설명 전환
        private void Func_PageShow(int index)
        {
            foreach (GameObject page in tutorialPages)
            {
                page.SetActive(false);
            }

            // Index 0 hides the previous button, and indices above 4 change neither button.
            switch (index) // 0 ( 1 2 ) 3 4
            {
                case 0:
                    prevButton.gameObject.SetActive(false);
                    nextButton.gameObject.SetActive(true);
                    break;
                case 1:
                    // No other case restores the original descriptions array, so after page 1 or 2
                    // has been shown, description events keep indexing the move set even back on
                    // page 0.
                    descriptions = moveDescriptions1; // 앞으로+좌로 오버라이딩
                    if (TutorialType != TutorialType.CharacterControl)
                    {
                        prevButton.gameObject.SetActive(true);
                        nextButton.gameObject.SetActive(true);
                    }
                    
                    break;
                case 2:
                    descriptions = moveDescriptions2; // 뒤로+우로 오버라이딩
                    if (TutorialType != TutorialType.CharacterControl)
                    {
                        prevButton.gameObject.SetActive(true);
                    }
                    nextButton.gameObject.SetActive(true);
                    break;
                case 3: case 4:
                    prevButton.gameObject.SetActive(true);
                    nextButton.gameObject.SetActive(true);
                    break;
            }

            // Func_PrevPage and Func_NextPage only pass indices from 0 up, so this check covers
            // the upper bound alone.
            if (index < tutorialPages.Length)
            {
                tutorialPages[index].SetActive(true);
            }
        }
        #endregion

        private void Func_Init()
        {
            tutorialController.Func_Init();
        }
        public void Func_DescriptionChange(int index)
        {
            // Every text is hidden before the index is read, so an index outside the array throws
            // with all descriptions already hidden.
            foreach (TMP_Text text in descriptions) { text.gameObject.SetActive(false); }
            descriptions[index].gameObject.SetActive(true);

            if (returnButton != null) { returnButton.gameObject.SetActive(false); }

            // Index 2 brings back the next button that page 1 or a failed move left hidden.
            if (index == 2) // 이동 성공 혹은 올바르지 않은 이동 후
            {
                nextButton.gameObject.SetActive(true);
            }
        }

        public void Func_ReturnTutorialSelect()
        {
            // Loads by scene name, so a scene with that exact name must be in the build.
            SceneManager.LoadScene("Tutorial Select");
        }

        // 패배 -> 재도전 퀴즈 실행 / 승리 -> 다음 내용
        private void Func_BrainBlockCheck(Direction direction)
        {
            // inputCount starts at 1, so only the first move is judged. A failed move leaves
            // inputCount at 1 and the next move is judged again. A pass raises it to 2, and later
            // moves are ignored.
            if (inputCount == 1) // 단 한 차례의 기회
            {
                switch (direction)
                {
                    // Only these three directions count as a failure, and any other Direction
                    // value is treated as a success.
                    case Direction.Left: case Direction.Right: case Direction.Back: // 실패
                        Debug.Log("실패");
                        // Raising the shared event shows description 1 in every subscribed view,
                        // this one included.
                        OnTutorialEvent?.Invoke(1);
                        nextButton.gameObject.SetActive(false); // 되돌아가기 버튼 강조
                        break;
                    default: // 성공
                        Debug.Log("성공");
                        inputCount++;
                        break;
                }

            }
        }
    }
}
