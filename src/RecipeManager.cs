/*
 * Creates random fruit recipes whose size and variety depend on the current level, and shows one
 * prefab per ingredient in a row. FruitCollected drives everything. A usable fruit is marked in
 * the recipe and gets a cross mark; finishing the recipe adds points, raises the level and builds
 * a new recipe. A wrong fruit resets the level to 1 and also builds a new recipe. Level changes go
 * to listeners by SendMessage. Every StreakLevelForMixer completed recipes, the mixer is switched
 * on for a while.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// When several entries share a fruit, one of their prefabs is picked at random each time.
/// </summary>
[Serializable]
public class FruitPrefab {
    public Fruits fruit;
    public GameObject prefab;
}

/// <summary>
/// count is the number of fruit slots, variation the number of distinct fruit kinds they draw from,
/// fixedOrder selects an OrderedRecipe, and totalStrength goes to the recipe constructor.
/// </summary>
[Serializable]
public class RecipePatternData {
    public int count;
    public int variation;
    public bool fixedOrder;
    public int totalStrength;

    public RecipePatternData(int count, int variation, bool fixedOrder, int totalStrength) {
        this.count = count;
        this.variation = variation;
        this.fixedOrder = fixedOrder;
        this.totalStrength = totalStrength;
    }

    public override string ToString() {
        // For example, "C3, V1, OFalse, S3".
        return "C" + count + ", V" + variation + ", O" + fixedOrder + ", S" + totalStrength;
    }
}

public class RecipeManager : SingletonMonoBehaviour<RecipeManager>
{
    /// <summary>
    /// Indexed by level minus one; levels past the end reuse the last entry.
    /// </summary>
    private List<RecipePatternData> recipePatternData = new List<RecipePatternData>();

    public MixerVortex Mixer;

    public GameObject PSRainPrefab;

    //number of consecutive level which have to be cleared to start the mixer
    public int StreakLevelForMixer = 3;
    /// <summary>
    /// Counts completed recipes since the mixer last started. The failure branch leaves it
    /// untouched.
    /// </summary>
    private int recipeStreakLevel;

    #region Inspector Parameters

    [SerializeField]
    public FruitPrefab[] fruitPrefabs;

    //prefab for the cross mark which indicates that the player has failed a level
    [SerializeField]
    private GameObject crossMarkPrefab;

    //listener that get notified when the level changes
    [SerializeField]
    private GameObject[] levelChangeListener;

    //listener that get notified when the recipe changes
    [SerializeField]
    private GameObject[] recipeChangeListener;

    //receives the points and the level when a recipe is completed
    [SerializeField]
    private GameObject scoreManager;

    //gameobjects to indicate the odlf fixed order of the fruits
    [SerializeField]
    private GameObject[] evenOrderIndicators;
    [SerializeField]
    private GameObject[] oddOrderIndicators;

        [SerializeField]
    private AudioClip recipeCompletedSound;
    [SerializeField]
    private AudioClip recipeFailedSound;

    //the distance between the fruits the gui
    public int barWidth;

    #endregion

    #region local variables

    Recipe currentRecipe;
    /// <summary>
    /// Parallel to the recipe's ingredient slots. An entry stays null when no prefab exists for
    /// that fruit.
    /// </summary>
    GameObject[] currentRecipeElements;
    /// <summary>
    /// Holds cross marks in the same slot order, and is cleared on every regeneration.
    /// </summary>
    GameObject[] checkmarks;

    int _currentLevel;


    #endregion

    #region Properties

    public int currentLevel
    {
        get
        {
            return _currentLevel;
        }
        // Notifies the listeners on every assignment, even when the value does not change, for
        // example failing at level 1.
        private set
        {
            _currentLevel = value;

            foreach(GameObject changeListener in levelChangeListener) {
                if(changeListener != null) {
                    changeListener.SendMessage("LevelChanged", _currentLevel);
                } else {
                    Debug.LogWarning("RecipeManager: LevelChangeHandler should not be null!");
                }
            }
        }
    }

    #endregion


    void Awake()
    {
        // Runs in Awake, so listeners receive the first LevelChanged before their own Start
        // methods.
        currentLevel = 1;

        //add the list of data for each recipe, every recipe after this list ist equal to last one
        recipePatternData.Add(new RecipePatternData(3, 1, false, 3));
        recipePatternData.Add(new RecipePatternData(3, 2, false, 4));
        recipePatternData.Add(new RecipePatternData(4, 1, false, 5));
        recipePatternData.Add(new RecipePatternData(4, 2, false, 6));
        recipePatternData.Add(new RecipePatternData(3, 3, false, 7));
        recipePatternData.Add(new RecipePatternData(4, 3, false, 8));
        recipePatternData.Add(new RecipePatternData(3, 2, false, 9));
        recipePatternData.Add(new RecipePatternData(4, 4, false, 10));
        recipePatternData.Add(new RecipePatternData(4, 2, false, 11));
        recipePatternData.Add(new RecipePatternData(4, 3, false, 12));
        recipePatternData.Add(new RecipePatternData(5, 1, false, 13));
        recipePatternData.Add(new RecipePatternData(5, 3, false, 14));
        recipePatternData.Add(new RecipePatternData(4, 4, false, 15));
        recipePatternData.Add(new RecipePatternData(5, 4, false, 16));
        recipePatternData.Add(new RecipePatternData(5, 5, false, 17));
    }

    //indicates that the player started juicing someting, we use this so the player doe not get a dialog that he should eat
    public bool WasSomethingJuicedAlready { get; set; }

    // Use this for initialization
    void Start () {
        GenerateRecipe();

        if(scoreManager == null) {
            Debug.LogError("RecipeManager: no ScoreManager attached!");
        }
    }

    // Update is called once per frame
    void Update () {
	    
    }

    /// <summary>
    /// Destroys the previous fruit icons and marks, picks the distinct fruit pool, fills the slots,
    /// shows their prefabs, creates the recipe and shows order indicators. It then sends the recipe
    /// to its listeners. It must run after currentLevel is final, because the pattern is read from
    /// it.
    /// </summary>
    private void GenerateRecipe() {
        
        //clean up old recipe
        if(currentRecipeElements != null) {
            foreach(GameObject toDestroy in currentRecipeElements) {
                Destroy(toDestroy);
            }
        }

        if (checkmarks != null) {
            foreach(GameObject toDestroy in checkmarks) {
                if(toDestroy != null) {
                    Destroy(toDestroy);
                }
            }
        }

        RecipePatternData patternData = GetCurrentPatternData();

        Fruits[] resultFruits = new Fruits[patternData.count];

        List<Fruits> range = new List<Fruits>();

        int targetCount = patternData.variation;
        int generated = 0;

        // Redraws until variation distinct fruits are found, so it only ends if GetRandom can
        // return at least that many different values.
        while( generated < targetCount ) {
            Fruits rand = FruitsMethods.GetRandom();
            if(!range.Contains(rand)) {
                range.Add(rand);
                generated++;
            }
        }
        currentRecipeElements = new GameObject[resultFruits.Length];
        checkmarks = new GameObject[resultFruits.Length];
        for (int i = 0; i < resultFruits.Length; i++) {
            // The pool is not consumed, so a fruit can fill several slots and some pool fruits may
            // fill none.
            resultFruits[i] = range.RandomElement();

            GameObject fruitPrefab = GetFruitPrefab(resultFruits[i]);

            if (fruitPrefab != null) {
                // barWidth / Length is integer division before conversion: 10 / 3 gives 3, not
                // 3.33.
                float perWidth = (barWidth / resultFruits.Length);
                // Centres the row. With width 3 and three fruits this is i * 3 - 3, giving -3, 0
                // and 3.
                float offset= (i * perWidth - (resultFruits.Length * perWidth / 2 - perWidth/2));
                Vector3 pos = this.transform.position;
                pos.x += offset;
                Debug.Log(offset);
                pos.y = 8.15f;
                currentRecipeElements[i] = (GameObject)Instantiate(fruitPrefab, pos, new Quaternion());
            } else {
                Debug.LogError("RecipeManager: No Prefab defined for the fruit " + resultFruits[i]);
            }

        }

        if(patternData.fixedOrder) {
            currentRecipe = new OrderedRecipe(resultFruits, patternData.totalStrength);
        } else {
            currentRecipe = new UnorderedRecipe(resultFruits, patternData.totalStrength);
        }

        bool isOrdered = currentRecipe is OrderedRecipe;
        // Order indicators come in two sets chosen by the parity of the fruit count, presumably
        // laid out for even and odd rows.
        bool isEven = resultFruits.Length % 2 == 0;

        for(int i=0;i<evenOrderIndicators.Length;i++) {
            GameObject indicator = evenOrderIndicators[i];
            // Only the gaps between neighbours are shown: four fruits light indices 0 to 2.
            indicator.SetActive(isOrdered && isEven && i < resultFruits.Length -1);
        }

        for(int i=0;i<oddOrderIndicators.Length;i++) {
            GameObject indicator = oddOrderIndicators[i];
            indicator.SetActive(isOrdered && !isEven && i < resultFruits.Length -1);
        }
        
        foreach(GameObject listener in recipeChangeListener) {
            listener.SendMessage("RecipeChanged", currentRecipe);
        }
    }

    private GameObject GetFruitPrefab(Fruits fruit) {
        List<FruitPrefab> prefabs = new List<FruitPrefab>();
        //get a list of all prefabs with the same fruit
        foreach(FruitPrefab fruitPrefabItem in fruitPrefabs)
            if(fruitPrefabItem.fruit == fruit)
                prefabs.Add(fruitPrefabItem);

        //if there is fruitprefab with this fruit a prefab from this list
        return prefabs.Count > 0 ? prefabs.RandomElement().prefab : null; 
    }

    /// <summary>
    /// First asks the recipe whether the fruit fits any open slot, then either records it or treats
    /// the fruit as a failure.
    /// </summary>
    public void FruitCollected(Fruits fruit) {

        WasSomethingJuicedAlready = true;

        //guard player using wrong fruit
        if(currentRecipe.CanUse(fruit)) {

            // Index of the slot just filled, used to place the cross mark.
            int recipeElement = currentRecipe.Collected(fruit);

            //reaction on level completion
            if(currentRecipe.IsComplete) {
                // Points are sent before the level changes, so ScoreManager applies the old
                // multiplier.
                scoreManager.SendMessage("AddPoints", currentRecipe.Points);
                // UnorderedRecipe reports 1, so an unordered recipe raises the level by one.
                currentLevel += currentRecipe.Multiplyer;
                scoreManager.SendMessage("LevelChanged", currentLevel);

                if (recipeCompletedSound != null) {
                    audio.PlayOneShot(recipeCompletedSound);
                }

                // Reads the level just raised. The last fruit of a finished recipe gets no cross
                // mark because this clears the row.
                GenerateRecipe();

                //let's start the mixer if player complete the expected amount of consecutive level
                recipeStreakLevel++;
                Debug.Log("STREAK LEVEL: " + recipeStreakLevel);
                if(recipeStreakLevel >= StreakLevelForMixer) {
                    StartCoroutine(startMixer());
                    Camera.main.GetComponent<CameraShake>().MixerShake();
                    if(PSRainPrefab != null)
                        Instantiate(PSRainPrefab, transform.position + Vector3.up * 1.5f, transform.rotation);
                    recipeStreakLevel = 0;
                }

            } else {
                //mark the current fruit as juiced
                Vector3 pos = currentRecipeElements[recipeElement].transform.position;
                // Shifts the mark one unit on z so it does not share the fruit's depth.
                pos.z--;
                checkmarks[recipeElement] = (GameObject)Instantiate(crossMarkPrefab, pos, new Quaternion());
                Camera.main.GetComponent<CameraShake>().EnemyJuicedShake();
            }
        } else {

            //reset player level on failure
            currentLevel = 1;

            if (recipeFailedSound != null) {
                audio.PlayOneShot(recipeFailedSound);
            }

            //regenerate recipe on failure
            Camera.main.GetComponent<CameraShake>().EnemyJuicedShake();
            GenerateRecipe();
        }
    }

    /// <summary>
    /// Level 20 with 15 entries returns the last entry, index 14. Levels below 1 are not guarded.
    /// </summary>
    private RecipePatternData GetCurrentPatternData() {
        if (currentLevel <= this.recipePatternData.Count) {
            return recipePatternData[currentLevel - 1];
        } else {
            return recipePatternData[recipePatternData.Count - 1];
        }
    }

    /// <summary>
    /// Keeps the mixer object active for its ActiveDuration in seconds, then turns it off.
    /// </summary>
    private IEnumerator startMixer() {
        Debug.Log("starting mixer");
        this.Mixer.gameObject.SetActive(true);
        yield return new WaitForSeconds(Mixer.ActiveDuration);
        this.Mixer.gameObject.SetActive(false);
    }
}
