using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 알림 팝업 관리자
    /// </summary>
    public class GP_PopupManager : MonoBehaviour
    {
        public static GP_PopupManager Instance { get; private set; }

        [SerializeField] private GameObject notifyPopup;            //알림 팝업
        [SerializeField] private TMP_Text messageText;              //알림 내용
        [SerializeField] private Button leftButton;                 //왼쪽 버튼
        [SerializeField] private TMP_Text leftButtonText;           //왼쪽 버튼 글자
        [SerializeField] private Button rightButton;                //오른쪽 버튼
        [SerializeField] private TMP_Text rightButtonText;          //오른쪽 버튼 글자

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this.gameObject);     //씬 전환 후에도 유지
            }
            else if (Instance != this)
            {
                Debug.LogWarning("중복된 GP_PopupManager가 발견되어 삭제됩니다.");
                Destroy(this.gameObject);               //새로 만든 인스턴스 파괴
            }
        }

        /// <summary>
        /// 버튼 두 개짜리 알림 팝업 표시 함수: 어느 버튼이든 팝업을 닫고 그 버튼의 동작을 실행한다.
        /// </summary>
        public void Func_NotifyPopupShow2(string message, string leftText, string rightText, Action leftAction, Action rightAction)
        {
            messageText.text = message;
            leftButtonText.text = leftText;
            rightButtonText.text = rightText;
            leftButton.onClick.RemoveAllListeners();
            leftButton.onClick.AddListener(() => Func_NotifyPopupClose(leftAction));
            rightButton.onClick.RemoveAllListeners();
            rightButton.onClick.AddListener(() => Func_NotifyPopupClose(rightAction));
            notifyPopup.SetActive(true);
        }

        private void Func_NotifyPopupClose(Action action)
        {
            notifyPopup.SetActive(false);
            action?.Invoke();
        }
    }
}
