/*
 * Step 5 mission with up to three crosswalks: a true OnCrossWalkEvent starts the signal cycle of
 * the next GP_CrosswalkController in order, and a false one tells the most recently started
 * controller that waiting has ended. The packet timeout is 8 seconds here, and the final result
 * uses step 1's one-second Destination check.
 */
using UnityEngine;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 5단계 미션
    /// </summary>
    public class GP_Step5 : GP_MainStep
    {
        [SerializeField]
        private GP_CrosswalkController[] crosswalkController;       //각 횡단보도 제어 
        /// <summary>
        /// Counts wait events received, not crosswalks finished.
        /// </summary>
        private int crosswalkIndex = 0;     //횡단보도 인덱스

        private void Awake()
        {
            GP_BrainBlockManager.Instance.enStep = enStep;
        }

        private void Start()
        {
            OnCrossWalkEvent += Func_CrossWalkEvent;
            OnMissionResultEvent += Func_MissionResult;
            GP_BrainBlockManager.Instance.CurrentTag = "";
            GP_BrainBlockManager.Instance.PacketTimeOutSec = 8f;

            if (!GP_BrainBlockManager.Instance.IsMissionView[4])
            {
                GP_BrainBlockManager.Instance.IsMissionView[4] = true;
                StepView.Func_MissionShow();
            }
        }

        private void OnDestroy()
        {
            OnCrossWalkEvent -= Func_CrossWalkEvent;
            OnMissionResultEvent -= Func_MissionResult;
        }

        private void Func_CrossWalkEvent(bool isWait)
        {
            if(isWait)
            {
                Func_CrossWalkWait();
            }
            else
            {
                Func_CrossWalkEnd();
            }
        }

        /// <summary>
        /// 횡단보도 대기 함수
        /// </summary>
        private void Func_CrossWalkWait()
        {
            // Indices 0 to 2 start that crosswalk's cycle; a later wait starts nothing, though
            // crosswalkIndex still advances.
            switch (crosswalkIndex)
            {
                case 0:
                    crosswalkController[crosswalkIndex].Func_CrosswalkChange();
                    break;
                case 1:
                    crosswalkController[crosswalkIndex].Func_CrosswalkChange();
                    break;
                case 2:
                    crosswalkController[crosswalkIndex].Func_CrosswalkChange();
                    break;
            }
            crosswalkIndex++;
        }

        /// <summary>
        /// 횡단 종료 함수    
        /// </summary>
        private void Func_CrossWalkEnd()
        {
            // crosswalkIndex already points past the last started crosswalk, so one is subtracted:
            // after two waits the index is 2 and controller 1 is told. At least one wait must come
            // first.
            int index = crosswalkIndex - 1;
            crosswalkController[index].Func_CrosswalkWaitEnd();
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
