/*
 * Shows an ad on start, then plays a full-screen cinematic once after a one-second buffer, and
 * after the second buffer period loads terrain and returns to the title scene.
 */
using UnityEngine;

public class CinemaManager : Manager
{
    private float m_timer;
    private float m_bufferTimer = 1.0f;
    private bool m_playedVideo;
    private bool m_leaving;
    void Start()
    {
        m_timer = 0;
        m_playedVideo = false;
        m_leaving = false;
        ServiceLocator.Get.GetService<PugAdManager>().ShowAd_PlayButton();
    }

    void Update()
    {
        m_timer += Time.deltaTime;
        // The video starts on the first frame where m_timer is between 1 and 2 seconds, and
        // m_playedVideo stops it from starting again.
        if(m_timer > m_bufferTimer && m_timer <= m_bufferTimer * 2 && !m_playedVideo)
        {
            m_playedVideo = true;
            string cinematicPath = 
                "PugCinematic.mp4";
			Handheld.PlayFullScreenMovie(cinematicPath, Color.white, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
        }
        else if(m_timer > m_bufferTimer * 2)
        {
            // Once past 2 seconds, the first frame only sets m_leaving, so the level loads on the
            // following frame.
            if (m_leaving)
            {
                LoadNewLevel();
            }
            else
            {
                m_leaving = true;
            }
            
        }
    }

    void LoadNewLevel()
    {
        TerrainLoader.instance.LoadLevelsImmediately(TerrainType.CHARLIE);
        SceneChangeManager.ChangeScene(SceneEnum.TITLE, false);
    }
}
