/*
 * Interactive tutorial that grades the character's moves. GP_CharacterController raises
 * OnBlockCheckEvent for each accepted move or turn, and OnTutorialEvent when the character hits a
 * Fail or Success trigger. Func_BlockCheck steps through staged expectations counted by
 * inputCount. Func_BubbleTextChange swaps the visible speech bubble and shows the reset button.
 * Next is hidden on each advance and comes back only after a passed check, a success trigger or
 * reaching page 2. The reset button reloads the scene, which restarts every stage.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Allavex.BlockCoding.BrainBlockMode
{
    public class GP_Tutorial3 : GP_MainTutorial
    {
        /// <summary>
        /// 1 reports failure and 2 reports success; the value is also the index of the bubble
        /// shown.
        /// </summary>
        public static Action<int> OnTutorialEvent;
        /// <summary>
        /// Front for a completed move; otherwise the new facing after a turn.
        /// </summary>
        public static Action<Direction> OnBlockCheckEvent;
        /// <summary>
        /// The bubble set currently in use, switched between bubbleTexts1 and bubbleTexts2 by
        /// Func_PageShow.
        /// </summary>
        [SerializeField] private TMP_Text[] tempBubbleTexts;
        [SerializeField] private TMP_Text[] bubbleTexts1;
        [SerializeField] private TMP_Text[] bubbleTexts2;
        [SerializeField] private Button initButton;
        [SerializeField] private GameObject successCollider;

        /// <summary>
        /// Stage counter starting at 1. Each passed check moves it on, and reloading the scene
        /// resets it.
        /// </summary>
        private int inputCount = 1;
        // Start is called before the first frame update
        void Start()
        {
            GP_BrainBlockManager.Instance.enStep = Step.Tutorial3;
            PrevButton.onClick.AddListener(Func_PrevPage);
            NextButton.onClick.AddListener(Func_NextPage);
            ExitButton.onClick.AddListener(Func_Exit);
            RetryButton.onClick.AddListener(Func_ReTry);
            CloseButton.onClick.AddListener(Func_Exit);
            initButton.onClick.AddListener(Func_ReTry);

            // Static actions outlive the scene, so OnDestroy removes these handlers.
            OnTutorialEvent += Func_BubbleTextChange;
            OnBlockCheckEvent += Func_BlockCheck;
        }

        private void OnDestroy()
        {
            PrevButton.onClick.RemoveListener(Func_PrevPage);
            NextButton.onClick.RemoveListener(Func_NextPage);
            ExitButton.onClick.RemoveListener(Func_Exit);
            RetryButton.onClick.RemoveListener(Func_ReTry);
            CloseButton.onClick.RemoveListener(Func_Exit);
            initButton.onClick.RemoveListener(Func_ReTry);
            OnTutorialEvent -= Func_BubbleTextChange;
            OnBlockCheckEvent -= Func_BlockCheck;
        }
        #region Event Functions

        /// <summary>
        /// Unlike the base handler, this changes the page without waiting on the click sound.
        /// </summary>
        protected override void Func_PrevPage()
        {
            if (PageIndex > 0)
            {
                PageIndex--;
                Func_PageShow();
            }
        }
        protected override void Func_NextPage()
        {
            // Hidden before advancing, so the player must pass the new page's task to continue.
            NextButton.gameObject.SetActive(false);
            if (PageIndex < TutorialPages.Length - 1)
            {
                PageIndex++;
                Func_PageShow();
                
            }
            else if (PageIndex == TutorialPages.Length - 1)
            {
                ClosePopup.SetActive(true);
            }
        }

        private void Func_BubbleTextChange(int index)
        {
            // The reset button appears after either outcome, so the player can reload and try
            // again.
            initButton.gameObject.SetActive(true);
            foreach (TMP_Text text in tempBubbleTexts)
            {
                text.gameObject.SetActive(false);
            }
            // index must be within tempBubbleTexts, or this throws.
            tempBubbleTexts[index].gameObject.SetActive(true);
            if (index == 1)
            {
                Debug.Log("실패");
                NextButton.gameObject.SetActive(false);
            }
            else if (index == 2)
            {
                NextButton.gameObject.SetActive(true);
            }
        }

        private void Func_BlockCheck(Direction direction)
        {
            #region 첫 번째 튜토리얼
            // Stage 1 accepts only a forward move. A pass shows Next, hides the reset button and
            // moves to stage 2.
            if (inputCount == 1)
            {
                //이미지 5 - 1에서 MoveForward만 허용
                switch (direction)
                {
                    case Direction.Left:
                    case Direction.Right:
                    case Direction.Back:
                        //실패 알림창 true
                        Debug.Log("실패");
                        Func_BubbleTextChange(1);
                        NextButton.gameObject.SetActive(false);
                        break;
                    default:
                        Debug.Log("성공");
                        NextButton.gameObject.SetActive(true);
                        initButton.gameObject.SetActive(false);
                        inputCount++;
                        break;
                }
            }
            #endregion
            #region 두 번째 튜토리얼
            else if (inputCount == 2)
            {
                // Stage 2 passes on any direction other than Left, Front or Back, which is a right
                // turn. It then moves to stage 3 without showing Next.
                switch (direction)
                {
                    case Direction.Left:
                    case Direction.Front:
                    case Direction.Back:
                        //실패 알림창 true
                        Debug.Log("실패");
                        Func_BubbleTextChange(1);
                        NextButton.gameObject.SetActive(false);
                        break;
                    default:
                        inputCount++;
                        break;
                }
            }
            #endregion

            else if (inputCount == 3)
            {
                // Stage 3 fails on any turn. A forward move does nothing here, leaving the result
                // to the Success or Fail triggers.
                switch (direction)
                {
                    case Direction.Left:
                        //실패 알림창 true
                        Debug.Log("실패");
                        Func_BubbleTextChange(1);
                        NextButton.gameObject.SetActive(false);
                        break;
                    case Direction.Right:
                        //실패 알림창 true
                        Debug.Log("실패");
                        Func_BubbleTextChange(1);
                        NextButton.gameObject.SetActive(false);
                        break;
                    case Direction.Back:
                        //실패 알림창 true
                        Debug.Log("실패");
                        Func_BubbleTextChange(1);
                        NextButton.gameObject.SetActive(false);
                        break;
                }
            }
        }

        protected override void Func_PageShow()
        {
            Func_PageInit();
            switch (PageIndex)
            {
                case 0:
                    // Page 0 uses the first bubble set.
                    tempBubbleTexts = bubbleTexts1;
                    break;
                case 1:
                    // From page 1 on, this collider reports success to the character's trigger
                    // handler.
                    successCollider.tag = "Success";
                    tempBubbleTexts = bubbleTexts2;
                    initButton.gameObject.SetActive(false);
                    break;
                case 2:
                    // Page 2 shows Next right away, with no task to pass.
                    NextButton.gameObject.SetActive(true);
                    break;
            }
            if (PageIndex < TutorialPages.Length)
            {
                TutorialPages[PageIndex].SetActive(true);
            }
        }
        #endregion
    }
}
