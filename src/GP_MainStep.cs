/*
 * Base class for the step missions. Subclasses subscribe to the static events here in Start,
 * remove themselves in OnDestroy, and call one of the three result checks when a run ends. Each
 * check reads GP_BrainBlockManager.Instance.CurrentTag. Every path ends in MissionSucces or
 * MissionFail, which play a sound, show the result popup and mark the step as ended.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 단계별 미션
    /// </summary>
    public class GP_MainStep : MonoBehaviour
    {
        /// <summary>
        /// These delegates are static, so whatever raises them reaches whichever step is currently
        /// subscribed; a subscriber has to remove itself on destroy or it would still be called
        /// after its scene is gone.
        /// </summary>
        public static System.Action OnMissionResultEvent;               //미션 이벤트
        public static System.Action OnStopoverCheckEvent;               //경유지 체크 이벤트
        public static System.Action OnOptionCheckEvent;                 //옵션 체크 이벤트
        public static System.Action<bool> OnCrossWalkEvent;             //횡단보도 이벤트

        [Header("<color=green> Step")]
        public Step enStep;

        [Header("<color=green> Mission Data")]
        public MissionData MissionData;                                 //미션 데이터

        [Header("<color=green> Result")]
        [SerializeField]
        private GP_StepView stepView;

        private float timerDuration;                                    //타이머 지속시간
        private bool isTimerEnd = false;                                //타이머 종료 판별


        private Coroutine timerCoroutine;                               //타이머 코루틴

        public GP_StepView StepView => stepView;
        
        private void Start()
        {
         
        }

        private void OnDestroy()
        {
            Debug.Log("파괴됨");
            if (timerCoroutine != null)
            {
                StopCoroutine(timerCoroutine);
            }
        }

        /// <summary>
        /// 1단계 미션결과
        /// </summary>
        protected virtual async void Func_MissionResult1()
        {
            // Waits one second before judging; because the method is async void, the caller
            // returns at once and the check runs later.
            await Task.Delay(1000);
            if (this == null)
                return;             //대기 중에 씬을 떠났으면 판정하지 않는다
            if(GP_BrainBlockManager.Instance.CurrentTag == "Destination")
            {
                MissionSucces();
            }
            else
            {
                MissionFail();
            }
        }

        /// <summary>
        /// 2,3단계 미션결과
        /// </summary>
        protected virtual async void Func_MissionResult2(bool isTotalStopover)
        {
            await Task.Delay(1000);
            if (this == null)
                return;             //대기 중에 씬을 떠났으면 판정하지 않는다
            if (GP_BrainBlockManager.Instance.CurrentTag == "Destination")
            {
                // Reaching the destination is not enough here: the stopover flag must also be
                // true, so Destination with isTotalStopover false still fails.
                if(isTotalStopover)
                {
                    MissionSucces();
                }
                else
                {
                    MissionFail();
                }
            }
            else
            {
                MissionFail();
            }
        }

        /// <summary>
        /// 4단계 미션결과
        /// </summary>
        protected virtual void Func_MissionResult3(bool isTotalStopover, bool isOption)
        {
            // Runs at once with no delay, since GP_Step4 waits five seconds itself before calling
            // it; both flags must be true, and any tag other than Destination fails.
            if (GP_BrainBlockManager.Instance.CurrentTag == "Destination")
            {
                if (isTotalStopover & isOption)
                {
                    MissionSucces();
                }
                else
                {
                    MissionFail();
                }
            }
            else
            {
                MissionFail();
            }
        }

        /// <summary>
        /// 미션 성공 함수
        /// </summary>
        private void MissionSucces()
        {
            Debug.Log("미션 성공");
            GP_SoundManager.Instance.Func_Success();
            stepView.ResultView.Func_ResultPopupShow(ResultType.Success);
            // Marks the step as finished on the shared manager; MissionFail does the same, so
            // either outcome ends the step.
            GP_BrainBlockManager.Instance.IsStepEnd = true;
        }

        /// <summary>
        /// 미션 실패 함수
        /// </summary>
        private void MissionFail()
        {
            Debug.Log("미션 실패");
            GP_SoundManager.Instance.Func_Fail();
            stepView.ResultView.Func_ResultPopupShow(ResultType.Fail);
            GP_BrainBlockManager.Instance.IsStepEnd = true;
        }
    }
}
