// Stand-in for the product's hidden-string table h. The product hides these strings; this stand-in
// decodes nothing and returns the number itself as text.
using System.Globalization;

#pragma warning disable CS8981 // the name is the product's own
public static class h
{
    public static string ba(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
