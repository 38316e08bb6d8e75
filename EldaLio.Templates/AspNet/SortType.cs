/*
 * Lists three sort options pinned to fixed values 0 to 2.
 */
namespace EldaLio.Templates.AspNet
{
    public enum SortType
    {
        None = 0,
        DataSourceSorts = 1,
        ControlSorts = 2
    }
}
