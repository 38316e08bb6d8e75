/*
 * Three serializable fetch options: Default is 0, Lazy is 1, Eager is 2.
 */
using System;

namespace EldaLio.Templates.BOLayer
{
    /// <summary>
    /// FetchMode - Enumeration.
    /// </summary>
    [Serializable]
    public enum FetchMode : int
    {
        Default,
        Lazy,
        Eager,
    }
}
