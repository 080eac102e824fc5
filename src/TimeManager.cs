/*
 * Runs three timed day phases, advancing a per-phase clock only while the game is started,
 * unpaused and a phase is active. Each Start method resets the clock to its phase length and
 * notifies the phase-change callback; afternoon and evening also swap the ambience loop and
 * restyle the sky through SetLightmap. When time runs out, PhaseComplete shows a between-phase or
 * final results popup. The recorded time of day picks the ambience replayed on resume.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    /// <summary>
    /// Invoked by each Start method after the new phase, clock and length are set, so listeners can
    /// read CurrentPhase and Timer.
    /// </summary>
    public delegate void CallbackPhaseChange();
    public CallbackPhaseChange m_CallbackPhaseChange;
    public MeshRenderer oBackgroundMat;
    public MeshRenderer oGroundMat;
    public Material oDawnMat;
    public Material oDayMat;
    public Material oDuskMat;

    /// <summary>
    /// True only between a Start method and PhaseComplete or QuitGame; Update advances the clock
    /// only while it holds.
    /// </summary>
    private bool m_InPhase = false;
    private float m_CurrentTime = 0.0f;
    private float m_TotalTime = 0.0f;
    private int m_CurrentPhase = 0;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before this object wakes and
    /// after it is destroyed.
    /// </summary>
    private static TimeManager m_Instance = null;
    private bool bPlayLackTime = false;
    public System.Collections.Generic.List<SpriteRenderer> oCloudList;

    public float m_Time_Morning = 90.0f;
    public float m_Time_Afternoon = 120.0f;
    public float m_Time_Evening = 90.0f;
    /// <summary>
    /// Fraction of the current phase elapsed, e.g. 30 of 120 afternoon seconds gives 0.25; it is
    /// not clamped, and 0/0 gives NaN before any phase starts.
    /// </summary>
    public float Timer
    {
        get
        {
            return m_CurrentTime / m_TotalTime;
        }
    }

    public int CurrentPhase
    {
        get
        {
            return m_CurrentPhase;
        }
    }

    public static TimeManager Instance
    {
        get
        {
            return m_Instance;
        }
    }

    void Awake()
    {
        m_Instance = this;
        bPlayLackTime = false;

        SetLightmap("Morning");
    }

    void OnDestroy()
    {
        m_Instance = null;
    }

    // Update is called once per frame
    void Update()
    {
        if (Singleton<GameplayManager>.Instance.IsGameStart && !Singleton<GameplayManager>.Instance.IsGamePaused && m_InPhase)
        {
            m_CurrentTime += Time.deltaTime;

            // Fires the timer warning once the clock is within five seconds of the end, e.g. at 85
            // s of a 90 s morning; the flag keeps it to once per phase until PhaseComplete clears
            // it.
            if (m_CurrentTime >= (m_TotalTime - 5.0f) && !bPlayLackTime)
            {
                bPlayLackTime = true;
                Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.ui_pl_timer);
            }

            if (m_CurrentTime >= m_TotalTime)
            {
                PhaseComplete();
            }
        }
    }

    /// <summary>
    /// Unlike the other phases, this starts no ambience and sets no sky. Those come from Awake;
    /// it only records the morning, so a resume after a quit restarts the morning ambience.
    /// </summary>
    public void StartMorning()
    {
        m_InPhase = true;
        m_CurrentPhase = 0;
        m_CurrentTime = 0.0f;
        m_TotalTime = m_Time_Morning;
        m_DayTime = "Morning";

        if (m_CallbackPhaseChange != null)
        {
            m_CallbackPhaseChange();
        }

    }

    public void StartAfternoon()
    {
        m_InPhase = true;
        m_CurrentPhase = 1;
        m_CurrentTime = 0.0f;
        m_TotalTime = m_Time_Afternoon;

        if (m_CallbackPhaseChange != null)
        {
            m_CallbackPhaseChange();
        }

        // Swaps the morning ambience loop for the noon one; StartEvening does the same from noon
        // to night.
        Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.mi_pl_morning);
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.mi_pl_noon);

        SetLightmap("Afternoon");
    }

    public void StartEvening()
    {
        m_InPhase = true;
        m_CurrentPhase = 2;
        m_CurrentTime = 0.0f;
        m_TotalTime = m_Time_Evening;

        if (m_CallbackPhaseChange != null)
        {
            m_CallbackPhaseChange();
        }

        Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.mi_pl_noon);
        Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.mi_pl_night);

        SetLightmap("Evening");
    }

    public void QuitGame()
    {
        m_InPhase = false;
        // -1 matches no phase, and "NONE" matches no case in OnApplicationPause, so a resume after
        // quitting replays no ambience but still restarts the music.
        m_CurrentPhase = -1;
        m_DayTime = "NONE";

        Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.mi_pl_night);
        Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.mi_pl_noon);
        Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.mi_pl_morning);
    }

    public GameObject m_Dawn_Sun;
    public GameObject m_Dusk_Sun;

    LightmapData[] lightmapdata = new LightmapData[2];
    string m_DayTime = "";
    /// <summary>
    /// Sets the background material, the active sun and the cloud tint for the named time of day,
    /// and records the name; an unknown name is recorded but changes nothing visible.
    /// </summary>
    public void SetLightmap(string sDayTime)
    {
        m_DayTime = sDayTime;
        switch (sDayTime)
        {
            case "Morning":
                // Morning uses the dusk material and dusk sun, evening the dawn material and dawn
                // sun; afternoon hides both suns.
                oBackgroundMat.material = oDuskMat;
                m_Dawn_Sun.SetActive(false);
                m_Dusk_Sun.SetActive(true);
                foreach (SpriteRenderer cloud in oCloudList)
                {
                    cloud.color = new Color(1.0f, 0.9f, 0.85f, 0.75f);
                }
                break;
            case "Afternoon":
                oBackgroundMat.material = oDayMat;
                m_Dawn_Sun.SetActive(false);
                m_Dusk_Sun.SetActive(false);
                foreach (SpriteRenderer cloud in oCloudList)
                {
                    cloud.color = new Color(1.0f, 1.0f, 1.0f, 0.75f);
                }
                break;
            case "Evening":
                oBackgroundMat.material = oDawnMat;
                m_Dawn_Sun.SetActive(true);
                m_Dusk_Sun.SetActive(false);
                foreach (SpriteRenderer cloud in oCloudList)
                {
                    cloud.color = new Color(0.9f, 0.6f, 0.3f, 0.75f);
                }
                break;
        }
    }

    private void PhaseComplete()
    {
        m_InPhase = false;
        bPlayLackTime = false;

        // Phases 0 and 1 show the between-phase popup and hand over to DayCycle; evening, or any
        // other value, stops the night loop and shows the final results.
        if (CurrentPhase == 0 || CurrentPhase == 1)
        {
            Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.ResultBetweenPopup, 0, null, "Popups", 0);
            Singleton<GameplayManager>.Instance.DayCycle();
        }
        else
        {
            Singleton<FabricManager>.Instance.StopSFX_2D(FabricManagerID.SoundEvent.mi_pl_night);
            Singleton<WindowsManager>.Instance.PushWindow(WindowID.ID.ResultPopup, 0, null, "Popups", 0);
        }
    }

    public void OnApplicationPause(bool paused)
    {
        // Only on resume: replays the ambience loop recorded in m_DayTime, then restarts the
        // music, so nothing plays here on pause.
        if(paused == false)
        {
            switch (m_DayTime)
            {
                case "Morning":
                    Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.mi_pl_morning);
                    break;
                case "Afternoon":
                    Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.mi_pl_noon);
                    break;
                case "Evening":
                    Singleton<FabricManager>.Instance.PlaySFX_2D(FabricManagerID.SoundEvent.mi_pl_night);
                    break;
            }
            Singleton<GameplayManager>.Instance.PlayMusic();
        }
    }
}
