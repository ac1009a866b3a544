/*
 * Reports a screen change when this object is enabled and, on disable, reports the screen that was
 * current before it, but only if this screen is still current.
 */
using UnityEngine;


public class DeltaDNAFormScreenChangeEvent : MonoBehaviour
{
    public DeltaDNAManager.Screen screen;
    
    private DeltaDNAManager.Screen _lastScreen;

    private void OnEnable()
    {       
        _lastScreen = DeltaDNAManager.currentScreen;
        DeltaDNAManager.SendScreenChangeEvent(screen);
    }

    private void OnDisable()
    {
        if(DeltaDNAManager.currentScreen == this.screen)
        {
            DeltaDNAManager.SendScreenChangeEvent(_lastScreen);
        }
    }
}
