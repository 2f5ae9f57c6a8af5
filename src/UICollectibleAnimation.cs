/*
 * Shows the collectible panel for the current collectible. Update records whether it was earned
 * and prepares the localized title and description. Animate or Skip then writes those texts to the
 * labels and shows the matching icon: Animate plays the tween and sets Done after one second,
 * while Skip sets the final scale at once. Reset clears the labels and icons before the panel is
 * reused. Update and SetIcon both read CollectiblesManager.CurrentCollectible, so the text and the
 * icon agree only while that index stays the same between the calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class UICollectibleAnimation : IUIAnimation
{
    public UILabel title;
    public UILabel desc;
    public UILabel notCollected;
    public UITweener tweenTarget;
    public List<string> collectibleKeys;

    public List<GameObject> collectibleIcons;

    private bool gotCollectible = false;

    private string collectibleTitle = string.Empty;
    private string collectibleDesc = string.Empty;
    private string notCompleted = string.Empty;

    static int ccc = 0;

    /// <summary>
    /// Returns this so the caller can go straight on to Animate or Skip; clearing done marks the
    /// step as pending.
    /// </summary>
    public IUIAnimation Update(bool gotCollectible)
    {
        this.gotCollectible = gotCollectible;
        var currentCollectible = GameManager.CollectiblesManager.CurrentCollectible;

        if (gotCollectible)
        {
            collectibleTitle = GetTitle(currentCollectible);
            collectibleDesc = GetDesc(currentCollectible);
            notCompleted = string.Empty;
        }
        else
        {
            collectibleTitle = string.Empty;
            collectibleDesc = string.Empty;
            notCompleted = string.Empty;
        }

        done = false;

        return this;
    }

    public override IEnumerator Animate()
    {
        title.text = collectibleTitle;
        desc.text = collectibleDesc;
        notCollected.text = notCompleted;

        SetIcon();

        tweenTarget.Reset();
        tweenTarget.Play(true);

        // Done is set only after this one-second wait, which gives the tween time to play.
        yield return new WaitForSeconds(1f);

        done = true;
        yield return null;
    }

    public override void Skip()
    {
        // Jumps to the tween's full scale without playing it, so the panel appears at once.
        tweenTarget.transform.localScale = Vector3.one;

        title.text = collectibleTitle;
        desc.text = collectibleDesc;
        notCollected.text = notCompleted;
        SetIcon();

        done = true;
    }

    private string GetTitle(int currentCollectible)
    {
        return Localization.instance.Get("resultsCollectibleTitle");
    }

    private string GetDesc(int currentCollectible)
    {
        // The current collectible index is also an index into collectibleKeys, so the list needs
        // an entry for every index the manager can report.
        return Localization.instance.Get(collectibleKeys[currentCollectible]);
    }

    public void Reset()
    {
        if (title)
            title.text = string.Empty;
        if (desc)
            desc.text = string.Empty;
        if (notCollected)
            notCollected.text = string.Empty;

        // Here icons are turned off together with their children, whereas HideIcons deactivates
        // only the icon objects.
        foreach (GameObject icon in collectibleIcons)
        {
            if(icon != null)
                icon.SetActiveRecursively(false);
        }
    }

    public void HideIcons()
    {
        foreach (GameObject icon in collectibleIcons)
        {
            if (icon != null)
                icon.SetActive(false);
        }
    }

    public void SetIcon()
    {
        HideIcons();
        var current = GameManager.CollectiblesManager.CurrentCollectible;

        // An index past the icon list, or a collectible that was not earned, leaves every icon
        // hidden instead of throwing.
        if (current >= collectibleIcons.Count)
            return;

        if (!gotCollectible)
            return;

        collectibleIcons[current].SetActive(true);
    }
}
