/*
 * Lists ten search comparison kinds, each pinned to a fixed number from 0 to 9.
 */
namespace EldaLio.Templates.AspNet
{
    public enum SearchType
    {
        Contains = 0,
        Equals = 1,
        StartsWith = 2,
        EndsWith = 3,
        Differentthan = 4,
        Doesnotcontain = 5,
        GreaterThan = 6,
        GreaterOrEqualsThan = 7,
        Lessthan = 8,
        LessOrEqualsThan = 9
    }
}
