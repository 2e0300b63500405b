/*
 * First tutorial: marks the manager's step as Tutorial1 and wires the inherited page buttons. It
 * picks the Korean or English device-check picture from the current language and adds a button
 * that opens the Windows Device Manager. Exit and Close both return to the tutorial selection
 * scene.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

namespace Allavex.BlockCoding.BrainBlockMode
{
    public class GP_Tutorial1 : GP_MainTutorial
    {
        [SerializeField] private Button deviceManagerPopupButton;

        [SerializeField] private Image deviceCheckImage;
        [SerializeField] private Sprite enImage;
        [SerializeField] private Sprite korImage;

        // Start is called before the first frame update
        void Start()
        {
            // Set in Start so that code checking enStep sees Tutorial1 while this scene runs.
            GP_BrainBlockManager.Instance.enStep = Step.Tutorial1;
            PrevButton.onClick.AddListener(Func_PrevPage);
            NextButton.onClick.AddListener(Func_NextPage);
            ExitButton.onClick.AddListener(Func_Exit);
            RetryButton.onClick.AddListener(Func_ReTry);
            CloseButton.onClick.AddListener(Func_Exit);
            deviceManagerPopupButton.onClick.AddListener(Func_DeviceManagerPopupShow);
            // Any language other than Korean gets the English picture.
            if(GP_LocalizationManager.Instance.CurrentLanguage == Language.Korean)
            {
                deviceCheckImage.sprite = korImage;
            }
            else
            {
                deviceCheckImage.sprite = enImage;
            }
        }

        private void OnDestroy()
        {
            PrevButton.onClick.RemoveListener(Func_PrevPage);
            NextButton.onClick.RemoveListener(Func_NextPage);
            ExitButton.onClick.RemoveListener(Func_Exit);
            RetryButton.onClick.RemoveListener(Func_ReTry);
            CloseButton.onClick.RemoveListener(Func_Exit);
        }

        void Func_DeviceManagerPopupShow()
        {
            // Shell execution lets the operating system open the .msc console file with its
            // registered handler.
            ProcessStartInfo psi = new ProcessStartInfo
            {
                FileName = "devmgmt.msc",
                UseShellExecute = true,
                Verb = "open"
            };

            Process.Start(psi);
        }
    }

}
