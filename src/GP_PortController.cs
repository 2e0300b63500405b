using System;
using System.IO.Ports;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Allavex.BlockCoding.BrainBlockMode
{
    /// <summary>
    /// 포트 설정 패널: 입력한 이름의 시리얼 포트를 열고, GP_BrainBlockManager가 그 줄들을 읽는다.
    /// </summary>
    public class GP_PortController : MonoBehaviour
    {
        [SerializeField] private TMP_InputField portNameInput;     //포트 이름 입력
        [SerializeField] private Button connectButton;             //연결 버튼

        private SerialPort serialPort;
        private string received = "";                              //아직 줄이 끝나지 않은 패킷

        private void Start()
        {
            connectButton.onClick.AddListener(Func_Connect);
        }

        private void OnDestroy()
        {
            connectButton.onClick.RemoveListener(Func_Connect);
            Func_Close();
        }

        /// <summary>
        /// 포트 연결 함수: 열리면 패널을 닫는다.
        /// </summary>
        private void Func_Connect()
        {
            Func_Close();
            try
            {
                serialPort = new SerialPort(portNameInput.text) { NewLine = "\n" };
                serialPort.Open();
                Debug.Log("포트 열림: " + portNameInput.text);
                gameObject.SetActive(false);
            }
            catch (Exception e)
            {
                Debug.LogWarning("포트를 열 수 없습니다: " + portNameInput.text + " (" + e.Message + ")");
                serialPort = null;
            }
        }

        private void Func_Close()
        {
            serialPort?.Close();
            serialPort = null;
            received = "";
        }

        /// <summary>
        /// 받은 줄 하나를 돌려준다. 끝난 줄이 없으면 null.
        /// </summary>
        public string Func_ReadLine()
        {
            if (serialPort != null && serialPort.IsOpen && serialPort.BytesToRead > 0)
            {
                received += serialPort.ReadExisting();
            }
            int end = received.IndexOf('\n');
            if (end < 0)
            {
                return null;
            }
            string line = received.Substring(0, end);
            received = received.Substring(end + 1);
            return line;
        }
    }
}
