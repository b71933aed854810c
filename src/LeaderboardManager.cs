/*
 * Wraps leaderboard calls to an online score service through ScoreoidManager: creating players,
 * submitting scores and fetching best-score lists per sector or per level id. Each request is
 * asynchronous. The service's answer reaches an anonymous delegate that passes a success flag plus
 * the sector or level id to the caller's status callback, and for fetches it parses the XML reply
 * into ranked ScoreEntry lists. Sectors and level ids share the service's difficulty field, with
 * sectors mapped to multiples of 1000.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using System.Xml;


public class LeaderboardManager : SingletonMonoBehaviour<LeaderboardManager>
{
    /// <summary>
    /// Status and score callbacks receive the sector index or level id of their request, so one
    /// handler can tell which request finished.
    /// </summary>
    public delegate void StatusCallbackSector(bool success, int sectorIndex);
    public delegate void ScoreSectorCallback(int sectorIndex, List<ScoreEntry> scores);

    public delegate void StatusCallbackLevel(bool success, int levelScoreId);
    public delegate void ScoreLevelCallback(int levelScoreId, List<ScoreEntry> scores);

    public delegate void StatusCallbackPlayer(bool success, string username);

    /// <summary>
    /// When false, editor runs report every submission as successful without contacting the
    /// service.
    /// </summary>
    [SerializeField]
    private bool submitScoresInEditor;

    /// <summary>
    /// One leaderboard row; Placing is a 1-based rank that tied scores share, as assigned by
    /// ReadScores.
    /// </summary>
    public class ScoreEntry
    {
        public ScoreEntry(int placing, string username, int score, DateTime date)
        {
            Placing = placing;
            Username = username;
            Score = score;
            Date = date;
        }
        public int Placing { get; private set; }
        public string Username { get; private set; }
        public int Score { get; private set; }
        public DateTime Date { get; private set; }
    }

    private ScoreoidManager scoreoidManager;

    /// <summary>
    /// The service instance is cached here, so every request method relies on Awake having run.
    /// </summary>
    private void Awake()
    {
        scoreoidManager = ScoreoidManager.Instance;
    }

    /// <summary>
    /// Passes straight through to CreatePlayer with no existence check of its own.
    /// </summary>
    public void CreatePlayerIfNotExists(string username, StatusCallbackPlayer statusCallback)
    {
        CreatePlayer(username, statusCallback);
    }

    private void CreatePlayer(string username, StatusCallbackPlayer statusCallback)
    {
        // SendRequest takes the action name, a completion delegate, then alternating parameter
        // names and values.
        scoreoidManager.SendRequest("createPlayer", delegate(bool success, string result, string error)
        {
            if(statusCallback != null)
                statusCallback(success, username);
        }, "username", username);
    }

    public void SubmitScoreSector(int sectorIndex, string username, int score, StatusCallbackSector statusCallback = null)
    {
        // Returns before any request, yet still fires the callback with success true so the
        // caller's flow continues.
        if (Application.isEditor && !submitScoresInEditor)
        {
            if (statusCallback != null)
                statusCallback(true, sectorIndex);
            return;
        }

        // Sector scores are filed under difficulty (sectorIndex + 1) * 1000, so sector 2 becomes
        // 3000; these two numbers are formatted with the current culture, unlike in
        // SubmitScoreLevel.
        scoreoidManager.SendRequest("createScore", delegate(bool success, string result, string error)
        {
            if(statusCallback != null)
                statusCallback(success, sectorIndex);
        },
        "response", "xml",
        "difficulty", SectorIndexToDifficultyIndex(sectorIndex).ToString(),
        "username", username,
        "score", score.ToString()
        );
    }

    public void SubmitScoreLevel(int levelScoreId, string username, int score, StatusCallbackLevel statusCallback = null)
    {
        if (Application.isEditor && !submitScoresInEditor)
        {
            if (statusCallback != null)
                statusCallback(true, levelScoreId);
            return;
        }

        // Level ids go into the difficulty field unchanged, with invariant formatting, sharing
        // that field with the mapped sector values.
        scoreoidManager.SendRequest("createScore", delegate(bool success, string result, string error)
        {
            if(statusCallback != null)
                statusCallback(success, levelScoreId);
        },
        "response", "xml",
        "difficulty", levelScoreId.ToString(CultureInfo.InvariantCulture),
        "username", username,
        "score", score.ToString(CultureInfo.InvariantCulture)
        );
    }

    public void GetScoresSector(int sectorIndex, ScoreSectorCallback scoreCallback, StatusCallbackSector statusCallback = null)
    {
        // The status callback fires before parsing, whether or not the request succeeded;
        // scoreCallback fires only on success.
        scoreoidManager.SendRequest("getBestScores", delegate(bool success, string result, string error)
        {
            if(statusCallback != null)
                statusCallback(success, sectorIndex);

            if (success)
            {
                XmlDocument scoresXml = new XmlDocument();
                // Clearing the resolver stops LoadXml from fetching external DTDs or entities
                // referenced in the reply.
                scoresXml.XmlResolver = null;
                scoresXml.LoadXml(result);
                List<ScoreEntry> scores = ReadScores(scoresXml);
                // scoreCallback has no null check, so callers must supply one whenever a fetch can
                // succeed.
                scoreCallback(sectorIndex, scores);
            }
        },
        "response", "xml",
        "order_by", "score",
        "order", "desc",
        "difficulty", SectorIndexToDifficultyIndex(sectorIndex).ToString(CultureInfo.InvariantCulture)
        );
    }

    public void GetScoresLevel(int levelScoreId, ScoreLevelCallback scoreCallback, StatusCallbackLevel statusCallback = null)
    {
        // Same flow as GetScoresSector, except the level id is used as the difficulty without
        // mapping.
        scoreoidManager.SendRequest("getBestScores", delegate(bool success, string result, string error)
        {
            if(statusCallback != null)
                statusCallback(success, levelScoreId);

            if (success)
            {
                XmlDocument scoresXml = new XmlDocument();
                scoresXml.XmlResolver = null;
                scoresXml.LoadXml(result);
                List<ScoreEntry> scores = ReadScores(scoresXml);
                scoreCallback(levelScoreId, scores);
            }
        },
        "response", "xml",
        "order_by", "score",
        "order", "desc",
        "difficulty", levelScoreId.ToString(CultureInfo.InvariantCulture)
        );
    }

    /// <summary>
    /// Can also be used to read scores downloaded from the server. 
    /// Should be sorted beforehand by score descending (that is the case by default as we set "order=desc")
    /// </summary>
    /// <param name="scoresXml">The XML to read from</param>
    /// <returns>All scores in the read XML</returns>
    private List<ScoreEntry> ReadScores(XmlDocument scoresXml)
    {
        // Expects a root scores element whose children are player elements, each with a score
        // element as first child; a missing root throws here.
        XmlElement root = scoresXml["scores"];
        XmlNodeList players = root.ChildNodes;

        // The sentinel ensures the first entry normally opens a new placing, since real scores
        // rarely equal int.MinValue.
        const int invalidScore = int.MinValue;
        int lastFetchedScore = invalidScore;
        int currentPlacing = 0;
        int fetchedEntries = 0;

        List<ScoreEntry> scoreEntries = new List<ScoreEntry>();
        foreach (XmlNode player in players)
        {
            XmlNode score = player.FirstChild;

            string username = GeneralHelper.GetAttributeString(player, "username", string.Empty);
            int scoreValue = GeneralHelper.GetAttributeInt(score, "score", 0);
            string created = GeneralHelper.GetAttributeString(score, "created", string.Empty);
            // A missing created attribute falls back to an empty string, which DateTime.Parse
            // rejects with an exception.
            DateTime date = DateTime.Parse(created, DateTimeFormatInfo.InvariantInfo);

            fetchedEntries++;
            // Standard competition ranking: scores 50, 50, 40 get placings 1, 1, 3, because a new
            // score takes the count of entries read so far.
            if (scoreValue != lastFetchedScore)
            {
                lastFetchedScore = scoreValue;
                currentPlacing = fetchedEntries;
            }

            scoreEntries.Add(new ScoreEntry(currentPlacing, username, scoreValue, date));
        }

        return scoreEntries;
    }

    private int SectorIndexToDifficultyIndex(int sectorIndex)
    {
        // Sector 0 maps to 1000, sector 1 to 2000, and so on.
        return (sectorIndex + 1) * 1000;
    }

    /// <summary>
    /// Calculates the placing with which a score would sit in a given leaderboard
    /// Should be +1 if the new score is placed below all elements in the sorted list
    /// </summary>
    /// <param name="score">The score to check against</param>
    /// <param name="scoreEntries">The scores to check against (should be sorted by descending score)</param>
    /// <returns>The placing the new score would take</returns>
    public int CalculateNewPlacing(int score, List<ScoreEntry> scoreEntries)
    {
        // An empty board puts any score in first place.
        if (scoreEntries.Count == 0)
            return 1;

        foreach (ScoreEntry entry in scoreEntries)
        {
            // Ties take the existing placing: against 50, 50, 40 ranked 1, 1, 3, a new 50 returns
            // 1 and a new 45 returns 3.
            if (score >= entry.Score)
                return entry.Placing;
        }

        // Below every entry, so with three entries the result is 4.
        return scoreEntries.Count + 1;
    }
}
