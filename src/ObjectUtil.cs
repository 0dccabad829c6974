/// <summary>
/// Null checks through UnityEngine.Object's bool conversion, which also treats destroyed objects as
/// null.
/// </summary>
public static class ObjectUtil
{
    public static bool IsNull(UnityEngine.Object obj)
    {
        return !obj;
    }

    public static bool IsNotNull(this UnityEngine.Object obj)
    {
        return obj;
    }
}
