/*
 * Tracks a daily free spin: a stored tick timestamp of the last free turn plus the interval gives
 * the next free time, and Init shows the red point only once that time has passed.
 */
using UnityEngine;

public class LuckySpin : MonoBehaviour
{
    private const string LAST_FREE_TURN_TIME_NAME = "LastFreeTurnTimeTicks";
    /// <summary>
    /// Set in Awake to the latest instance.
    /// </summary>
    public static LuckySpin Instance;
    public Transform trans_redPoint;

    int _timerMaxHours = 24;
    private int _timerRemainingHours;
    private int _timerRemainingMinutes;

    private int _timerRemainingSeconds;
    /// <summary>
    /// Never assigned here, so both stay 0.
    /// </summary>
    private int _timerMaxMinutes;
    private int _timerMaxSeconds;

    System.DateTime _nextFreeTurnTime;


    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Init();
    }

    #region 初始化参数
    public void Init()
    {
        if (!PlayerPrefs.HasKey(LAST_FREE_TURN_TIME_NAME))
        {
            // Seeding seven days back makes a first run due: next free time lands six days ago,
            // all span parts are negative, and the red point shows.
            PlayerPrefs.SetString(LAST_FREE_TURN_TIME_NAME, System.DateTime.Now.AddDays(-7).Ticks.ToString());
        }
        SetNextFreeTime();
        // Uses span components, not totals, so whole days are dropped.
        _timerRemainingHours = (_nextFreeTurnTime - System.DateTime.Now).Hours;
        _timerRemainingMinutes = (_nextFreeTurnTime - System.DateTime.Now).Minutes;
        _timerRemainingSeconds = (_nextFreeTurnTime - System.DateTime.Now).Seconds;
        if (_timerRemainingHours <= 0 && _timerRemainingMinutes <= 0 && _timerRemainingSeconds <= 0)
        {
            trans_redPoint.gameObject.SetActive(true);
        }
        else
        {
            trans_redPoint.gameObject.SetActive(false);
        }
    }
    public void SetNextFreeTime()
    {
        _timerRemainingHours = _timerMaxHours;
        _timerRemainingMinutes = _timerMaxMinutes;
        _timerRemainingSeconds = _timerMaxSeconds;

        // Without the key, the fallback of now puts the next free time 24 hours ahead.
        _nextFreeTurnTime = new System.DateTime(System.Convert.ToInt64(PlayerPrefs.GetString(LAST_FREE_TURN_TIME_NAME, System.DateTime.Now.Ticks.ToString()))).AddHours(_timerMaxHours).AddMinutes(_timerMaxMinutes).AddSeconds(_timerMaxSeconds);
    }
    #endregion
}
