/*
 * Fills the LoopScrollRect on the same object with its cells once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    [RequireComponent(typeof(LoopScrollRect))]
    [DisallowMultipleComponent]
    public class InitOnStart : MonoBehaviour
    {
        void Start()
        {
            GetComponent<LoopScrollRect>().RefillCells();
        }
    }
}
