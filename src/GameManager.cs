/*
 * Holds game-wide settings and progress as static state shared across scenes: audio clips and
 * music control, menu colours, feature toggles, current difficulty and level, stars per level and
 * live game flags. Progress and settings persist through PlayerPrefs. The static constructor sizes
 * the star tables, loads saved values and totals the stars before any member is used. Star changes
 * go through setLevelStars, which saves and recounts, while the music calls need setSounds to have
 * found the music player first.
 */
using UnityEngine;

public static class GameManager
{
		// Audio
		public static AudioClip menuMusic = null;
		public static AudioClip gameMusic = null;
		public static AudioClip buttonOverSound = null;
		public static AudioClip buttonPressSound = null;
		public static AudioClip pickupSound = null;
		public static AudioClip putdownSound = null;
		public static AudioClip whooshSound = null;
		
		// Colours
		public static Color menuColourNormal = Color.white;
		public static Color menuColourOver = Color.white;
		public static Color menuColourLocked = Color.black;
		
		// General
		public static bool musicOn = true;
		public static bool soundOn = true;
        public static bool editorOn = true;
        public static bool debugOn = true;
        public static bool gameMenuOn = false;
        public static bool storeReady = false;
        public static bool storeEnabled = true;
        public static string unlockPrice = string.Empty;
        public static string hintsPrice = string.Empty;
        public static bool gameUnlocked = false;
        public static bool firstRun = true;

        public static string[] diffDescription = 
        { 
            "EASY",
            "MEDIUM",
            "HARD",
            "EXPERT"
        };
		
		// Game
		public static int currentDifficulty = 0;
		public static int currentLevel = 0;
		public static int movesTaken = 0;
		public static int numStarsWon = 0;
		/// <summary>
		/// One row per difficulty, filled in the static constructor with numLevels + 1 entries so
		/// levels 1 to 100 index directly.
		/// </summary>
		public static int[][] levelStars = new int[4][];
        public static int gridSize = 12;
        public static int numHints = 0;
        public static int hintRewardPerDifficulty = 20;
        private static MusicPlayer musicScript;
		
        private static int numLevels = 100;
		private static int numDifficulties = 4;
        public static int[] numLevelsUnlocked = {20, 20, 20, 20}; // per difficulty
		/// <summary>
		/// Static initializers run in text order, so numDifficulties is already 4 here; moving this
		/// line above it would give an empty array.
		/// </summary>
		public static bool[] difficultiesCompleted = new bool[numDifficulties];

		// Game state
		public static bool isRotating = false;
		public static bool isDragging = false;
		public static bool isDropping = false;
		public static bool isComplete = false;
		public static bool isTiling = false;
		public static bool isCameraLocked = false;
		public static bool wasCameraLocked = false;
		public static ScriptableObject currentPiece = null;
		
		public static bool rotating = false;
		
		// Grid
		public static GameObject FallingCubeContainer;
		
		// Edges
		public static bool showEdges = true;
		
		// Drag offset
		public static float dragOffsetAmount = 2f;
		/// <summary>
		/// Also depends on text order: it starts at -2, and loadPrefs may replace it with the saved
		/// value.
		/// </summary>
		public static float dragOffset = -dragOffsetAmount;
		
	static GameManager()
	{
       levelStars[0] = new int[numLevels + 1];
       levelStars[1] = new int[numLevels + 1];
       levelStars[2] = new int[numLevels + 1];
       levelStars[3] = new int[numLevels + 1];

		// The star rows must exist before loadPrefs writes into them, and the total is counted
		// only after loading.
		loadPrefs();
       addUpStarsWon();
	}
	
