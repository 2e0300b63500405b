/*
 * Sets the manager's step from the serialized enStep on Start. It also offers public methods that
 * reload the current scene or load the tutorial selection scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Allavex.BlockCoding.BrainBlockMode
{
    public class GP_TutorialController : MonoBehaviour
    {
        public Step enStep;
        // Start is called before the first frame update
        void Start()
        {
            GP_BrainBlockManager.Instance.enStep = enStep;
        }

        public void Func_Init()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }

        public void Func_ReturnTutorialSelect()
        {
            SceneManager.LoadScene("Tutorial Select");
        }
    }
}
