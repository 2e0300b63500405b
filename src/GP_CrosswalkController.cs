using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 횡단보도를 제어하는 함수
    /// </summary>
    public class GP_CrosswalkController : MonoBehaviour
    {
        [SerializeField]
        private Image crosswalk;                //횡단보도
        [SerializeField]
        private Sprite stopCrosswalk;           //횡단보도 정지 스프라이트
        [SerializeField]
        private Sprite startCrosswalk;          //횡단보도 진행 스프라이트
        [SerializeField]
        private Image character;                //캐릭터

        private bool isEnd;                         //대기 종료 판별
        private Coroutine changeCoroutine;          //기다림 코루틴

        private void OnDisable()
        {
            // Clears the flag so a later enable does not start with a stale wait end.
            isEnd = false;

            if (changeCoroutine != null)
            {
                StopCoroutine(changeCoroutine);
            }
        }

        /// <summary>
        /// 횡단보도 신호 변경 함수 
        /// </summary>
        public void Func_CrosswalkChange()
        {
            changeCoroutine = StartCoroutine(Func_CrosswalkChangeRoutine());
        }

        /// <summary>
        /// 대기 종료 함수(신호 변경중에 이동하면 미션 실패가 됨으로 예외 처리하기 위한 함수이다.)
        /// </summary>
        public void Func_CrosswalkWaitEnd()
        {
            isEnd = true; 
        }

        /// <summary>
        /// Stop sprite for 4 s, go sprite for 8 s, then stop again: 12 s from Func_CrosswalkChange
        /// to the check below.
        /// </summary>
        private IEnumerator Func_CrosswalkChangeRoutine()
        {
            yield return new WaitForSeconds(4f);
            crosswalk.sprite = startCrosswalk;
            yield return new  WaitForSeconds(8f);
            crosswalk.sprite = stopCrosswalk;

            // If Func_CrosswalkWaitEnd was not called within those 12 s, the mission result is
            // judged right away.
            if(!isEnd)
            {
                GP_MainStep.OnMissionResultEvent?.Invoke();
            }
            isEnd = false;

            if (changeCoroutine != null)
            {
                StopCoroutine(changeCoroutine);
            }
        }
    }
}