	public static void setSounds(AudioClip _menuMusic, 
                                 AudioClip _gameMusic, 
                                 AudioClip _buttonOverSound, 
                                 AudioClip _buttonPressSound, 
                                 AudioClip _whooshSound, 
                                 AudioClip _pickupSound, 
                                 AudioClip _putdownSound)
	{
		menuMusic = _menuMusic;
		gameMusic = _gameMusic;
		buttonOverSound = _buttonOverSound;
		buttonPressSound = _buttonPressSound;
		whooshSound = _whooshSound;
		pickupSound = _pickupSound;
		putdownSound = _putdownSound;

        GameObject musicObj = GameObject.Find("music");

        // Needs a scene object named music carrying a MusicPlayer; the other music methods use
        // musicScript and rely on this having run.
        musicScript = musicObj.GetComponent<MusicPlayer>();

        setMenuMusic();
	}
	
    public static void toggleMusic()
    {
        musicScript.playMusic();
    }
	
	public static void setMenuMusic()
	{
        musicScript.setMusic(menuMusic);
	}

	public static void setGameMusic()
	{
        musicScript.setMusic(gameMusic);
	}
		
	public static void setColours(Color _menuColourNormal, Color _menuColourOver, Color _menuColourLocked)
	{
		menuColourNormal = _menuColourNormal;
		menuColourOver = _menuColourOver;
        menuColourLocked = _menuColourLocked;
	}
	
	// Toggle test features
	public static void setToggles(bool _editorOn, bool _debugOn, bool _clearStarsAndFirstRun)
	{
		editorOn = _editorOn;
		debugOn = _debugOn;
		
		if (_clearStarsAndFirstRun)
		{
			// clearStars saves, which writes firstrun as 0, so the flag is set back to 1
			// afterwards.
			clearStars();
			PlayerPrefs.SetInt ("firstrun", 1);
            firstRun = true;
            print("First run " + firstRun);
		}
	}
	
	// Stars
	public static int getLevelStars(int level=0)
	{
		// 0 means the current level.
		if (level == 0)
			level = currentLevel;
		
		return levelStars[currentDifficulty][level];
	}
	
	public static void setLevelStars(int level, int stars)
	{
		levelStars[currentDifficulty][level] = stars;
        
        // Every change writes all prefs and recounts the total.
        savePrefs();
        addUpStarsWon();
	}
	
	public static float getRotationAmount()
	{
		// Difficulty 0 gives 0, 1 and 2 give 180, and anything else 90.
		switch (currentDifficulty)
		{
			case 0:
				return 0;
			case 1:
				return 180;
			case 2:
				return 180;
			default:
				return 90;
		}
	}
	
	public static bool isNextLevel()
	{
		return (currentLevel < numLevels);
	}
	
	public static bool isPreviousLevel()
	{
		return (currentLevel > 1);
	}
	
	public static bool nextLevel()
	{
		currentLevel += 1;

		// Past the last level the increment is undone: at 100 it goes to 101, back to 100, and
		// returns false.
		if (currentLevel > numLevels)
		{
			currentLevel = numLevels;
			return false;
		}

        if (currentDifficulty >= numDifficulties)
        {
            currentDifficulty = numDifficulties - 1;
            currentLevel = numLevels;
            return false;
        }
        
        return true;
	}
	
	public static bool previousLevel()
	{
		currentLevel -= 1;
		
		if (currentLevel < 1)
		{
			currentLevel = 1;
			return false;
		}
		
		return true;
	}
	
	public static void savePrefs()
	{
		for (int j = 0; j < numDifficulties; j++)
		{
			string[] stars = new string[numLevels+1];
			for(int i=0; i<=numLevels; i++)
			{
				stars[i] = levelStars[j][i].ToString();
			}
			
			// Each difficulty is stored as one comma-joined string of 101 values under "level j",
			// slot 0 included.
			string starStr = string.Join(",", stars);
			
			PlayerPrefs.SetString("level " + j, starStr);
		}

        // Difficulty completed flags

        for (int i = 0; i < numDifficulties; i++)
		{
			PlayerPrefs.SetInt("completed" + i, (difficultiesCompleted[i] == false) ? 0 : 1);
		}
        
        // Sound
		PlayerPrefs.SetInt ("sound", (soundOn == false) ? 0 : 1);

        // Music
        PlayerPrefs.SetInt ("music", (musicOn == false) ? 0 : 1);
		
		// Offset
		PlayerPrefs.SetFloat ("offset", dragOffset);

        // Save first run flag

        PlayerPrefs.SetInt("firstrun", 0);

        print("Prefs saved");
	}
	
