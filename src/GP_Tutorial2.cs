/*
 * Second tutorial: sets the manager's step to Tutorial2 and wires the inherited page navigation,
 * retry and exit handlers, removing them again on destroy. It adds no behaviour of its own to
 * GP_MainTutorial.
 */
using UnityEngine;

namespace Allavex.BlockCoding.BrainBlockMode
{
    public class GP_Tutorial2 : GP_MainTutorial
    {
        // Start is called before the first frame update
        void Start()
        {
            GP_BrainBlockManager.Instance.enStep = Step.Tutorial2;
            PrevButton.onClick.AddListener(Func_PrevPage);
            NextButton.onClick.AddListener(Func_NextPage);
            ExitButton.onClick.AddListener(Func_Exit);
            RetryButton.onClick.AddListener(Func_ReTry);
            CloseButton.onClick.AddListener(Func_Exit);
        }

        private void OnDestroy()
        {
            PrevButton.onClick.RemoveListener(Func_PrevPage);
            NextButton.onClick.RemoveListener(Func_NextPage);
            ExitButton.onClick.RemoveListener(Func_Exit);
            RetryButton.onClick.RemoveListener(Func_ReTry);
            CloseButton.onClick.RemoveListener(Func_Exit);
        }
    }
}
