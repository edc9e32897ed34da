// Stand-in for the Game of Whales SDK (offers and analytics service): accepts every call, keeps the profile and the
// reported calls in memory, and offers nothing (GetSpecialOffer returns null, no event is raised).
using System;
using System.Collections.Generic;

public class SpecialOffer
{
    public string id;
    public string product;
    public DateTime finishedAt;
    public float countFactor;
    public float priceFactor;

    public bool IsExpired() { return DateTime.Now > finishedAt; }
}

public class GameOfWhales
{
    public const string STORE_GOOGLEPLAY = "GooglePlay";

    static GameOfWhales s_Instance;

    public static GameOfWhales Instance { get { return s_Instance ?? (s_Instance = new GameOfWhales()); } }

    public readonly Dictionary<string, object> profile = new Dictionary<string, object>();
    public readonly List<string> calls = new List<string>();
    public string store;
    public string pushToken;
    public bool pushNotificationsEnabled;

#pragma warning disable 0067
    public event Action<SpecialOffer, string, string, string> OnPushDelivered;
    public event Action<SpecialOffer> OnSpecialOfferAppeared;
    public event Action<SpecialOffer> OnSpecialOfferedDisappeared;
#pragma warning restore 0067

    public static void Init(string store) { Instance.store = store; }

    public static string GetCurrentStore() { return STORE_GOOGLEPLAY; }

    public void UpdateToken(string token, string provider) { pushToken = token; }

    public void SetPushNotificationsEnable(bool enable) { pushNotificationsEnabled = enable; }

    public void InAppPurchased(string sku, float price, string currency, string transactionID, string receipt)
    {
        calls.Add("InAppPurchased(" + sku + ", " + price + ", " + currency + ", " + transactionID + ")");
    }

    public void Profile(Dictionary<string, object> parameters)
    {
        foreach (KeyValuePair<string, object> p in parameters) profile[p.Key] = p.Value;
    }

    public void Acquire(string currency, int amount, string sku, int count, string place)
    {
        calls.Add("Acquire(" + currency + ", " + amount + ", " + sku + ", " + count + ", " + place + ")");
    }

    public void Consume(string currency, int amount, string sku, int count, string place)
    {
        calls.Add("Consume(" + currency + ", " + amount + ", " + sku + ", " + count + ", " + place + ")");
    }

    public SpecialOffer GetSpecialOffer(string productID) { return null; }

    public void PushReacted(string camp) { }
}
