/*
 * Step 4 mission: the run passes only if the stopover count matches totalStopover, exactly two
 * option events have arrived, and the tag is Destination. The second option event itself raises
 * OnMissionResultEvent, and every result event is judged after a five-second wait.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 4단계 미션
    /// </summary>
    public class GP_Step4 : GP_MainStep
    {
        [SerializeField]
        private int totalStopover = 0;      //경유지 갯수
        [SerializeField]
        private int stopoverCount = 0;      //경유지 횟수
        [SerializeField]
        private bool isStopover = false;    //경유지 판별

        [SerializeField]
        private int optionCount = 0;        //옵션 횟수
        [SerializeField]
        private bool isOption = false;      //옵션 판별

        private void Awake()
        {
            GP_BrainBlockManager.Instance.enStep = enStep;
        }

        private void Start()
        {
            OnStopoverCheckEvent += Func_StopoverCheck;
            OnOptionCheckEvent += Func_OptionCheck;
            OnMissionResultEvent += Func_MissionResult;
            GP_BrainBlockManager.Instance.CurrentTag = "";
            GP_BrainBlockManager.Instance.PacketTimeOutSec = 3f;

            if (!GP_BrainBlockManager.Instance.IsMissionView[3])
            {
                GP_BrainBlockManager.Instance.IsMissionView[3] = true;
                StepView.Func_MissionShow();
            }
        }

        private void OnDestroy()
        {
            OnStopoverCheckEvent -= Func_StopoverCheck;
            OnOptionCheckEvent -= Func_OptionCheck;
            OnMissionResultEvent -= Func_MissionResult;

        }

        private void Func_StopoverCheck()
        {
            stopoverCount++;
            // An exact match is required; a count above totalStopover clears isStopover.
            if (totalStopover == stopoverCount)
            {
                isStopover = true;
            }
            else
            {
                isStopover = false;
            }
        }

        private void Func_OptionCheck()
         {
            optionCount++;
            // Only the second option event sets isOption and triggers the result. A third sets it
            // back to false, so the judgment made five seconds later can then fail.
            if(optionCount == 2)
            {
                isOption = true;
                OnMissionResultEvent?.Invoke();
            }
            else
            {
                isOption = false;
            }
        }

        private async void Func_MissionResult()
        {
            // Waits five seconds, then reads isStopover and isOption as they are at that moment,
            // not as they were when the event fired.
            await  Task.Delay(5000);
            if (this == null)
                return;             //대기 중에 씬을 떠났으면 판정하지 않는다
            Func_MissionResult3(isStopover, isOption);

        }

        protected override void Func_MissionResult3(bool isStopover, bool isOption)
        {
            base.Func_MissionResult3(isStopover, isOption);
        }
    }
}
