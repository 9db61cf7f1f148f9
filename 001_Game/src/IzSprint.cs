/*
 * A dash run by IzSprintManager, which links the running ones through m_kPre/m_kNext and ticks
 * them. A dash counts its time down and hands itself back to the manager once it has none left;
 * Release clears it for its next run.
 */
public class IzSprint
{
    public IzSprint m_kNext = null;
    public IzSprint m_kPre = null;

    protected float m_fLeftTime = 0f;

    public void Release()
    {
        m_fLeftTime = 0f;
    }

    public void OnUpdate(float fIntervalTime)
    {
        m_fLeftTime -= fIntervalTime;
        if (m_fLeftTime <= 0f)
            IzSprintManager.ms_kSig.Deactive(this);
    }
}
