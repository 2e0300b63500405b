using UnityEngine;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 미션 결과 화면
    /// </summary>
    public class GP_ResultView : MonoBehaviour
    {
        [SerializeField] private GameObject successPopup;          //성공 팝업
        [SerializeField] private GameObject failPopup;             //실패 팝업

        /// <summary>
        /// 결과 팝업 표시 함수
        /// </summary>
        public void Func_ResultPopupShow(ResultType resultType)
        {
            successPopup.SetActive(resultType == ResultType.Success);
            failPopup.SetActive(resultType == ResultType.Fail);
        }
    }
}
