/*
 * Turns a short input string into a 19-character key of four dash-separated groups over a
 * 36-character alphabet, and checks such keys. Generate pads or trims the input to a
 * four-character seed, and CreateKey derives sixteen characters from it by fixed arithmetic; the
 * last three depend on whether a long or short key was asked for. CheckKey reverses four of those
 * characters to get the seed back, recomputes the others and reports the key type or None. A
 * KeyHandler can only be built for an owner whose class carries a CodingAttribute.
 */
using System;

namespace bradeto.Lib.Classes
{
/// <summary>
/// Its 36 characters, digits then capital letters, form the key alphabet, and a character's value
/// is its position in the string. KeyHandler repeats the same string as a literal.
/// </summary>
internal class KeyAlphabet
{
    internal const string Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

    public KeyAlphabet() {}
}

public sealed class KeyHandler
{
    /// <summary>
    /// Each Generate call sets this before CreateKey reads it, so the type given to the most recent
    /// Generate decides the last three characters of the key.
    /// </summary>
    private KeyTypes keyType;
    private string key;

    public KeyHandler(object owner) { LoadKey(owner); }

    /// <summary>
    /// Takes the string from the owner's first CodingAttribute. A null owner or any reflection
    /// failure is swallowed here and then ends in the exception below, because key stays null.
    /// </summary>
    private void LoadKey(object owner)
    {
        string ownerKey = null;
        try
        {
            object[] attributes = owner.GetType().GetCustomAttributes(
                typeof(CodingAttribute), false);
            if (attributes.Length != 0)
                ownerKey = ((CodingAttribute)attributes[0]).a;
            key = ownerKey;
        }
        catch {}
        if (key == null)
            throw new Exception("illegal use of KeyHandler class");
    }

    /// <summary>
    /// Left-pads seed with zeros up to length, keeps only the last four characters when it is
    /// longer, and returns the result with length appended. For example, From "AB" becomes "00AB"
    /// and the result is "00AB4". Because seed is passed by ref, Generate's From is changed as
    /// well.
    /// </summary>
    private string PadSeed(ref string seed, int length)
    {
        while(seed.Length < length)
            seed = "0" + seed;
        if (seed.Length > 4)
            seed = seed.Substring(seed.Length - 4, 4);
        return seed + length;
    }

    /// <summary>
    /// Returns "ABC" when value has at most three characters, "0" plus value when it has exactly
    /// four, and the last four characters when it is longer.
    /// </summary>
    private string TailOf(ref string value, bool flag)
    {
        string tail;
        
        tail = "ABC";
        while (tail.Length < value.Length)
            tail = "0" + value;
            
        if (value.Length > 4)
            tail = value.Substring(value.Length - 4, 4);
        return tail;
    }

    private int BuildKey(ref string seed, string source)
    {
        if (source == "")
            seed = source.Length.ToString();
        else
            seed = CreateKey(source.Length, seed);
        return source.Length * 2;
    }

