/// <summary>
/// A reused buffer: only the first length entries of array belong to the last fill, and the next
/// fill writes over them.
/// </summary>
public class ArrayCache<T>
{
    public T[] array;
    public int length;
}