	public static void loadPrefs()
	{
        // A missing key counts as first run, and then saved stars and completion flags are skipped
        // and stay zero; any savePrefs writes the key as 0, so later loads read them. Unsaved
        // music defaults to off and sound to on.
        int tempFirstRun = PlayerPrefs.GetInt("firstrun", 1);

        if (tempFirstRun == 1)
            firstRun = true;
        else
            firstRun = false;

        print("First run " + firstRun);

        for (int j = 0; j < numDifficulties && (firstRun == false); j++)
		{
			string starStr = PlayerPrefs.GetString ("level " + j, "0");

			string[] stars = starStr.Split(new[] {','});

			int i = 0;
			foreach (string star in stars)
			{
				// The stored string must hold at most numLevels + 1 numbers; the default "0" fills
				// only slot 0.
				levelStars[j][i++] = int.Parse(star);
			}
		}

        // Difficulty completed flags

        for (int i = 0; i < numDifficulties && (firstRun == false); i++)
        {
            difficultiesCompleted[i] = (PlayerPrefs.GetInt("completed" + i, 0) == 1);
        }
		
		// Sound
		soundOn = PlayerPrefs.GetInt ("sound", 1) == 1;
		
		// Music
		musicOn = PlayerPrefs.GetInt ("music", 0) == 1;
		
		// Offset
		dragOffset = PlayerPrefs.GetFloat ("offset", -dragOffsetAmount);
		
		print ("Prefs loaded");
	}
	
	public static void clearStars()
	{
		for (int j = 0; j < numDifficulties; j++)
		{
			for(int i=0; i<=numLevels; i++)
			{
				levelStars[j][i] = 0;
			}
		}

        savePrefs();

        print("Stars cleared");
	}

    public static void randomStars()
    {
        for (int j = 0; j < numDifficulties; j++)
        {
            for (int i = 0; i <= numLevels; i++)
            {
                // Range with ints excludes the top, so each value is 0 to 3.
                levelStars[j][i] = UnityEngine.Random.Range(0, numDifficulties);
            }
        }

        savePrefs();

        print("Random prefs saved");
    }

    public static void addUpStarsWon()
    {
        int num = 0;

        for (int j = 0; j < numDifficulties; j++)
        {
            for (int i = 0; i <= numLevels; i++)
            {
                // Slot 0 is summed too.
                num += GameManager.levelStars[j][i];
            }
        }
 
        numStarsWon = num;
        print("Number of stars " + numStarsWon);
    }

    public static bool isLevelLocked(int level)
    {
        if (GameManager.editorOn)
            return false;

        if (GameManager.gameUnlocked)
            return false;

        // With 20 unlocked, level 21 is locked; editor mode or a full unlock opens all levels.
        return (level > numLevelsUnlocked[GameManager.currentDifficulty]);
    }

    public static bool isDifficultyComplete()
    {
        // Returns true only once, the first time every level 1 to 100 has a star; after that the
        // stored flag makes it return false.
        if (difficultiesCompleted[currentDifficulty] == true) return false;

        bool result = true;
        int numScored = 0;

        // Stops at the first level without stars, so numScored counts only the leading run of
        // scored levels.
        for (int i = 1; i <= numLevels && (result != false); i++)
        {
            result = (levelStars[currentDifficulty][i] > 0);
            if (result) numScored += 1;
        }

        print("Difficulty complete = " + result + " (" + numScored + ")");

        // The flag is held in memory until savePrefs next runs.
        difficultiesCompleted[currentDifficulty] = result;

        return result;
    }
	
	public static void print(string str)
	{
        // Logs only while debugOn is set.
        if (GameManager.debugOn)
        {
            Debug.Log(str);
        }
	}
}
