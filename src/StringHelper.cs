using UnityEngine;
using UnityEngine.UI;

public static class StringHelper
{
    /// <summary>
    /// Alternates consonant and vowel; a unit counts as one letter even when it is "sh" or "ae", so
    /// the string can run longer than len.
    /// </summary>
    public static string GenerateName(int len)
    {
        string[] consonants = { "b", "c", "d", "f", "g", "h", "j", "k", "l", "m", "l", "n", "p", "q", "r", "s", "sh", "zh", "t", "v", "w", "x" };
        string[] vowels = { "a", "e", "i", "o", "u", "ae", "y" };
        string Name = string.Empty;
        Name += consonants[Random.Range(0, consonants.Length)].ToUpper();
        Name += vowels[Random.Range(0, vowels.Length)];
        int b = 2; //b tells how many times a new letter has been added. It's 2 right now because the first two letters are already in the name.
        // Adds pairs, so an odd len yields len+1 units; len 2 or less gives exactly two.
        while (b < len)
        {
            Name += consonants[Random.Range(0, consonants.Length)];
            b++;
            Name += vowels[Random.Range(0, vowels.Length)];
            b++;
        }

        return Name;
    }
}
