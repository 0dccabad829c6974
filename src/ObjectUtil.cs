public static class ObjectUtil
{
    public static bool IsNull(UnityEngine.Object obj)
    {
        return !obj;
    }
}
