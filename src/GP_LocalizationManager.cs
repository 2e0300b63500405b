using UnityEngine;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 언어 설정 관리자
    /// </summary>
    public class GP_LocalizationManager : MonoBehaviour
    {
        public static GP_LocalizationManager Instance { get; private set; }

        public Language CurrentLanguage { get; set; }                 //현재 언어

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this.gameObject);     //씬 전환 후에도 유지
            }
            else if (Instance != this)
            {
                Debug.LogWarning("중복된 GP_LocalizationManager가 발견되어 삭제됩니다.");
                Destroy(this.gameObject);               //새로 만든 인스턴스 파괴
            }
        }
    }
}
