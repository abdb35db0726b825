/*
 * The instance getter loads the save on first access, and assigning null makes the next access
 * load it again from disk. Save and Load walk the same SavedFields list by reflection, so only
 * those fields persist; the others start from their initializers on every load. BigInteger values
 * go out as strings through the exporter registered in the static constructor and come back
 * through Read, which rebuilds arrays element by element.
 */
using System;
using System.Globalization;
using System.IO;
using System.Numerics;
using System.Reflection;
using CognitioConsulting.Numerics;
using LitJson;
using UnityEngine;

/// <summary>
/// The saved game. It is loaded at first use from GameData.json in the persistent data folder, or
/// starts as a new game when there is no save. Every Write method saves the whole file with the
/// time of the save; TimeDifference is the minutes from that time to the next load.
/// </summary>
public class GameData
{
    private static GameData gameData;

    /// <summary>
    /// Each name must match a public field exactly, since GetField is case-sensitive; a name with
    /// no such field makes GetField return null and the save or load fails.
    /// </summary>
    private static readonly string[] SavedFields =
    {
        "Cash", "Diamond", "CityCounter", "CurMarketlv", "CounterNum", "CounterNum1", "completeCount", "adTimes",
        "AdDurantionTime", "FirstOpenAd", "managerCount", "TrackNum", "parkingGrade", "itemCurrentLevel",
        "itemCurrentLevel1", "AreaServerdNum", "salaryNum", "epicTimes", "CustomerCapacity", "AreaProfit", "saveTime"
    };

    public static GameData instance
    {
        get
        {
            if (gameData == null)
            {
                gameData = Load();
            }
            return gameData;
        }
        set => gameData = value;
    }

    public static GameData Instance
    {
        get => instance;
        set => instance = value;
    }

    // Saved
    public BigInteger Cash;
    public int Diamond;
    public int CityCounter = 1;
    public int CurMarketlv;
    public int CounterNum = 1;
    public int CounterNum1 = 1;
    public int completeCount;
    public int adTimes = 1;
    public float AdDurantionTime;
    public int FirstOpenAd;
    public int managerCount;
    public int TrackNum;
    public int parkingGrade;
    public int[] itemCurrentLevel = new int[9];
    public int[] itemCurrentLevel1 = new int[9];
    public int[] AreaServerdNum = new int[11];
    public float[] salaryNum = new float[11];
    public int[] epicTimes = new int[19];
    public float[] CustomerCapacity = new float[11];
    public BigInteger[] AreaProfit = new BigInteger[11];
    public string saveTime;

    // Not saved
    public int TimeDifference;
    public bool IsOPPO = false;
    public float ExpressCheckoutCountDown;
    public float FastTrackCashierCountDown;
    public BigInteger profitPerMinute;

    /// <summary>The price of each next shop slot, grid 2 to grid 11.</summary>
    public BigInteger[] Cost =
    {
        10000, 2500000, BigInteger.Pow(10, 9), BigInteger.Pow(10, 12), BigInteger.Pow(10, 15),
        BigInteger.Pow(10, 18), 5 * BigInteger.Pow(10, 21), BigInteger.Pow(10, 25), 5 * BigInteger.Pow(10, 29),
        BigInteger.Pow(10, 30)
    };

    /// <summary>The profit factor of each city.</summary>
    public int[] MapTimes = { 1, 2, 4, 8, 16 };

    /// <summary>
    /// Runs before any instance exists, so every Save already writes BigIntegers as their decimal
    /// text.
    /// </summary>
    static GameData()
    {
        JsonMapper.RegisterExporter<BigInteger>((value, writer) => writer.Write(value.ToString()));
    }

    private static string SavePath => Path.Combine(Application.persistentDataPath, "GameData.json");

    public void AddCash(BigInteger cash)
    {
        Cash += cash;
    }

    public void AddDiamond(int diamond)
    {
        Diamond += diamond;
    }

    /// <summary>Sums AreaProfit times CustomerCapacity over the open areas.</summary>
    public void ProfitPerMin()
    {
        BigInteger sum = 0;
        for (int i = 0; i < CounterNum; i++)
        {
            // Only the first CounterNum areas count, and each product drops its fraction, so
            // AreaProfit 10 at CustomerCapacity 0.25f adds 2.
            sum += ((BigDecimal)AreaProfit[i] * CustomerCapacity[i]).GetWholePart();
        }
        profitPerMinute = sum;
    }

    /// <summary>All eleven shops of this city are bought and another city exists.</summary>
    public bool CanLvCity()
    {
        // CurMarketlv 10 means shops 0 to 10, eleven in all; with five entries in MapTimes,
        // CityCounter must be at most 4.
        return CurMarketlv + 2 >= 12 && CityCounter < MapTimes.Length;
    }

    public void WriteADtime() { Save(); }
    public void WriteAdTimes() { Save(); }
    public void WriteCompleteCount() { Save(); }
    public void WriteCountNum() { Save(); }
    public void WriteCountNum1() { Save(); }
    public void WriteMarketManager() { Save(); }
    public void WriteAreaProfit() { Save(); }

    private void Save()
    {
        // Stamped before the fields are written, so the file carries its own save time.
        saveTime = DateTime.UtcNow.ToString("o");
        JsonWriter writer = new JsonWriter();
        writer.WriteObjectStart();
        foreach (string name in SavedFields)
        {
            writer.WritePropertyName(name);
            JsonMapper.ToJson(typeof(GameData).GetField(name).GetValue(this), writer);
        }
        writer.WriteObjectEnd();
        // The folder may not exist yet, as for a fresh persistent data path; creating one that
        // exists is harmless.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SavePath, writer.ToString());
    }

    private static GameData Load()
    {
        GameData data = new GameData();
        if (File.Exists(SavePath))
        {
            JsonData json = JsonMapper.ToObject(File.ReadAllText(SavePath));
            foreach (string name in SavedFields)
            {
                FieldInfo field = typeof(GameData).GetField(name);
                // Arrays take the saved length, not the length of the field's initializer.
                field.SetValue(data, Read(json[name], field.FieldType));
            }
            // RoundtripKind keeps the UTC kind of the "o" text, so the subtraction compares like
            // with like; the cast truncates, so 90.7 minutes becomes 90. With no save,
            // TimeDifference stays 0.
            DateTime saved = DateTime.Parse(data.saveTime, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            data.TimeDifference = (int)(DateTime.UtcNow - saved).TotalMinutes;
        }
        return data;
    }

    /// <summary>BigIntegers are kept as strings, so that no digit is lost.</summary>
    private static object Read(JsonData json, Type type)
    {
        if (type.IsArray)
        {
            Array array = Array.CreateInstance(type.GetElementType(), json.Count);
            for (int i = 0; i < json.Count; i++)
            {
                array.SetValue(Read(json[i], type.GetElementType()), i);
            }
            return array;
        }
        if (type == typeof(BigInteger))
        {
            return BigInteger.Parse((string)json);
        }
        // Other values are turned back into JSON text and converted with the invariant culture, so
        // a saved 1.5 reads as 1.5f and 3 as 3; strings are cast directly so no quotes are kept.
        return type == typeof(string) ? (string)json : Convert.ChangeType(json.ToJson(), type, CultureInfo.InvariantCulture);
    }
}
