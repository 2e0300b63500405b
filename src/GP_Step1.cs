/*
 * Step 1 mission: on Start it clears the manager's current tag, records this step and sets the
 * packet timeout to 3 seconds, then judges only by whether CurrentTag is Destination one second
 * after OnMissionResultEvent fires.
 */
namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 1단계 미션
    /// </summary>
    public class GP_Step1 : GP_MainStep
    {
        private void Awake()
        {
            GP_BrainBlockManager.Instance.enStep = enStep;
        }

        private void Start()
        {
            OnMissionResultEvent += Func_MissionResult;

            GP_BrainBlockManager.Instance.CurrentTag = "";
            GP_BrainBlockManager.Instance.enStep = this.enStep;
            GP_BrainBlockManager.Instance.PacketTimeOutSec = 3f;

            // Slot 0 of IsMissionView makes the mission popup appear only the first time step 1
            // starts.
            if(!GP_BrainBlockManager.Instance.IsMissionView[0])
            {
                GP_BrainBlockManager.Instance.IsMissionView[0] = true;
                StepView.Func_MissionShow();
            }
        }

        private void OnDestroy()
        {
            OnMissionResultEvent -= Func_MissionResult;
        }

        private void Func_MissionResult()
        {
            Func_MissionResult1();
        }

        protected override void Func_MissionResult1()
        {
            base.Func_MissionResult1();
        }
    }
}
