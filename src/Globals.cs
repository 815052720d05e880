using UnityEngine;

/// <summary>
/// Settings, records and the saved game, kept across scenes; the values in PlayerPrefs survive a restart.
/// </summary>
public class Globals : MonoBehaviour
{
    public enum eDifficulty { Easy, Medium, Hard }

    public eDifficulty currentDiff;
    public bool isDailyChallenge;
    public int selectedDay;
    public GameObject cardPrefab;
    public Color BGColor;

    public PrefBool showAsk4Rate = new PrefBool("showAsk4Rate", true);
    public PrefBool showMoves = new PrefBool("showMoves", true);
    public PrefBool showTime = new PrefBool("showTime", true);
    public PrefBool savedGame = new PrefBool("savedGame", false);

    public PrefInt gameInARow = new PrefInt("gameInARow");
    public PrefInt globalBestScore = new PrefInt("globalBestScore");
    public PrefInt EasyScore = new PrefInt("EasyScore");
    public PrefInt MediumScore = new PrefInt("MediumScore");
    public PrefInt HardScore = new PrefInt("HardScore");

    public PrefMap bestScore = new PrefMap("bestScore");
    public PrefMap winning_streaks = new PrefMap("winning_streaks");
    public PrefMap cardStateDeck = new PrefMap("cardStateDeck");
    public PrefMap cardStateColor = new PrefMap("cardStateColor");
    public PrefMap cardStateValue = new PrefMap("cardStateValue");
    public PrefMap cardStateIndexInDeck = new PrefMap("cardStateIndexInDeck");
    public PrefMap cardInitialDeck = new PrefMap("cardInitialDeck");
    public PrefMap cardInitialColor = new PrefMap("cardInitialColor");
    public PrefMap cardInitialValue = new PrefMap("cardInitialValue");
    public PrefMap cardInitialIndexInDeck = new PrefMap("cardInitialIndexInDeck");

    private static Globals instance = null;
    public static Globals Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<Globals>();
            }
            return instance;
        }
    }

    void Awake()
    {
        // Each scene brings a copy; only the first one stays, across scene loads.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public class PrefBool
    {
        private string key;
        private bool byDefault;

        public PrefBool(string key, bool byDefault)
        {
            this.key = key;
            this.byDefault = byDefault;
        }

        public bool val
        {
            get { return PlayerPrefs.GetInt(key, byDefault ? 1 : 0) == 1; }
            set { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        }
    }

    public class PrefInt
    {
        private string key;

        public PrefInt(string key)
        {
            this.key = key;
        }

        public int val
        {
            get { return PlayerPrefs.GetInt(key, 0); }
            set { PlayerPrefs.SetInt(key, value); }
        }
    }

    public class PrefMap
    {
        private string key;

        public PrefMap(string key)
        {
            this.key = key;
        }

        public int this[string name]
        {
            get { return PlayerPrefs.GetInt(key + name, 0); }
            set { PlayerPrefs.SetInt(key + name, value); }
        }

        public int this[int name]
        {
            get { return this[name.ToString()]; }
            set { this[name.ToString()] = value; }
        }
    }
}
