/*
 * Plays story pages in order, each for individualScreenTime seconds of real time. Update fades out
 * the current page at its deadline, and OnAnimationEnd, once that page reports Played, disables it
 * and activates the next one, closing the screen after the last. Reopening after pages have been
 * shown resets every Played flag and starts again from page zero.
 */
using UnityEngine;

public class UIStoryScreen : UIScreen
{
    public ChangeImageAnimation[] storyPage;
    public float individualScreenTime = 6;

    private int currentPage = 0;
    private float lastTime;

    private void Update()
    {
        if (lastTime < Time.realtimeSinceStartup)
        {
            lastTime = Time.realtimeSinceStartup + individualScreenTime;                

            CloseAnimation();
        }
    }

    public override void Open()
    {
        if (currentPage > 0)
        {
            OnGameLoaded();
        }

        base.Open();

        ActivateScreen(currentPage++);
        enabled = true;
    }

    private void ActivateScreen(int index)
    {
        if (index >= storyPage.Length)
        {
            Close();
            this.enabled = false;
            return;
        }
        
        // A newly activated page gets 0.6 seconds beyond the normal interval, while the later
        // resets in Update add only individualScreenTime.
        lastTime = Time.realtimeSinceStartup + 0.6f + individualScreenTime;

        if (storyPage[index] != null)
        {
            storyPage[index].enabled = true;
        }
    }

    private void ClosePage()
    {
        // currentPage always points one past the shown page because ActivateScreen is called with
        // a post-increment.
        storyPage[currentPage - 1].enabled = false;

        ActivateScreen(currentPage++);
    }

    private void CloseAnimation()
    {
        storyPage[currentPage-1].FadeOut();
    }

    private void OnAnimationEnd()
    {
        if (storyPage[currentPage - 1].Played)
        {
            ClosePage();
        }
    }

    private void OnGameLoaded()
    {
        Debug.Log("[UIStoryScreen] OnGameLoaded");

        currentPage = 0;

        foreach (ChangeImageAnimation page in storyPage)
        {
            page.Played = false;
        }

        enabled = false;
    }
}
