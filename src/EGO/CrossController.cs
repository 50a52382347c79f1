/*
 * Shows a crosshair mesh in VR mode and hides it in normal mode. It re-checks whenever GameOptions
 * raises its static mode-change event.
 */
using UnityEngine;

namespace EGO {
public class CrossController : MonoBehaviour
{
    GameOptions _gameO;

    void OnEnable()
    {
        // The static event is subscribed in OnEnable and unsubscribed in OnDisable, so a disabled
        // or destroyed crosshair no longer receives mode changes.
        GameOptions.changeModeAction += SetUpCrossCollider;
    }

    void OnDisable()
    {
        GameOptions.changeModeAction -= SetUpCrossCollider;
    }

    void Awake()
    {
        _gameO = FindObjectOfType<GameOptions>();
    }

    void Start()
    {
        
        SetUpCrossCollider();

    }

    public void SetUpCrossCollider() {


        // States other than normal and VR leave the renderer as it is.
        if (_gameO.myState == GameOptions.gameState.normalMode)
        {
            gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
        if (_gameO.myState == GameOptions.gameState.vrMode) {
            gameObject.GetComponent<MeshRenderer>().enabled = true;
        }

    }
}
}
