/*
 * Shows a distance record on labels with an " m" suffix. Update shows the old value; Animate shows
 * the new value, restarts the target's tween and sets Done one frame later; Skip sets the new
 * value with the target at full scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class UINewRecordAnimation : IUIAnimation
{
    public UILabel[] labels;
    public Transform tweenTarget;

    int newValue;

    public IUIAnimation Update(int oldValue, int newValue)
    {
        this.newValue = newValue;

        SetLabels(oldValue.ToString());
        
        done = false;

        return this;
    }

    public override IEnumerator Animate ()
    {
        SetLabels(newValue.ToString());

        tweenTarget.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
        tweenTarget.SendMessage("Play", true, SendMessageOptions.DontRequireReceiver);

        yield return null;

        done = true;
    }

    public override void Skip()
    {
        tweenTarget.transform.localScale = Vector3.one;

        SetLabels(newValue.ToString());

        done = true;
    }

    public void SetLabels(string text)
    {
        foreach (UILabel label in labels)
        {
            label.text = text + " m";       
        }
    }
}
