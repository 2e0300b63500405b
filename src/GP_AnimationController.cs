/*
 * Plays a looping hint animation: the Images in animationImages are shown one at a time for 0.7
 * seconds each, in array order, then all are hidden and the cycle repeats until the component is
 * disabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 설명 애니메이션 컨트롤러
    /// </summary>
    public class GP_AnimationController : MonoBehaviour
    {
        [SerializeField]
        private Image[] animationImages;        //애니메이션 처리될 Image들

        private void Start()
        {

        }

        /// <summary>
        /// Hiding every image first means a re-enabled object restarts the hint from the first
        /// image.
        /// </summary>
        private void OnEnable()
        {
            foreach (Image image in animationImages)
            {
                image.gameObject.SetActive(false);
            }
            StartCoroutine(Func_CoroutineStepHint());
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// 설명 표시에 대한 코루틴 함수
        /// </summary>
        private IEnumerator Func_CoroutineStepHint()
        {
            for (int i = 0; i < animationImages.Length; i++)
            {
                if (i > 0)
                {
                    animationImages[i - 1].gameObject.SetActive(false);
                }
                animationImages[i].gameObject.SetActive(true);
                yield return new WaitForSeconds(0.7f);
            }

            foreach (Image image in animationImages)
            {
                image.gameObject.SetActive(false);
            }

            // Restarts the cycle as a new coroutine on this same component, so StopAllCoroutines
            // in OnDisable still ends it.
            StartCoroutine(Func_CoroutineStepHint());
        }
    }
}
