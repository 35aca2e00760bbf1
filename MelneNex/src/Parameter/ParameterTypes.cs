/*
 * Parameter value kinds, and node access levels that add Inherit at minus one.
 */
namespace MelneNex.Parameter
{
    public enum BaseType
    {
        String = 0,
        Double = 1,
        Bool = 2,
        Int = 3
    }

    public enum NodeType
    {
        Inherit = -1,
        Everyone = 0,
        Readonly = 1,
        Admin = 2,
        God = 3
    }
}
