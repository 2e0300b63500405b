using UnityEngine;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 단계 화면: 미션 팝업과 결과 화면
    /// </summary>
    public class GP_StepView : MonoBehaviour
    {
        [SerializeField] private GameObject missionPopup;          //미션 팝업
        [SerializeField] private GP_ResultView resultView;         //결과 화면

        public GP_ResultView ResultView => resultView;

        /// <summary>
        /// 미션 팝업 표시 함수
        /// </summary>
        public void Func_MissionShow()
        {
            missionPopup.SetActive(true);
        }
    }
}
