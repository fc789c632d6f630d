/*
 * Slides a container in from one UI height above. It places this object at the first UIRoot's
 * manualHeight, sets the tween target to the negative of that height, and starts the tween.
 * Disabling turns both off again.
 */
using UnityEngine;
using LpClient.Utility;

public class RaidStartEffect : MonoBehaviour
{
    public TweenPosition Container;

    void Start()
    {
        // With no UIRoot registered, nothing is positioned or started.
        if (UIRoot.list.Count > 0)
        {
            UIRoot uiRoot = UIRoot.list[0];
            int decal = uiRoot.manualHeight;

            Container.to.y = -decal;
            transform.localPosition = new Vector3(0, decal);
            Container.SetState(true);
        }
    }

    void OnDisable()
    {
        Container.SetState(false);
        gameObject.SetState(false);
    }
}
