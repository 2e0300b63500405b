/*
 * An empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;

namespace Allavex.BlockCoding.BrainBlockMode
{
    public class GP_LobbyController : MonoBehaviour
    {
    }
}
