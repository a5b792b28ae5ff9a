/// <summary>
/// Small helpers for plain arrays.
/// </summary>
public static class Utility
{
    /// <summary>
    /// An array of count entries, each set to value.
    /// </summary>
    public static T[] InitArray<T>(int count, T value)
    {
        T[] array = new T[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = value;
        }
        return array;
    }
}
