// Working replacement for the maker's cloud balance-sheet reader. The cloud cannot be reached, so
// a book is read from its local copy, <book id>.json beside the program: one array of rows per
// sheet, each row mapped onto the asked class by field name (Newtonsoft.Json does the mapping).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

public static class LANRIDORCloud
{
    /// <summary>Stays false: nothing is fetched from a cloud here.</summary>
    public static bool isCurrentFetched;
    internal static readonly Dictionary<string, JObject> books = new Dictionary<string, JObject>();

    public static T[] ReadSheet<T>(string bookId, string sheet) => books[bookId][sheet].ToObject<T[]>();
}

public class LANRIDORCloudHelper
{
    public static LANRIDORCloudHelper Instance { get; } = new LANRIDORCloudHelper();

    public void ReadBookFromFile(string bookId, Action<bool> done)
    {
        LANRIDORCloud.books[bookId] = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, bookId + ".json")));
        done(true);
    }
}