    private string CreateKey(int length, string seed)
    {
        if (keyType == KeyTypes.None)
            return "????";

        int[] digits = new int[4];
        int[] parts = new int[16];
        string result = "";

        int count = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".Length;
        // Only the first four characters count, so the length suffix added by PadSeed is dropped.
        // IndexOf plus one gives each digit a value from 1 to 36, or 0 for a character outside the
        // alphabet.
        seed = seed.Substring(0,4).ToUpper();

        for (int i = 0;i < seed.Length;i++)
            digits[i] =
                "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(seed[i]) +
                1;

        // Worked example for seed "00AB": the digits are 1, 1, 11 and 12, so parts[0] is (1+1)/3 =
        // 0, parts[1] is (1-12)*5 = -55 and parts[5] is 1+18 = 19.
        parts[0] = (digits[0] + digits[1]) / 3;
        parts[1] = (digits[1] - digits[3]) * 5;

        parts[2] = (digits[0] + digits[1] + digits[2]) ^ 116;

        parts[3] = (digits[1] + digits[2] - digits[0]) & 56;

        parts[4] = digits[0] * (digits[3] - 3);

        // Parts 5, 8, 9 and 12 each hold a single digit plus a fixed offset. This is what lets
        // CheckKey and DecodeSeed recover the seed from a key.
        parts[5] = digits[0] + 18;
        parts[6] = (digits[2] + 8) | 35;
        parts[7] = (digits[3] + 36) ^ digits[2];

        parts[8] = digits[3] -  3;
        parts[9] = digits[2] - 23;

        parts[10] = (digits[0] + digits[1] + digits[2] + digits[3]) / 2;
        parts[11] = digits[0] + digits[1] + digits[2] + digits[3] + 29;

        parts[12] = digits[1] - 15;

        if (keyType == KeyTypes.LongKey)
        {
            parts[13] = digits[1] + digits[2] - 10;
            parts[14] = digits[2] + digits[0] + 16;
            parts[15] = digits[2] + digits[3] - 5;
        }
        else
        {
            parts[13] = digits[1] + digits[2] - 18;
            parts[14] = digits[2] + digits[0] + 5;
            parts[15] = digits[2] + digits[3] - 10;
        }

        // Each part is lowered by one and brought into 0..35 by adding or subtracting 36.
        // Continuing the example, 0 becomes 35 ('Z'), -55 becomes 16 ('G') and 19 becomes 18
        // ('I').
        for (int i = 0;i < 16;i++)
        {
            parts[i] = parts[i] - 1;
            while (parts[i] >= count)
                parts[i] = parts[i] - count;
            while (parts[i] < 0)
                parts[i] = parts[i] + count;
            result +=
                "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ"[parts[i]];
            if ((i + 1) % 4 == 0 && i != 15)
                result += '-';
        }

        return result;
    }

    private int ExtractSeed(ref string value, string tail, string name)
    {
        if (tail == "")
            value = tail.Length.ToString();
        else
            value = DecodeSeed(tail.Length == 12, value);
        return name.Length * 2;
    }

    /// <summary>
    /// Brings value into 1..36 by steps of 36. For example, Wrap(0) is 36, Wrap(37) is 1 and
    /// Wrap(-5) is 31.
    /// </summary>
    private int Wrap(int value)
    {
        int count;

        count = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".Length;
        while (value > count)
            value = value - count;
        while (value < 1)
            value = value + count;
        return value;
    }

    /// <summary>
    /// Reads the sixteen key characters as their 0-based alphabet positions and applies CreateKey's
    /// reverse offsets to positions 5, 12, 9 and 8 to produce four characters. It returns "" for
    /// text that is not 19 characters long or that holds a character outside the alphabet.
    /// </summary>
    private string DecodeSeed(bool flag, string text)
    {
        if (text.Length != 19)
            return "";
        text = text.ToUpper();

        int[] digits = new int[16];
        int pos = 0;

        int index;

        for (int i = 0;i < 16;i++)
        {
            // Positions 4, 9 and 14 are skipped as group separators, and the characters at those
            // positions are not checked.
            if (pos == 4 || pos == 9 || pos == 14)
                pos++;
            index = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(text[pos]);
            if (index < 0)
                return "";
            digits[i] = index;
            pos++;
        }

        int[] seed = new int[4];
        seed[0] = Wrap(digits[5] - 18);
        seed[1] = Wrap(digits[12] + 15);
        seed[2] = Wrap(digits[9] + 23);
        seed[3] = Wrap(digits[8] + 3);

        string result = "";
        for (int i = 0;i < 4;i ++)
            result += "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ"[seed[i]];
        return result;
    }

