/*
 * Builds a string from a fixed prefix, three assembled segments and a suffix by XOR-combining
 * fixed integer tables; getFlag creates an instance so it can read instance and static tables
 * together.
 */
using System.Linq;

public sealed class Flag {
    private readonly (int, int)[] numbers0 = {
        (241, 162), (97, 21), (219, 239), (89, 58),
        (37, 20), (135, 216), (245, 175), (210, 230),
    };
    public static (int, int)[] numbers1 = {
        (19, 22), (161, 229), (35, 123), (95, 8),
        (225, 132), (154, 154), (178, 137), (219, 176),
    };
    private static readonly int number0 = 112;
    private int number1 = 11;
    private static int number2 = 35;
    public int number3 = 15;
    public int[] numbers2 = { 104, number0, 8, number2, 76, 44 };

    private const string Prefix = "HCKR{";
    private const string Suffix = "}";

    public static string getFlag() {
        var flag = new Flag();

        // Each stage pairs the i-th entries of its inputs: segment one takes each pair's XOR,
        // segment two mixes that with numbers1, and segment three also mixes in a spliced sequence
        // of eight values (numbers2's first two, number1, the next three, number3, then the last),
        // matching the eight pairs.
        var parts = flag.numbers0
            .Select(x => x.Item2 ^ x.Item1)
            .Zip(numbers1, (a, b) => (a, b.Item1 ^ a ^ b.Item2))
            .Zip(flag.numbers2.Take(2).Append(flag.number1).Concat(flag.numbers2.Skip(2).Take(3).Concat(new int[] { flag.number3 })).Append(flag.numbers2.Last()), (a, b) => (a.Item1, a.Item2, b))
            .Aggregate(("", "", ""), (o, x) => (o.Item1 + (char)x.Item1, o.Item2 + (char)x.Item2, o.Item3 + (char)(x.Item2 ^ x.Item3 ^ x.Item1)));

        return Prefix + parts.Item1 + parts.Item2 + parts.Item3 + Suffix;
    }
}
