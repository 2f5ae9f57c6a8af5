/*
 * Counts a number upward on one or more labels, with an optional suffix. Update shows the old
 * value and stores the target; Animate then steps toward the target every delta seconds, or Skip
 * jumps straight to it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class UILabelAnimation : IUIAnimation
{
    public UILabel[] labels;

    private int oldValue;
    private int newValue;
    private string sufix;

    /// <summary>
    /// Writes the labels directly, leaving the stored values and done untouched.
    /// </summary>
    public void UpdateWithoutAnimation(int newValue, string sufix)
    {
        foreach (UILabel label in labels)
        {
            label.text = newValue + sufix;
        }
    }

    public IUIAnimation Update(int oldValue, int newValue, string sufix = "")
    {
        this.oldValue = oldValue;
        this.newValue = newValue;
        this.sufix = sufix;

        foreach (UILabel label in labels)
        {
            label.text = oldValue + sufix;
        }

        done = false;

        return this;
    }

    public override IEnumerator Animate()
    {
        int currentValue = oldValue;
        // The division is done in integers first. From 0 to 500 over 2 seconds: (500 / 2) * 0.02 =
        // 5 per step. From 0 to 30: 15 * 0.02 = 0.3, which truncates to 0 and is raised to 1. An
        // updateSeconds of zero throws DivideByZeroException.
        int increment = Mathf.Max((int) (((newValue - oldValue) / updateSeconds) * delta), 1);

        while (currentValue < newValue)
        {
            currentValue += increment;

            foreach (UILabel label in labels)
            {
                label.text = currentValue + sufix;
            }

            yield return new WaitForSeconds(delta);
        }

        // The last step can overshoot, so the labels are set to the exact target here; when
        // newValue is not above oldValue the loop is skipped and only this step sets them.
        if (currentValue >= newValue)
        {
            foreach (UILabel label in labels)
            {
                label.text = newValue + sufix;
            }
        }

        done = true;
    }

    public override void Skip()
    {
        foreach (UILabel label in labels)
        {
            label.text = newValue + sufix;
        }

        done = true;
    }
}
