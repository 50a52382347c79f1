/*
 * A component that sets its own GameObject active in Start.
 */
using UnityEngine;

namespace EGO {
    public class ButtonSetup : MonoBehaviour
    {

        void Start()
        {			
            this.gameObject.SetActive(true);
        }
    }
}
