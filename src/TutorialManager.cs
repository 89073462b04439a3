/*
 * Runs a tutorial video in its own panel. PrepareVideo shows the panel with a loading overlay and
 * starts preparing; when preparation finishes, the player's event calls PlayVideo, which hides the
 * overlay, plays the video and counts at most one viewing per day on UIManager. The close button
 * and the end of the clip both call StopVideo, which stops playback and hides the panel.
 */
using Aptitude;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class TutorialManager : MonoBehaviour
{
    public VideoPlayer tutorialVideo;
    public Button closeButton;
    public GameObject loadingPanel;
    private void Awake()
    {
        // Hooks are added once here, so PlayVideo runs only after Prepare finishes and never
        // before.
        closeButton.onClick.AddListener(StopVideo);   
        EnablePanel(false);
        tutorialVideo.loopPointReached += OnVideoComplete;
        tutorialVideo.prepareCompleted += PlayVideo;
    }

    public void EnablePanel(bool enable)
    {
        this.gameObject.SetActive(enable);
    }

    public void PrepareVideo()
    {
        EnablePanel(true);
        loadingPanel.SetActive(true);
        tutorialVideo.Prepare();
    }


    /// <summary>
    /// The optional parameter lets the same method serve both as the prepareCompleted handler and
    /// as a direct call.
    /// </summary>
    public void PlayVideo(VideoPlayer vp = null)
    {
        // Frees the render texture's GPU memory; Unity recreates it the next time the player
        // renders into it.
        tutorialVideo.targetTexture.Release();
        loadingPanel.SetActive(false);
        tutorialVideo.Play();

        // Drops the time of day, so two plays on the same calendar day compare equal and the count
        // rises only once.
        System.DateTime playedDate = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        if (UIManager.Instance.currentDate != playedDate)
        {
            UIManager.Instance.currentDate = playedDate;
            UIManager.Instance.tutorialPlayed = UIManager.Instance.tutorialPlayed + 1;
            UIManager.Instance.SaveUser();
        }
    }

    public void StopVideo()
    {
        tutorialVideo.Stop();
        EnablePanel(false);
    }

    public void OnVideoComplete(VideoPlayer vp)
    {
        StopVideo();
        EnablePanel(false);
    }

    
}