    private KeyTypes CheckKey(string text)
    {
        if (text.Length != 19)
            return KeyTypes.None;
        text = text.ToUpper();

        int[] digits = new int[16];
        int pos = 0;

        int index;

        for (int i = 0;i < 16;i++)
        {
            if (pos == 4 || pos == 9 || pos == 14)
                pos++;
            index =
                "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(text[pos]);
            if (index < 0)
                return KeyTypes.None;
            digits[i] = index + 1;
            pos++;
        }

        // Reverses the single-digit parts. For example, parts[5] is digit0 + 18, so digit0 is that
        // character's value minus 18, wrapped.
        int[] seed = new int[4];
        seed[0] = Wrap(digits[5] - 18);
        seed[1] = Wrap(digits[12] + 15);
        seed[2] = Wrap(digits[9] + 23);
        seed[3] = Wrap(digits[8] + 3);

        KeyTypes result = KeyTypes.LongKey;
        int n;

        // A mismatch only sets result to None, except for the digits[10] check, which returns at
        // once. digits[5], [8], [9] and [12] are not compared, because the seed was taken from
        // them.
        n = Wrap((seed[0] + seed[1]) / 3);
        if (n != digits[0])
            result = KeyTypes.None;

        n = Wrap((seed[1] - seed[3]) * 5);
        if (n != digits[1])
            result = KeyTypes.None;

        n = Wrap((seed[0] + seed[1] + seed[2]) ^ 116);
        if (n != digits[2])
            result = KeyTypes.None;

        n = Wrap((seed[1] + seed[2] - seed[0]) & 56);
        if (n != digits[3])
            result = KeyTypes.None;

        n = Wrap(seed[0] * (seed[3] - 3));
        if (n != digits[4])
            result = KeyTypes.None;

        n = Wrap((seed[2] + 8) | 35);
        if (n != digits[6])
            result = KeyTypes.None;

        n = Wrap((seed[3] + 36) ^ seed[2]);
        if (n != digits[7])
            result = KeyTypes.None;

        n = Wrap((seed[0] + seed[1] + seed[2] + seed[3]) / 2);
        if (n != digits[10])
            return KeyTypes.None;

        n = Wrap(seed[0] + seed[1] + seed[2] + seed[3] + 29);
        if (n != digits[11])
            result = KeyTypes.None;

        if (result == KeyTypes.None)
            return result;

        // The short offset +18 matches CreateKey's -18 after wrapping, because the two differ by
        // 36. A character that matches neither value rejects the key.
        int longValue = Wrap(seed[1] + seed[2] - 10);
        int shortValue = Wrap(seed[1] + seed[2] + 18);
        if (digits[13] != shortValue && digits[13] != longValue)
            return KeyTypes.None;
        if (digits[13] == shortValue)
            result = KeyTypes.ShortKey;

        longValue = Wrap(seed[2] + seed[0] + 16);
        shortValue = Wrap(seed[2] + seed[0] - 5);
        if (digits[14] != shortValue && digits[14] != longValue)
            return KeyTypes.None;
        // Once digits[13] has matched the long value, digits[14] and digits[15] must match long
        // values too. After a short match, they may match either value.
        if (digits[14] == shortValue && result == KeyTypes.LongKey)
            return KeyTypes.None;
        if (digits[14] == shortValue)
            result = KeyTypes.ShortKey;

        longValue = Wrap(seed[2] + seed[3] - 5);
        shortValue = Wrap(seed[2] + seed[3] - 10);
        if (digits[15] != shortValue && digits[15] != longValue)
            return KeyTypes.None;
        if (digits[15] == shortValue && result == KeyTypes.LongKey)
            return KeyTypes.None;
        if (digits[15] == shortValue)
            result = KeyTypes.ShortKey;

        return result;
    }

    /// <summary>
    /// Sets keyType first because CreateKey reads it. A KeyTypes.None type makes the result "????".
    /// </summary>
    public string Generate(string From, KeyTypes tp)
    {
        keyType = tp;
        string seed = PadSeed(ref From, 4);
        BuildKey(ref seed, From);
        return seed;
    }

    public string Generate(string From) { return Generate(From, KeyTypes.LongKey); }

    /// <summary>
    /// TailOf and ExtractSeed pass From through to DecodeSeed unchanged, so the result is the four
    /// characters decoded from a key, or "" when From is not 19 characters long or holds a
    /// character outside the alphabet.
    /// </summary>
    public string Base(string From)
    {
        string tail = TailOf(ref From, (From.Length < 10));
        ExtractSeed(ref From, tail, typeof(string).Name);
        return From;
    }

    public KeyTypes KeyType(string From) { return CheckKey(From); }
}
} // namespace bradeto.Lib.Classes
