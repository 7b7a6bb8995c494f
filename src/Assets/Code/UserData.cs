/*
 * Holds the signed-in player's and the opponent's match data in static fields, and the player's
 * progress (tutorials, challenges, skirmish records, achievements) in userProgress. Each progress
 * change, through grantAchievement, setTutorialComplete or saveMatchResult, rewrites the whole
 * progress file: saveUserProgress builds XML and encryptAndSaveXMLFile writes it. loadUserProgress
 * does the reverse through decryptBinaryFile and readNumbers. It replaces userProgress with a
 * fresh record first, so it should run before progress is read; a missing or unreadable file
 * leaves an empty record.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

// The signed-in player, the opponent of the match, the player's progress, and the player's files
// (collection, decks, progress), which are kept encrypted in the data folder.
public class UserData
{
    public static string versionNumber = "1.0";
    public static int gameID = 1;

    // The player
    public static string userName = string.Empty;
    public static int userID;
    public static int avatarID;
    public static Texture avatarTexture;
    public static float userRank;

    // The deck chosen for the next match
    public static string deckName = string.Empty;
    public static string deckContent = string.Empty;
    public static bool rankedMatch;

    // The opponent
    public static int otherPlayerUserID;
    public static string otherPlayerUserName = string.Empty;
    public static int otherPlayerAvatarID;
    public static Texture otherPlayerAvatarTexture;
    public static string otherPlayerAvatarURL = string.Empty;
    public static string otherPlayerDeckContent = string.Empty;
    public static float opponentRank;
    public static int opponentGamesPlayed;
    public static int opponentLevel;

    // 0 = not done, 1 = done
    public class UserProgress
    {
        /// <summary>
        /// Indexed by tutorial number minus one, so setTutorialComplete(5) writes index 4 and any
        /// number above 5 throws IndexOutOfRangeException.
        /// </summary>
        public int[] tutorials = new int[5];
        public int[] challenges = new int[4];
        public Skirmishes skirmishes = new Skirmishes();
        public List<int> achievements = new List<int>();
    }

    public class SkirmishProgress
    {
        public int matches;
        public int timesBeated;
        public int state; // 1 = seen
    }

    // By skirmish id; an enemy never fought has an empty record.
    public class Skirmishes : Dictionary<int, SkirmishProgress>
    {
        /// <summary>
        /// Reading an unknown id adds a new zeroed record, which saveUserProgress then writes out:
        /// skirmishes[3] on an empty table returns {0,0,0} and Count becomes 1. The indexer is
        /// hidden with `new`, so code that holds this object as a plain Dictionary gets the base
        /// indexer, which throws for missing keys.
        /// </summary>
        public new SkirmishProgress this[int id]
        {
            get
            {
                SkirmishProgress progress;
                if (!TryGetValue(id, out progress))
                {
                    progress = new SkirmishProgress();
                    Add(id, progress);
                }
                return progress;
            }
        }
    }

    public static UserProgress userProgress = new UserProgress();

    public class Achievement
    {
        public int avatar;
        public string name;
        public string description;
        public string reward;

        public Achievement(int avatar, string name, string description)
        {
            this.avatar = avatar;
            this.name = name;
            this.description = description;
            this.reward = "Reward: avatar " + avatar;
        }
    }

    /// <summary>
    /// Keys are the ids passed to grantAchievement and stored in userProgress.achievements; the
    /// first constructor argument is the avatar the reward text names.
    /// </summary>
    private static Dictionary<int, Achievement> achievements = new Dictionary<int, Achievement>()
    {
        { 0, new Achievement(1, "Recruit", "Complete the basic tutorial") },
        { 1, new Achievement(2, "Card Flow", "Complete the cards flow tutorial") },
        { 2, new Achievement(3, "Commander", "Complete the units tutorial") },
        { 3, new Achievement(4, "Warlord", "Complete the extraction and combat tutorial") },
        { 4, new Achievement(5, "Strategist", "Complete the advanced tutorial") },
        { 5, new Achievement(6, "Deck Builder", "Save your first deck") },
        { 6, new Achievement(7, "Neutral Ground", "Save a neutral deck") },
        { 8, new Achievement(8, "Veteran", "Win ten matches with one deck") },
        { 15, new Achievement(9, "Conqueror", "Beat every skirmish enemy") },
        { 18, new Achievement(10, "Thank You", "Watch the credits") }
    };

    private static string progressFile
    {
        get { return Application.persistentDataPath + "/data/progress.prg"; }
    }

    // The achievement is kept once and queued for AchievementsDisplay, which shows it in this scene or the next one.
    public static void grantAchievement(int id)
    {
        // A repeated grant returns before saving or showing, so each achievement is queued for
        // display once.
        if (userProgress.achievements.Contains(id)) return;

        userProgress.achievements.Add(id);
        saveUserProgress();
        AchievementsDisplay.showAchievement(achievements[id]);
    }

    // Tutorials are numbered from 1.
    public static void setTutorialComplete(int tutorial)
    {
        userProgress.tutorials[tutorial - 1] = 1;
        saveUserProgress();
    }

    // The result of the match that just ended: a won challenge is done (challenges are numbered from 1);
    // a skirmish counts the match and the victory, and its enemy is no longer new on the map.
    public static void saveMatchResult(bool won)
    {
        // A lost challenge, and any game type other than challenge or skirmish, returns without
        // saving; a skirmish saves whether it was won or lost.
        if (GameHelper.gameType == GameHelper.GameType.CHALLENGE && won)
        {
            userProgress.challenges[Table.challengeID - 1] = 1;
        }
        else if (GameHelper.gameType == GameHelper.GameType.SKIRMISH)
        {
            // The first match against an enemy creates its record through the indexer, so matches
            // goes from 0 to 1.
            SkirmishProgress skirmish = userProgress.skirmishes[Table.skirmishID];
            skirmish.matches++;
            if (won) skirmish.timesBeated++;
            skirmish.state = 1;
        }
        else return;
        saveUserProgress();
    }

    public static void loadUserProgress()
    {
        userProgress = new UserProgress();
        string xml = decryptBinaryFile(progressFile);
        if (xml == null) return;

        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        doc.LoadXml(xml);
        // CopyTo fills the existing fixed-size arrays: fewer stored numbers leave the rest at 0,
        // while more than the array holds throws ArgumentException.
        readNumbers(doc.SelectSingleNode("/progress/tutorials").InnerText).CopyTo(userProgress.tutorials, 0);
        readNumbers(doc.SelectSingleNode("/progress/challenges").InnerText).CopyTo(userProgress.challenges, 0);
        userProgress.achievements.AddRange(readNumbers(doc.SelectSingleNode("/progress/achievements").InnerText));
        foreach (System.Xml.XmlNode node in doc.SelectNodes("/progress/skirmish"))
        {
            // If the file lists the same id twice, the later element overwrites the earlier one.
            SkirmishProgress skirmish = userProgress.skirmishes[int.Parse(node.Attributes["id"].Value)];
            skirmish.matches = int.Parse(node.Attributes["matches"].Value);
            skirmish.timesBeated = int.Parse(node.Attributes["timesBeated"].Value);
            skirmish.state = int.Parse(node.Attributes["state"].Value);
        }
    }

    private static int[] readNumbers(string text)
    {
        // Empty entries are dropped, so an empty element gives an empty array and "1  0" gives [1,
        // 0]; any non-numeric entry throws FormatException.
        return Array.ConvertAll(text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), int.Parse);
    }

    private static void saveUserProgress()
    {
        // Space-joined numbers match readNumbers: tutorials {1,0,0,0,0} is written as "1 0 0 0 0".
        string xml = "<?xml version='1.0' encoding='utf-8'?><progress>"
            + "<tutorials>" + string.Join(" ", userProgress.tutorials) + "</tutorials>"
            + "<challenges>" + string.Join(" ", userProgress.challenges) + "</challenges>"
            + "<achievements>" + string.Join(" ", userProgress.achievements) + "</achievements>";
        foreach (KeyValuePair<int, SkirmishProgress> skirmish in userProgress.skirmishes)
        {
            xml += "<skirmish id='" + skirmish.Key + "' matches='" + skirmish.Value.matches + "' timesBeated='"
                + skirmish.Value.timesBeated + "' state='" + skirmish.Value.state + "'/>";
        }
        encryptAndSaveXMLFile(xml + "</progress>", progressFile);
    }

    // Files are AES encrypted: the IV, then the cipher text of the UTF-8 XML.
    private static readonly byte[] key = Encoding.UTF8.GetBytes("Draconian Wars user data key 001");

    public static string decryptBinaryFile(string path)
    {
        try
        {
            byte[] data = File.ReadAllBytes(path);
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                // BlockSize is in bits (128 for AES), so the first 16 bytes of the file are read
                // back as the IV.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                // Everything after the IV is cipher text. A file shorter than the IV, or a wrong
                // key or bad padding, throws; the catch turns that into null.
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Unable to read " + path + ": " + e.Message);
            return null;
        }
    }

    public static void encryptAndSaveXMLFile(string xml, string path)
    {
        // A new Aes instance brings its own IV, which is written ahead of the cipher text so
        // decryptBinaryFile can read it back.
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            byte[] plain = Encoding.UTF8.GetBytes(xml);
            byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
            // Creates the data subfolder on the first save.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // File.Create replaces any earlier file at this path.
            using (FileStream file = File.Create(path))
            {
                file.Write(aes.IV, 0, aes.IV.Length);
                file.Write(cipher, 0, cipher.Length);
            }
        }
    }
}
