/*
 * Animates the collectible progress bar. Init shows the bar and icon for the collectible that was
 * current before; Update finds the first uncompleted collectible in the new list; Animate fills
 * the bar collectible by collectible up to that one. Each completed collectible along the way
 * triggers the accumulative results screen through SendMessage and is handed to the pop-up. Skip
 * shows only the end state. Init and Update must both run before Animate or Skip.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class UIProgressBarAnimation : IUIAnimation
{
    public UIFilledSprite progressBar;
    public UISprite icon;

    public UICollectablePopUp popUp;
    public GameObject resultsManager;

    private List<Collectable> newCollectables;

    private float oldValue;
    private int oldIndex = 0;
    private int newIndex;

    public IUIAnimation Init(int oldIndex, List<Collectable> oldCollectables)
    {
        this.oldIndex = oldIndex;
        // An empty list shows an empty bar and leaves the icon unchanged.
        this.oldValue = oldCollectables.Count > 0 ? oldCollectables[oldIndex].Progress : 0f;

        progressBar.fillAmount = this.oldValue;
        if(oldCollectables.Count > 0)
        icon.spriteName = oldCollectables[oldIndex].Icon;

        done = false;

        return this;
    }

    public IUIAnimation Update(List<Collectable> newCollectables)
    {
        this.newCollectables = newCollectables;
        // This is -1 when every collectible is completed; Animate's loop then never runs and Skip
        // returns at once.
        this.newIndex = newCollectables.FindIndex(c => !c.Completed);

        done = false;

        return this;
    }

    public override IEnumerator Animate()
    {
        float currentValue = oldValue;

        // Only indices below newIndex can be completed, so the i + 1 used below is at most
        // newIndex and stays in range.
        for (int i = oldIndex; i <= newIndex; i++)
        {
            float newValue = newCollectables[i].Progress;

            while (currentValue < newValue)
            {
                // Fills by delta per step and waits delta seconds each time: with 0.02, an empty
                // bar reaches 1 after 50 steps, which takes at least one second.
                currentValue = Mathf.Min(newValue, currentValue + delta);
                progressBar.fillAmount = currentValue;

                yield return new WaitForSeconds(delta);
            }

            // Reaching the first uncompleted collectible ends the animation with its partial
            // progress left on the bar.
            if (!newCollectables[i].Completed)
            {
                done = true;

                yield break;
            }
            else
            {
                resultsManager.SendMessage("ShowFirstScreenAccumulative", SendMessageOptions.DontRequireReceiver);
                popUp.Collectable = newCollectables[i];
            }


            // After a completed collectible the bar starts again from empty for the next one.
            currentValue = 0f;
            icon.spriteName = newCollectables[i + 1].Icon;
        }

        done = true;
    }

    public override void Skip()
    {
        if (newIndex < 0)
        {
            done = true;
            return;
        }

        progressBar.fillAmount = newIndex < newCollectables.Count ? newCollectables[newIndex].Progress : 0f;
        icon.spriteName = newCollectables[newIndex].Icon;

        // Only the collectible at oldIndex can raise the pop-up here, even if later ones were
        // completed too.
        if (newCollectables[oldIndex].Completed)
        {
            resultsManager.SendMessage("ShowFirstScreenAccumulative", SendMessageOptions.DontRequireReceiver);
            popUp.Collectable = newCollectables[oldIndex];
        }

        done = true;
    }
}
