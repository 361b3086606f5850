// Stand-in for the project's hidden strings table, which is not part of this code base.
// It decodes nothing: it returns the number it is given as text, so header names and the
// cookie format come out as numbers.
internal static class hc
{
    public static string cah(int a) => a.ToString();
}
