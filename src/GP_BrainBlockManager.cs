using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// BrainBlock 기기와 스크립트 사이의 관리자: 포트에서 받은 패킷(한 줄씩)을 이벤트로 전달한다.
    /// "Front", "Back", "Left", "Right" 는 방향 블록, "Color N" 은 눈 색깔 블록이다.
    /// </summary>
    public class GP_BrainBlockManager : MonoBehaviour
    {
        public static GP_BrainBlockManager Instance { get; private set; }

        [SerializeField] private GP_PortController portController;     //포트 설정 패널

        public Step enStep;                                             //현재 단계
        public string CurrentTag = "";                                  //캐릭터가 마지막으로 닿은 태그
        public bool IsGameStart;                                        //게임 진행중 판별
        public bool IsStepEnd;                                          //단계 종료 판별 (종료 후 패킷 무시)
        public float PacketTimeOutSec;                                  //패킷 대기시간
        public bool[] IsMissionView = new bool[5];                      //단계별 미션 팝업 표시 여부

        private Coroutine timeOutCoroutine;                             //패킷 대기 코루틴

        public GP_PortController PortController => portController;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this.gameObject);     //씬 전환 후에도 유지
                SceneManager.sceneLoaded += Func_SceneLoaded;
            }
            else if (Instance != this)
            {
                Debug.LogWarning("중복된 GP_BrainBlockManager가 발견되어 삭제됩니다.");
                Destroy(this.gameObject);               //새로 만든 인스턴스 파괴
            }
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                SceneManager.sceneLoaded -= Func_SceneLoaded;
            }
        }

        /// <summary>
        /// 포트 패널이 닫혀 있어도 매 프레임 열린 포트의 패킷을 읽는다.
        /// </summary>
        private void Update()
        {
            string packet;
            while ((packet = portController.Func_ReadLine()) != null)
            {
                Func_PacketReceive(packet);
            }
        }

        /// <summary>
        /// 씬이 바뀌면 진행 상태와 대기중인 타임아웃을 초기화한다.
        /// </summary>
        private void Func_SceneLoaded(Scene scene, LoadSceneMode mode)
        {
            IsGameStart = false;
            IsStepEnd = false;
            if (timeOutCoroutine != null)
            {
                StopCoroutine(timeOutCoroutine);
            }
        }

        /// <summary>
        /// 패킷 한 개 처리 함수
        /// </summary>
        public void Func_PacketReceive(string packet)
        {
            if (IsStepEnd)
            {
                return;
            }

            packet = packet.Trim();
            int colorId = 0;
            bool isDirection = Enum.IsDefined(typeof(Direction), packet);
            if (!isDirection && !(packet.StartsWith("Color ") && int.TryParse(packet.Substring(6), out colorId)))
            {
                Debug.LogWarning("알 수 없는 패킷: " + packet);
                return;
            }

            //도착 전 패킷은 게임을 시작하고 대기시간을 다시 잰다
            if (CurrentTag != "Destination")
            {
                IsGameStart = true;
                if (timeOutCoroutine != null)
                {
                    StopCoroutine(timeOutCoroutine);
                }
                timeOutCoroutine = StartCoroutine(Func_PacketTimeOut());
            }

            if (isDirection)
            {
                Direction direction = (Direction)Enum.Parse(typeof(Direction), packet);
                if (direction == Direction.Left || direction == Direction.Right)
                {
                    GP_SoundManager.Instance.Func_Rotation();
                }
                GP_CharacterController.OnUpdateDirection?.Invoke(direction);
                GP_TutorialView.OnBrainBlockCheckEvent?.Invoke(direction);
            }
            else
            {
                GP_CharacterController.OnUpdateColor?.Invoke(colorId);
                GP_MainStep.OnOptionCheckEvent?.Invoke();
            }
        }

        /// <summary>
        /// 대기시간 동안 패킷이 없으면 게임을 끝내고 미션 결과를 판정한다 (도착 전이면 실패).
        /// </summary>
        private IEnumerator Func_PacketTimeOut()
        {
            yield return new WaitForSeconds(PacketTimeOutSec);
            if (IsGameStart)
            {
                IsGameStart = false;
                GP_MainStep.OnMissionResultEvent?.Invoke();
            }
        }
    }
}
