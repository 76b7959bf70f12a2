using UnityEngine;

/// <summary>
/// Singleton that counts lives and refills them one at a time every TIME_FOR_NEW_LIFE seconds, also
/// across app pauses and restarts, saving state to PlayerPrefs.
/// </summary>
public class TimeManager : MonoBehaviour
{
    public static TimeManager Instance;
    public int MinutesLeft;
    public int SecondsLeft;
    public int NumLives = 10;
    public readonly int MAX_NUM_LIVES = 10;
    private readonly int TIME_FOR_NEW_LIFE = 1800; // 30 minutes

    #region PRIVATE

    /// <summary>
    /// Seconds left until the next life; only counts down while NumLives is below MAX_NUM_LIVES.
    /// </summary>
    private float _timeLeftUntilNewLife = 1800; // 30 minutes
	
    #endregion

    /// <summary>
    /// The first copy survives scene loads; a copy woken by loading its scene again is destroyed.
    /// </summary>
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        UpdateLivesOnAwake();
    }

    /// <summary>
    /// On pause, saves the remaining countdown; on resume, credits lives earned while away.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            if (NumLives < MAX_NUM_LIVES)
            {
                // Set time left
                PlayerPrefs.SetFloat("TimeLeftTillNextLife", _timeLeftUntilNewLife);
                SetTimeForLifeRegen();
            }
        }
        else
        {
            UpdateLivesOnAwake();
        }
    }

    /// <summary>
    /// A first run with no saved count stores the default NumLives; otherwise lives earned while
    /// away are credited when below the cap.
    /// </summary>
    private void UpdateLivesOnAwake()
    {
        // Get number of lives
        if (PlayerPrefs.HasKey("NumberOfLives"))
        {
            NumLives = PlayerPrefs.GetInt("NumberOfLives");

            if (PlayerPrefs.GetInt("NumberOfLives") < MAX_NUM_LIVES)
            {
                GetLivesGainedWhileAway();
            }
        }
        else
        {
            PlayerPrefs.SetInt("NumberOfLives", NumLives);
        }
    }

    /// <summary>
    /// Reads the saved regen timestamp and saved countdown, then works out lives earned and the
    /// leftover time for the next one.
    /// </summary>
    private void GetLivesGainedWhileAway()
    {
        System.DateTime convertedTime = ConvertStringToDateTime(PlayerPrefs.GetString("TimeForLifeRegenBinary"));
        System.DateTime currentTime = System.DateTime.UtcNow;
        int differenceInSeconds = GetDifferenceOfTimesInSeconds(convertedTime, currentTime);
        float timeLeftTillNextLife = PlayerPrefs.GetFloat("TimeLeftTillNextLife");

        // Convert time left over to be used later. If the difference in seconds is less than the time left until the next life was given
        // Just get the total different from the difference in seconds and that. 
        // Otherwise, get how many lives they deserve were gived, then get how much time left over after those were given and save that to be used later
        // ie: 1.35 lives. Then get the time left over from that. Then when they get to the next life, they only have to wait the remaining time for the next live repeat

        float difference;
        float timeLeftOverForNextLife = 0;
        float amountOfLivesGained = 0;
        int amountOfLivesGainedFixed = 0;


        // if time left is longer than the difference between the two dates greater than what we currently have
        if (differenceInSeconds > timeLeftTillNextLife)
        {
            // Elapsed time passed the saved countdown, so at least one life was earned.
            NumLives++;
            difference = differenceInSeconds - timeLeftTillNextLife;
            amountOfLivesGained = difference / TIME_FOR_NEW_LIFE;
            // Example: 1000 s saved left, 5500 s away gives 4500 s over, 4500 / 1800 = 2.5, so 1 +
            // 2 = 3 lives and (1 - 0.5) * 1800 = 900 s left.
            amountOfLivesGainedFixed = Mathf.FloorToInt(amountOfLivesGained);

            // Get time with given amount of lives
            timeLeftOverForNextLife = (1 - (amountOfLivesGained - amountOfLivesGainedFixed)) * TIME_FOR_NEW_LIFE;
        }
        else
        {
            // Not enough time passed for a life; the countdown keeps the remainder.
            difference = timeLeftTillNextLife - differenceInSeconds;
            timeLeftOverForNextLife = difference;
        }


        NumLives += amountOfLivesGainedFixed;
        if (NumLives >= MAX_NUM_LIVES)
        {
            NumLives = MAX_NUM_LIVES;
        }
        else if (NumLives < MAX_NUM_LIVES)
        {
            // Restamps the regen time with now, since the leftover is measured from this moment.
            SetTimeForLifeRegen();
            _timeLeftUntilNewLife = timeLeftOverForNextLife;
        }

        PlayerPrefs.SetInt("NumberOfLives", NumLives);
    }

    public void AddLives(int amount)
    {
        Debug.Log("Adding: " + amount);
        Debug.Log("NumLives before: " + NumLives);

        NumLives += amount;

        Debug.Log("NumLives After: " + NumLives);

        // Resets the full countdown whenever lives stay below the cap, even if a countdown was
        // running.
        if (NumLives < MAX_NUM_LIVES)
        {
            SetTimeForLifeRegen();
            _timeLeftUntilNewLife = TIME_FOR_NEW_LIFE;
        }
        else
        {
            NumLives = MAX_NUM_LIVES;
        }
        PlayerPrefs.SetInt("NumberOfLives", NumLives);
    }

    /// <summary>
    /// Takes one life and never goes below zero; starts the countdown only when leaving the cap.
    /// </summary>
    public void RemoveALife()
    {
        // Start timer if there is no timer
        if (NumLives == MAX_NUM_LIVES)
        {
            SetTimeForLifeRegen();
            _timeLeftUntilNewLife = TIME_FOR_NEW_LIFE;
        }

        NumLives--;

        if (NumLives < 0)
        {
            NumLives = 0;
        }

        PlayerPrefs.SetInt("NumberOfLives", NumLives);
    }

    private void Update()
    {
        if (NumLives < MAX_NUM_LIVES)
        {
            _timeLeftUntilNewLife -= Time.deltaTime;
            MinutesLeft = Mathf.FloorToInt(_timeLeftUntilNewLife / 60.0f);
            SecondsLeft = (int)_timeLeftUntilNewLife % 60;

            // Lives come one at a time; AddLives resets the countdown to the full period.
            if (_timeLeftUntilNewLife <= 0)
            {
                AddLives(1);
            }
        }
    }

    public long ConvertDateTimeToBinary(System.DateTime time)
    {
        return time.ToBinary();
    }

    /// <summary>
    /// Expects the string written by SetTimeForLifeRegen; long.Parse throws on a missing or
    /// malformed value.
    /// </summary>
    public System.DateTime ConvertStringToDateTime(string binaryTime)
    {
        long decodedDateTimeBinary = long.Parse(binaryTime);
        return System.DateTime.FromBinary(decodedDateTimeBinary);
    }

    public void SetTimeForLifeRegen()
    {
        PlayerPrefs.SetString("TimeForLifeRegenBinary", ConvertDateTimeToBinary(System.DateTime.UtcNow).ToString());
    }

    /// <summary>
    /// Returns whole seconds from serverTime to currentTime, truncated; negative if currentTime is
    /// earlier.
    /// </summary>
    public int GetDifferenceOfTimesInSeconds(System.DateTime serverTime, System.DateTime currentTime)
    {
        return (int)currentTime.Subtract(serverTime).TotalSeconds;
    }

    /// <summary>
    /// Saves the countdown on quit so the next launch can resume it.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (NumLives < MAX_NUM_LIVES)
        {
            // Set time left
            PlayerPrefs.SetFloat("TimeLeftTillNextLife", _timeLeftUntilNewLife);
            SetTimeForLifeRegen();
        }
    }
}
