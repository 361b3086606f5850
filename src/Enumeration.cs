/// <summary>
/// Splits enumeration into an untyped MoveNext/Current/Reset cursor and a typed one that adds Close
/// and a T-returning Current.
/// </summary>
internal interface ILegacyEnumerable
{
    IRawEnumerator GetRawEnumerator();
}

internal interface IEnumerableSource<T> : ILegacyEnumerable
{
    ITypedEnumerator<T> GetEnumerator();
}

internal interface IRawEnumerator
{
    bool MoveNext();
    object Current();
    void Reset();
}

internal interface ICloseable
{
    void Close();
}

internal interface ITypedEnumerator<T> : IRawEnumerator, ICloseable
{
    new T Current();
}
