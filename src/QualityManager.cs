/// <summary>
/// Reports whether the device is low-end; the flag is always false, reset on each Awake.
/// </summary>
public class QualityManager : Singleton<QualityManager>
{
    private bool m_IsLowEndDevice = false;

    public override void Awake()
    {
        m_IsLowEndDevice = false;
        base.Awake();
    }

    void Start()
    {
    }

    public bool IsLowEndDevice()
    {
        return m_IsLowEndDevice;
    }
}
