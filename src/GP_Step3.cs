/*
 * Step 3 mission, using the same rule as step 2: stopover events raise stopoverCount, and the run
 * passes only if that count matches totalStopover and the tag is Destination one second after
 * OnMissionResultEvent.
 */
using UnityEngine;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 3단계 미션
    /// </summary>
    public class GP_Step3 : GP_MainStep
    {
        [SerializeField]
        private int totalStopover = 0;      //경유지 갯수
        [SerializeField]
        private int stopoverCount = 0;      //경유지 횟수
        [SerializeField]
        private bool isComplete = false;    //미션 완료 판별

        private void Awake()
        {
            GP_BrainBlockManager.Instance.enStep = enStep;
        }

        private void Start()
        {
            OnStopoverCheckEvent += Func_StopoverCheck;
            OnMissionResultEvent += Func_MissionResult;
            GP_BrainBlockManager.Instance.CurrentTag = "";
            GP_BrainBlockManager.Instance.PacketTimeOutSec = 3f;

            // Slot 2 of IsMissionView limits the mission popup to the first start of this step.
            if (!GP_BrainBlockManager.Instance.IsMissionView[2])
            {
                GP_BrainBlockManager.Instance.IsMissionView[2] = true;
                StepView.Func_MissionShow();
            }
        }

        private void OnDestroy()
        {
            OnStopoverCheckEvent -= Func_StopoverCheck;
            OnMissionResultEvent -= Func_MissionResult;
        }

        private void Func_StopoverCheck()
        {
            // Counts up without a cap, so passing more stopovers than totalStopover also fails:
            // with 3 required, a fourth event leaves isComplete false.
            stopoverCount++;
            if (totalStopover == stopoverCount)
            {
                isComplete = true;
            }
            else
            {
                isComplete = false;
            }
        }

        private void Func_MissionResult()
        {
            // Passes the flag as it stands when the result event arrives.
            Func_MissionResult2(isComplete);
        }

        protected override void Func_MissionResult2(bool isComplete)
        {
            base.Func_MissionResult2(isComplete);
        }
    }
}
