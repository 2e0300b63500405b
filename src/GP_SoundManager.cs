using UnityEngine;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 게임 사운드 관리자
    /// </summary>
    public class GP_SoundManager : MonoBehaviour
    {
        [Header("<color=green Sound>")]
        [SerializeField] private AudioSource bgmSrc;                //배경음 AudioSource
        [SerializeField] private AudioSource effectSrc;             //이펙트 AudioSource
        [SerializeField] private AudioClip successSound;            //성공 사운드 AudioClip
        [SerializeField] private AudioClip failSound;               //실패 사운드 AudioClip
        [SerializeField] private AudioClip walkSound;               //걷기 사운드 AudioClip
        [SerializeField] private AudioClip rotationSound;           //회전 사운드 AudioClip
        [SerializeField] private AudioClip buttonSound;             //버튼 사운드 AudioClip

        public static GP_SoundManager Instance { get; private set; }
        /// <summary>
        /// Keeps one instance across scenes; any later copy destroys itself.
        /// </summary>
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this.gameObject);     //씬 전환 후에도 유지
            }
            else if (Instance != this)
            {
                Debug.LogWarning("중복된 GP_SoundManager가 발견되어 삭제됩니다.");
                // Destroy takes effect at the end of the frame, so the rest of Awake still runs on
                // the duplicate.
                Destroy(this.gameObject);               //새로 만든 인스턴스 파괴
            }

            // Starts with no clip so nothing plays until an effect function assigns one.
            effectSrc.clip = null;
        }

        private void OnDestroy()
        {
            effectSrc.clip = null;
        }

        /// <summary>
        /// 버튼 클릭 사운드 함수
        /// </summary>
        public void Func_ButtonClick(System.Action callback)
        {
            // All effects share effectSrc, so starting one cuts off any effect still playing.
            effectSrc.clip = buttonSound;
            effectSrc.Play();

            // The callback runs right after the sound starts, not after it finishes.
            callback?.Invoke();
        }

        /// <summary>
        /// 회전 사운드 함수
        /// </summary>
        public void Func_Rotation()
        {
            effectSrc.clip = rotationSound;
            effectSrc.Play();
        }

        /// <summary>
        /// 걷기 사운드 함수
        /// </summary>
        public void Func_Walk()
        {
            effectSrc.clip = walkSound;
            effectSrc.Play();
        }

        /// <summary>
        /// 성공 사운드 함수
        /// </summary>
        public void Func_Success()
        {
            effectSrc.clip = successSound;
            effectSrc.Play();
        }

        /// <summary>
        /// 실패 사운드 함수
        /// </summary>
        public void Func_Fail()
        {
            effectSrc.clip = failSound;
            effectSrc.Play();
        }

        /// <summary>
        /// 사운드 On/Off함수
        /// </summary>
        public void Func_SoundOnOff(bool isOn)
        {
            bgmSrc.mute = isOn;
        }
    }
}
